namespace TorleTor.Projects.UI
{
    /// <summary>
    /// Python Dateiknoten
    /// </summary>
    internal class PyFileNode : ProjectItemNode
    {
        #region Instance Fields

        #endregion Instance Fields

        #region Instance Properties

        #endregion Instance Properties

        #region Instance Constructors

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="item">The item.</param>
        public PyFileNode(ProjectItem item)
            : base(item, 14)
        {
        }

        #endregion Instance Constructors

        #region Instance Methods

        #endregion Instance Methods
    }
}
