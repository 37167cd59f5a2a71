/*
 * Defines the framework's event objects: a byte type id on every event, time-stamped market data
 * records (ticks, quotes, bars, order book entries, news, fundamentals, snapshots, errors, account
 * data), request and reply records for historical data and instrument definitions, and session and
 * subscription notices. Event stores the type id that subclasses pass up through their protected
 * constructors. DataObject adds a timestamp and a lazily created ObjectTable of numbered extra
 * values. The tick types share one protected constructor chain, so Bid, Ask, Trade and Level2
 * differ from Tick only in the id they pass and the fields they add. Commands, responses and login
 * replies keep their payload in an ObjectTable reached through an integer indexer, and reads of a
 * slot never set return null rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace BrireTo
{
    /// <summary>
    /// Type ids of the framework's events, as they travel in StreamerManager frames.
    /// </summary>
    public static class EventTypeId
    {
        /// <summary>
        /// Each id is a byte, so values are limited to 0–255. The numbering has gaps and is not in
        /// order, so nothing may assume the ids are contiguous or sorted.
        /// </summary>
        public const byte Tick = 1;
        public const byte Bid = 2;
        public const byte Ask = 3;
        public const byte Trade = 4;
        public const byte Quote = 5;
        public const byte Bar = 6;
        public const byte Level2 = 7;
        public const byte Level2Snapshot = 8;
        public const byte Level2Update = 9;
        public const byte Fill = 11;
        public const byte TimeSeriesItem = 12;
        public const byte ExecutionReport = 13;
        public const byte ExecutionCommand = 14;
        public const byte ProviderError = 21;
        public const byte Fundamental = 22;
        public const byte News = 23;
        public const byte Snapshot = 36;
        public const byte HistoricalData = 25;
        public const byte HistoricalDataEnd = 26;
        public const byte InstrumentDefinition = 27;
        public const byte InstrumentDefinitionEnd = 28;
        public const byte GroupEvent = 50;
        public const byte Clear = 53;
        public const byte Command_ = 54;
        public const byte Response_ = 55;
        public const byte OnSubscribe = 56;
        public const byte OnUnsubscribe = 57;
        public const byte OnInstrumentDefinition = 131;
        public const byte OnInstrumentDefinitionEnd = 132;
        public const byte AccountData = 140;
        public const byte AccountReport = 164;
        public const byte OnLogin = 184;
        public const byte OnLogout = 185;
        public const byte OnLoggedIn = 186;
        public const byte OnLoggedOut = 187;
        public const byte OnHeartbeat = 189;
        public const byte LastPrice = 217;
    }

    public class Event
    {
        /// <summary>
        /// These are copies of selected EventTypeId values, so code holding an Event can compare
        /// TypeId against Event.BidTypeId and the like. They are defined from EventTypeId, so they
        /// stay equal to it.
        /// </summary>
        public const byte TickTypeId = EventTypeId.Tick;
        public const byte BidTypeId = EventTypeId.Bid;
        public const byte AskTypeId = EventTypeId.Ask;
        public const byte TradeTypeId = EventTypeId.Trade;
        public const byte QuoteTypeId = EventTypeId.Quote;
        public const byte ExecutionReportTypeId = EventTypeId.ExecutionReport;
        public const byte ProviderErrorTypeId = EventTypeId.ProviderError;
        public const byte ProviderLoggedInTypeId = EventTypeId.OnLoggedIn;
        public const byte ProviderLoggedOutTypeId = EventTypeId.OnLoggedOut;
        public const byte OnInstrumentDefinitionTypeId = EventTypeId.OnInstrumentDefinition;
        public const byte OnInstrumentDefinitionEndTypeId = EventTypeId.OnInstrumentDefinitionEnd;

        /// <summary>
        /// Only the protected constructor sets this. The public parameterless constructor leaves it
        /// 0, which matches no id in EventTypeId.
        /// </summary>
        [DataMember]
        internal byte typeId;

        public Event()
        {
        }

        protected Event(byte typeId)
        {
            this.typeId = typeId;
        }

        /// <summary>
        /// Bid, Ask, Trade, Level2, Level2Snapshot, Level2Update, OnSubscribe and OnUnsubscribe
        /// each declare a const also named TypeId that hides this property. So Bid.TypeId in code
        /// names the const, while TypeId read through an Event reference returns the stored field.
        /// </summary>
        public virtual byte TypeId => typeId;

        public override string ToString()
        {
            // By default the text is just the runtime class name; the data classes override this
            // to print their values.
            return GetType().Name;
        }
    }

    /// <summary>
    /// Keeps values in numbered slots; a slot never set reads as null.
    /// </summary>
    public class ObjectTable
    {
        /// <summary>
        /// The array starts empty and only grows: writes past the end enlarge it, and only Clear
        /// shrinks it.
        /// </summary>
        private object[] values = new object[0];

        public object this[int index]
        {
            // Reads outside the array, including negative indices, return null instead of
            // throwing. A caller therefore cannot tell an unset slot from one set to null.
            get { return index >= 0 && index < values.Length ? values[index] : null; }
            set
            {
                // A write at or past the end resizes the array to exactly index + 1, keeping old
                // values and filling the gap with nulls. For example, setting slot 3 on an empty
                // table gives Size 4 with slots 0–2 null. A negative index skips the resize, and
                // the array write then throws IndexOutOfRangeException.
                if (index >= values.Length)
                    Array.Resize(ref values, index + 1);
                values[index] = value;
            }
        }

        /// <summary>
        /// Number of slots, i.e. the highest index set plus one.
        /// </summary>
        public int Size => values.Length;

        public void Clear()
        {
            // Clear assigns a new array instead of clearing the old one in place, so a clone taken
            // earlier keeps its values.
            values = new object[0];
        }

        public ObjectTable Clone()
        {
            // Array.Clone copies the slot array but not the objects in it. The clone's slots can
            // be changed independently, but mutable values stay shared.
            return new ObjectTable { values = (object[])values.Clone() };
        }
    }

    public class DataObject : Event
    {
        /// <summary>
        /// This is the event's timestamp; Bar treats it as the close time.
        /// </summary>
        [DataMember]
        internal DateTime dateTime;

        /// <summary>
        /// The table is created on first access through Fields, so events that never use extra
        /// values carry no table.
        /// </summary>
        private ObjectTable fields;

        public DataObject()
        {
        }

        protected DataObject(byte typeId, DateTime dateTime) : base(typeId)
        {
            this.dateTime = dateTime;
        }

        public DateTime DateTime
        {
            get { return dateTime; }
            set { dateTime = value; }
        }

        public ObjectTable Fields
        {
            // If the table is missing it is created here, so the getter never returns null, even
            // after null was assigned through the setter.
            get { return fields ?? (fields = new ObjectTable()); }
            set { fields = value; }
        }

        public object this[int index]
        {
            // Shorthand for Fields[index], with the same read-null-for-unset and grow-on-write
            // behavior.
            get { return Fields[index]; }
            set { Fields[index] = value; }
        }
    }

    /// <summary>
    /// Base of all price-and-size records. Its protected constructors take the type id, so Bid,
    /// Ask, Trade and Level2 reuse the same field setup.
    /// </summary>
    public class Tick : DataObject
    {
        public Tick() : this(EventTypeId.Tick)
        {
        }

        /// <summary>
        /// The subclasses' parameterless constructors use this one. It leaves the time at
        /// DateTime.MinValue and every value at zero.
        /// </summary>
        protected Tick(byte typeId) : base(typeId, DateTime.MinValue)
        {
        }

        /// <summary>
        /// Without an exchange time, ExchangeDateTime is set to DateTime.MinValue.
        /// </summary>
        public Tick(DateTime dateTime, int providerId, int instrumentId, double price, decimal size)
            : this(EventTypeId.Tick, dateTime, DateTime.MinValue, providerId, instrumentId, price, size)
        {
        }

        public Tick(DateTime dateTime, DateTime exchangeDateTime, int providerId, int instrumentId, double price, decimal size)
            : this(EventTypeId.Tick, dateTime, exchangeDateTime, providerId, instrumentId, price, size)
        {
        }

        protected Tick(byte typeId, DateTime dateTime, DateTime exchangeDateTime, int providerId, int instrumentId, double price, decimal size)
            : base(typeId, dateTime)
        {
            ExchangeDateTime = exchangeDateTime;
            ProviderId = providerId;
            InstrumentId = instrumentId;
            Price = price;
            Size = size;
        }

        /// <summary>
        /// Copies the timestamp and the five tick values into a new event of another type. The
        /// source's Fields table is not copied, so any numbered extras are dropped.
        /// </summary>
        protected Tick(byte typeId, Tick tick)
            : this(typeId, tick.DateTime, tick.ExchangeDateTime, tick.ProviderId, tick.InstrumentId, tick.Price, tick.Size)
        {
        }

        public DateTime ExchangeDateTime { get; set; }
        public int ProviderId { get; set; }
        public int InstrumentId { get; set; }
        public double Price { get; set; }
        public decimal Size { get; set; }

        public override string ToString()
        {
            // Price and size are joined by x; a Trade at 101.5 for 200 prints "Trade <time>
            // <provider> <instrument> 101.5x200". ExchangeDateTime is not printed.
            return string.Format("{0} {1} {2} {3} {4}x{5}", GetType().Name, DateTime, ProviderId, InstrumentId, Price, Size);
        }
    }

    public class Bid : Tick
    {
        /// <summary>
        /// Inside Bid this const hides Event.TypeId, so the constructor calls below pass it to the
        /// base.
        /// </summary>
        public new const byte TypeId = EventTypeId.Bid;

        public Bid() : base(TypeId)
        {
        }

        public Bid(DateTime dateTime, int providerId, int instrumentId, double price, decimal size)
            : base(TypeId, dateTime, DateTime.MinValue, providerId, instrumentId, price, size)
        {
        }

        public Bid(DateTime dateTime, DateTime exchangeDateTime, int providerId, int instrumentId, double price, decimal size)
            : base(TypeId, dateTime, exchangeDateTime, providerId, instrumentId, price, size)
        {
        }

        /// <summary>
        /// Re-labels any tick as a bid, keeping its time, provider, instrument, price and size.
        /// </summary>
        public Bid(Tick tick) : base(TypeId, tick)
        {
        }
    }

    public class Ask : Tick
    {
        public new const byte TypeId = EventTypeId.Ask;

        public Ask() : base(TypeId)
        {
        }

        public Ask(DateTime dateTime, int providerId, int instrumentId, double price, decimal size)
            : base(TypeId, dateTime, DateTime.MinValue, providerId, instrumentId, price, size)
        {
        }

        public Ask(DateTime dateTime, DateTime exchangeDateTime, int providerId, int instrumentId, double price, decimal size)
            : base(TypeId, dateTime, exchangeDateTime, providerId, instrumentId, price, size)
        {
        }

        public Ask(Tick tick) : base(TypeId, tick)
        {
        }
    }

    public class Trade : Tick
    {
        public new const byte TypeId = EventTypeId.Trade;

        public Trade() : base(TypeId)
        {
        }

        public Trade(DateTime dateTime, int providerId, int instrumentId, double price, decimal size)
            : base(TypeId, dateTime, DateTime.MinValue, providerId, instrumentId, price, size)
        {
        }

        public Trade(DateTime dateTime, DateTime exchangeDateTime, int providerId, int instrumentId, double price, decimal size)
            : base(TypeId, dateTime, exchangeDateTime, providerId, instrumentId, price, size)
        {
        }

        /// <param name="direction">the aggressor side: 0 buy, 1 sell, 2 unknown</param>
        public Trade(DateTime dateTime, DateTime exchangeDateTime, int providerId, int instrumentId, double price, decimal size, sbyte direction)
            : base(TypeId, dateTime, exchangeDateTime, providerId, instrumentId, price, size)
        {
            Direction = direction;
        }

        /// <summary>
        /// Unlike the constructors that take no direction, this one copies dateTime into
        /// ExchangeDateTime instead of using DateTime.MinValue.
        /// </summary>
        public Trade(DateTime dateTime, int providerId, int instrumentId, double price, decimal size, sbyte direction)
            : this(dateTime, dateTime, providerId, instrumentId, price, size, direction)
        {
        }

        public Trade(Tick tick) : base(TypeId, tick)
        {
            // Only a Trade source carries a direction. Any other tick leaves Direction at its
            // default of 0.
            if (tick is Trade trade)
                Direction = trade.Direction;
        }

        public sbyte Direction { get; set; }
    }

    public class Quote : DataObject
    {
        public Quote() : base(EventTypeId.Quote, DateTime.MinValue)
        {
        }

        /// <summary>
        /// The timestamp comes from the bid when it is present, otherwise from the ask. If both are
        /// null, reading the ask's time throws NullReferenceException.
        /// </summary>
        public Quote(Bid bid, Ask ask) : base(EventTypeId.Quote, bid != null ? bid.DateTime : ask.DateTime)
        {
            Bid = bid;
            Ask = ask;
        }

        /// <summary>
        /// Builds both sides with the same time, provider and instrument, and with no exchange
        /// time.
        /// </summary>
        public Quote(DateTime dateTime, int providerId, int instrumentId, double bidPrice, decimal bidSize, double askPrice, decimal askSize)
            : this(new Bid(dateTime, providerId, instrumentId, bidPrice, bidSize), new Ask(dateTime, providerId, instrumentId, askPrice, askSize))
        {
        }

        public Bid Bid { get; set; }
        public Ask Ask { get; set; }
        /// <summary>
        /// The id comes from the bid, then the ask, then 0 when neither side is set. InstrumentId
        /// below uses the same order.
        /// </summary>
        public int ProviderId => Bid?.ProviderId ?? Ask?.ProviderId ?? 0;
        public int InstrumentId => Bid?.InstrumentId ?? Ask?.InstrumentId ?? 0;

        public override string ToString()
        {
            // A missing side formats as empty text. For example, a quote with only a bid of
            // 99.5x10 ends "99.5x10 x".
            return string.Format("{0} {1} {2} {3} {4}x{5} {6}x{7}", GetType().Name, DateTime, ProviderId, InstrumentId, Bid?.Price, Bid?.Size, Ask?.Price, Ask?.Size);
        }
    }

    public class Bar : DataObject
    {
        public Bar() : base(EventTypeId.Bar, DateTime.MinValue)
        {
        }

        /// <summary>
        /// Passes a provider id of 0. Its long open interest converts implicitly to the decimal
        /// parameter of the main constructor.
        /// </summary>
        public Bar(DateTime openDateTime, DateTime closeDateTime, int instrumentId, BarType type, long size,
            double open, double high, double low, double close, double volume, long openInt)
            : this(openDateTime, closeDateTime, 0, instrumentId, type, size, open, high, low, close, volume, openInt)
        {
        }

        public Bar(DateTime openDateTime, DateTime closeDateTime, int providerId, int instrumentId, BarType type, long size,
            double open, double high, double low, double close, double volume, decimal openInt)
            : base(EventTypeId.Bar, closeDateTime)
        {
            OpenDateTime = openDateTime;
            ProviderId = providerId;
            InstrumentId = instrumentId;
            Type = type;
            Size = size;
            Open = open;
            High = high;
            Low = low;
            Close = close;
            Volume = volume;
            // Converting the decimal to long truncates toward zero, so 12.9 becomes 12. A value
            // outside the range of long throws OverflowException.
            OpenInt = (long)openInt;
        }

        public DateTime OpenDateTime { get; set; }
        /// <summary>
        /// This is an alias of DateTime, so setting either one changes the other.
        /// </summary>
        public DateTime CloseDateTime { get { return DateTime; } set { DateTime = value; } }
        public int ProviderId { get; set; }
        public int InstrumentId { get; set; }
        public BarType Type { get; set; }
        public long Size { get; set; }
        public double Open { get; set; }
        public double High { get; set; }
        public double Low { get; set; }
        public double Close { get; set; }
        public double Volume { get; set; }
        public long OpenInt { get; set; }

        public override string ToString()
        {
            // Type, OpenInt and OpenDateTime are not printed, so the time shown is the close time.
            return string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9}", GetType().Name, DateTime, ProviderId, InstrumentId, Size, Open, High, Low, Close, Volume);
        }
    }

    /// <summary>
    /// One order book entry: a tick plus its side, its update action and its position. The full
    /// constructor sets ExchangeDateTime to DateTime.MinValue.
    /// </summary>
    public class Level2 : Tick
    {
        public new const byte TypeId = EventTypeId.Level2;

        public Level2() : base(TypeId)
        {
        }

        public Level2(DateTime dateTime, int providerId, int instrumentId, double price, decimal size, Level2Side side, Level2UpdateAction action, int position)
            : base(TypeId, dateTime, DateTime.MinValue, providerId, instrumentId, price, size)
        {
            Side = side;
            Action = action;
            Position = position;
        }

        public Level2Side Side { get; set; }
        public Level2UpdateAction Action { get; set; }
        public int Position { get; set; }
    }

    public class Level2Snapshot : DataObject
    {
        public new const byte TypeId = EventTypeId.Level2Snapshot;

        public Level2Snapshot() : base(TypeId, DateTime.MinValue)
        {
            // Both arrays start empty rather than null, so Bids and Asks can be iterated at once.
            // The property setters can still store null.
            Bids = new Bid[0];
            Asks = new Ask[0];
        }

        public Level2Snapshot(DateTime dateTime, int providerId, int instrumentId, Bid[] bids, Ask[] asks)
            : this(dateTime, DateTime.MinValue, providerId, instrumentId, bids, asks)
        {
        }

        public Level2Snapshot(DateTime dateTime, DateTime exchangeDateTime, int providerId, int instrumentId, Bid[] bids, Ask[] asks)
            : base(TypeId, dateTime)
        {
            ExchangeDateTime = exchangeDateTime;
            ProviderId = providerId;
            InstrumentId = instrumentId;
            // Null arrays from the caller become empty ones, matching what the parameterless
            // constructor does.
            Bids = bids ?? new Bid[0];
            Asks = asks ?? new Ask[0];
        }

        public DateTime ExchangeDateTime { get; set; }
        public int ProviderId { get; set; }
        public int InstrumentId { get; set; }
        public Bid[] Bids { get; set; }
        public Ask[] Asks { get; set; }
    }

    public class Level2Update : DataObject
    {
        public new const byte TypeId = EventTypeId.Level2Update;

        public Level2Update() : base(TypeId, DateTime.MinValue)
        {
            // Entries starts empty, and the other constructor also turns a null argument into an
            // empty array.
            Entries = new Level2[0];
        }

        public Level2Update(DateTime dateTime, int providerId, int instrumentId, Level2[] entries)
            : base(TypeId, dateTime)
        {
            ProviderId = providerId;
            InstrumentId = instrumentId;
            Entries = entries ?? new Level2[0];
        }

        public int ProviderId { get; set; }
        public int InstrumentId { get; set; }
        public Level2[] Entries { get; set; }
    }

    public class News : DataObject
    {
        public News() : base(EventTypeId.News, DateTime.MinValue)
        {
        }

        public News(DateTime dateTime, int providerId, int instrumentId, byte urgency, string url, string headline, string text)
            : base(EventTypeId.News, dateTime)
        {
            ProviderId = providerId;
            InstrumentId = instrumentId;
            // Urgency is stored exactly as given; its range is not checked.
            Urgency = urgency;
            Url = url;
            Headline = headline;
            Text = text;
        }

        public int ProviderId { get; set; }
        public int InstrumentId { get; set; }
        public byte Urgency { get; set; }
        public string Url { get; set; }
        public string Headline { get; set; }
        public string Text { get; set; }
    }

    public class Fundamental : DataObject
    {
        public Fundamental() : base(EventTypeId.Fundamental, DateTime.MinValue)
        {
        }

        public Fundamental(DateTime dateTime, int providerId, int instrumentId, byte fundamentalType)
            : base(EventTypeId.Fundamental, dateTime)
        {
            ProviderId = providerId;
            InstrumentId = instrumentId;
            FundamentalType = fundamentalType;
        }

        public int ProviderId { get; set; }
        public int InstrumentId { get; set; }
        public byte FundamentalType { get; set; }

        /// <summary>
        /// This indexer has the same signature as DataObject's and hides it. Both read and write
        /// the Fields table, so the result is the same whichever static type is used.
        /// </summary>
        public object this[int field]
        {
            get { return Fields[field]; }
            set { Fields[field] = value; }
        }

        public override string ToString()
        {
            var items = new List<string>();
            // Walks every slot up to Size and lists only the non-null ones as index=value. For
            // example, slot 0 = 1.5 and slot 2 = "x" give "0=1.5 2=x". An event with no fields
            // prints an empty string.
            for (int i = 0; i < Fields.Size; i++)
                if (Fields[i] != null)
                    items.Add(i + "=" + Fields[i]);
            return string.Join(" ", items);
        }
    }

    public class Snapshot : DataObject
    {
        public Snapshot() : base(EventTypeId.Snapshot, DateTime.MinValue)
        {
        }

        public Snapshot(DateTime dateTime, int providerId, int instrumentId, byte snapshotType, object data)
            : base(EventTypeId.Snapshot, dateTime)
        {
            ProviderId = providerId;
            InstrumentId = instrumentId;
            SnapshotType = snapshotType;
            Data = data;
        }

        public int ProviderId { get; set; }
        public int InstrumentId { get; set; }
        public byte SnapshotType { get; set; }
        public object Data { get; set; }

        /// <summary>
        /// The data's text; a dictionary (a provider's JSON object) as its key=value pairs.
        /// </summary>
        public override string ToString()
        {
            // A null Data formats as an empty string. Dictionary pairs appear in the dictionary's
            // enumeration order.
            return Data is IDictionary<string, object> fields ? string.Join(" ", fields.Select(p => p.Key + "=" + p.Value)) : string.Format("{0}", Data);
        }
    }

    public class ProviderError : DataObject
    {
        public ProviderError() : base(EventTypeId.ProviderError, DateTime.MinValue)
        {
        }

        /// <summary>
        /// When no id or code is given, both are stored as -1.
        /// </summary>
        public ProviderError(DateTime dateTime, ProviderErrorType type, int providerId, string text)
            : this(dateTime, type, providerId, -1, -1, text)
        {
        }

        public ProviderError(DateTime dateTime, ProviderErrorType type, int providerId, int id, int code, string text)
            : base(EventTypeId.ProviderError, dateTime)
        {
            Type = type;
            ProviderId = providerId;
            Id = id;
            Code = code;
            Text = text;
        }

        public ProviderErrorType Type { get; set; }
        public int ProviderId { get; set; }
        public int Id { get; set; }
        public int Code { get; set; }
        public string Text { get; set; }

        public override string ToString()
        {
            // Id and Code are not printed, and the timestamp comes first instead of the class
            // name.
            return string.Format("{0} {1} {2}: {3}", DateTime, Type, ProviderId, Text);
        }
    }

    public class HistoricalData : DataObject
    {
        public HistoricalData() : base(EventTypeId.HistoricalData, DateTime.MinValue)
        {
            // Objects starts as an empty array, so a response with no rows still has a non-null
            // Objects.
            Objects = new DataObject[0];
        }

        public string RequestId { get; set; }
        public Instrument Instrument { get; set; }
        public int TotalNum { get; set; }
        public DataObject[] Objects { get; set; }
    }

    public class HistoricalDataEnd : DataObject
    {
        public HistoricalDataEnd() : base(EventTypeId.HistoricalDataEnd, DateTime.MinValue)
        {
        }

        public string RequestId { get; set; }
        public RequestResult Result { get; set; }
        public string Text { get; set; }
    }

    public class HistoricalDataRequest
    {
        public HistoricalDataRequest()
        {
            // Each new request gets a fresh GUID string as its id. It is the same string type as
            // the RequestId on HistoricalData and HistoricalDataEnd.
            RequestId = Guid.NewGuid().ToString();
        }

        public string RequestId { get; set; }
        public HistoricalDataType DataType { get; set; }
        public DateTime DateTime1 { get; set; }
        public DateTime DateTime2 { get; set; }
        /// <summary>
        /// BarType and BarSize are nullable, so a request can leave them unset.
        /// </summary>
        public BarType? BarType { get; set; }
        public long? BarSize { get; set; }
    }

    public class HistoricalDataSingleInstrumentRequest : HistoricalDataRequest
    {
        public Instrument Instrument { get; set; }
    }

    public class HistoricalDataMultiInstrumentRequest : HistoricalDataRequest
    {
        public Instrument[] Instruments { get; set; }
    }

    public class InstrumentDefinitionRequest
    {
        public InstrumentDefinitionRequest()
        {
            // Each request built separately gets its own GUID string as its id.
            Id = Guid.NewGuid().ToString();
        }

        public string Id { get; set; }
        public InstrumentType? FilterType { get; set; }
        public string FilterSymbol { get; set; }
        public string FilterExchange { get; set; }
    }

    public class InstrumentDefinition
    {
        public InstrumentDefinition()
        {
            // Instruments starts as an empty array; the setter can replace it.
            Instruments = new Instrument[0];
        }

        public string RequestId { get; set; }
        public int ProviderId { get; set; }
        public int TotalNum { get; set; }
        public Instrument[] Instruments { get; set; }
    }

    public class InstrumentDefinitionEnd
    {
        public string RequestId { get; set; }
        public RequestResult Result { get; set; }
        public string Text { get; set; }
    }

    public class OnInstrumentDefinition : Event
    {
        /// <summary>
        /// Wraps a definition reply as an event. It is not a DataObject, so it has no timestamp and
        /// no Fields table.
        /// </summary>
        public OnInstrumentDefinition(InstrumentDefinition definition) : base(EventTypeId.OnInstrumentDefinition)
        {
            Definition = definition;
        }

        public InstrumentDefinition Definition { get; private set; }
    }

    public class OnInstrumentDefinitionEnd : Event
    {
        public OnInstrumentDefinitionEnd(InstrumentDefinitionEnd end) : base(EventTypeId.OnInstrumentDefinitionEnd)
        {
            End = end;
        }

        public InstrumentDefinitionEnd End { get; private set; }
    }

    /// <summary>
    /// Named account values: name, optional currency, value.
    /// </summary>
    public class AccountDataField
    {
        public AccountDataField(string name, string currency, object value)
        {
            Name = name;
            Currency = currency;
            Value = value;
        }

        /// <summary>
        /// The setters are private, so a field cannot change once added; a new value means adding a
        /// new entry.
        /// </summary>
        public string Name { get; private set; }
        public string Currency { get; private set; }
        public object Value { get; private set; }
    }

    public class AccountDataFieldList : IEnumerable<AccountDataField>
    {
        private readonly List<AccountDataField> fields = new List<AccountDataField>();

        public void Add(string name, object value)
        {
            // The field is stored with an empty currency, which is what the indexer's default
            // currency argument looks up.
            Add(name, string.Empty, value);
        }

        public void Add(string name, string currency, object value)
        {
            // A null currency is stored as empty, so the same lookup finds it as a field added
            // without a currency. Duplicates are kept, not replaced.
            fields.Add(new AccountDataField(name, currency ?? string.Empty, value));
        }

        public object this[string name, string currency = ""]
        {
            // Returns the value of the last field added with that exact name and currency, and
            // null for an unknown pair. For example, after Add("Cash", "USD", 100) and Add("Cash",
            // "USD", 120), this["Cash", "USD"] is 120. Name matching is case-sensitive.
            get { return fields.LastOrDefault(p => p.Name == name && p.Currency == (currency ?? string.Empty))?.Value; }
        }

        /// <summary>
        /// Counts every entry, duplicates included.
        /// </summary>
        public int Count => fields.Count;

        public void Clear()
        {
            fields.Clear();
        }

        public IEnumerator<AccountDataField> GetEnumerator()
        {
            return fields.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return fields.GetEnumerator();
        }
    }

    public class AccountData : DataObject
    {
        public AccountData() : base(EventTypeId.AccountData, DateTime.MinValue)
        {
            // This sets the hiding Fields property below, not DataObject's ObjectTable.
            Fields = new AccountDataFieldList();
        }

        public AccountData(DateTime dateTime, AccountDataType type, string account, int providerId, int route)
            : base(EventTypeId.AccountData, dateTime)
        {
            Type = type;
            Account = account;
            ProviderId = providerId;
            Route = route;
            Fields = new AccountDataFieldList();
        }

        public AccountDataType Type { get; set; }
        public string Account { get; set; }
        public int ProviderId { get; set; }
        public int Route { get; set; }
        /// <summary>
        /// This property hides DataObject.Fields. Through an AccountData reference it is the
        /// named-value list; through a DataObject or Event reference, and through the inherited
        /// indexer, the separate ObjectTable is used instead.
        /// </summary>
        public new AccountDataFieldList Fields { get; set; }
    }

    /// <summary>
    /// An event whose values sit in numbered slots, read and written through the indexer.
    /// </summary>
    public class FieldsEvent : Event
    {
        protected FieldsEvent(byte typeId) : base(typeId)
        {
            // Values is created here, so it is never null after construction. Only code in the
            // same assembly can replace it.
            Values = new ObjectTable();
        }

        public ObjectTable Values { get; internal set; }

        public object this[int index]
        {
            get { return Values[index]; }
            set { Values[index] = value; }
        }
    }

    /// <summary>
    /// A command to the stream server: a command type and numbered arguments.
    /// </summary>
    public class Command_ : FieldsEvent
    {
        public Command_(int type) : base(EventTypeId.Command_)
        {
            // The command type is fixed at construction; the numbered arguments go into Values
            // through the indexer.
            Type = type;
        }

        public int Type { get; private set; }

        public override string ToString()
        {
            // Prints only the command type, not its arguments.
            return "Command_ " + Type;
        }
    }

    /// <summary>
    /// A reply of the stream server: a response type and numbered values.
    /// </summary>
    public class Response_ : FieldsEvent
    {
        public Response_(int type) : base(EventTypeId.Response_)
        {
            Type = type;
        }

        public int Type { get; private set; }
    }

    public class OnLogin : Event
    {
        /// <summary>
        /// Stamped with local time from DateTime.Now.
        /// </summary>
        public OnLogin() : this(DateTime.Now)
        {
        }

        public OnLogin(DateTime dateTime) : base(EventTypeId.OnLogin)
        {
            DateTime = dateTime;
            // Each login event gets its own GUID string. Id stays 0 until it is set.
            GUID = Guid.NewGuid().ToString();
        }

        public DateTime DateTime { get; set; }
        public int Id { get; set; }
        public string GUID { get; set; }
        public string ProductName { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Account { get; set; }

        public override string ToString()
        {
            // Prints only the user name; the password never appears in this text.
            return "OnLogin " + UserName;
        }
    }

    public class OnLogout : Event
    {
        public OnLogout() : this(DateTime.Now)
        {
        }

        public OnLogout(DateTime dateTime) : base(EventTypeId.OnLogout)
        {
            DateTime = dateTime;
        }

        public DateTime DateTime { get; set; }
        public string ProductName { get; set; }
        public string UserName { get; set; }
        public string Reason { get; set; }
    }

    /// <summary>
    /// The server's answer to a login; extra values sit in numbered slots.
    /// </summary>
    public class OnLoggedIn : FieldsEvent
    {
        /// <summary>
        /// Stamped with local time. Any extra reply values go into Values through the indexer.
        /// </summary>
        public OnLoggedIn() : this(DateTime.Now)
        {
        }

        public OnLoggedIn(DateTime dateTime) : base(EventTypeId.OnLoggedIn)
        {
            DateTime = dateTime;
        }

        public DateTime DateTime { get; set; }
    }

    public class OnLoggedOut : FieldsEvent
    {
        public OnLoggedOut() : this(DateTime.Now)
        {
        }

        public OnLoggedOut(DateTime dateTime) : base(EventTypeId.OnLoggedOut)
        {
            DateTime = dateTime;
        }

        public DateTime DateTime { get; set; }
        public string Reason { get; set; }
    }

    public class OnHeartbeat : Event
    {
        /// <summary>
        /// Carries nothing but its type id.
        /// </summary>
        public OnHeartbeat() : base(EventTypeId.OnHeartbeat)
        {
        }
    }

    public class Subscription
    {
        /// <summary>
        /// RequestId here is an int, unlike the GUID strings used by the historical-data and
        /// instrument-definition requests.
        /// </summary>
        public int RequestId { get; set; }
        public int ProviderId { get; set; }
        public int RouteId { get; set; }
        public string Symbol { get; set; }
        public Instrument Instrument { get; set; }
    }

    public class OnSubscribe : Event
    {
        /// <summary>
        /// Hides Event.TypeId, as Bid's const does.
        /// </summary>
        public new const byte TypeId = EventTypeId.OnSubscribe;

        public OnSubscribe(Subscription subscription) : base(TypeId)
        {
            // The subscription is stored as given; a null value is not rejected.
            Subscription = subscription;
        }

        public Subscription Subscription { get; private set; }
    }

    public class OnUnsubscribe : Event
    {
        public new const byte TypeId = EventTypeId.OnUnsubscribe;

        public OnUnsubscribe(Subscription subscription) : base(TypeId)
        {
            Subscription = subscription;
        }

        public Subscription Subscription { get; private set; }
    }

    public class DataEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Lets a .NET event handler receive a payload of any type. Data is fixed at construction.
        /// </summary>
        public DataEventArgs(T data)
        {
            Data = data;
        }

        public T Data { get; private set; }
    }
}

namespace BrireTo.LastPrices
{
    /// <summary>
    /// The last known prices of an instrument, as the stream server sends them.
    /// </summary>
    public class LastPrice : Event
    {
        /// <summary>
        /// Not a DataObject: the timestamp is its own DateTime property, and there is no Fields
        /// table.
        /// </summary>
        public LastPrice() : base(EventTypeId.LastPrice)
        {
        }

        public DateTime DateTime { get; set; }
        public int InstrumentId { get; set; }
        /// <summary>
        /// Bid, Ask and Trade are plain doubles, so a price never received reads as 0, unlike the
        /// nullable day-bar values below.
        /// </summary>
        public double Bid { get; set; }
        public double Ask { get; set; }
        public double Trade { get; set; }

        /// <summary>
        /// The day bar so far (null until known) and the time of its last change.
        /// </summary>
        public double? Open { get; set; }
        public double? High { get; set; }
        public double? Low { get; set; }
        public double? Close { get; set; }
        public DateTime BarTimestamp { get; set; }
    }

    public class LastPriceEventArgs : EventArgs
    {
        /// <summary>
        /// Wraps one LastPrice for a handler; the property is read-only from outside.
        /// </summary>
        public LastPriceEventArgs(LastPrice lastPrice)
        {
            LastPrice = lastPrice;
        }

        public LastPrice LastPrice { get; private set; }
    }
}
