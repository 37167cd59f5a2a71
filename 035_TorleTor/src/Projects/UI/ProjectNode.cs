/*
 * Tree node for a project that keeps the Project it was built from and returns it as the object
 * whose properties are shown. Both constructors are protected, so only derived node types can
 * create one.
 */
using BrireTo.Controls;
using BrireTo.Users;

namespace TorleTor.Projects.UI
{
    /// <summary>
    /// Projektknoten
    /// </summary>
    internal class ProjectNode : FolderNode
    {
        #region Instance Properties

        public Project Project { get; private set; }

        #endregion Instance Properties

        #region Instance Constructors

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="project">The project.</param>
        protected ProjectNode(Project project, int collapsedImageIndex, int expandedImageIndex)
            : base(project.Name, collapsedImageIndex, expandedImageIndex)
        {
            this.Project = project;
        }

        /// <summary>
        /// Uses the same image for the collapsed and the expanded state.
        /// </summary>
        protected ProjectNode( Project project, int imageIndex )
            : this( project, imageIndex, imageIndex )
        {
        }

        #endregion Instance Constructors

        #region Instance Methods

        public void UpdateStatus()
        {
            // Reassigns the current text to itself; any refresh comes from the Text setter in the
            // base type.
            Text = Text;
        }

        /// <summary>
        /// Überschrieben von BaseNode, gibt das Projekt zurück.
        /// </summary>
        public override object PropertyObject
        {
            get { return this.Project; }
        }

        #endregion Instance Methods
    }
}
