/*
 * Represents one portfolio as a data table row, writing the currency name and the formatted
 * account, position and total values into the first four columns.
 */
using System.Data;

using BrireTo.ExcelLib;

namespace BrireTo.Controls.Portfolios
{
    public class PortfolioValueViewItem : DataRow
    {
        public BrireTo.Portfolio Portfolio { get; private set; }


        public PortfolioValueViewItem(DataRowBuilder builder)
            : base(builder)
        {
        }

        /// <summary>
        /// Must run before any direct Update call, because Update reads Portfolio without a null
        /// check.
        /// </summary>
        public void SetPortfolio(BrireTo.Portfolio portfolio)
        {
            Portfolio = portfolio;
            Update();
        }

        public void Update()
        {
            this[0] = CurrencyId.GetName(Portfolio.Account.CurrencyId);
            this[1] = Portfolio.AccountValue.ToString("N");
            this[2] = Portfolio.PositionValue.ToString("N");
            this[3] = Portfolio.Value.ToString("N");
        }
    }
}
