/*
 * Loads a solution file into header, project and global-section objects, then loads the MSBuild
 * files of its C# and Python projects. It also restores start-up flags from a companion
 * ".Flow.suo" file beside the solution. Adding or removing a project updates the
 * configuration-platform and nested-project sections and then rewrites the whole solution file.
 * Changing the start-up projects writes only the companion file. Load has to run before saving,
 * adding projects or setting start-up projects, because the paths all come from the loaded file.
 */
using Microsoft.Build.Evaluation;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.XPath;

namespace TorleTor.Projects
{
    class Solution
    {
        /// <summary>
        /// Shared MSBuild evaluation collection that every loaded project is registered with, so
        /// Unload can release them all in one call.
        /// </summary>
        private Microsoft.Build.Evaluation.ProjectCollection projectCollection;
        /// <summary>
        /// Null until Load sets it; SaveSuoFile needs it.
        /// </summary>
        private FileInfo suoFile;

        private const String SECTION_SOLUTION_CONFIGURATION_PLATFORMS = "SolutionConfigurationPlatforms";
        private const String SECTION_PROJECT_CONFIGURATION_PLATFORMS = "ProjectConfigurationPlatforms";

        public Solution()
        {
            this.projectCollection = new Microsoft.Build.Evaluation.ProjectCollection();
            this.suoFile = null;
            this.Header = new SolutionHeader();
            this.Projects = new ProjectCollection();
            this.Global = new GlobalSectionCollection();
        }

        public FileInfo File { get; private set; }
        /// <summary>
        /// Requires Load first, since File is null until then.
        /// </summary>
        public String Name => Path.GetFileNameWithoutExtension(File.Name);
        public SolutionHeader Header { get; private set; }
        public ProjectCollection Projects { get; private set; }
        public GlobalSectionCollection Global { get; private set; }

        public void Load(FileInfo file)
        {
            this.File = file;
            // Parsing must finish first so that every project entry exists before any project file
            // is opened.
            SolutionConverter.Convert(System.IO.File.ReadAllLines(file.FullName), this);

            foreach (var project in this.Projects)
            {
                var type = ProjectTypeConverter.Convert(project.TypeGuid);
                // Entries of any other type keep their parsed text, but their files are never
                // loaded.
                if ((type == ProjectType.CSharp) || ((type == ProjectType.Python)))
                {
                    var fileInfo = new FileInfo(Path.Combine(this.File.DirectoryName, project.RelativePath));
                    project.Load(fileInfo, this.projectCollection);
                }
            }

            // Example: for C:\Work\App.sln the companion file is C:\Work\App.Flow.suo.
            this.suoFile = new FileInfo(Path.Combine(
                file.DirectoryName ?? String.Empty,
                Path.GetFileNameWithoutExtension(file.Name) + ".Flow.suo"));
            LoadSuoFile();
        }

        public void Unload()
        {
            this.projectCollection.UnloadAllProjects();
        }

        public void Save()
        {
            SolutionConverter.Convert(this, out String[] lines);
            System.IO.File.WriteAllLines(this.File.FullName, lines);
        }

        private void LoadSuoFile()
        {
            // A missing companion file is not an error; it simply marks no project.
            if (this.suoFile.Exists)
            {
                foreach (var line in System.IO.File.ReadAllLines(this.suoFile.FullName))
                {
                    // Lines that are not GUIDs, and GUIDs of projects not in this solution, are
                    // ignored.
                    if (Guid.TryParse(line, out Guid guid))
                    {
                        var project = this.Projects[guid];
                        if (project != null)
                        {
                            project.IsStartUp = true;
                        }
                    }
                }
            }
        }

        private void SaveSuoFile()
        {
            var lines = new List<String>();
            foreach (var project in this.Projects)
            {
                if (project.IsStartUp)
                {
                    // Uses the braced upper-case form that LoadSuoFile parses back with
                    // Guid.TryParse; the file is overwritten, and with no start-up projects it is
                    // left empty.
                    lines.Add(project.Guid.ToString("B").ToUpper());
                }
            }
            System.IO.File.WriteAllLines(this.suoFile.FullName, lines);
        }

