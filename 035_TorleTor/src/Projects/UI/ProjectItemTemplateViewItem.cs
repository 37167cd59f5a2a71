using BrireTo.Controls;

namespace TorleTor.Projects.UI
{
    /// <summary>
    /// View item for a Project Item
    /// </summary>
    internal class ProjectItemTemplateViewItem : TreeNodeBase
    {
        #region Instance Properties

        /// <summary>
        /// Gets or sets the template.
        /// </summary>
        /// <value>The template.</value>
        public ProjectItemTemplate Template { get; private set; }

        #endregion Instance Properties

        #region Instance Constructors

        /// <summary>
        /// Initializes a new instance of the ProjectItemTemplateViewItem class.
        /// </summary>
        /// <param name="template">The template.</param>
        public ProjectItemTemplateViewItem(ProjectItemTemplate template)
        {
            // The node text is not set here and must be assigned by the caller.
            Template = template;
        }

        #endregion Instance Constructors
    }
}
