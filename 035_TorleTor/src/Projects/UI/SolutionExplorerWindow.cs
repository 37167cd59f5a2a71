/*
 * Shows the active solution as a tree and keeps that tree in step with Global.SolutionManager:
 * OnInit builds it with InitSolution and then subscribes to the manager's events, whose handlers
 * add or remove single project and item nodes. The projectNodes dictionary maps each Project to
 * its node and is the lookup every Get…Node helper starts from. The isUpdating flag holds back
 * sorting during a full rebuild, so one Sort runs at the end. A right-click picks one of seven
 * popup menus by node type. The menu handlers turn the selected node into a project and folder
 * path, or an item, and pass it to the manager, the build runner or a dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.CodeDom.Compiler;
using System.Drawing;
using System.Threading;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;

using BrireTo;
using BrireTo.Controls;
using BrireTo.Shared;
using BrireTo.StrategyXml;
using BrireTo.Strategy_;

namespace TorleTor.Projects.UI
{
    internal partial class SolutionExplorerWindow : BrireTo.Docking.WinForms.DockControl, IPropertyEditable
    {
        #region Fields
        /// <summary>
        /// Filled by AddProject, emptied by InitSolution, one entry dropped by RemoveProject.
        /// GetProjectNode reads it through the indexer, so every project must be added here before
        /// its items or children look it up.
        /// </summary>
        private Dictionary<Project, ProjectNode> projectNodes;
        /// <summary>
        /// True only while InitSolution rebuilds the tree. Sort returns at once while it is set, so
        /// the many Sort calls made while projects and items are added cost nothing until the
        /// single sort at the end.
        /// </summary>
        private bool isUpdating;
        /// <summary>
        /// Comparer used by trvSolution_CustomColumnSort. It sets the sibling order whenever Sort
        /// re-applies custom sorting.
        /// </summary>
        private SolutionNodeSorter sorter;
        #endregion

        #region Constructor
        public SolutionExplorerWindow()
        {
            // Must run first, because it creates imgSolution and trvSolution, which the rest of
            // the constructor uses.
            InitializeComponent();

            this.projectNodes = new Dictionary<Project, ProjectNode>();
            this.sorter = new SolutionNodeSorter();

            //Images[0]
            this.imgSolution.Images.Clear();           
            // The designer's images were cleared just above, and the collection is refilled in a
            // fixed order. Each image's position is its index, as the numbered comments show, so
            // inserting or removing one shifts every index after it.
            this.imgSolution.Images.Add(Properties.Resources.code_tags); //Solution
            /* 1 */ this.imgSolution.Images.Add(Properties.Resources.folder_outline); //FolderNode            
            /* 2 */ this.imgSolution.Images.Add(Properties.Resources.folder_open_outline); //FolderNode            
            /* 3 */ this.imgSolution.Images.Add(Properties.Resources.folder_outline); //Reference Folder
            /* 4 */ this.imgSolution.Images.Add(Properties.Resources.folder_open_outline); //Reference Folder
            /* 5 */ this.imgSolution.Images.Add(Properties.Resources.file_outline);
            /* 6 */ this.imgSolution.Images.Add(Properties.Resources.language_csharp); //Project: CsExecutableProject, CsLibraryProject
            /* 7 */ this.imgSolution.Images.Add(Properties.Resources.tag_plus_outline);
            /* 8 */ this.imgSolution.Images.Add(Properties.Resources.language_csharp); //Project: CsExecutableProject, CsLibraryProject
            /* 9 */ this.imgSolution.Images.Add(Properties.Resources.file_code_outline_yellow); //Compile
            /* 10 */ this.imgSolution.Images.Add(Properties.Resources.file_cog_outline); //EmbeddedResource
            /* 11 */ this.imgSolution.Images.Add(Properties.Resources.file_code_outline_yellow); //Others
            /* 12 */ this.imgSolution.Images.Add(Properties.Resources.file_code_outline_yellow);
            /* 13 */ this.imgSolution.Images.Add(Properties.Resources.dots_horizontal); //Instruments
            /* 14 */ this.imgSolution.Images.Add(Properties.Resources.language_python);
        }
        #endregion

        #region Methods

        #region Window Methods
        /// <summary>
        /// The tree is built before the events are subscribed, so no manager event reaches a
        /// half-built tree during this initial build.
        /// </summary>
        protected override void OnInit()
        {
            this.InitSolution();

            // Adiciona eventos
            Global.SolutionManager.ActiveSolutionChanged += this.SolutionManager_ActiveSolutionChanged;
            // Each handler wraps its work in InvokeAction instead of editing the tree directly in
            // the event callback.
            Global.SolutionManager.ProjectAdded += this.SolutionManager_ProjectAdded;
            Global.SolutionManager.ProjectRemoved += this.SolutionManager_ProjectRemoved;
            Global.SolutionManager.StartUpProjectsChanged += this.SolutionManager_StartUpProjectsChanged;
            Global.SolutionManager.ProjectItemAdded += this.SolutionManager_ProjectItemAdded;
            Global.SolutionManager.ProjectItemRemoved += this.SolutionManager_ProjectItemRemoved;
        }

        /// <summary>
        /// Removes exactly the six handlers OnInit added. A subscription added there needs a
        /// matching removal here, or the global manager keeps a delegate to this window and keeps
        /// calling it after the window closes.
        /// </summary>
        protected override void OnClosing()
        {
            // Remove eventos
            Global.SolutionManager.ActiveSolutionChanged -= this.SolutionManager_ActiveSolutionChanged;
            Global.SolutionManager.ProjectAdded -= this.SolutionManager_ProjectAdded;
            Global.SolutionManager.ProjectRemoved -= this.SolutionManager_ProjectRemoved;
            Global.SolutionManager.StartUpProjectsChanged -= this.SolutionManager_StartUpProjectsChanged;
            Global.SolutionManager.ProjectItemAdded -= this.SolutionManager_ProjectItemAdded;
            Global.SolutionManager.ProjectItemRemoved -= this.SolutionManager_ProjectItemRemoved;
        }

        private void InitSolution()
        {
            // The dictionary is cleared together with the nodes, so no entry points at a node from
            // the previous solution.
            this.projectNodes.Clear();
            this.trvSolution.BeginUpdate();
            this.trvSolution.Nodes.Clear();
            // Set inside BeginUpdate, so every Sort call made by AddProject, AddProjectItem and
            // GetProjectFolderNode during the rebuild returns early.
            this.isUpdating = true;

            // Cria raiz
            Solution solution = Global.SolutionManager.ActiveSolution;
            // With no active solution the tree stays empty and no root is created.
            if (solution != null)
            {
                SolutionNode root = new SolutionNode(solution);
                this.trvSolution.Nodes.Add(root);

                // Projects are added in list order. AddProject first adds a project's parent
                // chain, so a child listed before its solution folder still lands under that
                // folder.
                foreach (Project project in solution.Projects)
                    this.AddProject(project);

                root.Expand();                
            }

            // EndUpdate comes before isUpdating is cleared, so the Sort below runs on the finished
            // tree.
            this.trvSolution.EndUpdate();

            this.isUpdating = false;
            // Expands one level so the projects below the root are visible, whatever expand state
            // the nodes had during the build.
            this.trvSolution.ExpandToLevel(1);
            this.Sort();
        }
        #endregion

        #region Interface IPropertyEditable
        /// <summary>
        /// Gives the property window the object behind the selected node. When nothing is selected,
        /// or the selection is not a BaseNode, it returns null.
        /// </summary>
        public object PropertyObject
        {
            get
            {
                // Get selected BaseNode
                BaseNode node = this.trvSolution.SelectedNode as BaseNode;
                
                if (node != null)
                    return node.PropertyObject; // o objeto a ser exibido no property grid

                return null; // a janela fica oculta
            }
        }
        #endregion                

        #region Eventos do SolutionManager
        /// <summary>
        /// A change of active solution throws away the whole tree and rebuilds it, rather than
        /// patching nodes.
        /// </summary>
        private void SolutionManager_ActiveSolutionChanged(object sender, EventArgs e)
        {
            this.InvokeAction(() => this.InitSolution());
        }

        /// <summary>
        /// AddProject returns early for a project already in projectNodes, so a repeated
        /// ProjectAdded adds no second node.
        /// </summary>
        private void SolutionManager_ProjectAdded(object sender, ProjectEventArgs e)
        {
            this.InvokeAction(() => this.AddProject(e.Project));
        }

        private void SolutionManager_ProjectRemoved(object sender, ProjectEventArgs e)
        {
            this.InvokeAction(() => this.RemoveProject(e.Project));
        }

        /// <summary>
        /// Only status and painting change here. Every project node is refreshed, so
        /// trvSolution_NodeCellStyle reapplies bold to the new start-up projects and regular to the
        /// rest.
        /// </summary>
        private void SolutionManager_StartUpProjectsChanged(object sender, EventArgs e)
        {
            this.InvokeAction(() => this.UpdateProjectsStatus());
        }

        private void SolutionManager_ProjectItemAdded(object sender, ProjectItemEventArgs e)
        {
            this.InvokeAction(() => this.AddProjectItem(e.Item));
        }

        private void SolutionManager_ProjectItemRemoved(object sender, ProjectItemEventArgs e)
        {
            this.InvokeAction(() => this.RemoveProjectItem(e.Item));
        }
        #endregion

        #region Métodos de Projeto e Itens
        /// <summary>
        /// Recursion adds the parent chain first, because GetProjectParentNode needs the parent's
        /// node in projectNodes. Example: the list holds C before solution folder F, and C.Parent
        /// is F. AddProject(C) calls AddProject(F), which creates F under the root and then puts C
        /// under F. When the loop later reaches F, the ContainsKey check returns at once.
        /// </summary>
        private void AddProject(Project project)
        {
            if (project.Parent != null)
                this.AddProject(project.Parent);

            if (this.projectNodes.ContainsKey(project))
                return;

            ProjectNode node = null;
            // The node class depends only on the project type GUID, converted to a ProjectType
            // value.
            ProjectType type = ProjectTypeConverter.Convert(project.TypeGuid);
            switch (type)
            {
                case ProjectType.SolutionFolder:
                    node = new SolutionFolderNode(project);
                    this.GetProjectParentNode(project).Nodes.Add(node); // insere agora para manter a ordem dos pai ao construir o caminho
                    break;

                // C# projects get a ReferenceFolderNode child. GetProjectReferencesNode finds that
                // folder by type, and AddProjectItem hangs every Reference and ProjectReference
                // node on it.
                case ProjectType.CSharp:
                    node = new CsProjectNode(project);
                    this.GetProjectParentNode(project).Nodes.Add(node); // insere agora para manter a ordem dos pai ao construir o caminho
                    ReferenceFolderNode refFolder = new ReferenceFolderNode();
                    node.Nodes.Add(refFolder);
                    break;
                // Python projects use the same node class and reference folder as C# projects.
                // Right-clicking one therefore opens the same ctxProject menu, since
                // trvSolution_MouseClick tests for CsProjectNode.
                case ProjectType.Python:
                    node = new CsProjectNode(project);
                    this.GetProjectParentNode(project).Nodes.Add(node); // insere agora para manter a ordem dos pai ao construir o caminho
                    ReferenceFolderNode pyrefFolder = new ReferenceFolderNode();
                    node.Nodes.Add(pyrefFolder);
                    break;

                // Unknown project types get no reference folder, so GetProjectReferencesNode
                // returns null for them.
                case ProjectType.Unknown:
                    node = new UnknownProjectNode(project);
                    this.GetProjectParentNode(project).Nodes.Add(node); // insere agora para manter a ordem dos pai ao construir o caminho
                    break;
            }

            // Registered before the items below are added, because AddSolutionItem and
            // AddProjectItem find this node through GetProjectNode.
            this.projectNodes.Add(project, node);

            // Adiciona itens da solução
            foreach (SolutionItem item in project.SolutionItems)
            {
                this.AddSolutionItem(item);
            }

            // Adiciona itens do projeto
            foreach (ProjectItem item in project.ProjectItems)
            {
                this.AddProjectItem(item);
            }

            // Update
            node.UpdateStatus();
            // Sorts once per project. While InitSolution runs this returns early, as does every
            // Sort inside AddProjectItem.
            this.Sort();
        }

        /// <summary>
        /// The node is looked up before its dictionary entry is removed. Calling node.Remove()
        /// detaches the node together with its whole subtree.
        /// </summary>
        private void RemoveProject(Project project)
        {
            ProjectNode node = this.GetProjectNode(project);
            this.projectNodes.Remove(project);
            node.Remove();
        }

        /// <summary>
        /// Loops over every registered node, solution folders included. RefreshNode forces each one
        /// to repaint, which reruns NodeCellStyle with the new start-up flags.
        /// </summary>
        private void UpdateProjectsStatus()
        {
            foreach (var mi in this.projectNodes.Values)
            {
                mi.UpdateStatus();
                this.trvSolution.RefreshNode(mi);
            }
        }

        /// <summary>
        /// Solution items go straight under their project's node. No folder path is resolved for
        /// them.
        /// </summary>
        private void AddSolutionItem(SolutionItem item)
        {
            SolutionItemNode node = new SolutionItemNode(item);
            this.GetProjectNode(item.Project).Nodes.Add(node);
        }

        /// <summary>
        /// Picks the node class and placement from the item type string. References go under the
        /// project's reference folder. File items use GetPath(false) and go under the folder node
        /// that path resolves to; missing folders along the way are created. Item types not listed
        /// get no node, but Sort still runs.
        /// </summary>
        private void AddProjectItem(ProjectItem item)
        {
            string itemType = item.ItemType;
            switch (itemType)
            {
                case "Reference":
                    ReferenceNode nodeRef = new ReferenceNode(item);
                    this.GetProjectReferencesNode(item.Project).Nodes.Add(nodeRef);
                    break;
                case "ProjectReference":
                    ProjectReferenceNode nodeProjRef = new ProjectReferenceNode(item);
                    this.GetProjectReferencesNode(item.Project).Nodes.Add(nodeProjRef);
                    break;
                case "Folder":
                    // A Folder item adds no node of its own. Calling GetProjectFolderNode with
                    // GetPath(true) creates any missing FolderNode along that path, and that is
                    // the whole effect.
                    this.GetProjectFolderNode(item.Project, item.GetPath(true));
                    break;
                case "Compile":
                    // EndsWith is case-sensitive here. A file named "x.PY" becomes a CompileNode,
                    // not a PyFileNode.
                    if (item.Name.EndsWith(".py"))
                    {
                        PyFileNode node = new PyFileNode(item);
                        this.GetProjectFolderNode(item.Project, item.GetPath(false)).Nodes.Add(node);
                    }
                    else
                    {
                        CompileNode node = new CompileNode(item);
                        this.GetProjectFolderNode(item.Project, item.GetPath(false)).Nodes.Add(node);
                    }
                    break;
                case "EmbeddedResource":
                    EmbeddedResourceNode nodeEmb = new EmbeddedResourceNode(item);
                    this.GetProjectFolderNode(item.Project, item.GetPath(false)).Nodes.Add(nodeEmb);
                    break;
                case "Content":
                    // Only an item named exactly "instruments.xml" becomes an InstrumentsNode, in
                    // whatever folder its path gives. Every other Content item becomes a
                    // ContentNode.
                    if (item.Name == "instruments.xml")
                    {
                        InstrumentsNode nodeCont = new InstrumentsNode(item);
                        this.GetProjectFolderNode(item.Project, item.GetPath(false)).Nodes.Add(nodeCont);
                    }
                    else
                    {
                        ContentNode nodeCont = new ContentNode(item);
                        this.GetProjectFolderNode(item.Project, item.GetPath(false)).Nodes.Add(nodeCont);
                    }
                    break;
                case "None":
                    if (item.Name.EndsWith(".py"))
                    {
                        PyFileNode nodeNone = new PyFileNode(item);
                        this.GetProjectFolderNode(item.Project, item.GetPath(false)).Nodes.Add(nodeNone);
                    }
                    else
                    {
                        NoneNode nodeNone = new NoneNode(item);
                        this.GetProjectFolderNode(item.Project, item.GetPath(false)).Nodes.Add(nodeNone);
                    }
                    break;
            }

            this.Sort();
        }

        /// <summary>
        /// Only references, Compile items and the "instruments.xml" Content item have their node
        /// removed here. For any other item type the tree keeps its node.
        /// </summary>
        private void RemoveProjectItem(ProjectItem item)
        {
            switch (item.ItemType)
            {
                case "Reference":
                case "ProjectReference":
                    // Returns right after the first match. At most one node is removed, and the
                    // loop does not go on over the collection it just changed.
                    foreach (ReferenceNode node in this.GetProjectReferencesNode(item.Project).Nodes)
                    {
                        if (node.Item == item)
                        {
                            node.Remove();
                            return;
                        }
                    }
                    break;
                case "Compile":
                    // Searches only the folder that the item's path resolves to, and matches by
                    // the Item reference, for both C# and Python source nodes.
                    foreach (var node in this.GetProjectFolderNode(item.Project, item.GetPath(false)).Nodes)
                    {
                        if (node is CompileNode)
                        {
                            var compileNode = (CompileNode)node;
                            if (compileNode.Item == item)
                            {
                                compileNode.Remove();
                                return;
                            }
                        }
                        else if (node is PyFileNode && ((PyFileNode)node).Item == item)
                        {
                            ((PyFileNode)node).Remove();
                            return;
                        }
                    }
                    break;
                case "Content":
                    if (item.Name == "instruments.xml")
                    {
                        // Searches only the project node's direct children and matches by node
                        // text, not by Item.
                        foreach (TreeNodeBase node in this.GetProjectNode(item.Project).Nodes)
                        {
                            if (node.Text == "instruments.xml")
                            {
                                node.Remove();
                                return;
                            }
                        }
                    }
                    break;
                default:
                    return;
            }
        }
        #endregion

        #region Métodos de Consulta de Node
        /// <summary>
        /// InitSolution adds the solution node as the only root, so index 0 is always that root
        /// once a solution is loaded.
        /// </summary>
        private SolutionNode GetSolutionNode()
        {
            return (SolutionNode)this.trvSolution.Nodes[0];
        }

        /// <summary>
        /// Uses the dictionary indexer, so a project that was never added throws
        /// KeyNotFoundException.
        /// </summary>
        private ProjectNode GetProjectNode(Project project)
        {
            return this.projectNodes[project];
        }

        /// <summary>
        /// A top-level project hangs under the solution root; any other hangs under its parent
        /// project's node, which AddProject's recursion has already created.
        /// </summary>
        private FolderNode GetProjectParentNode(Project project)
        {
            if (project.Parent == null)
                return this.GetSolutionNode();
            else
                return this.GetProjectNode(project.Parent);
        }

        /// <summary>
        /// Returns the first child that is a ReferenceFolderNode. Solution folders and unknown
        /// projects have none, so null is returned for them.
        /// </summary>
        private ReferenceFolderNode GetProjectReferencesNode(Project project)
        {
            // Percorre e procura pela pasta

            foreach (var child in this.GetProjectNode(project).Nodes)
                if (child is ReferenceFolderNode)
                    return (ReferenceFolderNode)child;

            return null;
        }

        /// <summary>
        /// The walk starts at the project node. An empty path returns the project node itself.
        /// </summary>
        private FolderNode GetProjectFolderNode(Project project, string[] path)
        {
            ProjectNode node = this.GetProjectNode(project);
            return this.GetProjectFolderNode(node, path, 0);
        }

        /// <summary>
        /// Find-or-create, one path segment per call. Example: path ["Strategies","Helpers"] where
        /// only Strategies exists. At index 0 the Strategies node is found; at index 1 Helpers is
        /// created under it; at index 2 the index equals Length and Helpers is returned. Segments
        /// match by exact, case-sensitive text and only against FolderNode children.
        /// </summary>
        private FolderNode GetProjectFolderNode(FolderNode parent, string[] path, int index)
        {
            if (index == path.Length)
                return parent;

            FolderNode item = null;
            foreach (TreeNodeBase child in parent.Nodes)
            {
                if (child is FolderNode && child.Text == path[index])
                {
                    item = (FolderNode)child;
                    break;
                }
            }

            if (item == null)
            {
                item = new FolderNode(path[index]);
                parent.Nodes.Add(item);
                // Sorts after each folder it creates, so a new folder takes its sorted place among
                // its siblings. This is skipped during InitSolution.
                this.Sort();
            }

            return this.GetProjectFolderNode(item, path, index + 1);
        }
        #endregion

        #region Events SolutionExplorerWindow
        /// <summary>
        /// The menu follows the selected node, not the node under the cursor. Order matters:
        /// project and reference-folder nodes are folder nodes too, so they must be tested before
        /// FolderNode. Solution folders and unknown projects are ProjectNodes but not
        /// CsProjectNodes, so they fall through to the folder menu.
        /// </summary>
        private void trvSolution_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && this.trvSolution.SelectedNode is TreeNodeBase)
            {
                TreeListNode node = this.trvSolution.SelectedNode;

                if (node is SolutionNode)
                    this.ctxSolution.ShowPopup(Control.MousePosition);
                else if (node is CsProjectNode)
                    this.ctxProject.ShowPopup(Control.MousePosition);
                else if (node is ReferenceFolderNode)
                    this.ctxReferences.ShowPopup(Control.MousePosition);
                else if (node is FolderNode)
                    this.ctxProjectFolder.ShowPopup(Control.MousePosition);
                else if (node is ProjectReferenceNode || node is ReferenceNode)
                    this.ctxReference.ShowPopup(Control.MousePosition);
                else if (node is CompileNode || node is PyFileNode)
                    this.ctxCompile.ShowPopup(Control.MousePosition);
                else if (node is InstrumentsNode)
                    this.ctxInstruments.ShowPopup(Control.MousePosition);
            }
        }

        /// <summary>
        /// A right-click on blank space clears the selection. The MouseClick that follows then
        /// finds no TreeNodeBase and shows no menu, and PropertyObject returns null.
        /// </summary>
        private void trvSolution_MouseDown(object sender, MouseEventArgs e)
        {
            DevExpress.XtraTreeList.TreeList treeList = sender as DevExpress.XtraTreeList.TreeList;
            var info = treeList.CalcHitInfo(e.Location);
            if (e.Button == MouseButtons.Right && info.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Empty)
                this.trvSolution.SelectedNode = null;
        }

        /// <summary>
        /// Casts directly to BaseNode. Any node class added to this tree must derive from it, or
        /// expanding and collapsing throws InvalidCastException.
        /// </summary>
        private void trvSolution_AfterCollapse(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
        {
            ((BaseNode)e.Node).UpdateImage();
        }

        private void trvSolution_AfterExpand(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
        {
            ((BaseNode)e.Node).UpdateImage();
        }

        /// <summary>
        /// Refreshes the property window on every focus change with false. The Properties menu
        /// items pass true instead.
        /// </summary>
        private void trvSolution_AfterFocusNode(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
        {
            BrireTo.Shared.Global.ToolWindowManager.ShowProperties(this, false);
        }

        /// <summary>
        /// Only Compile, Python and None nodes yield an item. Double-clicking any other node, or
        /// blank space, does nothing.
        /// </summary>
        private void trvSolution_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ProjectItem item = this.GetProjectItem(this.trvSolution.SelectedNode);
            if (item != null)
            {
                Global.SolutionManager.OpenProjectItem(item);
            }
        }

        /// <summary>
        /// Runs on each paint of a project node. It builds a bold font for start-up projects and a
        /// regular one for the rest, which is why UpdateProjectsStatus only needs to refresh the
        /// nodes.
        /// </summary>
        private void trvSolution_NodeCellStyle(object sender, DevExpress.XtraTreeList.GetCustomNodeCellStyleEventArgs e)
        {
            if (e.Node is ProjectNode)
            {
                if ((e.Node as ProjectNode).Project.IsStartUp == true)
                {
                    e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Bold);
                }
                else
                    e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Regular);
            }
        }

        private void trvSolution_CustomColumnSort(object sender, DevExpress.XtraTreeList.CustomColumnSortEventArgs e)
        {
            e.Result = this.sorter.Compare(e.Node1, e.Node2);
        }

        /// <summary>
        /// Setting column 0 to custom ascending sort between BeginSort and EndSort makes the tree
        /// re-sort through trvSolution_CustomColumnSort and the sorter. It is held back while
        /// isUpdating is set.
        /// </summary>
        private void Sort()
        {
            if (this.isUpdating)
                return;

            this.trvSolution.BeginSort();
            this.trvSolution.Columns[0].SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.trvSolution.Columns[0].SortOrder = SortOrder.Ascending;
            this.trvSolution.EndSort();
        }
        #endregion
        #region Events Menu
        private void ctxSolution_Add_NewProject_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Global.SolutionManager.AddNewProject();
        }

        private void ctxSolution_Add_ExistingProject_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Global.SolutionManager.AddExistingProject();
        }

        /// <summary>
        /// The cast holds because ctxProject opens only for CsProjectNode selections. "Set as
        /// StartUp Project" is disabled when the project already is a start-up project.
        /// </summary>
        private void ctxProject_Popup(object sender, EventArgs e)
        {
            ProjectNode node = (ProjectNode)this.trvSolution.SelectedNode;
            this.ctxProject_SetAsStartUp.Enabled = !node.Project.IsStartUp;
        }

        /// <summary>
        /// Scans every item of the project, whatever its folder. Once an "instruments.xml" exists
        /// anywhere in the project, the Instruments entry is disabled.
        /// </summary>
        private void ctxProject_Add_Popup(object sender, EventArgs e)
        {
            Project project;
            string[] path = this.GetPath(out project);
            bool instrumentsExists = false;
            foreach (ProjectItem projItem in project.ProjectItems)
                if (projItem.Name == "instruments.xml")
                {
                    instrumentsExists = true;
                    break;
                }
            this.ctxProject_Add_Instruments.Enabled = !instrumentsExists;
        }

        private void ctxProject_Add_NewFolder_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.AddNewProjectFolder();
        }

        private void ctxProject_Add_Class_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.AddNewProjectItem();
        }

        /// <summary>
        /// Passes the selected node's folder path. From ctxProject the selected node is the project
        /// itself, so the path is empty.
        /// </summary>
        private void ctxProject_Add_Instruments_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Project project;
            string[] path = this.GetPath(out project);

            Global.SolutionManager.AddInstruments(project, path);
        }

        private void ctxProject_SetAsStartUp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ProjectNode node = (ProjectNode)this.trvSolution.SelectedNode;
            Global.SolutionManager.SetAsStartUpProject(node.Project);
        }

        /// <summary>
        /// Builds the solution, then looks for the built assembly whose AssemblyProductAttribute
        /// text equals the selected project's name. Only if that assembly declares a type deriving
        /// from SellSideStrategy_ is its file copied to a place the user picks. Each failure only
        /// writes a line to the console.
        /// </summary>
        private void ctxProject_ExportSellSide_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var result = Global.SolutionRunner.Build();
            // A null build result ends the export with no message.
            if (result == null) return;

            // dll por introspeção
            ProjectNode item = (ProjectNode)this.trvSolution.SelectedNode;

            foreach (var assembly in result.Assemblies)
            {
                string productName = string.Empty;
                // If the attribute is missing, productName stays empty and this assembly cannot
                // match.
                foreach (var ca in assembly.CustomAttributes)
                {
                    if (ca.AttributeType == typeof(AssemblyProductAttribute))
                    {
                        productName = ((string)ca.ConstructorArguments[0].Value);
                    }
                }

                if (productName == item.Project.Name)
                {
                    bool hasSellSide = false;
                    // IsSubclassOf is false for SellSideStrategy_ itself, so only derived types
                    // count. The scan continues over all types even after a match.
                    foreach (var t in assembly.GetTypes())
                        if (t.IsSubclassOf(typeof(SellSideStrategy_))) hasSellSide = true;

                    if (!hasSellSide)
                    {
                        Console.WriteLine($"Assembly with name {item.Project.Name} does not contains type SellSideStrategy_");
                        return;
                    }

                    SaveFileDialog open = new SaveFileDialog();
                    open.FileName = item.Project.Name;
                    open.DefaultExt = "dll";
                    open.Filter = "Library|*.dll";
                    if (open.ShowDialog() == DialogResult.OK)
                    {
                        // Overwrites an existing file at the chosen name, since the third argument
                        // is true.
                        System.IO.File.Copy(assembly.Location, open.FileName, true);
                    }

                    // Only the first matching assembly is considered; the loop stops here whether
                    // or not the dialog was accepted.
                    return;
                }
            }

            Console.WriteLine($"Assembly with ProductName {item.Project.Name} not found");
        }

        private void ctxProject_Remove_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ProjectNode node = (ProjectNode)this.trvSolution.SelectedNode;
            Global.SolutionManager.RemoveProject(node.Project);
        }

        private void ctxProject_Properties_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            BrireTo.Shared.Global.ToolWindowManager.ShowProperties(this, true);
        }

        /// <summary>
        /// The two flags are (fromSolution, fromGac). This GAC entry passes (false, true), Browse
        /// passes (false, false), and Solution passes (true, false).
        /// </summary>
        private void ctxReferences_Add_Gac_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.AddNewProjectReference(false, true);
        }

        private void ctxReferences_Add_Browse_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.AddNewProjectReference(false, false);
        }

        private void ctxReferences_Add_Solution_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.AddNewProjectReference(true, false);
        }

        private void ctxReference_Remove_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ReferenceNode node = (ReferenceNode)this.trvSolution.SelectedNode;
            Global.SolutionManager.RemoveProjectReference(node.Item);
        }

        private void ctxReference_Properties_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            BrireTo.Shared.Global.ToolWindowManager.ShowProperties(this, true);
        }

        private void ctxProjectFolder_Add_NewFolder_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.AddNewProjectFolder();
        }

        private void ctxProjectFolder_Add_Class_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.AddNewProjectItem();
        }

        /// <summary>
        /// The tree node is removed here only when the manager reports success. RemoveProjectItem
        /// has no Folder case, so no event-driven removal would take it out.
        /// </summary>
        private void ctxProjectFolder_Delete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            TreeListNode node = this.trvSolution.SelectedNode;
            Project project;
            string[] path = this.GetPath(out project);
            if (Global.SolutionManager.DeleteProjectFolder(project, path))
                node.Remove();
        }

        /// <summary>
        /// The menu is shared by C# and Python files, so each branch sets Enabled explicitly.
        /// Otherwise the state from the previous popup would carry over. Only C# files whose text
        /// ends in ".Designer.cs" enable Open in Designer.
        /// </summary>
        private void ctxCompile_Popup(object sender, EventArgs e)
        {
            var node = this.trvSolution.SelectedNode;
            if (node is CompileNode)
            {
                //se o compile node for um designer file habilitar o Open In Designer

                if (((CompileNode)node).Text.EndsWith(".Designer.cs"))
                {
                    ctxCompile_OpenInDesigner.Enabled = true;
                }
                else
                {
                    ctxCompile_OpenInDesigner.Enabled = false;

                }

            }
            else if (node is PyFileNode)
            {
                ctxCompile_OpenInDesigner.Enabled = false;
            }

        }

        private void ctxCompile_Open_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ProjectItem item = this.GetProjectItem(this.trvSolution.SelectedNode);
            Global.SolutionManager.OpenProjectItem(item);
        }

        /// <summary>
        /// Sets up the scenario editor for a ".Designer.cs" file. It saves every editor and builds
        /// before collecting references, and every window property is set before UpdateObject runs
        /// last. An early return leaves the window open without Parameters and without that final
        /// call.
        /// </summary>
        private void ctxCompile_OpenInDesigner_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ProjectItem item = this.GetProjectItem(this.trvSolution.SelectedNode);
            ScenarioEditorWindow window = BrireTo.Shared.Global.DockManager.Open(typeof(ScenarioEditorWindow)) as ScenarioEditorWindow;
            // Replace changes every occurrence. Example: "C:\p\Scenario.Designer.cs" gives
            // "C:\p\Scenario.cs".
            var scenarioFile = item.FullPath.Replace(".Designer.cs", ".cs");
            var designerFile = item.FullPath;
            window.ScenarioFile = scenarioFile;
            window.DesignerFile = designerFile;

            //Backup
            window.Backup();
            // All editors are saved before the build, so the build compiles what is on screen.
            BrireTo.Shared.Global.EditorManager.SaveAll();

            //Compilar dependências
            var result = Global.SolutionRunner.Build();
            if (result == null) return;
            Thread.Sleep(100);
            // The output folder is a sibling of the start-up assembly's directory, named after the
            // project. Example: start-up assembly in X\bin\Debug gives X\bin\<project name>.
            string folder = Path.Combine(new FileInfo(result.StartupAssembly.Location).Directory.Parent.FullName, item.Project.Name);
            // the designer's assemblies are compiled into it
            Directory.CreateDirectory(folder);
            window.Folder = folder;

            window.Panel.Restore();

            //Atualizar referências
            CompilerParameters par = new CompilerParameters { GenerateExecutable = false };

            // Turns the project's Reference and ProjectReference items into reference paths for
            // the compiler parameters. All other item types are ignored.
            foreach (ProjectItem projItem in item.Project.ProjectItems)
            {
                switch (projItem.ItemType)
                {
                    case "Reference":
                        string path = projItem.GetMetadataValue("HintPath");
                        if (string.IsNullOrEmpty(path))
                        {
                            string name = projItem.Include;
                            int index = name.IndexOf(',');
                            if (index != -1)
                                name = name.Substring(0, index);

                            // The BrireTo reference is resolved from the base setup folder, while
                            // other names without a hint path are passed as bare file names.
                            if (name == "BrireTo")
                                par.ReferencedAssemblies.Add(Path.Combine(Global.Setup.Folders.Base.ToString(), name + ".dll"));
                            else
                                par.ReferencedAssemblies.Add(name + ".dll");

                        }
                        else
                        {
                            // The hint path is combined with the project file's directory.
                            // Path.Combine returns the hint path unchanged when it is already
                            // absolute.
                            par.ReferencedAssemblies.Add(Path.Combine(projItem.Project.File.DirectoryName, path));
                        }
                        break;
                    case "ProjectReference":
                        string name2 = projItem.GetMetadataValue("Name");
                        // A project reference resolves through its Name metadata in the runner's
                        // compile table. With no table, or a name missing from it, the whole
                        // method returns here.
                        if (Global.SolutionRunner.CompileTable == null) return;
                        string path2;
                        if (!Global.SolutionRunner.CompileTable.TryGetValue(name2, out path2))
                            return;

                        par.ReferencedAssemblies.Add(path2);
                        break;
                }
            }
            // The project's own built assembly (its strategies) and the facade BrireTo.dll, a
            // netstandard library, is compiled against.
            if (Global.SolutionRunner.CompileTable.TryGetValue(item.Project.Name, out string own))
                par.ReferencedAssemblies.Add(own);
            // First throws InvalidOperationException if no loaded assembly is named "netstandard".
            par.ReferencedAssemblies.Add(AppDomain.CurrentDomain.GetAssemblies().First(p => p.GetName().Name == "netstandard").Location);
            window.Parameters = par;
            window.ReloadDesignerFile = BrireTo.Shared.Global.EditorManager.Reload;

            window.UpdateObject();
        }

        private void ctxCompile_Delete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ProjectItem item = this.GetProjectItem(this.trvSolution.SelectedNode);
            Global.SolutionManager.DeleteProjectItem(item);
        }

        private void ctxCompile_Properties_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            BrireTo.Shared.Global.ToolWindowManager.ShowProperties(this, true);
        }

        private void ctxNone_Opening(object sender, CancelEventArgs e)
        {
            ProjectItem item = this.GetProjectItem(this.trvSolution.SelectedNode);
            if (!item.Name.EndsWith(".xml"))
                e.Cancel = true;
        }

        private void ctxNone_Open_Click(object sender, EventArgs e)
        {
            ProjectItem item = this.GetProjectItem(this.trvSolution.SelectedNode);
            Global.SolutionManager.OpenProjectItem(item);
        }

        /// <summary>
        /// Only Compile, Python and None nodes carry an item through this helper. Every other node,
        /// including InstrumentsNode, gives null.
        /// </summary>
        private ProjectItem GetProjectItem(TreeListNode node)
        {
            ProjectItem item = null;
            if (node is CompileNode)
                item = ((CompileNode)node).Item;
            else if (node is PyFileNode)
            {
                item = ((PyFileNode)node).Item;
            }

            else if (node is NoneNode)
            {
                item = ((NoneNode)node).Item;
            }

            return item;
        }

        private void AddNewProjectFolder()
        {
            Project project;
            string[] path = this.GetPath(out project);
            Global.SolutionManager.AddNewProjectFolder(project, path);
        }

        private void AddNewProjectItem()
        {
            Project project;
            string[] path = this.GetPath(out project);
            Global.SolutionManager.AddNewProjectItem(project, path);
        }

        /// <summary>
        /// Walks up from the selected node, the reference folder when the call comes from
        /// ctxReferences, until it reaches the owning project node.
        /// </summary>
        private void AddNewProjectReference(bool fromSolution, bool fromGac)
        {
            FolderNode node = (FolderNode)this.trvSolution.SelectedNode;
            Project project;
            while (true)
            {
                if (node is ProjectNode)
                {
                    project = ((ProjectNode)node).Project;
                    break;
                }
                else
                    node = (FolderNode)node.ParentNode;
            }

            Global.SolutionManager.AddNewProjectReference(project, fromSolution, fromGac);
        }

        /// <summary>
        /// Collects folder names from the selection up to the project and reverses them. Example:
        /// selecting Helpers in P &gt; Strategies &gt; Helpers collects ["Helpers","Strategies"]
        /// and returns ["Strategies","Helpers"] with project P. Selecting the project itself
        /// returns an empty array.
        /// </summary>
        private string[] GetPath(out Project project)
        {
            FolderNode node = (FolderNode)this.trvSolution.SelectedNode;
            List<string> path = new List<string>();
            project = null;
            while (true)
            {
                if (node is ProjectNode)
                {
                    project = ((ProjectNode)node).Project;
                    break;
                }
                else
                {
                    path.Add(node.FolderName);
                    node = (FolderNode)node.ParentNode;
                }
            }
            path.Reverse();
            return path.ToArray();
        }
        #endregion
        private void ctxInstruments_Open_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            InstrumentsNode node = (InstrumentsNode)this.trvSolution.SelectedNode;
            Global.SolutionManager.OpenProjectItem(node.Item);
        }

        private void ctxInstruments_AddRemove_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            InstrumentsNode node = (InstrumentsNode)this.trvSolution.SelectedNode;
            InstrumentSelectorDialog form = new InstrumentSelectorDialog();

            // All instruments
            form.Instruments = BrireTo.Shared.Global.Framework.InstrumentManager.Instruments.ToArray();

            // Selected instruments
            string path = node.Item.FullPath;
            // The preselection comes from the file on disk, not from node.Instruments.
            List<Instrument> instruments = this.LoadInstruments(path);
            form.SelectedInstruments = instruments.ToArray();

            if (form.ShowDialog(this) == DialogResult.OK)
            {
                // The node's list is replaced by the dialog's selection, and then the whole list is
                // written back to the file.
                node.Instruments.Clear();
                foreach (Instrument inst in form.SelectedInstruments)
                    node.Instruments.Add(inst);

                this.SaveInstruments(node);
            }

            // The dialog is disposed whether it was accepted or cancelled.
            form.Dispose();
        }

        /// <summary>
        /// Writes an empty symbol list to the node's file; the file itself is kept.
        /// </summary>
        private void ctxInstruments_Clear_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            InstrumentsNode node = (InstrumentsNode)this.trvSolution.SelectedNode;
            node.Instruments.Clear();
            this.SaveInstruments(node);
        }

        /// <summary>
        /// Assumes the instruments node sits directly under its project node. If the manager then
        /// raises ProjectItemRemoved, RemoveProjectItem's "instruments.xml" case removes the node
        /// from the tree.
        /// </summary>
        private void ctxInstruments_Delete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            InstrumentsNode node = (InstrumentsNode)this.trvSolution.SelectedNode;
            node.Instruments.Clear();

            ProjectNode projNode = (ProjectNode)node.ParentNode;
            Global.SolutionManager.RemoveInstruments(projNode.Project);
        }

        /// <summary>
        /// Keeps the file's order, and drops any symbol the instrument manager returns null for. A
        /// file listing unknown symbols therefore loads fewer instruments than it names.
        /// </summary>
        private List<Instrument> LoadInstruments(string path)
        {
            SymbolsXmlDocument xml = new SymbolsXmlDocument();
            xml.Load(path);

            List<Instrument> list = new List<Instrument>();
            foreach (SymbolXmlNode x in xml.Symbols)
            {
                Instrument inst = BrireTo.Shared.Global.Framework.InstrumentManager[x.Symbol];
                if (inst != null)
                    list.Add(inst);
            }

            return list;
        }

        /// <summary>
        /// Writes the node's instruments in list order to node.Path, replacing what the file held.
        /// An empty list writes a document with no symbols.
        /// </summary>
        private void SaveInstruments(InstrumentsNode node)
        {
            SymbolsXmlDocument xml = new SymbolsXmlDocument();
            foreach (Instrument inst in node.Instruments)
                xml.Symbols.Add(inst.Symbol);

            xml.Save(node.Path);
        }

       
        #endregion
    }
}
