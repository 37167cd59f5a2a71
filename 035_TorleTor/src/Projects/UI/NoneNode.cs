namespace TorleTor.Projects.UI
{
    /// <summary>
    /// Dateiknoten
    /// </summary>
    internal class NoneNode : ProjectItemNode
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
        public NoneNode(ProjectItem item)
            : base(item, 12)
        {
        }

        #endregion Instance Constructors

        #region Instance Methods

        #endregion Instance Methods
    }
}
