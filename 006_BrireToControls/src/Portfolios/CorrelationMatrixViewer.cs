/*
 * Builds the rows of a correlation matrix shown in a tree list. Each CorrelationMatrixViewItem
 * holds a list of time series whose first entry is the reference. Update aligns that reference
 * with each later series on their shared dates and fills two dictionaries keyed "col_i": the
 * correlation as two-decimal text, and a cell color. CorrelationMatrixHeaderItem fills the same
 * keys with header text, and both classes serve cells through GetValueByColumn overrides of
 * TreeNodeBase.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraVerticalGrid;
using System.Windows.Forms;
using DevExpress.XtraTreeList;

namespace BrireTo.Controls.Portfolios
{
    public class CorrelationMatrixViewItem : TreeNodeBase
    {
        /// <summary>
        /// Column keys are this prefix plus a zero-based series index, so header and data rows
        /// address the same columns.
        /// </summary>
        public const string ColumnPrefix = "col_";

        #region Private members
        /// <summary>
        /// Index 0 is the reference series that every later series is correlated with.
        /// </summary>
        List<TimeSeries> series;
        /// <summary>
        /// Cell text per column key; col_0 holds the row name, the other keys hold formatted
        /// correlations.
        /// </summary>
        Dictionary<string, string> values;
        /// <summary>
        /// Cell colors per column key, Color.Empty until Update fills that column; col_0 is never
        /// recolored.
        /// </summary>
        Dictionary<string, Color> colors;
        #endregion

        #region Constructors
        public CorrelationMatrixViewItem(string name, List<TimeSeries> series)
            : base(name)
        {
            this.series = series;
            this.values = new Dictionary<string, string>();
            for (int i = 0; i < series.Count; i++)
                this.values.Add(ColumnPrefix+i.ToString(), string.Empty);
            // Set after all keys exist, so the name replaces the empty text in the first column.
            this.values[ColumnPrefix+"0"] = name;
            this.colors = new Dictionary<string, Color>();
            for (int i = 0; i < series.Count; i++)
                this.colors.Add(ColumnPrefix + i.ToString(), Color.Empty);
            Update();
        }
        #endregion

        #region Internal members
        public void Update()
        {
            if (this.series.Count > 0)
            {
                bool done = false;
                TimeSeries reference = this.series[0];
                // A single null series makes Update return before any cell changes, keeping the
                // previous values.
                foreach (TimeSeries series in this.series)
                    if (series == null)
                        return;
                for (int i = 1; i < this.series.Count; i++)
                {
                    if (done) break;
                    // Trimming in both directions: series1 keeps reference points dated in
                    // series[i], then series2 keeps series[i] points dated in series1.
                    TimeSeries series1 = GetEqualSeries(reference, this.series[i]);
                    TimeSeries series2 = GetEqualSeries(this.series[i], series1);
                    int minLength = Math.Min(series1.Count, series2.Count);
                    // Each pass trims a longer series to the dates it shares with the other; the
                    // loop ends once both hold the same number of points. Both series are first
                    // trimmed to their shared dates, so pairing values by index pairs them by date.
                    while (series1.Count != series2.Count)
                    {
                        if (series1.Count > minLength)
                        {
                            series1 = GetEqualSeries(series1, series2);
                            minLength = Math.Min(series1.Count, series2.Count);
                        }
                        if (series2.Count > minLength)
                        {
                            series2 = GetEqualSeries(series2, series1);
                            minLength = Math.Min(series1.Count, series2.Count);
                        }
                    }
                    double correlation = GetCorrelation(series1, series2);
                    this.values[ColumnPrefix + i.ToString()] = correlation.ToString("F2");
                    // NaN arises when a series is constant: covariance and standard deviation are
                    // both zero, and 0/0 is NaN. Such cells get the color for 0.
                    this.colors[ColumnPrefix + i.ToString()] = double.IsNaN(correlation) ? GetColor(0.0) : GetColor(correlation);
                    // The column whose series is the reference object itself is still filled, but
                    // every later column is then left unchanged.
                    if (this.series[i] == reference)
                        done = true;
                }
            }
        }

        /// <summary>
        /// Returns 0 for an empty series.
        /// </summary>
        double GetAvg(TimeSeries values)
        {
            double avg = 0;
            if (values.Count > 0)
            {
                for (int i = 0; i < values.Count; i++)
                    avg += values[i];
                avg /= values.Count;
            }
            return avg;
        }

        /// <summary>
        /// Sample standard deviation with an n-1 denominator, and 0 below two points. Example: 1,
        /// 2, 3 gives mean 2, squared deviations summing to 2, 2/2 = 1, root 1.
        /// </summary>
        double GetStdDev(TimeSeries values)
        {
            double variance = 0;
            if (values.Count > 1)
            {
                double avg = GetAvg(values);
                for (int i = 0; i < values.Count; i++)
                    variance += Math.Pow(values[i] - avg, 2.0);
                variance = Math.Sqrt(variance / (values.Count - 1));
            }
            return variance;
        }

        /// <summary>
        /// Sample covariance over the first count points, where count is the shorter length, while
        /// each mean uses its full series. Returns 0 below two points.
        /// </summary>
        double GetCovariance(TimeSeries values1, TimeSeries values2)
        {
            double corr = 0;
            int count = Math.Min(values1.Count, values2.Count);
            if (count > 1)
            {
                double avg1 = GetAvg(values1);
                double avg2 = GetAvg(values2);
                for (int i = count - 1; i >= 0; i--)
                    corr += (values1[i] - avg1) * (values2[i] - avg2);
                corr /= count - 1;
            }
            return corr;
        }
        
        /// <summary>
        /// Returns 0 when either series has fewer than two points; otherwise sample covariance
        /// divided by both sample standard deviations.
        /// </summary>
        double GetCorrelation(TimeSeries values1, TimeSeries values2)
        {
            double correlation = 0;
            if (Math.Min(values1.Count, values2.Count) > 1)
            {

                double covariance = GetCovariance(values1, values2);
                double stdDev1 = GetStdDev(values1);
                double stdDev2 = GetStdDev(values2);
                correlation = covariance / (stdDev1 * stdDev2);
            }
            return correlation;
        }

        /// <summary>
        /// Keeps values1's points, in their order, whose dates also appear in values2.
        /// </summary>
        TimeSeries GetEqualSeries(TimeSeries values1, TimeSeries values2)
        {
            TimeSeries values = new TimeSeries();
            for (int i = 0; i < values1.Count; i++)
            {
                DateTime dateTime = values1.GetDateTime(i);
                if (values2.Contains(dateTime))
                    values.Add(dateTime, values1[i]);
            }
            return values;
        }

        /// <summary>
        /// Maps a correlation to an HSV color with saturation 0.5 and value 1, hue rising with
        /// correlation. Example: 0 gives hue 59, hi 0, color (255, 253, 128), a pale yellow. 1
        /// gives hue 119, hi 1, color (130, 255, 128), a green. -1 gives hue -1, so hi is -1 and
        /// the last branch returns (255, 128, 130), a red.
        /// </summary>
        private Color GetColor(double correlation)
        {
            double Hue = Math.Floor((correlation + 1) * 60.0 - 1);
            double Saturation = 0.5;
            double Value = 1.0;
            int hi = Convert.ToInt32(Math.Floor(Hue / 60.0)) % 6;
            double f = Hue / 60 - Math.Floor(Hue / 60);
            double value = Value * 255;
            int v = Convert.ToInt32(value);
            int p = Convert.ToInt32(value * (1 - Saturation));
            int q = Convert.ToInt32(value * (1 - f * Saturation));
            int t = Convert.ToInt32(value * (1 - (1 - f) * Saturation));
            if (hi == 0)
                return Color.FromArgb(255, v, t, p);
            if (hi == 1)
                return Color.FromArgb(255, q, v, p);
            if (hi == 2)
                return Color.FromArgb(255, p, v, t);
            if (hi == 3)
                return Color.FromArgb(255, p, q, v);
            if (hi == 4)
                return Color.FromArgb(255, t, p, v);
            return Color.FromArgb(255, v, p, q);
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for keys the constructor did not
        /// create.
        /// </summary>
        protected override object GetValueByColumn(string columnId)
        {
            return this.values[columnId];
        }

        public Color GetColorByColumn(string columnId)
        {
            return this.colors[columnId];
        }
        #endregion
    }

    public class CorrelationMatrixHeaderItem : TreeNodeBase
    {
        #region Private members
        Dictionary<string, string> values;
        #endregion

        #region Constructors
        /// <summary>
        /// Header i becomes the text of column col_i; this row has no series and no colors.
        /// </summary>
        public CorrelationMatrixHeaderItem(string[] headers)
            : base(string.Empty)
        {
            this.values = new Dictionary<string, string>();
            for (int i = 0; i < headers.Length; i++)
                this.values.Add(CorrelationMatrixViewItem.ColumnPrefix+i.ToString(), headers[i]);
        }
        #endregion

        #region Internal members
        protected override object GetValueByColumn(string columnId)
        {
            return this.values[columnId];
        }
        #endregion
    }
}
