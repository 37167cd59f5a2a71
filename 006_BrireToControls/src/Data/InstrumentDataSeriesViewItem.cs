using System.Windows.Forms;

namespace BrireTo.Controls.Data
{
    /// <summary>
    /// A row of the data manager's series list: symbol, item count, first and last date.
    /// </summary>
    internal class InstrumentDataSeriesViewItem : ListViewItem
    {
        public InstrumentDataSeriesViewItem(InstrumentDataSeries series)
            : base(new string[4])
        {
            Series = series;
            Update();
        }

        public InstrumentDataSeries Series { get; private set; }

        /// <summary>
        /// Rereads the count and the dates; an empty series shows "-" for them.
        /// </summary>
        public void Update()
        {
            var dataSeries = Series.DataSeries;
            SubItems[0].Text = Series.Instrument.Symbol;
            SubItems[1].Text = dataSeries.Count.ToString("n0");
            SubItems[2].Text = dataSeries.Count > 0 ? dataSeries.DateTime1.ToString() : "-";
            SubItems[3].Text = dataSeries.Count > 0 ? dataSeries.DateTime2.ToString() : "-";
        }
    }
}
