/*
 * Imports delimited text files one row at a time. Import reads the whole file, skips the header
 * lines and any blank line, splits each row into fields and calls the derived class's Process,
 * which builds an object through the protected Get helpers; these find a column by its type in the
 * template and parse it with the template's culture. A ColumnException is reported through Error
 * and the row is skipped; any other exception ends the file with status Error. The fields and
 * culture are state that Import sets, so the helpers are meant to run only during Import.
 */
using System;
using System.Globalization;
using System.IO;

using BrireTo.Data;
using BrireTo.Shared.Extensions;

namespace BrireTo.Shared.Data.Import.CSV
{
    /// <summary>
    /// Reads text files row by row after a template and stores what each row gives (Process) in
    /// the instrument's data series of the framework. A row that cannot be read is reported
    /// (Error) and skipped; the import goes on with the next row.
    /// </summary>
    internal abstract class Engine
    {
        /// <summary>
        /// Set by Create once the derived engine is built; every column lookup and option read goes
        /// through it.
        /// </summary>
        protected Template template;
        /// <summary>
        /// The current row's fields, replaced by Import for each row before Process runs.
        /// </summary>
        private string[] fields;
        private CultureInfo culture;

        public event EventHandler<ErrorEventArgs> Error;
        public event EventHandler<FileEventArgs> FileStatusChanged;
        public event EventHandler<ProgressEventArgs> Progress;

        /// <summary>
        /// The engine for the template's data type: bars, quotes, trades, bids or asks, level 2.
        /// </summary>
        public static Engine Create(Template template)
        {
            Engine engine;
            switch (template.DataOptions.DataType)
            {
                case DataType.Bar: engine = new BarEngine(); break;
                case DataType.Quote: engine = new QuoteEngine(); break;
                case DataType.Trade: engine = new TradeEngine(); break;
                case DataType.Bid:
                // Bid and Ask share one engine that is told which of the two it builds; any other
                // type, such as Tick, throws.
                case DataType.Ask: engine = new TickEngine(template.DataOptions.DataType); break;
                case DataType.Level2: engine = new Level2Engine(); break;
                default: throw new ArgumentException(string.Format("Cannot import data type {0}", template.DataOptions.DataType));
            }
            engine.template = template;
            return engine;
        }

        /// <summary>
        /// Imports a file into the instrument's series; returns how many objects it stored.
        /// </summary>
        public int Import(FileInfo file, Instrument instrument, Framework framework)
        {
            // When the template gives no culture, numbers and dates are read in the invariant
            // culture.
            culture = template.Options.CultureInfo ?? CultureInfo.InvariantCulture;
            char separator = GetSeparator(template.Options.Separator);
            int count = 0;
            FileStatusChanged?.Invoke(this, new FileEventArgs(file, FileStatus.Importing, 0));
            try
            {
                string[] lines = File.ReadAllLines(file.FullName);
                // Rows are 0-based here, so a HeaderLineCount of 1 starts at the file's second
                // line.
                for (int row = template.Options.HeaderLineCount; row < lines.Length; row++)
                {
                    string line = lines[row];
                    // A whitespace-only line is skipped without a Progress report.
                    if (line.Trim().Length == 0)
                        continue;
                    fields = line.SplitFields(separator);
                    DataObject obj;
                    try
                    {
                        obj = Process();
                    }
                    catch (ColumnException ex)
                    {
                        // Row and column are reported 1-based: field index 2 on lines[4] gives row
                        // 5, column 3. "No date column" carries column 0, so it shows as column 1.
                        Error?.Invoke(this, new ErrorEventArgs(file, line, ex.Message, row + 1, ex.Column + 1));
                        continue;
                    }
                    // Process may return null; nothing is stored, but progress is still reported.
                    if (obj != null)
                    {
                        SetInstrument(obj, instrument.Id);
                        // Only bars give a size and bar type; every other object asks for its
                        // series with size 0 and BarType.Time.
                        long barSize = obj is Bar bar ? bar.Size : 0;
                        BarType barType = obj is Bar b ? b.Type : BarType.Time;
                        Add(framework.DataManager.GetDataSeries(instrument, obj.TypeId, barType, barSize, true), obj);
                        count++;
                    }
                    // Integer percentage: with 200 lines, row index 49 gives 50 * 100 / 200 = 25.
                    Progress?.Invoke(this, new ProgressEventArgs((row + 1) * 100 / lines.Length));
                }
            }
            catch (Exception ex)
            {
                // A read or storage failure is reported with no line and row 0; objects already
                // added stay in their series, and their count is returned.
                Error?.Invoke(this, new ErrorEventArgs(file, null, ex.Message, 0, 0));
                FileStatusChanged?.Invoke(this, new FileEventArgs(file, FileStatus.Error, count));
                return count;
            }
            FileStatusChanged?.Invoke(this, new FileEventArgs(file, FileStatus.Done, count));
            return count;
        }

        protected abstract DataObject Process();

        protected virtual void Add(DataSeries series, DataObject obj)
        {
            series.Add(obj);
        }

