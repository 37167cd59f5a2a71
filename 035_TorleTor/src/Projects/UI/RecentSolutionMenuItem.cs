using System.IO;
using DevExpress.XtraBars;

namespace TorleTor.Projects.UI
{
    /// <summary>
    /// Recently used solution menu item.
    /// </summary>
    internal class RecentSolutionMenuItem : BarButtonItem
    {
        #region Instance Properties

        /// <summary>
        /// Gets the solution file.
        /// </summary>
        /// <value>The information.</value>
        public RecentSolution Solution { get; private set; }

        #endregion Instance Properties

        #region Instance Constructors

        /// <summary>
        /// Initializes a new instance of the RecentSolutionMenuItem class.
        /// </summary>
        /// <param name="solution">The recent solution.</param>
        public RecentSolutionMenuItem(RecentSolution solution)
        {
            // The caption is the solution file's full path.
            Solution = solution;
            Caption = solution.File.FullName;
        }

        #endregion Instance Constructors
    }
}
