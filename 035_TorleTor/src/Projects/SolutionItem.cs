/*
 * Wraps a section item whose value is a path relative to the solution, giving its file name and
 * its absolute path under the solution's directory.
 */
using System;
using System.IO;

namespace TorleTor.Projects
{
    class SolutionItem
    {
        private SectionItem item;

        public SolutionItem(Project project, SectionItem item)
        {
            this.Project = project;
            this.item = item;
        }

        public Project Project { get; private set; }
        public String Name
        {
            get
            {
                // Splits on both separators and drops empty pieces, so "docs\readme.md" and
                // "docs/readme.md" both give "readme.md".
                var parts = this.item.Value.Split(new char[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
                return parts[parts.Length - 1];
            }
        }
        public String FullPath => System.IO.Path.Combine(this.Project.Solution.File.DirectoryName, this.item.Value);
    }
}
