using BrireTo.Controls;

namespace TorleTor.Projects.UI
{
    /// <summary>
    /// Ordnerknoten
    /// </summary>
    internal class ReferenceFolderNode : FolderNode
    {
        #region Instance Constructors

        /// <summary>
        /// Konstruktor
        /// </summary>
        public ReferenceFolderNode()
            : base("References", 3, 4)
        {
        }

        #endregion Instance Constructors

        #region Instance Methods

        #endregion Instance Methods
    }
}
