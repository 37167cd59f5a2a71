using BrireTo.Controls;

namespace TorleTor.Projects.UI
{
    /// <summary>
    /// Projektelementknoten
    /// </summary>
    internal class ProjectItemNode : BaseNode
    {
        #region Instance Properties

        /// <summary>
        /// Gets or sets the project item.
        /// </summary>
        /// <value>The item.</value>
        public ProjectItem Item { get; private set; }

        /// <summary>
        /// The item is exposed as the object whose properties are shown for this node.
        /// </summary>
        public override object PropertyObject
        {
            get { return Item; }
        }

        #endregion Instance Properties

        #region Instance Constructors

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="item">The item.</param>
        public ProjectItemNode(ProjectItem item, int imageIndex)
            : base(item.Name, imageIndex)
        {
            // Text and image come from the item at construction; later renames of the item do not
            // update the node text.
            Item = item;
        }

        #endregion Instance Constructors

        #region Instance Methods

       #endregion Instance Methods
    }
}
