namespace BrireTo.Shared.Data.Import.CSV
{
    /// <summary>
    /// What a column of an imported file holds.
    /// </summary>
    enum ColumnType
    {
        Skip,
        DateTime,
        Date,
        Time,
        Open,
        High,
        Low,
        Close,
        Volume,
        OpenInt,
        Price,
        Size,
        Bid,
        BidSize,
        Ask,
        AskSize,
        Provider,
        Direction,
        Level2Type,
        Side,
        Position,
        Action
    }

    /// <summary>
    /// How the import of one file ended.
    /// </summary>
    enum FileStatus
    {
        Waiting,
        Importing,
        Done,
        Error
    }

    /// <summary>
    /// When a bar's time in the file is stamped: at the bar's start or at its end.
    /// </summary>
    enum BarDateTime
    {
        BeginTime,
        EndTime
    }

    /// <summary>
    /// A column of an imported file: what it holds and, for dates and times, the format it is
    /// written in (empty: the culture's usual formats).
    /// </summary>
    class Column
    {
        public Column(ColumnType type, string format)
        {
            Type = type;
            Format = format ?? string.Empty;
        }

        public Column(ColumnType type) : this(type, string.Empty)
        {
        }

        public ColumnType Type { get; private set; }

        public string Format { get; private set; }

        /// <summary>
        /// The name a column type is shown by.
        /// </summary>
        public static string ToString(ColumnType type)
        {
            switch (type)
            {
                case ColumnType.OpenInt: return "Open Interest";
                case ColumnType.BidSize: return "Bid Size";
                case ColumnType.AskSize: return "Ask Size";
                case ColumnType.Level2Type: return "Level2 Type";
                case ColumnType.DateTime: return "Date Time";
                default: return type.ToString();
            }
        }

        public override string ToString()
        {
            return Format == string.Empty ? ToString(Type) : string.Format("{0} ({1})", ToString(Type), Format);
        }
    }

    /// <summary>
    /// What the rows of a file become: the data type and, for bars, their size in seconds and how
    /// their time is stamped.
    /// </summary>
    class DataOptions
    {
        public DataOptions()
        {
            DataType = BrireTo.Data.DataType.Trade;
            BarSize = 60;
            BarDateTime = BarDateTime.BeginTime;
        }

        public byte DataType { get; set; }

        public long BarSize { get; set; }

        public BarDateTime BarDateTime { get; set; }
    }

    /// <summary>
    /// How to read a kind of file: its text options, its columns in order, its data.
    /// </summary>
    class Template
    {
        public Template(string name)
        {
            Name = name;
            Options = new CSVOptions();
            Columns = new ColumnCollection();
            DataOptions = new DataOptions();
        }

        public string Name { get; set; }

        public CSVOptions Options { get; private set; }

        public ColumnCollection Columns { get; private set; }

        public DataOptions DataOptions { get; private set; }
    }
}
