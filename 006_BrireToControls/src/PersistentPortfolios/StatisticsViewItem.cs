using System.Data;
using System.Drawing;

using PortfolioStatisticsResult = BrireTo.Portfolios.PortfolioStatisticsResult;

namespace BrireTo.Controls.PersistentPortfolios
{
    /// <summary>
    /// A row of the statistics grid: a category header (bold, no values) or one figure with its
    /// total, long and short values in the figure's format.
    /// </summary>
    public class StatisticsViewItem : DataRow
    {
        public StatisticsViewItem(DataRowBuilder builder) : base(builder)
        {
        }

        public PortfolioStatisticsResult Result { get; private set; }
        public string Group { get; set; }
        public bool IsCategory => Result == null;
        public Font Font { get; private set; }

        /// <summary>
        /// With no result the row is the header of category; the table's four columns are the
        /// name (Data) and the values of all, long and short trades.
        /// </summary>
        public void Init(PortfolioStatisticsResult result, string category, Font font)
        {
            Result = result;
            Font = font == null ? null : new Font(font, FontStyle.Bold);
            if (result == null)
            {
                Group = category;
                this[0] = category;
                return;
            }
            string format = string.IsNullOrEmpty(result.Format) ? "N2" : result.Format;
            this[0] = result.Name;
            this[1] = result.TotalValue.ToString(format);
            this[2] = result.LongValue.ToString(format);
            this[3] = result.ShortValue.ToString(format);
        }
    }
}