        public Project AddProject(FileInfo file)
        {
            // The project is built with Guid.Empty and loaded before its Guid is read to build the
            // configuration entries below.
            var project = new Project(
                this,
                ProjectTypeConverter.Convert(ProjectType.CSharp),
                Path.GetFileNameWithoutExtension(file.Name),
                this.GetRelativePath(file.FullName),
                Guid.Empty);
            project.Load(file, this.projectCollection);

            this.Projects.Add(project);
            this.AddProjectConfigurationPlatforms(project);
            // Saves right away, so the file on disk already lists the new project when this
            // returns.
            this.Save();
            return project;
        }

        public void RemoveProject(Project project)
        {
            // The project is unloaded from the MSBuild collection before it leaves the solution,
            // and the file is saved only after all sections are cleaned up.
            project.Unload(this.projectCollection);
            this.Projects.Remove(project);
            this.RemoveProjectConfigurationPlatforms(project);

            var nested = this.Global.NestedProjects;
            if (nested != null)
            {
                // Nested-project items are keyed by the child's braced upper-case GUID; null means
                // the project was not nested.
                var item = nested.Items[project.Guid.ToString("B").ToUpper()];
                if (item != null)
                {
                    nested.Items.Remove(item);
                }
            }

            this.Save();
        }

        private void AddProjectConfigurationPlatforms(Project project)
        {
            // If the solution has no configuration list, a default one with Debug and Release for
            // Any CPU is created.
            var pre = this.Global[SECTION_SOLUTION_CONFIGURATION_PLATFORMS];
            if (pre == null)
            {
                pre = new Section(SECTION_SOLUTION_CONFIGURATION_PLATFORMS, "preSolution");
                pre.Items.Add(new SectionItem("Debug|Any CPU", "Debug|Any CPU"));
                pre.Items.Add(new SectionItem("Release|Any CPU", "Release|Any CPU"));
                this.Global.Add(pre);
            }

            var post = this.Global[SECTION_PROJECT_CONFIGURATION_PLATFORMS];
            if (post == null)
            {
                post = new Section(SECTION_PROJECT_CONFIGURATION_PLATFORMS, "postSolution");
                this.Global.Add(post);
            }

            // Each solution configuration yields two entries. With the two defaults the project
            // gets four, e.g. "{GUID}.Debug|Any CPU.ActiveCfg" and "{GUID}.Debug|Any CPU.Build.0",
            // both mapped to "Debug|Any CPU". If entries with these names already exist, the
            // name-keyed collection throws.
            String projGuid = project.Guid.ToString("B").ToUpper();
            foreach (var item in pre.Items)
            {
                String name = item.Name;
                post.Items.Add(new SectionItem(projGuid + "." + name + ".ActiveCfg", name));
                post.Items.Add(new SectionItem(projGuid + "." + name + ".Build.0", name));
            }
        }

        private void RemoveProjectConfigurationPlatforms(Project project)
        {
            var section = this.Global[SECTION_PROJECT_CONFIGURATION_PLATFORMS];
            if (section != null)
            {
                // A case-insensitive prefix test on the braced GUID finds entries in either case.
                // ToArray takes a snapshot of the matches before anything is removed, because
                // removing items while the Where query still enumerates the list would throw.
                var projectGuid = project.Guid.ToString("B");
                Array.ForEach(
                    section.Items
                        .Where(p => p.Name.StartsWith(projectGuid, StringComparison.CurrentCultureIgnoreCase))
                        .ToArray(),
                    item => section.Items.Remove(item));
            }
        }

        public void SetStartUpProjects(params Project[] projects)
        {
            // Every project is cleared first, so the arguments become the complete start-up set;
            // passing none clears them all.
            foreach (var otherProject in this.Projects)
            {
                otherProject.IsStartUp = false;
            }

            foreach (var project in projects)
            {
                project.IsStartUp = true;
            }

            this.SaveSuoFile();
        }

        public Project[] GetStartUpProjects()
        {
            var list = new List<Project>();
            foreach (var project in this.Projects)
            {
                if (project.IsStartUp)
                {
                    list.Add(project);
                }
            }
            return list.ToArray();
        }

        private String GetRelativePath(String absolutePath)
        {
            // Compared in upper case with exactly one trailing separator, so differences in case
            // or a trailing slash don't matter, and Substring keeps the original casing. Example:
            // directory C:\Work and path C:\work\App\App.csproj give App\App.csproj; paths outside
            // the directory are returned unchanged.
            var dir = this.File.DirectoryName.ToUpper().TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;

            if (absolutePath.ToUpper().StartsWith(dir))
            {
                return absolutePath.Substring(dir.Length);
            }

            return absolutePath;
        }
    }
}
