using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Build.Construction;

namespace TorleTor.Projects
{
    /// <summary>
    /// One project entry of a solution file: its type, name, path and GUID as the solution names
    /// them, its ProjectSection blocks, and (for C# and Python projects) the project file opened
    /// through MSBuild, whose own items the Solution Explorer shows. The file is read as written,
    /// not evaluated: evaluating an SDK-style project needs the SDK's resolvers, which only load
    /// in the SDK's own runtime.
    /// </summary>
    class Project
    {
        private ProjectRootElement msbuildProject;

        public Project(Solution solution, Guid typeGuid, string name, string relativePath, Guid guid)
        {
            Solution = solution;
            TypeGuid = typeGuid;
            Name = name;
            RelativePath = relativePath;
            Guid = guid;
            Sections = new List<Section>();
        }

        public Solution Solution { get; private set; }
        public Guid TypeGuid { get; private set; }
        public string Name { get; private set; }
        public string RelativePath { get; private set; }
        public Guid Guid { get; private set; }

        /// <summary>
        /// The solution folder the project is nested in (NestedProjects), null at the top.
        /// </summary>
        public Project Parent { get; set; }

        public List<Section> Sections { get; private set; }

        public bool IsStartUp { get; set; }

        public bool IsPython => ProjectTypeConverter.Convert(TypeGuid) == ProjectType.Python;

        public FileInfo File { get; private set; }

        /// <summary>
        /// The files a solution folder lists in its SolutionItems section.
        /// </summary>
        public IEnumerable<SolutionItem> SolutionItems
        {
            get
            {
                foreach (Section section in Sections.Where(p => p.Name == "SolutionItems"))
                    foreach (SectionItem item in section.Items)
                        yield return new SolutionItem(this, item);
            }
        }

        /// <summary>
        /// The items the project file itself lists (none before Load).
        /// </summary>
        public IEnumerable<ProjectItem> ProjectItems
        {
            get
            {
                if (msbuildProject == null)
                    return new ProjectItem[0];
                return msbuildProject.Items.Select(p => new ProjectItem(this, p)).ToArray();
            }
        }

        /// <summary>
        /// Loads the project file; a project without a GUID takes the ProjectGuid the file names.
        /// </summary>
        public void Load(FileInfo file, Microsoft.Build.Evaluation.ProjectCollection collection)
        {
            File = file;
            msbuildProject = ProjectRootElement.Open(file.FullName, collection);
            string projectGuid = msbuildProject.Properties.LastOrDefault(p => p.Name == "ProjectGuid")?.Value;
            if (Guid == Guid.Empty && Guid.TryParse(projectGuid, out Guid guid))
                Guid = guid;
        }

        public void Unload(Microsoft.Build.Evaluation.ProjectCollection collection)
        {
            if (msbuildProject != null)
                collection.TryUnloadProject(msbuildProject);
            msbuildProject = null;
        }

        public void Save()
        {
            msbuildProject?.Save();
        }

        public IList<ProjectItem> AddItem(string itemType, string include, params KeyValuePair<string, string>[] metadata)
        {
            return new List<ProjectItem> { new ProjectItem(this, msbuildProject.AddItem(itemType, include, metadata)) };
        }

        public void RemoveItem(ProjectItem item)
        {
            item.Item.Parent.RemoveChild(item.Item);
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// One item (Compile, Reference, Content...) of a loaded project file.
    /// </summary>
    class ProjectItem
    {
        public ProjectItem(Project project, ProjectItemElement item)
        {
            Project = project;
            Item = item;
        }

        public Project Project { get; private set; }
        internal ProjectItemElement Item { get; private set; }

        public string ItemType => Item.ItemType;
        public string Include => Item.Include;

        /// <summary>
        /// The file name, e.g. "Strategy.cs" for "Strategies\Strategy.cs".
        /// </summary>
        public string Name => Include.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault() ?? Include;

        public string FullPath => Path.Combine(Project.File.DirectoryName ?? string.Empty, Include.Replace('\\', Path.DirectorySeparatorChar));

        public string GetMetadataValue(string name)
        {
            return Item.Metadata.LastOrDefault(p => p.Name == name)?.Value ?? string.Empty;
        }

        /// <summary>
        /// The folders of the item's path; a folder item (isFolder) is itself the last one.
        /// </summary>
        public string[] GetPath(bool isFolder)
        {
            var parts = Include.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
            return isFolder ? parts : parts.Take(parts.Length - 1).ToArray();
        }

        /// <summary>
        /// Two wrappers of the same MSBuild item are the same item.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is ProjectItem other && other.Item == Item;
        }

        public override int GetHashCode()
        {
            return Item.GetHashCode();
        }

        public override string ToString()
        {
            return Include;
        }
    }

    /// <summary>
    /// The projects of a solution in file order, found by GUID.
    /// </summary>
    class ProjectCollection : List<Project>
    {
        /// <summary>
        /// Null when no project has this GUID.
        /// </summary>
        public Project this[Guid guid] => this.FirstOrDefault(p => p.Guid == guid);
    }

    static class ProjectTypeConverter
    {
        private static readonly Guid SolutionFolder = new Guid("2150E333-8FDC-42A3-9474-1A3956D46DE8");
        private static readonly Guid CSharp = new Guid("FAE04EC0-301F-11D3-BF4B-00C04F79EFBC");
        private static readonly Guid CSharpSdk = new Guid("9A19103F-16F7-4668-BE54-9A1E7A4F7556");
        private static readonly Guid Python = new Guid("888888A0-9F3D-457C-B088-3A5042F75D52");

        public static ProjectType Convert(Guid typeGuid)
        {
            if (typeGuid == SolutionFolder) return ProjectType.SolutionFolder;
            if (typeGuid == CSharp || typeGuid == CSharpSdk) return ProjectType.CSharp;
            if (typeGuid == Python) return ProjectType.Python;
            return ProjectType.Unknown;
        }

        public static Guid Convert(ProjectType type)
        {
            switch (type)
            {
                case ProjectType.SolutionFolder: return SolutionFolder;
                case ProjectType.CSharp: return CSharp;
                case ProjectType.Python: return Python;
                default: return Guid.Empty;
            }
        }
    }

    class ProjectEventArgs : EventArgs
    {
        public ProjectEventArgs(Project project)
        {
            Project = project;
        }

        public Project Project { get; private set; }
    }

    class ProjectItemEventArgs : EventArgs
    {
        public ProjectItemEventArgs(ProjectItem item)
        {
            Item = item;
        }

        public ProjectItem Item { get; private set; }
    }
}