        /// <summary>
        /// The row's time: from a DateTime column, or a Date column plus a Time column, each read
        /// with its format when it has one.
        /// </summary>
        protected DateTime GetDateTime()
        {
            // A DateTime column wins over any Date and Time columns.
            int index = IndexOf(ColumnType.DateTime);
            if (index >= 0)
                return ParseDateTime(index);

            index = IndexOf(ColumnType.Date);
            if (index < 0)
                throw new ColumnException(0, "No date column");
            // Only the date part of the Date column is kept, so the time comes from the Time
            // column alone.
            DateTime date = ParseDateTime(index).Date;

            index = IndexOf(ColumnType.Time);
            if (index < 0)
                return date;
            string format = template.Columns[index].Format;
            string text = GetField(index);
            // Without a format, "09:30:15" is read as a TimeSpan and added to the date; with a
            // format, or when that parse fails, the field is read as a DateTime and only its time
            // of day is added.
            if (TimeSpan.TryParse(text, culture, out TimeSpan time) && format == string.Empty)
                return date.Add(time);
            return date.Add(ParseDateTime(index).TimeOfDay);
        }

        protected string GetStringValue(ColumnType type)
        {
            int index = IndexOf(type);
            // A missing column gives an empty string rather than an error.
            return index < 0 ? string.Empty : GetField(index).Trim();
        }

        /// <summary>
        /// 0 when the template has no such column.
        /// </summary>
        protected double GetDoubleValue(ColumnType type)
        {
            int index = IndexOf(type);
            if (index < 0)
                return 0;
            // NumberStyles.Float accepts a sign, decimal point, exponent and surrounding white
            // space, but no thousands separators.
            if (!double.TryParse(GetField(index), NumberStyles.Float, culture, out double value))
                throw new ColumnException(index, string.Format("{0} is not a number: '{1}'", Column.ToString(type), GetField(index)));
            return value;
        }

        protected int GetInt32Value(ColumnType type)
        {
            return (int)GetInt64Value(type);
        }

        /// <summary>
        /// 0 when the template has no such column; a value with decimals is rounded.
        /// </summary>
        protected long GetInt64Value(ColumnType type)
        {
            int index = IndexOf(type);
            if (index < 0)
                return 0;
            // An integer is tried first; otherwise the double is rounded to even at the midpoint,
            // so "2.5" gives 2 and "3.5" gives 4.
            if (long.TryParse(GetField(index), NumberStyles.Integer, culture, out long value))
                return value;
            if (double.TryParse(GetField(index), NumberStyles.Float, culture, out double number))
                return (long)Math.Round(number);
            throw new ColumnException(index, string.Format("{0} is not a number: '{1}'", Column.ToString(type), GetField(index)));
        }

        /// <summary>
        /// The column as a signed byte, or the default when the template has no such column or the
        /// value is empty or not a number (e.g. a direction written as text).
        /// </summary>
        protected sbyte GetSByteValue(ColumnType type, sbyte defaultValue)
        {
            int index = IndexOf(type);
            if (index < 0)
                return defaultValue;
            // The field is trimmed; text, an empty field or a value outside -128 to 127 all give
            // the default.
            return sbyte.TryParse(GetField(index).Trim(), NumberStyles.Integer, culture, out sbyte value) ? value : defaultValue;
        }

        private DateTime ParseDateTime(int index)
        {
            string text = GetField(index).Trim();
            string format = template.Columns[index].Format;
            // An empty format uses the culture's general parsing; otherwise the text must match
            // the format exactly.
            bool parsed = format == string.Empty
                ? DateTime.TryParse(text, culture, DateTimeStyles.None, out DateTime value)
                : DateTime.TryParseExact(text, format, culture, DateTimeStyles.None, out value);
            if (!parsed)
                throw new ColumnException(index, string.Format("'{0}' is not a date or time{1}", text, format == string.Empty ? "" : " of format " + format));
            return value;
        }

        private int IndexOf(ColumnType type)
        {
            // With two columns of the same type, the first one is used.
            return template.Columns.FindIndex(p => p.Type == type);
        }

        private string GetField(int index)
        {
            // A row with fewer fields than the template's column reports that column 1-based in
            // the message.
            if (index >= fields.Length)
                throw new ColumnException(index, string.Format("The row has no column {0}", index + 1));
            return fields[index];
        }

        private static char GetSeparator(Separator separator)
        {
            switch (separator)
            {
                // Any separator not listed falls back to a comma.
                case Separator.Tab: return '\t';
                case Separator.Space: return ' ';
                case Separator.Semicolon: return ';';
                default: return ',';
            }
        }

        private static void SetInstrument(DataObject obj, int instrumentId)
        {
            // A quote carries the id on its bid and ask sides, each set only when present; a type
            // not listed is left unchanged.
            switch (obj)
            {
                case Tick tick: tick.InstrumentId = instrumentId; break;
                case Bar bar: bar.InstrumentId = instrumentId; break;
                case Quote quote:
                    if (quote.Bid != null) quote.Bid.InstrumentId = instrumentId;
                    if (quote.Ask != null) quote.Ask.InstrumentId = instrumentId;
                    break;
                case Level2Snapshot snapshot: snapshot.InstrumentId = instrumentId; break;
                case Level2Update update: update.InstrumentId = instrumentId; break;
            }
        }

        /// <summary>
        /// A field of the row that cannot be read.
        /// </summary>
        private class ColumnException : Exception
        {
            /// <summary>
            /// Column is the 0-based field index; Import adds one when it reports it.
            /// </summary>
            public ColumnException(int column, string message) : base(message)
            {
                Column = column;
            }

            public int Column { get; private set; }
        }
    }
}
