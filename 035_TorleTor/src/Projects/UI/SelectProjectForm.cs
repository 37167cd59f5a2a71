/*
 * Lists a given set of projects for multi-selection and hands back the chosen ones; Init fills the
 * list before showing, and SelectedProjects is read afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using TorleTor.Projects.UI;
using TorleTor.Properties;
using BrireTo.Controls;

namespace TorleTor.Projects.UI
{
    /// <summary>
    /// Projekte im Projektmappenbrowser
    /// </summary>
    internal partial class SelectProjectForm : XtraForm
    {
        #region Instance Constructors

        public SelectProjectForm()
        {
            InitializeComponent();

            imgProjects.Images.Clear();
            // Index 0 here is the image that every node created in Init uses.
            imgProjects.Images.Add(Resources.project_cs);
        }

        #endregion Instance Constructors

        #region Instance Methods

        public void Init(Project[] projects)
        {
            // Clearing and rebuilding between BeginUpdate and EndUpdate replaces any earlier list
            // in a single redraw.
            ltvProjects.BeginUpdate();
            ltvProjects.Nodes.Clear();
            foreach (var project in projects)
            {
                var projNode = new TreeNodeBase(project.Name);
                projNode.ImageIndex = 0;
                // The Tag carries the project back out through SelectedProjects.
                projNode.Tag = project;
                ltvProjects.Nodes.Add(projNode);
            }
            ltvProjects.EndUpdate();

            UpdateOKButtonStatus();
        }

        #endregion Instance Methods

        #region Instance Properties

        public IEnumerable SelectedProjects
        {
            get
            {
                // Lazy: each enumeration reads the selection as it is at that moment and yields
                // every node's Tag cast to Project.
                foreach (TreeNodeBase node in ltvProjects.Selection)
                    yield return (Project) node.Tag;
            }
        }

        #endregion Instance Properties

        #region Event Handlers

        private void treeListBase1_AfterFocusNode(object sender, NodeEventArgs e)
        {
            UpdateOKButtonStatus();
        }

        #endregion Event Handlers
        #region Auxiliary Methods

        private void UpdateOKButtonStatus()
        {
            // Depends on SelectedNode alone, so OK is enabled whenever a node is selected.
            btnOK.Enabled = ltvProjects.SelectedNode != null;
        }
        #endregion Auxiliary Methods
    }
}
