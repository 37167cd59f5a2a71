using BrireTo.Controls;

namespace TorleTor.Projects.UI
{
    /// <summary>
    /// View item for a Project
    /// </summary>
    internal class ProjectTemplateViewItem : TreeNodeBase
    {
        #region Instance Properties

        /// <summary>
        /// Gets or sets the template.
        /// </summary>
        /// <value>The template.</value>
        public ProjectTemplate Template { get; private set; }

        #endregion Instance Properties

        #region Instance Constructors

        /// <summary>
        /// Initializes a new instance of the ProjectTemplateViewItem class.
        /// </summary>
        /// <param name="template">The template.</param>
        public ProjectTemplateViewItem(ProjectTemplate template)
        {
            // The node text is not set here; the caller assigns it, as NewSolutionForm does from
            // the template name.
            Template = template;
        }

        #endregion Instance Constructors
    }
}
