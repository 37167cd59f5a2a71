/*
 * Tree node for a project reference, drawn with the reference image index.
 */
namespace TorleTor.Projects.UI
{
    /// <summary>
    /// Projektreferenzknoten
    /// </summary>
    internal class ProjectReferenceNode : ReferenceNode
    {
        #region Instance Constructors

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="item">The item.</param>
        public ProjectReferenceNode(ProjectItem item)
            : base(item)
        {
            // Replaces the caption set from item.Name with the item's "Name" metadata value.
            Text = item.GetMetadataValue("Name");
        }

        #endregion Instance Constructors

        #region Instance Methods

        #endregion Instance Methods
    }
}
