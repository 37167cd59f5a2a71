/*
 * Carries a portfolio name as the payload of an event raised when a portfolio is involved.
 */
using System;

using BrireTo;

namespace BrireTo.Controls.Portfolios
{
    public class PortfolioNameEventArgs : EventArgs
    {
        public string PortfolioName { get; private set; }

        public PortfolioNameEventArgs(string portfolioName)
        {
            PortfolioName = portfolioName;
        }
    }
}
