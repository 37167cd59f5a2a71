/*
 * Defines the Solution Explorer's tree nodes. Each kind of solution, project or item gets its own
 * node class that fixes its image index and carries the object the properties pane shows through
 * PropertyObject. Folders swap between their collapsed and expanded images when UpdateImage is
 * called. SolutionNodeSorter orders the siblings at any level by a rank taken from the node's
 * class, then by text.
 */
using System.Collections;
using System.Collections.Generic;
using BrireTo;
using BrireTo.Controls;
using DevExpress.XtraTreeList.Nodes;

namespace TorleTor.Projects.UI
{
    /// <summary>
    /// A node of the Solution Explorer: the object the properties pane shows for it, and its
    /// image, which a folder changes as it opens and closes.
    /// </summary>
    internal class BaseNode : TreeNodeBase
    {
        public BaseNode(string text, int imageIndex)
            : base(text, imageIndex)
        {
        }

        /// <summary>
        /// Both image arguments given to the base are the collapsed index; expandedImageIndex is
        /// not passed on, so an expanded image shows only through FolderNode, which keeps it and
        /// applies it in UpdateImage.
        /// </summary>
        public BaseNode(string text, int collapsedImageIndex, int expandedImageIndex)
            : base(text, collapsedImageIndex, collapsedImageIndex)
        {
        }

        /// <summary>
        /// Null for nodes with nothing to show; the subclasses that wrap a solution or an item
        /// return that object.
        /// </summary>
        public virtual object PropertyObject => null;

        public virtual void UpdateImage()
        {
        }
    }

    internal class FolderNode : BaseNode
    {
        private readonly int collapsedImageIndex;
        private readonly int expandedImageIndex;

        /// <summary>
        /// Plain folders use image index 1 when closed and 2 when open, the same pair
        /// SolutionFolderNode passes.
        /// </summary>
        public FolderNode(string name)
            : this(name, 1, 2)
        {
        }

        public FolderNode(string name, int collapsedImageIndex, int expandedImageIndex)
            : base(name, collapsedImageIndex, expandedImageIndex)
        {
            this.collapsedImageIndex = collapsedImageIndex;
            this.expandedImageIndex = expandedImageIndex;
        }

        public string FolderName => Text;

        /// <summary>
        /// Sets both the normal and the selected image from Expanded, so it has to be called after
        /// the node opens or closes; nothing in this class calls it on its own.
        /// </summary>
        public override void UpdateImage()
        {
            ImageIndex = SelectImageIndex = Expanded ? expandedImageIndex : collapsedImageIndex;
        }
    }

    internal class SolutionNode : FolderNode
    {
        /// <summary>
        /// Passing 0 for both images keeps the solution's image the same whether it is expanded or
        /// not. The text reads Solution 'Name', and a null solution throws here on solution.Name.
        /// </summary>
        public SolutionNode(Solution solution)
            : base(string.Format("Solution '{0}'", solution.Name), 0, 0)
        {
            Solution = solution;
        }

        public Solution Solution { get; private set; }

        public override object PropertyObject => Solution;
    }

    internal class SolutionFolderNode : ProjectNode
    {
        public SolutionFolderNode(Project project)
            : base(project, 1, 2)
        {
        }
    }

    internal class CsProjectNode : ProjectNode
    {
        /// <summary>
        /// Python projects take image index 14, all others 6.
        /// </summary>
        public CsProjectNode(Project project)
            : base(project, project.IsPython ? 14 : 6)
        {
        }
    }

    internal class UnknownProjectNode : ProjectNode
    {
        public UnknownProjectNode(Project project)
            : base(project, 5)
        {
        }
    }

    internal class SolutionItemNode : BaseNode
    {
        public SolutionItemNode(SolutionItem item)
            : base(item.Name, 5)
        {
            Item = item;
        }

        public SolutionItem Item { get; private set; }

        public override object PropertyObject => Item;
    }

    internal class CompileNode : ProjectItemNode
    {
        public CompileNode(ProjectItem item)
            : base(item, 9)
        {
        }
    }

    internal class EmbeddedResourceNode : ProjectItemNode
    {
        public EmbeddedResourceNode(ProjectItem item)
            : base(item, 10)
        {
        }
    }

    internal class ContentNode : ProjectItemNode
    {
        public ContentNode(ProjectItem item)
            : base(item, 11)
        {
        }
    }

    /// <summary>
    /// The project's instruments.xml: the instruments a solution trades.
    /// </summary>
    internal class InstrumentsNode : ProjectItemNode
    {
        /// <summary>
        /// Instruments starts empty; filling it is left to whoever loads the file at Path.
        /// </summary>
        public InstrumentsNode(ProjectItem item)
            : base(item, 13)
        {
            Instruments = new List<Instrument>();
        }

        public List<Instrument> Instruments { get; private set; }

        public string Path => Item.FullPath;
    }

    /// <summary>
    /// Orders the Solution Explorer: folders (and the references folder) before projects and
    /// files, then by name.
    /// </summary>
    internal class SolutionNodeSorter : IComparer
    {
        /// <summary>
        /// Arguments that are not nodes become null after the as-casts. Rank gives null a 3, and
        /// string.Compare sorts a null text before any string, so mixed input still gets an order.
        /// Example: folder "src" (rank 1) comes before project "App" (rank 2); projects "b" and
        /// "App" compare case-insensitively, so "App" comes first.
        /// </summary>
        public int Compare(object x, object y)
        {
            var nodeX = x as TreeNodeBase;
            var nodeY = y as TreeNodeBase;
            int rankX = Rank(nodeX), rankY = Rank(nodeY);
            if (rankX != rankY)
                return rankX.CompareTo(rankY);
            return string.Compare(nodeX?.Text, nodeY?.Text, System.StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The type tests run from most to least specific, and their order matters. A
        /// SolutionFolderNode is also a ProjectNode, so it has to be caught first to rank with the
        /// folders. A SolutionNode, being a FolderNode, falls to rank 1.
        /// </summary>
        private static int Rank(TreeNodeBase node)
        {
            if (node is ReferenceFolderNode) return 0;
            if (node is SolutionFolderNode) return 1;
            if (node is ProjectNode) return 2;
            if (node is FolderNode) return 1;
            return 3;
        }
    }
}
