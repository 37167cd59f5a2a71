/*
 * Turns the trades or bars of chosen data series into time bars of a size given in seconds, then
 * counts them and, when asked, saves each one to its instrument's data. Init takes the series and
 * the save switch and must run before the Compress button is clicked. The click handler reads the
 * size from the spinner, runs the static Compress over every series in turn and writes the total
 * to the result label.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace BrireTo.Shared.Data.Bars
{
    /// <summary>
    /// Compress Bars (data manager, instrument data): makes time bars of the chosen size from the
    /// trades or bars of the selected series and saves them to the instruments' data.
    /// </summary>
    public class CompressBarsForm : XtraForm
    {
        /// <summary>
        /// Starts empty so that a click before Init, or an Init given null, loops over nothing.
        /// </summary>
        private DataSeries[] seriesList = new DataSeries[0];
        private NumericUpDown nudBarSize;
        private Label lblResult;
        private Button btnCompress;
        private Button btnClose;

        public CompressBarsForm()
        {
            InitializeComponent();
        }

        /// <param name="seriesList">the series to compress</param>
        /// <param name="saveBars">save the bars made (otherwise only count them)</param>
        public void Init(DataSeries[] seriesList, bool saveBars)
        {
            this.seriesList = seriesList ?? new DataSeries[0];
            SaveBars = saveBars;
            lblResult.Text = string.Format("{0} series selected.", this.seriesList.Length);
        }

        public bool SaveBars { get; private set; }

        /// <summary>
        /// Time bars of barSize seconds from trades (price, size) or smaller bars; other objects
        /// are skipped.
        /// </summary>
        public static List<Bar> Compress(DataSeries series, long barSize)
        {
            // Each new period starts a new bar, and later objects of the same period update only
            // the last bar. The series must therefore be in time order for each period to give one
            // bar.
            var bars = new List<Bar>();
            Bar bar = null;
            for (long i = 0; i < series.Count; i++)
            {
                DataObject obj = series[i];
                double open, high, low, close, volume;
                int providerId, instrumentId;
                DateTime dateTime;
                if (obj is Trade trade)
                {
                    open = high = low = close = trade.Price;
                    volume = (double)trade.Size;
                    providerId = trade.ProviderId;
                    instrumentId = trade.InstrumentId;
                    dateTime = trade.DateTime;
                }
                else if (obj is Bar small)
                {
                    open = small.Open; high = small.High; low = small.Low; close = small.Close; volume = small.Volume;
                    providerId = small.ProviderId;
                    instrumentId = small.InstrumentId;
                    dateTime = small.OpenDateTime;
                }
                else
                {
                    continue;
                }

                // Rounds the time down to a multiple of barSize: with barSize 60, a trade at
                // 10:03:27 gets 10:03:00 and its bar ends at 10:04:00. A barSize of 0 makes the
                // modulo divide by zero and throw.
                var openDateTime = new DateTime(dateTime.Ticks - dateTime.Ticks % TimeSpan.FromSeconds(barSize).Ticks);
                if (bar == null || bar.OpenDateTime != openDateTime)
                {
                    // The first object of a period sets all four prices and the volume of the new
                    // bar.
                    bar = new Bar(openDateTime, openDateTime.AddSeconds(barSize), providerId, instrumentId, BarType.Time, barSize, open, high, low, close, volume, 0);
                    bars.Add(bar);
                }
                else
                {
                    // A second trade at 10:03:50 lands in the same 10:03:00 bar: High and Low
                    // widen to take in its price, Close takes its price and Volume adds its size.
                    bar.High = Math.Max(bar.High, high);
                    bar.Low = Math.Min(bar.Low, low);
                    bar.Close = close;
                    bar.Volume += volume;
                }
            }
            return bars;
        }

        private void btnCompress_Click(object sender, EventArgs e)
        {
            // The spinner's minimum of 1 keeps the bar size above zero for Compress.
            long barSize = (long)nudBarSize.Value;
            int count = 0;
            foreach (DataSeries series in seriesList)
            {
                foreach (Bar bar in Compress(series, barSize))
                {
                    // Every bar made is counted, saved or not, so with SaveBars false the label
                    // still reports the total.
                    count++;
                    Instrument instrument = Global.Framework.InstrumentManager.GetById(bar.InstrumentId);
                    // A bar whose instrument id finds no instrument is counted but not saved.
                    if (SaveBars && instrument != null)
                        Global.Framework.DataManager.Save(instrument, bar, BarType.Time, barSize);
                }
            }
            lblResult.Text = string.Format("{0} bar(s) of {1} s made.", count, barSize);
        }

        private void InitializeComponent()
        {
            this.nudBarSize = new NumericUpDown { Name = "nudBarSize", Minimum = 1, Maximum = 86400, Value = 60, Location = new Point(160, 12), Size = new Size(100, 22) };
            this.lblResult = new Label { Name = "lblResult", Location = new Point(12, 44), Size = new Size(340, 20) };
            this.btnCompress = new Button { Name = "btnCompress", Text = "Compress", Location = new Point(196, 72), Size = new Size(75, 25) };
            this.btnClose = new Button { Name = "btnClose", Text = "Close", DialogResult = DialogResult.Cancel, Location = new Point(277, 72), Size = new Size(75, 25) };
            this.SuspendLayout();
            this.btnCompress.Click += new EventHandler(this.btnCompress_Click);
            this.Controls.Add(new Label { Text = "Bar size (seconds)", Location = new Point(12, 15), Size = new Size(140, 20) });
            this.Controls.AddRange(new Control[] { this.nudBarSize, this.lblResult, this.btnCompress, this.btnClose });
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(364, 109);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Compress Bars";
            this.ResumeLayout(false);
        }
    }
}
