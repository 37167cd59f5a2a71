/*
 * Drives the solution lifecycle of the editor. It creates, opens and closes solutions, and adds or
 * removes projects, references, folders and items, most of them after a WinForms dialog or a
 * yes/no confirmation. Every operation works on the single ActiveSolution, saves the edited
 * project, and then raises one of the events so views can refresh. Loading a solution also records
 * it in a recent-solutions list, which is read from solutions.recent.xml in the config folder at
 * construction and rewritten on every load. The open and create paths close any current solution
 * first, so only one is loaded at a time; most other members assume one is already loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LibGit2Sharp;
using TorleTor.Projects.UI;
using TorleTor.Properties;
using BrireTo.Shared;
using BrireTo.Shared.Gac;
using BrireTo.StrategyXml;

namespace TorleTor.Projects
{
    internal class SolutionManager
    {
        public SolutionManager()
        {
            // The list must exist before LoadRecentSolutions, which fills it in place rather than
            // replacing it.
            recentSolutions = new RecentSolutionList();
            LoadRecentSolutions();
        }

        public event EventHandler ActiveSolutionChanged;

        public event EventHandler<ProjectEventArgs> ProjectAdded;

        public event EventHandler<ProjectEventArgs> ProjectRemoved;

        public event EventHandler StartUpProjectsChanged;

        public event EventHandler<ProjectItemEventArgs> ProjectItemAdded;

        public event EventHandler<ProjectItemEventArgs> ProjectItemRemoved;

        public event EventHandler RecentSolutionsUpdated;

        /// <summary>
        /// Null when no solution is loaded. The members that add, remove or create projects
        /// dereference it without checking.
        /// </summary>
        public Solution ActiveSolution { get; private set; }

        public void CreateNewSolution()
        {
            // Ask user for solution info
            using (NewSolutionForm form = new NewSolutionForm())
            {
                if (form.ShowDialog(Global.MainForm) == DialogResult.OK)
                {
                    // Prepare solution location
                    DirectoryInfo directory = new DirectoryInfo(form.SolutionLocation);
                    // With the option on, the solution gets its own subfolder named after it, e.g.
                    // location C:\Work and name Demo give C:\Work\Demo\Demo.sln; otherwise the
                    // .sln goes straight into C:\Work.
                    if (form.CreateSolutionDirectory)
                    {
                        directory = new DirectoryInfo(Path.Combine(directory.FullName, form.SolutionName));
                    }

                    if (!directory.Exists)
                    {
                        directory.Create();
                    }

                    // The current solution is closed only after the dialog is accepted and the
                    // folder exists, so a cancelled dialog leaves it open.
                    if (ActiveSolution != null)
                    {
                        CloseSolution();
                    }

                    // Create new solution file
                    FileInfo file = new FileInfo(Path.Combine(directory.FullName, form.SolutionName + ".sln"));
                    // The new .sln is the bytes of a bundled empty-solution resource, then loaded
                    // like any existing file; this sets ActiveSolution, which CreateNewProject
                    // needs.
                    File.WriteAllBytes(file.FullName, Resources.EmptySolution);
                    LoadSolution(file);

                    // Create first project (if not empty solution selected)
                    if (form.ProjectTemplate != null && form.ProjectTemplate.VSTemplate.Data.Name != "Empty Solution")
                    {
                        // The first project reuses the solution name as its project name.
                        CreateNewProject(form.ProjectTemplate, form.SolutionName);
                    }

                    Global.DockManager.Open(typeof(SolutionExplorerWindow));
                }
            }
        }

        /// <summary>
        /// Expects an active solution, because the generator writes into the folder of the solution
        /// file and each result is added to that solution.
        /// </summary>
        private void CreateNewProject(ProjectTemplate projectTemplate, string projectName)
        {
            ProjectGenerator generator = new ProjectGenerator(projectTemplate);
            Dictionary<string, Guid> guidReplaces = new Dictionary<string, Guid>();
            // Offers 99 fresh GUIDs under the keys $guid1$ to $guid99$, so each such placeholder
            // in the template gets its own value.
            for (int i = 1; i < 100; i++)
            {
                guidReplaces["$guid" + i + "$"] = Guid.NewGuid();
            }

            ProjectGeneratorResults results = generator.Generate(ActiveSolution.File.Directory, projectName, guidReplaces);
            // Projects are added only when generation reports no errors; otherwise nothing is
            // added and the errors are shown together, separated by blank lines.
            if (results.Errors.Length == 0)
            {
                foreach (FileInfo file in results.Files)
                {
                    Project project = ActiveSolution.AddProject(file);
                    OnProjectAdded(project);
                    // Only when this is the first project of the solution, and only if it converts
                    // to C#, does it become the startup project; later projects leave the startup
                    // choice unchanged.
                    if (ActiveSolution.Projects.Count == 1)
                    {
                        if (ProjectTypeConverter.Convert(project.TypeGuid) == ProjectType.CSharp)
                        {
                            SetAsStartUpProject(project);
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show(Global.MainForm,
                    String.Join(Environment.NewLine + Environment.NewLine, results.Errors),
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        public void OpenSolution()
        {
            using (DevExpress.XtraEditors.XtraOpenFileDialog openFileDialog = new DevExpress.XtraEditors.XtraOpenFileDialog())
            {
                // The dialog starts in the configured solutions folder.
                openFileDialog.InitialDirectory = Global.Setup.Folders.Solutions.FullName;
                openFileDialog.Filter = "Solutions|*.sln|All files|*.*";
                if (openFileDialog.ShowDialog(Global.MainForm) == DialogResult.OK)
                {
                    if (ActiveSolution != null)
                    {
                        CloseSolution();
                    }

                    FileInfo file = new FileInfo(openFileDialog.FileName);
                    LoadSolution(file);

                    Global.DockManager.Open(typeof(SolutionExplorerWindow));
                }
            }
        }

        /// <summary>
        /// Unlike the dialog version it opens the remembered file directly, without checking here
        /// that the file still exists.
        /// </summary>
        public void OpenSolution(RecentSolution recentSolution)
        {
            if (ActiveSolution != null)
            {
                CloseSolution();
            }

            LoadSolution(recentSolution.File);

            Global.DockManager.Open(typeof(SolutionExplorerWindow));
        }

        /// <summary>
        /// Editors and the error list are closed before the unload, while ActiveSolution is still
        /// set. It must be non-null, as UnloadSolution dereferences it.
        /// </summary>
        public void CloseSolution()
        {
            Global.EditorManager.CloseAll();
            Global.ToolWindowManager.CloseErrorList();
            UnloadSolution();
        }

        /// <summary>
        /// The new project is generated into the current solution's folder by CreateNewProject, so
        /// an active solution is required.
        /// </summary>
        public void AddNewProject()
        {
            using (NewProjectForm form = new NewProjectForm())
            {
                if (form.ShowDialog(Global.MainForm) == DialogResult.OK)
                {
                    CreateNewProject(form.ProjectTemplate, form.ProjectName);
                }
            }
        }

        public void AddExistingProject()
        {
            using (DevExpress.XtraEditors.XtraOpenFileDialog openFileDialog = new DevExpress.XtraEditors.XtraOpenFileDialog())
            {
                openFileDialog.Filter = "Projects|*.csproj|All files|*.*";
                if (openFileDialog.ShowDialog(Global.MainForm) == DialogResult.OK)
                {
                    FileInfo file = new FileInfo(openFileDialog.FileName);
                    // The chosen .csproj is added as is; no file is copied or generated.
                    Project project = ActiveSolution.AddProject(file);
                    OnProjectAdded(project);
                }
            }
        }

        /// <summary>
        /// Adds references in one of three ways: fromSolution takes precedence over fromGac, and
        /// when both are false the user picks a .dll from disk.
        /// </summary>
        public void AddNewProjectReference(Project project, bool fromSolution, bool fromGac)
        {
            if (fromSolution)
            {
                // Get list of compatible projects
                List<Project> projects = new List<Project>();
                foreach (Project projectInSolution in ActiveSolution.Projects)
                {
                    // The target project never lists itself as a candidate.
                    if (projectInSolution != project)
                    {
                        // Taken together with the next check, a Python candidate always fails one
                        // of the two tests, whatever the target is, so only non-Python projects
                        // are offered.
                        if (project.IsPython || !projectInSolution.IsPython)
                        {
                            if (!project.IsPython || !projectInSolution.IsPython)
                            {
                                projects.Add(projectInSolution);
                            }
                        }
                    }
                }

                if (projects.Count == 0)
                {
                    MessageBox.Show(
                        Global.MainForm,
                        "The solution does not contain projects to add.",
                        "Add Project Reference",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    return;
                }

                using (SelectProjectForm form = new SelectProjectForm())
                {
                    form.Init(projects.ToArray());
                    if (form.ShowDialog(Global.MainForm) == DialogResult.OK)
                    {
                        foreach (Project selectedProject in form.SelectedProjects)
                        {
                            // The reference path is stored relative to the folder of the referring
                            // project, e.g. ..\Other\Other.csproj.
                            string relativePathOfSelectedProject = GetRelativePath(project.File.DirectoryName, selectedProject.File.FullName);

                            IList<ProjectItem> items = project.AddItem(
                                "ProjectReference",
                                relativePathOfSelectedProject,
                                new KeyValuePair<string, string>("Name", selectedProject.Name),
                                new KeyValuePair<string, string>("Project", selectedProject.Guid.ToString("B").ToUpper()));
                            // The project is saved after each selected reference, before its items
                            // are announced.
                            project.Save();

                            foreach (ProjectItem item in items)
                            {
                                OnProjectItemAdded(item);
                            }
                        }
                    }
                }
            }
            else if (fromGac)
            {
                using (BrowseAssemblyCacheForm form = new BrowseAssemblyCacheForm())
                {
                    if (form.ShowDialog(Global.MainForm) == DialogResult.OK)
                    {
                        foreach (AssemblyInfo assemblyInfo in form.SelectedAssemblies)
                        {
                            // A cache assembly is referenced by name only, with no HintPath.
                            IList<ProjectItem> items = project.AddItem("Reference", assemblyInfo.Name);
                            project.Save();

                            foreach (ProjectItem item in items)
                            {
                                OnProjectItemAdded(item);
                            }
                        }
                    }
                }
            }
            else
            {
                using (DevExpress.XtraEditors.XtraOpenFileDialog openFileDialog = new DevExpress.XtraEditors.XtraOpenFileDialog())
                {
                    openFileDialog.Filter = "Assemblies|*.dll|All Files|*.*";
                    if (openFileDialog.ShowDialog(Global.MainForm) == DialogResult.OK)
                    {
                        // The reference is named after the file without its extension, and its
                        // HintPath keeps the full path exactly as chosen in the dialog.
                        IList<ProjectItem> items = project.AddItem("Reference",
                            Path.GetFileNameWithoutExtension(openFileDialog.FileName), new KeyValuePair<string, string>("HintPath", openFileDialog.FileName));
                        project.Save();
                        foreach (ProjectItem item in items)
                        {
                            OnProjectItemAdded(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the project entry goes away; nothing on disk is touched, and a "No" answer changes
        /// nothing.
        /// </summary>
        public void RemoveProjectReference(ProjectItem item)
        {
            if (MessageBox.Show(
                Global.MainForm,
                $"Do you really want to remove reference to {item.Name} ?",
                "Remove Reference",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Project project = item.Project;
                project.RemoveItem(item);
                project.Save();

                OnProjectItemRemoved(item);
            }
        }

        public void AddNewProjectFolder(Project project, string[] path)
        {
            // Ask user for new folder name
            using (NewProjectFolderForm form = new NewProjectFolderForm())
            {
                if (form.ShowDialog(Global.MainForm) == DialogResult.OK)
                {
                    // Compose folder name and full path
                    string folderName = Path.Combine(new List<string>(path) { form.FolderName }.ToArray());
                    // A project file with no directory name falls back to an empty string, so the
                    // path stays relative to the current directory.
                    DirectoryInfo directory = new DirectoryInfo(Path.Combine(project.File.DirectoryName ?? string.Empty, folderName));

                    // Create folder in file system
                    directory.Create();

                    // Create folder in project
                    IList<ProjectItem> items = project.AddItem("Folder", folderName);
                    // The disk folder is created before the project item; DirectoryInfo.Create
                    // does nothing if the folder already exists.
                    project.Save();

                    // Raise event for each added item
                    foreach (ProjectItem item in items)
                    {
                        OnProjectItemAdded(item);
                    }
                }
            }
        }

        public void AddNewProjectItem(Project project, string[] path)
        {
            // Ask user for new item template and name
            using (NewProjectItemForm form = new NewProjectItemForm())
            {
                if (form.ShowDialog(Global.MainForm) == DialogResult.OK)
                {
                    // Convert string array path to string
                    string folderName = Path.Combine(path);

                    ProjectItemGenerator generator = new ProjectItemGenerator(form.ItemTemplate, project.Name);
                    DirectoryInfo directory = new DirectoryInfo(Path.Combine(project.File.DirectoryName ?? string.Empty, folderName));
                    // The generator writes its files into the target folder and returns them. Each
                    // one is added as a Compile item, and the project is saved once after all of
                    // them.
                    ProjectItemGeneratorResults results = generator.Generate(directory, form.ItemName);
                    if (results.Errors.Length == 0)
                    {
                        List<ProjectItem> items = new List<ProjectItem>();
                        foreach (FileInfo file in results.Files)
                        {
                            // At the root the item name is just the file name; otherwise it is
                            // prefixed with the folder, e.g. Src\Foo.cs.
                            string relativeFileName = folderName == "" ? file.Name : Path.Combine(folderName, file.Name);
                            items.AddRange(project.AddItem("Compile", relativeFileName));
                        }
                        project.Save();

                        // Raise event for each added item
                        foreach (ProjectItem item in items)
                        {
                            OnProjectItemAdded(item);
                        }
                    }
                    else
                    {
                        MessageBox.Show(Global.MainForm,
                            String.Join(Environment.NewLine + Environment.NewLine, results.Errors),
                            "Error",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Writes a new symbols XML document as instruments.xml into the folder given by path,
        /// replacing any file already there, and adds it as content copied to the output on every
        /// build.
        /// </summary>
        public void AddInstruments(Project project, string[] path)
        {
            // Convert string array path to string
            string folderName = Path.Combine(path);
            string itemName = "instruments.xml";
            string fullPathName = Path.Combine(project.File.DirectoryName ?? string.Empty, folderName, itemName);

            // Generate xml document
            SymbolsXmlDocument document = new SymbolsXmlDocument();
            document.Save(fullPathName);

            // Add item to project
            string relativeFileName = folderName == "" ? itemName : Path.Combine(folderName, itemName);
            IList<ProjectItem> items = project.AddItem("Content", relativeFileName, new KeyValuePair<string, string>("CopyToOutputDirectory", "Always"));
            project.Save();

            // Raise event for each added item
            foreach (ProjectItem item in items)
            {
                OnProjectItemAdded(item);
            }
        }

        /// <summary>
        /// Matches by item name alone, so an instruments.xml in any folder counts.
        /// </summary>
        public void RemoveInstruments(Project project)
        {
            foreach (ProjectItem item in project.ProjectItems)
            {
                if (item.Name == "instruments.xml")
                {
                    // DeleteProjectItem still asks for confirmation. The loop stops at the first
                    // match, so at most one item is deleted per call, even if the user declines.
                    DeleteProjectItem(item);
                    return;
                }
            }
        }

        public void SetAsStartUpProject(Project project)
        {
            // Replaces the whole startup set with this one project.
            ActiveSolution.SetStartUpProjects(new Project[] { project });
            OnStartUpProjectsChanged();
        }

        public void OpenProjectItem(ProjectItem item)
        {
            FileInfo file = new FileInfo(item.FullPath);
            Global.EditorManager.Open(file);
        }

        public void DeleteProjectItem(ProjectItem item)
        {
            if (MessageBox.Show(
                Global.MainForm,
                $"Do you really want to delete {item.Name} ?",
                "Delete",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Project project = item.Project;

                // The file on disk is deleted before the project entry is removed. FileInfo.Delete
                // raises no error if the file is already gone.
                FileInfo fileInfo = new FileInfo(item.FullPath);
                fileInfo.Delete();

                project.RemoveItem(item);
                project.Save();

                OnProjectItemRemoved(item);
            }
        }

        /// <summary>
        /// Deletes the folder with what it holds from the disk, and its items from the project;
        /// false if the user keeps it.
        /// </summary>
        public bool DeleteProjectFolder(Project project, string[] path)
        {
            if (MessageBox.Show(
                Global.MainForm,
                $"Do you really want to delete {path.Last()} ?",
                "Delete",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) != DialogResult.Yes)
                return false;

            // The folder is looked up below the project folder; a missing folder is not an error,
            // and only the project items are then removed.
            DirectoryInfo directory = new DirectoryInfo(Path.Combine(project.File.DirectoryName ?? string.Empty, Path.Combine(path)));
            if (directory.Exists)
                directory.Delete(true);

            // The folder's own item and the items under it
            foreach (ProjectItem item in project.ProjectItems.Where(p => p.GetPath(p.ItemType == "Folder").Take(path.Length).SequenceEqual(path)))
                project.RemoveItem(item);
            // Unlike the other removals, no ProjectItemRemoved event is raised here; the caller
            // learns the outcome from the return value.
            project.Save();
            return true;
        }

        public void RemoveProject(Project project)
        {
            if (MessageBox.Show(
                Global.MainForm,
                $"Do you really want to remove project {project.Name} ?",
                "Remove Project",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The project is removed from the solution only after a "Yes"; ProjectRemoved is
                // raised afterwards.
                ActiveSolution.RemoveProject(project);

                OnProjectRemoved(project);
            }
        }

        /// <summary>
        /// ActiveSolution is set only after Load returns, so a failing load leaves the previous
        /// state unchanged and raises no event.
        /// </summary>
        private void LoadSolution(FileInfo file)
        {
            Solution solution = new Solution();
            solution.Load(file);
            ActiveSolution = solution;
            // Handlers see the new ActiveSolution, and the recent list is updated only after they
            // have run.
            OnActiveSolutionChanged();

            UpdateRecentSolutions();
        }

        private void UnloadSolution()
        {
            ActiveSolution.Unload();
            ActiveSolution = null;
            // Handlers see ActiveSolution already null.
            OnActiveSolutionChanged();
        }

        private void OnActiveSolutionChanged()
        {
            // Raises the event only when there are subscribers, so nothing happens with no
            // handlers. The other On… helpers below follow the same pattern.
            if (ActiveSolutionChanged != null)
            {
                ActiveSolutionChanged(this, EventArgs.Empty);
            }
        }

        private void OnProjectAdded(Project project)
        {
            if (ProjectAdded != null)
            {
                ProjectAdded(this, new ProjectEventArgs(project));
            }
        }

        private void OnProjectRemoved(Project project)
        {
            if (ProjectRemoved != null)
            {
                ProjectRemoved(this, new ProjectEventArgs(project));
            }
        }

        private void OnStartUpProjectsChanged()
        {
            if (StartUpProjectsChanged != null)
            {
                StartUpProjectsChanged(this, EventArgs.Empty);
            }
        }

        private void OnProjectItemAdded(ProjectItem item)
        {
            if (ProjectItemAdded != null)
            {
                ProjectItemAdded(this, new ProjectItemEventArgs(item));
            }
        }

        private void OnProjectItemRemoved(ProjectItem item)
        {
            if (ProjectItemRemoved != null)
            {
                ProjectItemRemoved(this, new ProjectItemEventArgs(item));
            }
        }

        private void OnRecentSolutionsUpdated()
        {
            if (RecentSolutionsUpdated != null)
            {
                RecentSolutionsUpdated(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Each direct subfolder of Templates\ProjectTemplates is one template only if it holds
        /// exactly one .vstemplate file; folders with none or several are skipped. A missing
        /// ProjectTemplates folder makes GetDirectories throw.
        /// </summary>
        public ProjectTemplate[] GetProjectTemplates()
        {
            List<ProjectTemplate> templates = new List<ProjectTemplate>();
            DirectoryInfo templateDirectory = new DirectoryInfo(Path.Combine(Global.Setup.Folders.Templates.FullName, "ProjectTemplates"));
            foreach (DirectoryInfo directory in templateDirectory.GetDirectories())
            {
                FileInfo[] files = directory.GetFiles("*.vstemplate");
                if (files.Length == 1)
                {
                    FileInfo file = files[0];
                    ProjectTemplate template = new ProjectTemplate(file, VSTemplateParser.Parse(file));
                    templates.Add(template);
                }
            }
            return templates.ToArray();
        }

        /// <summary>
        /// Same scan as GetProjectTemplates, in Templates\ItemTemplates, producing item templates.
        /// </summary>
        public ProjectItemTemplate[] GetProjectItemTemplates()
        {
            List<ProjectItemTemplate> templates = new List<ProjectItemTemplate>();
            DirectoryInfo templateDirectory = new DirectoryInfo(Path.Combine(Global.Setup.Folders.Templates.FullName, "ItemTemplates"));
            foreach (DirectoryInfo directory in templateDirectory.GetDirectories())
            {
                FileInfo[] files = directory.GetFiles("*.vstemplate");
                if (files.Length == 1)
                {
                    FileInfo file = files[0];
                    ProjectItemTemplate template = new ProjectItemTemplate(file, VSTemplateParser.Parse(file));
                    templates.Add(template);
                }
            }
            return templates.ToArray();
        }

        /// <summary>
        /// Same scan in Templates\SolutionTemplates. Solution templates share the ProjectTemplate
        /// type, so they go to the same generator path.
        /// </summary>
        public ProjectTemplate[] GetSolutionTemplates()
        {
            List<ProjectTemplate> templates = new List<ProjectTemplate>();
            DirectoryInfo templateDirectory = new DirectoryInfo(Path.Combine(Global.Setup.Folders.Templates.FullName, "SolutionTemplates"));
            foreach (DirectoryInfo directory in templateDirectory.GetDirectories())
            {
                FileInfo[] files = directory.GetFiles("*.vstemplate");
                if (files.Length == 1)
                {
                    FileInfo file = files[0];
                    ProjectTemplate template = new ProjectTemplate(file, VSTemplateParser.Parse(file));
                    templates.Add(template);
                }
            }
            return templates.ToArray();
        }

        /// <summary>
        /// Upper bound kept on disk; entries past it are dropped from the end after sorting.
        /// </summary>
        private const int MAX_RECENT_SOLUTIONS = 32;

        /// <summary>
        /// Upper bound handed to callers. With both limits at 32, every stored entry is returned.
        /// </summary>
        private const int SHOW_RECENT_SOLUTIONS = 32;

        /// <summary>
        /// Filled once in the constructor and changed only by UpdateRecentSolutions; kept in
        /// SortByDates order.
        /// </summary>
        private RecentSolutionList recentSolutions;

        /// <summary>
        /// Returns a new list, so callers cannot add to or remove from the stored one, though the
        /// entries themselves are shared.
        /// </summary>
        public RecentSolutionList GetRecentSolutions()
        {
            RecentSolutionList result = new RecentSolutionList();
            for (int i = 0; i < recentSolutions.Count && i < SHOW_RECENT_SOLUTIONS; i++)
            {
                result.Add(recentSolutions[i]);
            }

            return result;
        }

        private void UpdateRecentSolutions()
        {
            RecentSolution recentSolution = new RecentSolution(ActiveSolution);
            // An entry equal to the new one, by the list's own equality, is removed first, so
            // reopening a solution moves it instead of listing it twice.
            recentSolutions.Remove(recentSolution);
            recentSolutions.Add(recentSolution);
            recentSolutions.SortByDates();
            // After sorting, any excess beyond 32 entries is dropped from the end, e.g. 33 entries
            // lose the last one.
            while (recentSolutions.Count > MAX_RECENT_SOLUTIONS)
            {
                recentSolutions.RemoveAt(recentSolutions.Count - 1);
            }

            // The list is written to disk on every load, before subscribers are told about it.
            SaveRecentSolutions();
            OnRecentSolutionsUpdated();
        }

        private void SaveRecentSolutions()
        {
            RecentSolutionListUtil.Save(recentSolutions, GetRecentSolutionsFileName());
        }

        private void LoadRecentSolutions()
        {
            string fileName = GetRecentSolutionsFileName();
            // A missing file simply leaves the list empty.
            if (File.Exists(fileName))
            {
                RecentSolutionListUtil.Load(fileName, recentSolutions);
                recentSolutions.SortByDates();
            }
        }

        /// <summary>
        /// The path of a file relative to a folder (Path.GetRelativePath, which .NET Framework lacks).
        /// </summary>
        private static string GetRelativePath(string folder, string file)
        {
            // The trailing separator makes Uri treat the last segment as a folder. Without it,
            // C:\Sol\A would act like a file inside C:\Sol, and the result would lose a level.
            var folderUri = new Uri(folder.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
            // E.g. folder C:\Sol\A and file C:\Sol\B\B.csproj give ../B/B.csproj, then
            // ..\B\B.csproj. Unescaping turns %20 back into spaces.
            return Uri.UnescapeDataString(folderUri.MakeRelativeUri(new Uri(file)).ToString()).Replace('/', Path.DirectorySeparatorChar);
        }

        private string GetRecentSolutionsFileName()
        {
            return Path.Combine(Global.Setup.Folders.Config.FullName, "solutions.recent.xml");
        }
    }
}
