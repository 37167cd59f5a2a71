/*
 * Tests solutions end to end. The constructor runs the splash screen's assembly-install and
 * environment tasks, then builds the main form's dock, tool window, timer, solution, runner and
 * editor managers on a shown host and sets them as globals. Tests make solutions from named
 * templates under a random name and drive the solution manager and the Solution Explorer's private
 * handlers. Each dialog is answered before the call that opens it. They then check the files
 * written, the explorer tree and build results. Dispose closes the solution and windows and
 * deletes the solution folder by that name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrireTo.Controls;
using BrireTo.Docking.WinForms;
using BrireTo.Shared;
using BrireTo.Shared.UI.Components;
using BrireTo.Tests.Shell;
using DevExpress.XtraTreeList.Nodes;
using TorleTor;
using TorleTor.Projects;
using TorleTor.Projects.UI;
using Xunit;
using static BrireTo.Tests.Shell.ShellTestSupport;

namespace BrireTo.Tests.Program
{
    using Global = TorleTor.Global;

    /// <summary>
    /// Solutions made from the shipped templates, changed and built through the
    /// solution manager and runner as the main form joins them, on the SDK the splash screen finds;
    /// the dialogs they open are answered as a user would.
    /// </summary>
    [Collection("Shell")]
    public class SolutionTests : IDisposable
    {
        private readonly Form host = new Form { Size = new Size(1000, 800) };
        /// <summary>
        /// Eight hex digits of a new GUID make each test's solution name unique. Dispose deletes
        /// the solution folder by this name.
        /// </summary>
        internal readonly string name = "Test" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public SolutionTests()
        {
            Global.Setup = new TorleTor.SetupInfo();
            Global.AppSettings = new AppSettings();
            Global.MSBuildOptions = new MSBuildOptions();
            var splash = new TorleTor.SplashScreen();
            // Only these two tasks run. The first test checks what they leave behind: the SDK
            // version in MSBuildOptions and an existing MSBUILD_EXE_PATH.
            foreach (var task in new[] { "Task_InstallFrameworkAssembly", "Task_SetEnvironmentVariables" })
                typeof(TorleTor.SplashScreen).GetMethod(task, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(splash, null);
            splash.Dispose();
            host.Show();
            Global.MainForm = host;
            Global.DockManager = new DockManager(host);
            Global.ToolWindowManager = new ToolWindowManager(Global.DockManager);
            Global.TimerManager = new TimerManager();
            Global.SolutionManager = new SolutionManager();
            Global.SolutionRunner = new SolutionRunner();
            Global.EditorManager = new EditorManager();
        }

        public void Dispose()
        {
            // The solution is closed before the windows, and only when one is open.
            if (Global.SolutionManager.ActiveSolution != null)
                Global.SolutionManager.CloseSolution();
            Global.DockManager.CloseAll(true);
            host.Dispose();
            Global.MainForm = null;
            Global.DockManager = null;
            Global.ToolWindowManager = null;
            // Deleting recursively removes everything the test put in the solution folder,
            // including exported files saved inside it.
            var folder = new DirectoryInfo(Path.Combine(Global.Setup.Folders.Solutions.FullName, name));
            if (folder.Exists)
                folder.Delete(true);
        }

        /// <summary>
        /// Picks a solution template by name in the New Solution dialog and names the solution.
        /// </summary>
        internal void NewSolution(string template)
        {
            // The second delegate is the condition for answering. The template tree must have
            // nodes before one can be focused.
            Answer<NewSolutionForm>(form =>
            {
                var templates = ShellTestSupport.GetField<TreeListBase>(form, "ltvProjectTemplates1");
                // Templates are matched by their displayed text. Single fails if none, or more
                // than one, matches.
                templates.FocusedNode = templates.Nodes.Cast<TreeListNode>().Single(p => ((TreeNodeBase)p).Text == template);
                ShellTestSupport.GetField<DevExpress.XtraEditors.TextEdit>(form, "tbxSolutionName").Text = name;
                form.DialogResult = DialogResult.OK;
            }, form => ShellTestSupport.GetField<TreeListBase>(form, "ltvProjectTemplates1").Nodes.Count > 0);
            Global.SolutionManager.CreateNewSolution();
        }

        /// <summary>
        /// Answers any dialog derived from ListNameForm: it picks the given list item, fills the
        /// name box and accepts. A null item leaves the list selection as it is, as for the folder
        /// dialog.
        /// </summary>
        private static void AnswerListNameForm<T>(string item, string text) where T : ListNameForm
        {
            Answer<T>(form =>
            {
                var list = ShellTestSupport.GetField<ListBox>(form, "lbxItems");
                if (item != null)
                    list.SelectedItem = item;
                ShellTestSupport.GetField<TextBox>(form, "tbxName").Text = text;
                form.DialogResult = DialogResult.OK;
            });
        }

        /// <summary>
        /// The nodes of the Solution Explorer, depth first.
        /// </summary>
        internal static TreeNodeBase[] TreeNodes()
        {
            // Exactly one Solution Explorer must be docked.
            var window = (SolutionExplorerWindow)Global.DockManager.GetDockControls().Single(p => p is SolutionExplorerWindow);
            var nodes = new List<TreeNodeBase>();
            // Each node is added before its children, giving a depth-first, pre-order list of the
            // whole tree.
            void Add(IEnumerable<TreeListNode> children)
            {
                foreach (TreeNodeBase node in children)
                {
                    nodes.Add(node);
                    Add(node.Nodes.Cast<TreeListNode>());
                }
            }
            Add(ShellTestSupport.GetField<TreeListBase>(window, "trvSolution").Nodes.Cast<TreeListNode>());
            return nodes.ToArray();
        }

        private static string[] TreeTexts() => TreeNodes().Select(p => p.Text).ToArray();

        /// <summary>
        /// The splash screen finds the SDK dotnet lists; a new solution from the strategy template
        /// holds the strategy project as its start-up project, builds (the compile table and the
        /// result name its assembly, which holds the scenario) and reopens, start-up project and
        /// all, from the recent solutions saved to solutions.recent.xml, and opens by its path.
        /// </summary>
        [Fact]
        public void StrategySolutionBuildsAndReopensFromRecentSolutions()
        {
            // The version setting may end in a wildcard. For example, "1.0.*" trims to "1.0.", the
            // prefix the found SDK version must start with.
            Assert.StartsWith(Global.AppSettings.SDKVersion.TrimEnd('*'), Global.MSBuildOptions.SDKVersion);
            Assert.True(File.Exists(Environment.GetEnvironmentVariable("MSBUILD_EXE_PATH")));

            NewSolution("Strategy Solution");
            Solution solution = Global.SolutionManager.ActiveSolution;
            Assert.Equal(name, solution.Name);
            Project project = Assert.Single(solution.Projects);
            Assert.Equal(name, project.Name);
            // The template's only project is the start-up project and has a non-empty GUID.
            Assert.True(project.IsStartUp);
            Assert.NotEqual(Guid.Empty, project.Guid);
            Assert.Contains("MyScenario.cs", TreeTexts());

            // Build returns null when compilation fails, as the broken-class test shows, so
            // NotNull means the build succeeded.
            BuildResult result = Global.SolutionRunner.Build();
            Assert.NotNull(result);
            Assert.Equal(name, result.StartupAssembly.GetName().Name);
            // CompileTable maps the project name to the path of the assembly it built.
            Assert.Equal(Global.SolutionRunner.CompileTable[name], result.StartupAssembly.Location);
            // Exactly one type derives directly from Scenario, and it must have a constructor
            // taking a Framework.
            Type scenario = result.StartupAssembly.GetTypes().Single(p => p.BaseType == typeof(Scenario));
            Assert.NotNull(scenario.GetConstructor(new[] { typeof(Framework) }));

            Global.SolutionManager.CloseSolution();
            Assert.Null(Global.SolutionManager.ActiveSolution);
            // A new SolutionManager is used, so the recent entry comes from what was saved on
            // close, not from the open manager's state.
            RecentSolution recent = new SolutionManager().GetRecentSolutions().First(p => p.Name == name);
            Global.SolutionManager.OpenSolution(recent);
            Project reopened = Assert.Single(Global.SolutionManager.ActiveSolution.Projects);
            Assert.Equal(project.Guid, reopened.Guid);
            Assert.True(reopened.IsStartUp);

            // The file dialog's answer is queued before OpenSolution shows it. Opening by path
            // loads new project objects, hence NotSame.
            AnswerFileDialog("Open", "Open", solution.File.FullName);
            Global.SolutionManager.OpenSolution();
            Assert.NotSame(reopened, Assert.Single(Global.SolutionManager.ActiveSolution.Projects));
            Assert.Equal(solution.File.FullName, Global.SolutionManager.ActiveSolution.File.FullName);
        }

        /// <summary>
        /// A .py file of a project shows in the Solution Explorer; a double click opens it in the
        /// editor with the Python parser behind it.
        /// </summary>
        [Fact]
        public void PythonFileOfAProjectOpensWithTheParserBehindIt()
        {
            NewSolution("Strategy Solution");
            Project project = Global.SolutionManager.ActiveSolution.Projects.Single();
            // The .py file is written, added as a None item and saved. Reopening the solution
            // rebuilds the explorer tree with it.
            File.WriteAllText(Path.Combine(project.File.DirectoryName, "signals.py"), "class Signal(object):\n    def fire(self):\n        pass\n");
            project.AddItem("None", "signals.py");
            project.Save();
            Global.SolutionManager.OpenSolution(new SolutionManager().GetRecentSolutions().First(p => p.Name == name));

            var node = TreeNodes().OfType<PyFileNode>().Single();
            var window = (SolutionExplorerWindow)Global.DockManager.GetDockControls().Single(p => p is SolutionExplorerWindow);
            ShellTestSupport.GetField<TreeListBase>(window, "trvSolution").FocusedNode = node;
            // The double-click handler is called with null arguments and opens the focused node.
            typeof(SolutionExplorerWindow).GetMethod("trvSolution_MouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { null, null });
            var editor = Global.DockManager.GetDockControls().OfType<EditorWindow>().Single(p => p.File.Name == "signals.py");
            Assert.IsType<Veldevik.Syntax.Parsers.Python.PythonParser>(editor.TextBox.Parser);
            Global.EditorManager.CloseAll();
        }

        /// <summary>
        /// Instruments > Add/Remove on a project's instruments.xml saves the dialog's selection each
        /// time: the second time, with one instrument left out, the file holds the other alone.
        /// </summary>
        [Fact]
        public void InstrumentsAddRemoveSavesTheDialogsSelection()
        {
            // A separate framework with two stock instruments is set as the shared global for the
            // instruments dialog, and cleared at the end.
            var framework = new Framework("Instruments");
            foreach (var symbol in new[] { "AAA", "BBB" })
                framework.InstrumentManager.Add(new Instrument(InstrumentType.Stock, symbol), false);
            BrireTo.Shared.Global.Framework = framework;
            NewSolution("Strategy Solution");
            Project project = Global.SolutionManager.ActiveSolution.Projects.Single();
            // Adds the project's instruments file with no folder path, so there is exactly one
            // InstrumentsNode to select.
            Global.SolutionManager.AddInstruments(project, new string[0]);
            var window = (SolutionExplorerWindow)Global.DockManager.GetDockControls().Single(p => p is SolutionExplorerWindow);
            var node = TreeNodes().OfType<TorleTor.Projects.UI.InstrumentsNode>().Single();
            GetField<TreeListBase>(window, "trvSolution").SelectedNode = node;
            // The first pass selects indexes 0 and 1, the second only 0. Each pass answers the
            // Select Instruments form and calls the Add/Remove handler, so the file ends holding
            // AAA alone.
            foreach (var selected in new[] { new[] { 0, 1 }, new[] { 0 } })
            {
                Answer<Form>(form =>
                {
                    var list = GetField<ListBox>(form, "lbxItems");
                    // Cleared first, so only this pass's indexes end up selected.
                    list.ClearSelected();
                    foreach (int index in selected)
                        list.SetSelected(index, true);
                    form.DialogResult = DialogResult.OK;
                }, form => form.Text == "Select Instruments");
                typeof(SolutionExplorerWindow).GetMethod("ctxInstruments_AddRemove_ItemClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { null, null });
            }
            var xml = new BrireTo.StrategyXml.SymbolsXmlDocument();
            xml.Load(node.Path);
            Assert.Equal(new[] { "AAA" }, xml.Symbols.Cast<BrireTo.StrategyXml.SymbolXmlNode>().Select(p => p.Symbol));
            BrireTo.Shared.Global.Framework = null;
        }

        /// <summary>
        /// An existing project in a folder beside the solution's, whose name begins with the
        /// solution folder's name, is written to the solution by its whole path.
        /// </summary>
        [Fact]
        public void AnExistingProjectBesideTheSolutionFolderKeepsItsPath()
        {
            NewSolution("Strategy Solution");
            Solution solution = Global.SolutionManager.ActiveSolution;
            // The path is the solution folder's path with Extra appended. For a solution folder
            // …/TestAbc this gives …/TestAbcExtra, a sibling whose path starts with the solution
            // folder's path.
            var beside = new DirectoryInfo(solution.File.DirectoryName + "Extra");
            beside.Create();
            try
            {
                string file = Path.Combine(beside.FullName, "Extra.csproj");
                // A copy of the solution's project file with a new ProjectGuid in braces, so the
                // two projects never share a GUID.
                File.WriteAllText(file, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(solution.Projects.Single().File.FullName),
                    "<ProjectGuid>.*</ProjectGuid>", "<ProjectGuid>" + Guid.NewGuid().ToString("B") + "</ProjectGuid>"));
                AnswerFileDialog("Open", "Open", file);
                Global.SolutionManager.AddExistingProject();
                // RelativePath holds the full path because the file lies outside the solution
                // folder.
                Assert.Equal(file, solution.Projects.Single(p => p.Name == "Extra").RelativePath);
            }
            finally
            {
                beside.Delete(true);
            }
        }

        /// <summary>
        /// Export SellSide on a project that is not the start-up project builds the solution and
        /// copies that project's assembly, which holds a sell-side strategy, where the user saves it.
        /// </summary>
        [Fact]
        public void ExportSellSideCopiesTheAssemblyOfTheChosenProject()
        {
            NewSolution("Strategy Solution");
            // A second project from the Strategy template. The first project stays the start-up
            // project.
            AnswerListNameForm<NewProjectForm>("Strategy", "Seller");
            Global.SolutionManager.AddNewProject();
            Project seller = Global.SolutionManager.ActiveSolution.Projects.Single(p => p.Name == "Seller");
            Assert.False(seller.IsStartUp);
            // Appends a sell-side strategy class to Seller's MyStrategy.cs, so Seller's assembly
            // holds one.
            File.AppendAllText(Path.Combine(seller.File.DirectoryName, "MyStrategy.cs"),
                "namespace Seller { public class Quotes : BrireTo.Strategy_.SellSideStrategy_ { public Quotes(BrireTo.Framework f, string n) : base(f, n) { } } }");

            var window = (SolutionExplorerWindow)Global.DockManager.GetDockControls().Single(p => p is SolutionExplorerWindow);
            // The export handler acts on this selected node, Seller, not on the start-up project.
            ShellTestSupport.GetField<TreeListBase>(window, "trvSolution").SelectedNode = TreeNodes().OfType<TorleTor.Projects.UI.ProjectNode>().Single(p => p.Project == seller);
            // Saved inside the solution folder, so Dispose deletes it with the folder.
            string target = Path.Combine(Global.Setup.Folders.Solutions.FullName, name, "Exported.dll");
            AnswerFileDialog("Save As", "Save", target);
            typeof(SolutionExplorerWindow).GetMethod("ctxProject_ExportSellSide_ItemClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { null, null });
            // GetAssemblyName reads the copied file's assembly identity without loading it.
            Assert.Equal("Seller", AssemblyName.GetAssemblyName(target).Name);
        }

        /// <summary>
        /// The splash screen warns when no SDK that dotnet lists matches the version setting, and
        /// names none.
        /// </summary>
        [Fact]
        public void SplashWarnsWhenNoListedSdkMatchesTheVersionSetting()
        {
            // Fresh MSBuildOptions, so the SDK the constructor found is not left over. The
            // assertion below shows that none is chosen.
            Global.AppSettings = new AppSettings { SDKVersion = "1.0.*" };
            Global.MSBuildOptions = new MSBuildOptions();
            bool warned = false;
            // The warning is recognised by its title and acknowledged. The flag records that it
            // was shown.
            Answer<Form>(form => { warned = true; form.DialogResult = DialogResult.OK; }, form => form.Text == "Warning");
            using (var splash = new TorleTor.SplashScreen())
                typeof(TorleTor.SplashScreen).GetMethod("Task_SetEnvironmentVariables", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(splash, null);
            Assert.True(warned);
            Assert.Null(Global.MSBuildOptions.SDKVersion);
        }

        /// <summary>
        /// An empty solution gets a project (a second one of the same name is refused), a folder
        /// and a class in it from the Solution Explorer's dialogs, and the project becomes the
        /// start-up project; it builds. A broken
        /// class fails the build: nothing is returned and the error list names the error, once. Deleting
        /// the class takes its file and its item away.
        /// </summary>
        [Fact]
        public void ProjectFolderAndClassAddedToAnEmptySolutionBuildUntilTheClassBreaks()
        {
            NewSolution("Empty Solution");
            Solution solution = Global.SolutionManager.ActiveSolution;
            // The Empty Solution template starts with no projects.
            Assert.Empty(solution.Projects);

            AnswerListNameForm<NewProjectForm>("Strategy", "Alpha");
            Global.SolutionManager.AddNewProject();
            Project project = Assert.Single(solution.Projects);
            // The first project added to an empty solution becomes the start-up project.
            Assert.True(project.IsStartUp);
            AnswerListNameForm<NewProjectForm>("Strategy", "Alpha");
            // A second project named Alpha raises a dialog titled Error, answered OK, and the
            // project count stays at one.
            Answer<Form>(form => form.DialogResult = DialogResult.OK, form => form.Text == "Error");
            Global.SolutionManager.AddNewProject();
            Assert.Single(solution.Projects);
            Global.SolutionManager.SetAsStartUpProject(project);
            // Setting the start-up project writes the .Flow.suo file beside the solution. It holds
            // one line: the project GUID in braces, upper case.
            Assert.Equal(new[] { project.Guid.ToString("B").ToUpper() }, File.ReadAllLines(Path.ChangeExtension(solution.File.FullName, ".Flow.suo")));

            AnswerListNameForm<NewProjectFolderForm>(null, "Signals");
            // The folder is added at the project root, with no folder path. The class is then
            // added under Signals, so its file is Signals/Cross.cs.
            Global.SolutionManager.AddNewProjectFolder(project, new string[0]);
            AnswerListNameForm<NewProjectItemForm>("Class", "Cross.cs");
            Global.SolutionManager.AddNewProjectItem(project, new[] { "Signals" });
            string classFile = Path.Combine(project.File.DirectoryName, "Signals", "Cross.cs");
            Assert.Contains("class Cross", File.ReadAllText(classFile));
            // Subset, because the tree also holds the solution node and other items.
            Assert.Subset(new HashSet<string>(TreeTexts()), new HashSet<string> { "Alpha", "Signals", "Cross.cs" });

            Assert.NotNull(Global.SolutionRunner.Build());

            // Deriving from a type that does not exist makes the build fail with error CS0246.
            File.WriteAllText(classFile, File.ReadAllText(classFile).Replace("class Cross", "class Cross : Missing"));
            Assert.Null(Global.SolutionRunner.Build());
            var errors = (ErrorListWindow)Global.DockManager.GetDockControls().Single(p => p is ErrorListWindow);
            // Single: the error is listed once. Sub-items 0, 1 and 3 hold its kind, code and file
            // name.
            ListViewItem error = Assert.Single(ShellTestSupport.GetField<ListView>(errors, "listView").Items.Cast<ListViewItem>());
            Assert.Equal(new[] { "Error", "CS0246", "Cross.cs" }, new[] { error.SubItems[0].Text, error.SubItems[1].Text, error.SubItems[3].Text });

            ProjectItem item = TreeNodes().OfType<CompileNode>().Single(p => p.Text == "Cross.cs").Item;
            // The delete confirmation, answered Yes, removes the file, its entry in the .csproj
            // and its tree node.
            Answer<Form>(form => form.DialogResult = DialogResult.Yes, form => form.Text == "Delete");
            Global.SolutionManager.DeleteProjectItem(item);
            Assert.False(File.Exists(classFile));
            Assert.DoesNotContain("Cross.cs", File.ReadAllText(project.File.FullName));
            Assert.DoesNotContain("Cross.cs", TreeTexts());
        }

        /// <summary>
        /// Delete on a project folder, answered Yes, takes the folder and the class in it from the
        /// disk, the project and the Solution Explorer.
        /// </summary>
        [Fact]
        public void ProjectFolderDeleteTakesItsClassAway()
        {
            NewSolution("Strategy Solution");
            Project project = Global.SolutionManager.ActiveSolution.Projects.Single();
            AnswerListNameForm<NewProjectFolderForm>(null, "Signals");
            Global.SolutionManager.AddNewProjectFolder(project, new string[0]);
            AnswerListNameForm<NewProjectItemForm>("Class", "Cross.cs");
            Global.SolutionManager.AddNewProjectItem(project, new[] { "Signals" });
            string folder = Path.Combine(project.File.DirectoryName, "Signals");
            Assert.True(File.Exists(Path.Combine(folder, "Cross.cs")));

            var window = (SolutionExplorerWindow)Global.DockManager.GetDockControls().Single(p => p is SolutionExplorerWindow);
            // Selecting the folder's node is what the folder delete handler acts on.
            GetField<TreeListBase>(window, "trvSolution").SelectedNode = TreeNodes().Single(p => p.Text == "Signals");
            Answer<Form>(form => form.DialogResult = DialogResult.Yes, form => form.Text == "Delete");
            typeof(SolutionExplorerWindow).GetMethod("ctxProjectFolder_Delete_ItemClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { null, null });
            // The folder, the class inside it and both their project entries and tree nodes must
            // all be gone.
            Assert.False(Directory.Exists(folder));
            Assert.DoesNotContain("Signals", File.ReadAllText(project.File.FullName));
            Assert.DoesNotContain("Signals", TreeTexts());
            Assert.DoesNotContain("Cross.cs", TreeTexts());
        }

        /// <summary>
        /// Add Reference: an assembly of the cache (Mono's, under Mono) and an assembly chosen by its
        /// file; the project names both and a class using them builds.
        /// </summary>
        [Fact]
        public void ReferencesFromTheAssemblyCacheAndFromAFileBuild()
        {
            DirectoryInfo folder = NewTempFolder();
            string library = Path.Combine(folder.FullName, "Helpers.dll");
            // CodeDom compiles a small library into a temporary folder, referenced below by its
            // file. Its Two method returns 2.
            var results = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(new System.CodeDom.Compiler.CompilerParameters(new[] { "System.dll" }, library),
                "namespace Helpers { public static class Numbers { public static int Two() { return 2; } } }");
            Assert.False(results.Errors.HasErrors);
            NewSolution("Empty Solution");
            AnswerListNameForm<NewProjectForm>("Strategy", "Alpha");
            Global.SolutionManager.AddNewProject();
            Project project = Global.SolutionManager.ActiveSolution.Projects.Single();

            Answer<BrowseAssemblyCacheForm>(form =>
            {
                var list = GetField<ListBox>(form, "lbxItems");
                // The cache entry is picked by the start of its display name, which fixes the
                // assembly and its version.
                list.SelectedIndex = list.Items.IndexOf(list.Items.Cast<string>().Single(p => p.StartsWith("System.Web, Version=4.0.0.0,")));
                form.DialogResult = DialogResult.OK;
            });
            // The two calls differ only in their third argument. One is paired with the cache
            // answer above, the other with the file dialog answer below.
            Global.SolutionManager.AddNewProjectReference(project, false, true);
            AnswerFileDialog("Open", "Open", library);
            Global.SolutionManager.AddNewProjectReference(project, false, false);
            string text = File.ReadAllText(project.File.FullName);
            // A cache reference is written by its short name alone. A file reference gets a
            // HintPath with the library's full path.
            Assert.Contains("<Reference Include=\"System.Web\" />", text);
            Assert.Contains("<HintPath>" + library + "</HintPath>", text);

            // This class calls into both referenced assemblies, so Build returns non-null only if
            // both references resolve.
            File.WriteAllText(Path.Combine(project.File.DirectoryName, "Uses.cs"),
                "namespace Alpha { class Uses { object Value() { return System.Web.HttpUtility.HtmlEncode(\"<\" + Helpers.Numbers.Two()); } } }");
            Assert.NotNull(Global.SolutionRunner.Build());
        }
    }
}
