using BrireTo.Controls;

namespace TorleTor.Projects.UI
{
    /// <summary>
    /// Referenzknoten
    /// </summary>
    internal class ReferenceNode : ProjectItemNode
    {
        #region Instance Constructors

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="item">The item.</param>
        public ReferenceNode(ProjectItem item)
            : base(item, 7)
        {
        }

        #endregion Instance Constructors

        #region Instance Methods

        #endregion Instance Methods
    }
}
