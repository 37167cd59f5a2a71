/*
 * Tree node for a single portfolio that keeps its name for lookup after the node is created.
 */
namespace BrireTo.Controls.Portfolios
{
    class PortfolioNode : TreeNodeBase
    {
        public string PortfolioName { get; private set; }

        public PortfolioNode(string portfolioName)
            : base(portfolioName, 0)
        {
            PortfolioName = portfolioName;
        }
    }
}
