/*
 * Builds one tree row for a data series: the constructor stores the series with its data type and
 * optional bar type and size, and GetValueByColumn maps each of four column-name constants to
 * display text for that row.
 */
using System;

namespace BrireTo.Controls.Data
{
    internal class DataSeriesViewItem : TreeNodeBase
    {
        public const string DataSeriesFieldName = "Data Series";
        public const string CountFieldName = "Object Count";
        public const string DateTime1FieldName = "First DateTime";
        public const string DateTime2FieldName = "Last DateTime";

        private DataSeries dataSeries;

        public DataSeriesViewItem(DataSeries dataSeries, byte dataType, BarType? barType = null, long? barSize = null)
            : base(string.Empty, 0)
        {
            this.dataSeries = dataSeries;
            this.DataType = dataType;
            this.BarType = barType;
            this.BarSize = barSize;
        }
        public DataSeries DataSeries { get { return dataSeries; } }
        public byte DataType { get; private set; }
        public BarType? BarType { get; private set; }
        public long? BarSize { get; private set; }


        protected override object GetValueByColumn(string columnId)
        {
            switch (columnId)
            {
                // The label comes from DataTypeConverter, built from the data type together with
                // the optional bar type and bar size.
                case DataSeriesViewItem.DataSeriesFieldName: return DataTypeConverter.Convert(this.DataType, this.BarType, this.BarSize);
                // The "n0" format adds group separators and no decimals, so 1234567 shows as
                // "1,234,567" under an en-US culture.
                case DataSeriesViewItem.CountFieldName: return dataSeries.Count.ToString("n0");
                // An empty series shows "-" rather than reading its first or last time.
                case DataSeriesViewItem.DateTime1FieldName: return dataSeries.Count > 0 ? dataSeries.DateTime1.ToString() : "-";
                case DataSeriesViewItem.DateTime2FieldName: return dataSeries.Count > 0 ? dataSeries.DateTime2.ToString() : "-";
            }
            // Any column id other than the four names gives null.
            return null;
        }
    }
}
