using System;
using System.Globalization;
using System.IO;
using BrireTo.Data;

namespace BrireTo.Shared.Data.Export.CSV
{
    /// <summary>
    /// Writes a data series to a CSV file: a header row, then one row per object (an object may
    /// give several lines, see Level2Exporter). Numbers and times are written in the invariant
    /// culture; lines end with CR LF.
    /// </summary>
    abstract class DataExporter
    {
        public const string Separator = ",";

        public abstract string[] GetHeader();

        public abstract string[] DataObjectToString(DataObject obj);

        /// <summary>
        /// The exporter for a series' data type; null when the type cannot be exported.
        /// </summary>
        public static DataExporter Create(byte dataType)
        {
            switch (dataType)
            {
                case DataType.Tick:
                case DataType.Bid:
                case DataType.Ask:
                    return new TickExporter();
                case DataType.Trade:
                    return new TradeExporter();
                case DataType.Quote:
                    return new QuoteExporter();
                case DataType.Level2:
                case DataType.Level2Snapshot:
                case DataType.Level2Update:
                    return new Level2Exporter();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Writes the series to the file (replacing it); returns the number of objects written.
        /// </summary>
        public int Export(DataSeries series, string fileName)
        {
            int count = 0;
            using (var writer = new StreamWriter(fileName, false))
            {
                writer.NewLine = "\r\n";
                writer.WriteLine(string.Join(Separator, GetHeader()));
                for (long i = 0; i < series.Count; i++)
                {
                    string[] fields = DataObjectToString(series[i]);
                    if (fields == null)
                        continue;
                    writer.WriteLine(string.Join(Separator, fields));
                    count++;
                }
            }
            return count;
        }

        /// <param name="dateOnly">write the date alone, without the time of day</param>
        protected string DateTimeToString(DateTime dateTime, bool dateOnly)
        {
            return dateTime.ToString(dateOnly ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        }

        protected string DoubleToString(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }
    }
}
