/*
 * Declares the abstract stores the framework opens for instruments, execution messages, portfolios
 * and users. It also declares the plain records that stream and admin responses carry, and the
 * streamers that turn those records into bytes. RecordTypeId.AddStreamers registers each record
 * type with the streamer manager under a fixed type id. Most records use PropertyStreamer, which
 * writes public read/write properties as name/value pairs in a stable order, so the reading side
 * can skip names it doesn't know. Account data has a hand-written layout instead: a fixed header
 * followed by a table of values keyed by name. The event-args classes and delegates carry arrays
 * of these records to handlers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace BrireTo
{
    public class InstrumentList : List<Instrument>
    {
        /// <summary>
        /// A linear scan that returns the first instrument with an exactly matching symbol, or null
        /// when none matches.
        /// </summary>
        public Instrument GetBySymbol(string symbol)
        {
            return Find(p => p.Symbol == symbol);
        }

        /// <summary>
        /// Unlike the list's int indexer, a miss returns null instead of throwing.
        /// </summary>
        public Instrument this[string symbol] => GetBySymbol(symbol);
    }

    /// <summary>
    /// Base of the stores of instruments.
    /// </summary>
    public abstract class InstrumentServer
    {
        protected Framework framework;
        protected bool isOpen;
        protected InstrumentList instruments = new InstrumentList();

        protected InstrumentServer(Framework framework)
        {
            this.framework = framework;
        }

        /// <summary>
        /// Open and Close are abstract, so keeping this flag in step is up to each derived store.
        /// </summary>
        public bool IsOpen => isOpen;

        public abstract void Open();
        public abstract void Close();
        public abstract InstrumentList LoadInstruments();
        public abstract void Save(Instrument instrument);
        public abstract void Delete(Instrument instrument);

        /// <summary>
        /// Writes what the server still holds back; the servers here write at once, so by default
        /// there is nothing to write.
        /// </summary>
        public virtual void Flush()
        {
        }
    }

    /// <summary>
    /// Base of the stores of execution messages, kept in named series. Series "messages" (id 0)
    /// is the default.
    /// </summary>
    public abstract class OrderServer
    {
        protected Framework framework;
        protected bool isOpen;
        protected int seriesId;
        protected string seriesName = "messages";
        /// <summary>
        /// The two maps let a derived store translate between series names and ids in both
        /// directions.
        /// </summary>
        protected Dictionary<string, int> idByName = new Dictionary<string, int>();
        protected Dictionary<int, string> nameById = new Dictionary<int, string>();

        protected OrderServer(Framework framework)
        {
            this.framework = framework;
        }

        public bool IsOpen => isOpen;

        /// <summary>
        /// The series the messages are saved to when no id is given.
        /// </summary>
        public string SeriesName
        {
            get { return seriesName; }
            set
            {
                seriesName = value;
                // Setting the name calls the abstract Get, which resolves the series and creates
                // it on first use. The default id and name therefore change together.
                seriesId = Get(value);
            }
        }

        public abstract void Open();
        public abstract void Close();

        /// <summary>
        /// The id of a named series, created on first use.
        /// </summary>
        public abstract int Get(string seriesName);

        /// <summary>
        /// -1 is the "no id given" default, which the SeriesName comment ties to the current
        /// series.
        /// </summary>
        public abstract void Save(ExecutionMessage message, int id = -1);
        public abstract List<ExecutionMessage> Load(string seriesName = null);
    }

    /// <summary>
    /// A message with the id of the series it belongs to.
    /// </summary>
    public class SeriesIdMessagePair
    {
        public int SeriesId { get; set; }
        public ExecutionMessage Message { get; set; }
    }

    /// <summary>
    /// Base of the stores of portfolios.
    /// </summary>
    public abstract class PortfolioServer
    {
        protected Framework framework;
        protected bool isOpen;

        protected PortfolioServer(Framework framework)
        {
            this.framework = framework;
        }

        public bool IsOpen => isOpen;

        /// <summary>
        /// The base implementation only flips the flag. A portfolio store without persistence can
        /// be opened and closed but holds nothing.
        /// </summary>
        public virtual void Open()
        {
            isOpen = true;
        }

        public virtual void Close()
        {
            isOpen = false;
        }

        /// <summary>
        /// Every stored portfolio, not yet added to the portfolio manager.
        /// </summary>
        public virtual Portfolio[] LoadAllUninitialized()
        {
            // The defaults return an empty array and null, so a store that doesn't override them
            // loads no portfolios.
            return new Portfolio[0];
        }

        public virtual Portfolio Load(string name)
        {
            return null;
        }

        public virtual void Save(Portfolio portfolio)
        {
        }

        /// <summary>
        /// Adds a loaded portfolio to the framework's portfolio manager.
        /// </summary>
        protected void Register(Portfolio portfolio)
        {
            // A portfolio whose name is already in the portfolio manager is not added, so the one
            // already registered wins.
            if (framework != null && framework.PortfolioManager.GetByName(portfolio.Name) == null)
                framework.PortfolioManager.Add(portfolio, false);
        }
    }

    public class UserManagerSettings
    {
        public string ServiceURL { get; set; }
        public string ConnectionString { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    /// <summary>
    /// Base of the stores of users.
    /// </summary>
    public abstract class UserServer
    {
        protected bool isOpen;

        public bool IsOpen => isOpen;

        public virtual void Open()
        {
            isOpen = true;
        }

        public virtual void Close()
        {
            isOpen = false;
        }
    }

    /// <summary>
    /// A provider as the stream server lists it.
    /// </summary>
    public class ProviderInfo
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public ProviderStatus Status { get; set; }
        public bool IsDataProvider { get; set; }
        public bool IsExecutionProvider { get; set; }
    }

    public class PortfolioInfo
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Account { get; set; }
        public int CurrencyId { get; set; }
        public decimal Balance { get; set; }
        public decimal Equity { get; set; }
        public decimal Margin { get; set; }
    }

    public class PortfolioPerformanceRecord
    {
        public DateTime DateTime { get; set; }
        public double Equity { get; set; }
        public double Drawdown { get; set; }
    }

    public class AccountTransaction
    {
        public DateTime DateTime { get; set; }
        public TxType TxType { get; set; }
        public string Account { get; set; }
        public int CurrencyId { get; set; }
        public decimal Amount { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// Streams the public read/write properties of a type by name, each value through the
    /// streamer manager; unknown names are skipped when read.
    /// </summary>
    public class PropertyStreamer<T> : ObjectStreamer where T : new()
    {
        /// <summary>
        /// Sorted by ordinal name because GetProperties gives no fixed order. This way every write
        /// of a type lists its properties the same way.
        /// </summary>
        private readonly PropertyInfo[] properties;

        public PropertyStreamer(byte typeId)
        {
            // Sets the type id and type fields of the ObjectStreamer base that the streamer
            // manager uses to pick this streamer.
            this.typeId = typeId;
            this.type = typeof(T);
            properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
                .OrderBy(p => p.Name, StringComparer.Ordinal)
                .ToArray();
        }

        public override object Read(BinaryReader reader, byte version)
        {
            var obj = new T();
            // The count is taken from the stream, not from this type's property list, so data
            // written by a type with more or fewer properties can still be read.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var name = reader.ReadString();
                // The value is deserialized before the name is looked up, so skipping an unknown
                // or null entry still consumes its bytes and keeps the reader aligned with the
                // next name.
                var value = streamerManager.Deserialize(reader);
                var property = Array.Find(properties, p => p.Name == name);
                if (property == null || value == null)
                    continue;
                // Nullable properties are unwrapped first. Enums are rebuilt from their numeric
                // value with Enum.ToObject, and any other mismatch goes through
                // Convert.ChangeType; for example, an int 5 read for a decimal property is set as
                // 5m.
                var propertyType = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                if (propertyType.IsEnum)
                    value = Enum.ToObject(propertyType, value);
                else if (!propertyType.IsInstanceOfType(value))
                    value = Convert.ChangeType(value, propertyType);
                property.SetValue(obj, value, null);
            }
            return obj;
        }

        public override void Write(BinaryWriter writer, object obj)
        {
            // Writes every property, null values included, each through the streamer manager. The
            // reader matches them by name and is unaffected by their order.
            writer.Write(properties.Length);
            foreach (var property in properties)
            {
                writer.Write(property.Name);
                streamerManager.Serialize(writer, property.GetValue(obj, null));
            }
        }
    }

    /// <summary>
    /// Type ids of the account and portfolio records that travel inside admin and stream
    /// responses.
    /// </summary>
    public static class RecordTypeId
    {
        /// <summary>
        /// Each id must be unique within the streamer manager. AddStreamers registers 150 to 161
        /// and 142; AccountData (140) gets no streamer there.
        /// </summary>
        public const byte ProviderInfo = 150;
        public const byte PortfolioInfo = 151;
        public const byte PortfolioPerformanceRecord = 152;
        public const byte AccountTransaction = 153;
        public const byte StreamClientInfo = 154;
        public const byte StreamOrderInfo = 155;
        public const byte PortfolioTransaction = 156;
        public const byte PortfolioAccountTransaction = 157;
        public const byte Transaction = 158;
        public const byte TransactionsAccountTransaction = 159;
        public const byte PortfoliosPerformanceRecord = 160;
        public const byte PortfolioStatisticsResult = 161;
        public const byte AccountsAccountData = 142;
        public const byte AccountData = 140;

        /// <summary>
        /// The fully qualified names pick between classes that share a short name. For example,
        /// BrireTo.PortfolioPerformanceRecord and BrireTo.Portfolios.PortfolioPerformanceRecord go
        /// under separate ids, 152 and 160.
        /// </summary>
        internal static void AddStreamers(StreamerManager m)
        {
            m.Add(new PropertyStreamer<ProviderInfo>(ProviderInfo));
            m.Add(new PropertyStreamer<BrireTo.PortfolioInfo>(PortfolioInfo));
            m.Add(new PropertyStreamer<BrireTo.PortfolioPerformanceRecord>(PortfolioPerformanceRecord));
            m.Add(new PropertyStreamer<BrireTo.AccountTransaction>(AccountTransaction));
            m.Add(new PropertyStreamer<BrireTo.StreamInfo.StreamClientInfo>(StreamClientInfo));
            m.Add(new PropertyStreamer<BrireTo.StreamInfo.StreamOrderInfo>(StreamOrderInfo));
            m.Add(new PropertyStreamer<BrireTo.PersistentPortfolio.PortfolioTransaction>(PortfolioTransaction));
            m.Add(new PropertyStreamer<BrireTo.PersistentPortfolio.PortfolioAccountTransaction>(PortfolioAccountTransaction));
            m.Add(new PropertyStreamer<BrireTo.Transactions.Transaction>(Transaction));
            m.Add(new PropertyStreamer<BrireTo.Transactions.AccountTransaction>(TransactionsAccountTransaction));
            m.Add(new PropertyStreamer<BrireTo.Portfolios.PortfolioPerformanceRecord>(PortfoliosPerformanceRecord));
            m.Add(new PropertyStreamer<BrireTo.Portfolios.PortfolioStatisticsResult>(PortfolioStatisticsResult));
            // Account data uses its own layout rather than PropertyStreamer: time, account, then
            // each value under its name.
            m.Add(new AccountsAccountDataStreamer());
        }
    }

    internal class AccountsAccountDataStreamer : ObjectStreamer
    {
        public AccountsAccountDataStreamer()
        {
            typeId = RecordTypeId.AccountsAccountData;
            type = typeof(BrireTo.Accounts.AccountData);
        }

        public override object Read(BinaryReader reader, byte version)
        {
            // ToBinary and FromBinary round-trip the DateTime together with its Kind. The account
            // string goes through the DefaultStreamers helpers, which Write mirrors.
            var data = new BrireTo.Accounts.AccountData
            {
                DateTime = DateTime.FromBinary(reader.ReadInt64()),
                Account = DefaultStreamers.ReadString(reader),
            };
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
                data.Values[reader.ReadString()] = streamerManager.Deserialize(reader);
            return data;
        }

        public override void Write(BinaryWriter writer, object obj)
        {
            var data = (BrireTo.Accounts.AccountData)obj;
            writer.Write(data.DateTime.ToBinary());
            DefaultStreamers.WriteString(writer, data.Account);
            // Read expects exactly this order: binary time, account, count, then name/value pairs.
            // Changing one side means changing the other.
            writer.Write(data.Values.Count);
            foreach (var value in data.Values)
            {
                writer.Write(value.Key);
                streamerManager.Serialize(writer, value.Value);
            }
        }
    }

    public class TickEventArgs : EventArgs
    {
        public TickEventArgs(Tick tick)
        {
            Tick = tick;
        }

        public Tick Tick { get; private set; }
    }

    public class ExecutionReportEventArgs : EventArgs
    {
        public ExecutionReportEventArgs(ExecutionReport report)
        {
            Report = report;
        }

        public ExecutionReport Report { get; private set; }
    }

    public class AccountDataEventArgs : EventArgs
    {
        public AccountDataEventArgs(BrireTo.Accounts.AccountData data)
        {
            Data = data;
        }

        public BrireTo.Accounts.AccountData Data { get; private set; }
    }

    /// <summary>
    /// The list event args below each carry a whole array of records, not one record per event.
    /// </summary>
    public delegate void AccountDataEventHandler(object sender, AccountDataEventArgs args);

    public class TransactionListEventArgs : EventArgs
    {
        public TransactionListEventArgs(BrireTo.Transactions.Transaction[] transactions)
        {
            Transactions = transactions;
        }

        public BrireTo.Transactions.Transaction[] Transactions { get; private set; }
    }

    public delegate void TransactionListEventHandler(object sender, TransactionListEventArgs args);

    public class AccountTransactionListEventArgs : EventArgs
    {
        public AccountTransactionListEventArgs(BrireTo.Transactions.AccountTransaction[] transactions)
        {
            Transactions = transactions;
        }

        public BrireTo.Transactions.AccountTransaction[] Transactions { get; private set; }
    }

    public delegate void AccountTransactionListEventHandler(object sender, AccountTransactionListEventArgs args);

    public class PortfolioPerformanceRecordListEventArgs : EventArgs
    {
        public PortfolioPerformanceRecordListEventArgs(BrireTo.Portfolios.PortfolioPerformanceRecord[] records)
        {
            Records = records;
        }

        public BrireTo.Portfolios.PortfolioPerformanceRecord[] Records { get; private set; }
    }

    public delegate void PortfolioPerformanceRecordListEventHandler(object sender, PortfolioPerformanceRecordListEventArgs args);

    public class PortfolioStatisticsResultListEventArgs : EventArgs
    {
        public PortfolioStatisticsResultListEventArgs(BrireTo.Portfolios.PortfolioStatisticsResult[] results)
        {
            Results = results;
        }

        public BrireTo.Portfolios.PortfolioStatisticsResult[] Results { get; private set; }
    }

    public delegate void PortfolioStatisticsResultListEventHandler(object sender, PortfolioStatisticsResultListEventArgs args);
}

namespace BrireTo.StreamInfo
{
    /// <summary>
    /// A client connected to the stream server.
    /// </summary>
    public class StreamClientInfo
    {
        public int Id { get; set; }
        public string UserName { get; set; }
        public string Account { get; set; }
        public string ProductName { get; set; }
        public string Address { get; set; }
        public DateTime LoginTime { get; set; }
    }

    /// <summary>
    /// An order as the stream server reports it.
    /// </summary>
    public class StreamOrderInfo
    {
        public int OrderId { get; set; }
        public string AccountName { get; set; }
        public int ClientId { get; set; }
        public string ClientName { get; set; }
        public string Symbol { get; set; }
        public string PriceFormat { get; set; }
        public OrderSide OrderSide { get; set; }
        public OrderType OrderType { get; set; }
        public decimal OrderQty { get; set; }
        public double OrderPrice { get; set; }
        public double OrderStopPrice { get; set; }
        public OrderStatus OrderStatus { get; set; }
        public decimal OrderCumQty { get; set; }
        public decimal OrderLeavesQty { get; set; }
        public double AvgPx { get; set; }
        public decimal Commission { get; set; }
        public DateTime DateTime { get; set; }
        public string Text { get; set; }

        /// <summary>
        /// The message this info reports (an execution command or report) and its id; a
        /// repeated id replaces the message it reported before.
        /// </summary>
        public int MessageId { get; set; }
        /// <summary>
        /// An object property like the rest, so PropertyStreamer writes it through the streamer
        /// manager using whatever value it holds at runtime.
        /// </summary>
        public object Message { get; set; }
    }
}

namespace BrireTo.PersistentPortfolio
{
    public class PortfolioTransaction
    {
        public DateTime DateTime { get; set; }
        public int OrderId { get; set; }
        public string Symbol { get; set; }
        public OrderSide Side { get; set; }
        public decimal Qty { get; set; }
        public double Price { get; set; }
        public double Commission { get; set; }
        public string Text { get; set; }
    }

    public class PortfolioAccountTransaction
    {
        public DateTime DateTime { get; set; }
        public TxType TxType { get; set; }
        public int CurrencyId { get; set; }
        public decimal Amount { get; set; }
        public string Text { get; set; }
    }
}

namespace BrireTo.Transactions
{
    // The same records under the names the account's callers use.
    public class Transaction : PersistentPortfolio.PortfolioTransaction
    {
    }

    public class AccountTransaction : PersistentPortfolio.PortfolioAccountTransaction
    {
    }
}

namespace BrireTo.Portfolios
{
    public class PortfolioPerformanceRecord
    {
        public DateTime DateTime { get; set; }
        public double Equity { get; set; }
        public double Drawdown { get; set; }
    }

    public class PortfolioStatisticsResult
    {
        public int Type { get; set; }
        public string Name { get; set; }
        public double TotalValue { get; set; }
        public double LongValue { get; set; }
        public double ShortValue { get; set; }

        /// <summary>
        /// The group the figure is listed under, the format of its values and whether it is
        /// listed at all.
        /// </summary>
        public string Category { get; set; }
        /// <summary>
        /// A standard .NET numeric format string: two decimals with group separators, so 1234.5
        /// shows as "1,234.50" in the invariant culture. PropertyStreamer builds the object with
        /// new T() first, so these defaults remain when a stream lacks the names.
        /// </summary>
        public string Format { get; set; } = "N2";
        public bool Show { get; set; } = true;
    }
}

namespace BrireTo.Accounts
{
    /// <summary>
    /// Account values of a stream server account, by name.
    /// </summary>
    public class AccountData : Event
    {
        /// <summary>
        /// The base Event receives the same type id that AccountsAccountDataStreamer registers
        /// under.
        /// </summary>
        public AccountData() : base(BrireTo.RecordTypeId.AccountsAccountData)
        {
            Values = new Dictionary<string, object>();
        }

        public DateTime DateTime { get; set; }
        public string Account { get; set; }
        /// <summary>
        /// Created in the constructor and has a private setter, so it is never null after
        /// construction. The streamer fills it in place.
        /// </summary>
        public Dictionary<string, object> Values { get; private set; }
    }
}
