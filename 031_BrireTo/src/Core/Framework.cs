/*
 * Builds the framework and routes its events. The Framework constructor creates the clock and the
 * managers, records itself as Current and, when asked, opens the database servers; SetServers then
 * loads stored orders, instruments and portfolios. Providers hand events to EventManager.OnEvent,
 * which may hold them while paused and otherwise dispatches each to DataManager, OrderManager and
 * PortfolioManager, then to EventDispatcher's events and the loggers. Orders go the other way:
 * OrderManager numbers each one, saves the command, raises ExecutionCommand and hands it to the
 * order's provider. Clear resets a run's state, and Dispose disconnects the providers and closes
 * the servers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BrireTo
{
    /// <summary>
    /// The framework: the clock, the managers and the event flow between providers and the
    /// managers.
    /// </summary>
    public partial class Framework : IDisposable
    {
        /// <summary>
        /// Backing field of Current. Each constructor overwrites it, and Dispose clears it only if
        /// it still points at the framework being disposed.
        /// </summary>
        private static Framework current;

        /// <summary>
        /// By default no database servers are created and the framework may be disposed.
        /// </summary>
        public Framework(string name = "BrireTo", FrameworkMode mode = FrameworkMode.Normal)
            : this(name, mode, false, null, true)
        {
        }

        /// <param name="name">the framework's name</param>
        /// <param name="mode">live or simulation</param>
        /// <param name="createServers">open the instrument, order and portfolio servers: those
        /// given later through SetServers, or with a server name the framework's own</param>
        /// <param name="serverName">the name of the server program the servers work with</param>
        /// <param name="isDisposable">whether the program should dispose the framework on exit</param>
        public Framework(string name, FrameworkMode mode, bool createServers, string serverName, bool isDisposable)
        {
            Name = name;
            Mode = mode;
            CreateServers = createServers;
            ServerName = serverName;
            IsDisposable = isDisposable;

            Configuration = new Configuration();
            // Simulation mode gets a clock driven by event times; any other mode gets the wall
            // clock.
            Clock = new Clock(this, mode == FrameworkMode.Simulation ? ClockMode.Simulation : ClockMode.Realtime);
            StreamerManager = new StreamerManager(true);
            EventManager = new EventManager(this);
            EventLoggerManager = new EventLoggerManager();
            InstrumentManager = new InstrumentManager(this);
            ProviderManager = new ProviderManager(this);
            DataManager = new DataManager(this);
            OrderManager = new OrderManager(this);
            PortfolioManager = new PortfolioManager(this);
            persistentPortfolioManager = new PersistentPortfolioManager(this);
            LicenseManager = new LicenseManager();
            ProviderStorage = new BrireTo.ProviderStorage.ProviderOrderInfoStorage();

            // Set only after all managers exist, so Current never refers to a framework whose
            // managers are still missing.
            current = this;
            // Servers are opened here only with both createServers and a server name; otherwise
            // the caller sets them with SetServers.
            if (createServers && serverName != null)
                CreateDatabaseServers();
        }

        /// <summary>
        /// Takes the configuration mode of the saved connection settings and opens the servers on
        /// the database they name; in Open and ConfigurationFile mode that is a local database
        /// named after the server (BriretoDB.exe keeps BriretoDB.db in the data folder), made
        /// on first use.
        /// </summary>
        private void CreateDatabaseServers()
        {
            var settings = new BrireTo.Configurations.ConfigurationManager(false).Settings;
            ConfigurationMode = settings.ConfigurationMode;
            string connectionString = settings.DatabaseConnectionString;
            // Database mode takes the saved connection string as it is; the other modes ignore it
            // and use a file in the shared data folder.
            if (ConfigurationMode != BrireTo.Configurations.ConfigurationMode.Database)
            {
                string folder = BrireTo.Installation.CommonAppDataFolders.Data.FullName;
                // The folder may not exist yet; CreateDirectory does nothing when it does.
                Directory.CreateDirectory(folder);
                connectionString = "Data Source=" + Path.Combine(folder, Path.ChangeExtension(ServerName, ".db"));
                // EnsureCreated builds the schema on first use and leaves an existing database
                // alone.
                using (var context = new BrireTo.Model.DataAccess.DbContexts.BrireToDbContext(connectionString))
                    context.Database.EnsureCreated();
            }
            // CreateServers is true on this path, so SetServers also opens the three servers and
            // loads their contents.
            SetServers(new DatabaseInstrumentServer(this, connectionString), new DatabaseOrderServer(this, connectionString), new DatabasePortfolioServer(this, connectionString));
            // The data server is set before Load, which reads from it.
            DataManager.Server = new DatabaseDataServer(this, connectionString);
            DataManager.Load();
        }

        /// <summary>
        /// The framework created last.
        /// </summary>
        public static Framework Current => current;

        public string Name { get; private set; }
        public FrameworkMode Mode { get; set; }
        public bool CreateServers { get; private set; }
        public string ServerName { get; private set; }
        public bool IsDisposable { get; set; }
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Set from the saved settings by CreateDatabaseServers; otherwise it stays at the enum's
        /// default.
        /// </summary>
        public BrireTo.Configurations.ConfigurationMode ConfigurationMode { get; set; }

        public Configuration Configuration { get; private set; }
        public Clock Clock { get; private set; }
        public StreamerManager StreamerManager { get; private set; }
        public EventManager EventManager { get; private set; }
        public EventLoggerManager EventLoggerManager { get; private set; }
        public InstrumentManager InstrumentManager { get; private set; }
        public ProviderManager ProviderManager { get; private set; }
        public DataManager DataManager { get; private set; }
        public OrderManager OrderManager { get; private set; }
        public PortfolioManager PortfolioManager { get; private set; }
        public LicenseManager LicenseManager { get; private set; }
        public BrireTo.ProviderStorage.IProviderStorage ProviderStorage { get; set; }

        /// <summary>
        /// Sets the servers, opens them when the framework creates servers, and loads the
        /// instruments and the portfolios.
        /// </summary>
        public void SetServers(InstrumentServer instrumentServer, OrderServer orderServer, PortfolioServer portfolioServer)
        {
            // The servers are assigned even when the framework does not create servers, so saving
            // still goes through them. Opening and loading happen only when CreateServers is set.
            InstrumentManager.Server = instrumentServer;
            OrderManager.Server = orderServer;
            PortfolioManager.Server = portfolioServer;
            if (!CreateServers)
                return;
            // Any of the three may be null and is then skipped.
            instrumentServer?.Open();
            orderServer?.Open();
            portfolioServer?.Open();
            // Stored orders are read before any new order is numbered, so OrderManager.Continue
            // can move its next id past them. For example, stored messages for orders up to 41
            // make the next order 42.
            if (orderServer != null)
                OrderManager.Continue(orderServer.Load());
            InstrumentManager.Load();
            PortfolioManager.Load();
        }

        /// <summary>
        /// Clears the data and the orders of a run (instruments and providers stay).
        /// </summary>
        public void Clear()
        {
            // Resetting the clock lets the next simulated run start from an earlier time, since
            // the simulation clock only moves forward.
            Clock.Clear();
            DataManager.Clear();
            OrderManager.Clear();
            // The two simulators are not in the Providers list, so they are added here; OfType
            // skips nulls and providers that do not derive from Provider.
            foreach (var provider in ProviderManager.Providers.Concat(new IProvider[] { ProviderManager.DataSimulator, ProviderManager.ExecutionSimulator }).OfType<Provider>())
                provider.Clear();
            GroupDispatcher?.Clear();
            // Raised last, after every part has been cleared. Instruments, providers and stored
            // data series stay.
            EventManager.Dispatcher.OnFrameworkCleared(this);
        }

        public void Dispose()
        {
            // A framework made not disposable (the program's, while it starts) ignores disposal.
            if (IsDisposed || !IsDisposable)
                return;
            // Marked first, so a second call returns at once.
            IsDisposed = true;
            // Providers are disconnected before the changed series are written and the servers are
            // closed.
            ProviderManager.DisconnectAll();
            DataManager.Flush();
            InstrumentManager.Server?.Close();
            OrderManager.Server?.Close();
            PortfolioManager.Server?.Close();
            if (current == this)
                current = null;
        }
    }

    public class Configuration
    {
        public bool CheckUpdates { get; set; } = true;
        public bool IncludeDebugInformation { get; set; }

        /// <summary>
        /// Milliseconds a provider gets to connect.
        /// </summary>
        public int ProviderConnectionTimeout { get; set; } = 30000;

        public int OrderBookUpdateInterval { get; set; } = 500;
    }

    public class Clock
    {
        private readonly Framework framework;
        /// <summary>
        /// Used only in simulation mode; it is DateTime.MinValue until the first event sets it.
        /// </summary>
        private DateTime dateTime = DateTime.MinValue;

        public Clock(Framework framework, ClockMode mode)
        {
            this.framework = framework;
            Mode = mode;
        }

        public ClockMode Mode { get; set; }

        /// <summary>
        /// The local time in realtime mode, the time of the last simulated event otherwise.
        /// </summary>
        public DateTime DateTime
        {
            get { return Mode == ClockMode.Realtime ? DateTime.Now : dateTime; }
            set
            {
                // Simulated time never goes back: setting 10:00:05 after 10:00:10 leaves 10:00:10.
                // In realtime mode, every set is ignored.
                if (Mode == ClockMode.Simulation && value > dateTime)
                    dateTime = value;
            }
        }

        public string GetModeAsString()
        {
            return Mode == ClockMode.Realtime ? "Realtime" : "Simulation";
        }

        public void Clear()
        {
            dateTime = DateTime.MinValue;
        }
    }

    /// <summary>
    /// Holds the last bid, ask, trade and order book of each instrument, per provider and over
    /// all providers.
    /// </summary>
    public class DataManager
    {
        private readonly Framework framework;
        /// <summary>
        /// Guards the last-value dictionaries and the order books; the series table and the changed
        /// set each use their own lock.
        /// </summary>
        private readonly object sync = new object();
        private readonly Dictionary<int, Bid> bids = new Dictionary<int, Bid>();
        private readonly Dictionary<int, Ask> asks = new Dictionary<int, Ask>();
        private readonly Dictionary<int, Trade> trades = new Dictionary<int, Trade>();
        /// <summary>
        /// Bars are kept only per instrument, not per provider.
        /// </summary>
        private readonly Dictionary<int, Bar> bars = new Dictionary<int, Bar>();
        /// <summary>
        /// Keyed by (instrument id, provider id); the plain dictionaries above hold the latest
        /// value from any provider.
        /// </summary>
        private readonly Dictionary<(int, int), Bid> providerBids = new Dictionary<(int, int), Bid>();
        private readonly Dictionary<(int, int), Ask> providerAsks = new Dictionary<(int, int), Ask>();
        private readonly Dictionary<(int, int), Trade> providerTrades = new Dictionary<(int, int), Trade>();
        private readonly Dictionary<(int, int), OrderBook> books = new Dictionary<(int, int), OrderBook>();
        private readonly Dictionary<string, DataSeries> series = new Dictionary<string, DataSeries>();
        /// <summary>
        /// Series waiting for Flush. It is a set, so a series changed many times is written once.
        /// </summary>
        private readonly HashSet<DataSeries> changed = new HashSet<DataSeries>();

        public DataManager(Framework framework)
        {
            this.framework = framework;
        }

        /// <summary>
        /// Where the series are kept between runs; without it they live in memory only.
        /// </summary>
        public DatabaseDataServer Server { get; set; }

        /// <summary>
        /// Raised when a series is made, changed or deleted.
        /// </summary>
        public event EventHandler DataSeriesChanged;

        /// <summary>
        /// Reads the series the server keeps.
        /// </summary>
        public void Load()
        {
            // Each loaded series reports its changes through OnChanged, so later edits mark it for
            // the next Flush; a loaded name already in memory replaces that series.
            foreach (var loaded in Server.Load())
            {
                loaded.Changed = OnChanged;
                lock (series) series[loaded.Name] = loaded;
            }
            // Raised once for the whole load, not once per series.
            DataSeriesChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Writes the series changed since they were read or last written.
        /// </summary>
        public void Flush()
        {
            DataSeries[] list;
            lock (changed)
            {
                // The set is swapped out under the lock and saved outside it. Series that change
                // during saving therefore go into the next Flush, and OnChanged never waits on the
                // server.
                list = changed.ToArray();
                changed.Clear();
            }
            // Without a server, the taken series are only dropped from the set.
            foreach (var item in list)
                Server?.Save(item);
        }

        private void OnChanged(DataSeries dataSeries)
        {
            // The event is raised outside the lock.
            lock (changed) changed.Add(dataSeries);
            DataSeriesChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Records the latest value of each kind. EventManager.Dispatch calls this before the
        /// dispatcher's events, so handlers already see the new value through GetBid and the like.
        /// </summary>
        internal void OnData(DataObject data)
        {
            lock (sync)
            {
                switch (data)
                {
                    case Bid bid:
                        bids[bid.InstrumentId] = bid;
                        providerBids[(bid.InstrumentId, bid.ProviderId)] = bid;
                        break;
                    case Ask ask:
                        asks[ask.InstrumentId] = ask;
                        providerAsks[(ask.InstrumentId, ask.ProviderId)] = ask;
                        break;
                    case Trade trade:
                        trades[trade.InstrumentId] = trade;
                        providerTrades[(trade.InstrumentId, trade.ProviderId)] = trade;
                        break;
                    case Bar bar:
                        bars[bar.InstrumentId] = bar;
                        break;
                    case Quote quote:
                        // The recursion takes the same lock again, which a Monitor allows for the
                        // thread that already holds it.
                        if (quote.Bid != null)
                            OnData(quote.Bid);
                        if (quote.Ask != null)
                            OnData(quote.Ask);
                        break;
                    case Level2Snapshot snapshot:
                        // A book is created on first use for its instrument and provider.
                        GetBook(snapshot.InstrumentId, snapshot.ProviderId).Set(snapshot);
                        break;
                    case Level2Update update:
                        GetBook(update.InstrumentId, update.ProviderId).Update(update);
                        break;
                }
            }
        }

        private OrderBook GetBook(int instrumentId, int providerId)
        {
            if (!books.TryGetValue((instrumentId, providerId), out OrderBook book))
                books[(instrumentId, providerId)] = book = new OrderBook(providerId, instrumentId);
            return book;
        }

        /// <summary>
        /// The stored series of an instrument's data of one type (bars: of one type and size);
        /// created empty when asked for with create.
        /// </summary>
        public DataSeries GetDataSeries(Instrument instrument, byte dataType, BarType barType = BarType.Time, long barSize = 0, bool create = false)
        {
            // The name is the key, so the same instrument, type, bar type and size always lead to
            // the same series.
            string name = DataSeriesNameHelper.GetName(instrument, dataType, barType, barSize);
            lock (series)
            {
                // Returns null for an unknown name when create is false.
                if (!series.TryGetValue(name, out DataSeries result) && create)
                {
                    series[name] = result = new DataSeries(name) { Changed = OnChanged };
                    // A new series is marked changed at once, so Flush stores it even while it is
                    // empty.
                    OnChanged(result);
                }
                return result;
            }
        }

        /// <summary>
        /// All stored series, or those of one instrument.
        /// </summary>
        public IList<DataSeries> GetDataSeriesList(Instrument instrument = null)
        {
            // Sorted by name; the instrument filter resolves each series' instrument from its name
            // through the framework.
            lock (series)
                return series.Values.Where(s => instrument == null || DataSeriesNameHelper.GetInstrument(s, framework) == instrument).OrderBy(s => s.Name).ToList();
        }

        /// <summary>
        /// Stores a data object (tick, bar, news...) in its instrument's series of its type.
        /// </summary>
        public void Save(Instrument instrument, DataObject data, BarType barType = BarType.Time, long barSize = 0)
        {
            // The series is created on first save and chosen by the object's TypeId.
            GetDataSeries(instrument, data.TypeId, barType, barSize, true).Add(data);
        }

        public void DeleteDataSeries(DataSeries dataSeries)
        {
            // Also dropped from the changed set, so a later Flush cannot write it back after the
            // server has deleted it.
            lock (series) series.Remove(dataSeries.Name);
            lock (changed) changed.Remove(dataSeries);
            Server?.Delete(dataSeries.Name);
            DataSeriesChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The order book of an instrument at a provider, at most depth levels a side (0: all).
        /// </summary>
        public Level2Snapshot GetLevel2Snapshot(Instrument instrument, int providerId, int depth = 0)
        {
            return GetLevel2Snapshot(instrument.Id, providerId, depth);
        }

        public Bid GetBid(int instrumentId)
        {
            // Null when nothing has arrived for the instrument since the last Clear.
            lock (sync) return bids.TryGetValue(instrumentId, out Bid bid) ? bid : null;
        }

        public Ask GetAsk(int instrumentId)
        {
            lock (sync) return asks.TryGetValue(instrumentId, out Ask ask) ? ask : null;
        }

        public Trade GetTrade(int instrumentId)
        {
            lock (sync) return trades.TryGetValue(instrumentId, out Trade trade) ? trade : null;
        }

        public Bar GetBar(int instrumentId)
        {
            lock (sync) return bars.TryGetValue(instrumentId, out Bar bar) ? bar : null;
        }

        public Bid GetBid(int instrumentId, int providerId)
        {
            lock (sync) return providerBids.TryGetValue((instrumentId, providerId), out Bid bid) ? bid : null;
        }

        public Ask GetAsk(int instrumentId, int providerId)
        {
            lock (sync) return providerAsks.TryGetValue((instrumentId, providerId), out Ask ask) ? ask : null;
        }

        public Trade GetTrade(int instrumentId, int providerId)
        {
            lock (sync) return providerTrades.TryGetValue((instrumentId, providerId), out Trade trade) ? trade : null;
        }

        public Quote GetQuote(int instrumentId)
        {
            // Both sides are read under one hold of the lock, so no update lands between reading
            // the bid and the ask; either side may be null.
            lock (sync) return new Quote(GetBid(instrumentId), GetAsk(instrumentId));
        }

        /// <summary>
        /// The order book of an instrument at a provider, at most depth levels a side (0: all).
        /// </summary>
        public Level2Snapshot GetLevel2Snapshot(int instrumentId, int providerId, int depth = 0)
        {
            // Null when no level 2 data has arrived for that instrument and provider.
            lock (sync) return books.TryGetValue((instrumentId, providerId), out OrderBook book) ? book.GetSnapshot(depth) : null;
        }

        /// <summary>
        /// The changes of the order book since the snapshot given; the snapshot is replaced by
        /// the current one. Null when nothing changed.
        /// </summary>
        public Level2Update GetLevel2Update(int instrumentId, int providerId, int depth, ref Level2Snapshot lastSnapshot)
        {
            lock (sync)
            {
                // With no book yet, the result is null and lastSnapshot is left unchanged.
                if (!books.TryGetValue((instrumentId, providerId), out OrderBook book))
                    return null;
                return book.GetUpdate(depth, ref lastSnapshot);
            }
        }

        /// <summary>
        /// Clears only the last values and the books; stored series and their pending changes stay.
        /// </summary>
        public void Clear()
        {
            lock (sync)
            {
                bids.Clear();
                asks.Clear();
                trades.Clear();
                bars.Clear();
                providerBids.Clear();
                providerAsks.Clear();
                providerTrades.Clear();
                books.Clear();
            }
        }
    }

    /// <summary>
    /// An order book built from level 2 snapshots and updates: price levels per side, bids from
    /// the highest price, asks from the lowest.
    /// </summary>
    public class OrderBook
    {
        /// <summary>
        /// The reversed comparer puts the highest bid first, so both sides enumerate from the best
        /// price. For example, bids 99, 101 and 100 enumerate as 101, 100, 99.
        /// </summary>
        private readonly SortedDictionary<double, decimal> bids = new SortedDictionary<double, decimal>(Comparer<double>.Create((a, b) => b.CompareTo(a)));
        private readonly SortedDictionary<double, decimal> asks = new SortedDictionary<double, decimal>();

        public OrderBook(int providerId, int instrumentId)
        {
            InstrumentId = instrumentId;
            ProviderId = providerId;
        }

        public int InstrumentId { get; private set; }
        public int ProviderId { get; private set; }
        public DateTime DateTime { get; private set; }

        /// <summary>
        /// A snapshot replaces both sides; a price listed twice keeps its last size.
        /// </summary>
        public void Set(Level2Snapshot snapshot)
        {
            DateTime = snapshot.DateTime;
            bids.Clear();
            asks.Clear();
            foreach (var bid in snapshot.Bids)
                bids[bid.Price] = bid.Size;
            foreach (var ask in snapshot.Asks)
                asks[ask.Price] = ask.Size;
        }

        public void Update(Level2Update update)
        {
            DateTime = update.DateTime;
            foreach (var entry in update.Entries)
            {
                // Entries for both sides may be mixed in one update.
                var side = entry.Side == Level2Side.Bid ? bids : asks;
                switch (entry.Action)
                {
                    case Level2UpdateAction.New:
                    case Level2UpdateAction.Change:
                    case Level2UpdateAction.ChangeBestPrice:
                        // New, Change and ChangeBestPrice all set the size at the price, adding
                        // the level if it is missing.
                        side[entry.Price] = entry.Size;
                        break;
                    case Level2UpdateAction.Delete:
                        // Removing an absent price does nothing.
                        side.Remove(entry.Price);
                        break;
                    case Level2UpdateAction.Reset:
                        side.Clear();
                        break;
                    // Example on bids 101, 100, 99 with entry price 100: 101 and 100 go, 99 stays.
                    // A price not in the book makes TakeWhile take every key, so the whole side
                    // goes. ToList copies the keys first, because the dictionary cannot change
                    // while it is being enumerated.
                    case Level2UpdateAction.DeleteThru:
                        // removes every level up to and including this one
                        foreach (var price in side.Keys.TakeWhile(p => p != entry.Price).Concat(new[] { entry.Price }).ToList())
                            side.Remove(price);
                        break;
                    // Example on asks 101, 102, 103 with entry price 102: 102 and 103 go. A price
                    // not in the book removes nothing.
                    case Level2UpdateAction.DeleteFrom:
                        // removes this level and every level behind it
                        foreach (var price in side.Keys.SkipWhile(p => p != entry.Price).ToList())
                            side.Remove(price);
                        break;
                }
            }
        }

        public Level2Snapshot GetSnapshot(int depth = 0)
        {
            // A depth of 0 or less takes every level. For example, depth 2 on bids 101, 100, 99
            // gives 101 and 100. Every level carries the book's time.
            var bidLevels = (depth > 0 ? bids.Take(depth) : bids).Select(p => new Bid(DateTime, ProviderId, InstrumentId, p.Key, p.Value)).ToArray();
            var askLevels = (depth > 0 ? asks.Take(depth) : asks).Select(p => new Ask(DateTime, ProviderId, InstrumentId, p.Key, p.Value)).ToArray();
            return new Level2Snapshot(DateTime, ProviderId, InstrumentId, bidLevels, askLevels);
        }

        /// <summary>
        /// Same as Update; an update never replaces the whole book.
        /// </summary>
        public void Set(Level2Update update)
        {
            Update(update);
        }

        public Quote GetQuote()
        {
            return GetQuote(0);
        }

        /// <summary>
        /// The bid and ask at the given level (0 is the best).
        /// </summary>
        public Quote GetQuote(int level)
        {
            // Skipping past the end gives an empty list, so a side shorter than the level gives
            // null. For example, level 1 on asks 101, 102 gives 102.
            var bidLevel = bids.Skip(level).Take(1).ToList();
            var askLevel = asks.Skip(level).Take(1).ToList();
            var bid = bidLevel.Count > 0 ? new Bid(DateTime, ProviderId, InstrumentId, bidLevel[0].Key, bidLevel[0].Value) : null;
            var ask = askLevel.Count > 0 ? new Ask(DateTime, ProviderId, InstrumentId, askLevel[0].Key, askLevel[0].Value) : null;
            // Null rather than an empty quote when neither side reaches the level.
            return bid == null && ask == null ? null : new Quote(bid, ask);
        }

        /// <summary>
        /// The entries since the given snapshot, which then becomes the current book.
        /// </summary>
        public Level2Update GetUpdate(int depth, ref Level2Snapshot snapshot)
        {
            // The update is computed against the old snapshot before that snapshot is replaced,
            // and it is replaced even when the update is null.
            var update = GetUpdate(snapshot, depth);
            snapshot = GetSnapshot(depth);
            return update;
        }

        /// <summary>
        /// The entries that turn the old snapshot into the current book, or null when equal.
        /// </summary>
        public Level2Update GetUpdate(Level2Snapshot old, int depth = 0)
        {
            // Compared at the same depth, so a level that falls beyond the depth shows as a
            // Delete.
            var current = GetSnapshot(depth);
            var entries = new List<Level2>();
            // A null old snapshot gives New entries for every level.
            Diff(old?.Bids ?? new Bid[0], current.Bids, Level2Side.Bid, entries);
            Diff(old?.Asks ?? new Ask[0], current.Asks, Level2Side.Ask, entries);
            return entries.Count == 0 ? null : new Level2Update(DateTime, ProviderId, InstrumentId, entries.ToArray());
        }

        /// <summary>
        /// Example: before 100:5 and 99:3, after 100:7 and 98:2. This gives Change at 100 with size
        /// 7 at position 0, New at 98 with size 2 at position 1, then Delete at 99 with its old
        /// size 3. The position is the level's index in the new list; deletes carry 0.
        /// </summary>
        private void Diff(Tick[] before, Tick[] after, Level2Side side, List<Level2> entries)
        {
            var old = before.ToDictionary(p => p.Price, p => p.Size);
            for (int i = 0; i < after.Length; i++)
            {
                if (!old.TryGetValue(after[i].Price, out decimal size))
                    entries.Add(new Level2(DateTime, ProviderId, InstrumentId, after[i].Price, after[i].Size, side, Level2UpdateAction.New, i));
                else if (size != after[i].Size)
                    entries.Add(new Level2(DateTime, ProviderId, InstrumentId, after[i].Price, after[i].Size, side, Level2UpdateAction.Change, i));
                // Every price still in the new list is removed from old, so what remains
                // afterwards are the deleted levels.
                old.Remove(after[i].Price);
            }
            foreach (var level in old)
                entries.Add(new Level2(DateTime, ProviderId, InstrumentId, level.Key, level.Value, side, Level2UpdateAction.Delete, 0));
        }
    }

    public class OrderEventArgs : EventArgs
    {
        public OrderEventArgs(Order order)
        {
            Order = order;
        }

        public Order Order { get; private set; }
    }

    /// <summary>
    /// Keeps the orders; sends, cancels and replaces them through each order's provider and
    /// applies the execution reports that come back.
    /// </summary>
    public class OrderManager
    {
        private readonly Framework framework;
        private readonly List<Order> orders = new List<Order>();
        /// <summary>
        /// Index by id over the same orders as the list; both change only under the list's lock.
        /// </summary>
        private readonly Dictionary<int, Order> byId = new Dictionary<int, Order>();
        // order ids count from 1, as the stream server's do, and go on over runs
        private int nextId = 1;

        public OrderManager(Framework framework)
        {
            this.framework = framework;
        }

        public OrderServer Server { get; set; }

        public IList<Order> Orders
        {
            // Returns a copy, so callers can enumerate it while orders are added.
            get { lock (orders) return orders.ToList(); }
        }

        public Order Get(int id)
        {
            lock (orders) return byId.TryGetValue(id, out Order order) ? order : null;
        }

        /// <summary>
        /// Gives the order an id (when it has none) and keeps it.
        /// </summary>
        public void Register(Order order)
        {
            lock (orders)
            {
                // An order whose id is already known is not added again, whether or not it is the
                // same object.
                if (order.Id >= 0 && byId.ContainsKey(order.Id))
                    return;
                // Example: with nextId 1, an order brought in with Id 5 keeps 5 and moves nextId
                // to 6, so the next unnumbered order gets 6.
                if (order.Id < 0)
                    order.Id = nextId;
                nextId = Math.Max(nextId, order.Id + 1);
                // Without a client order id, the id itself is used, e.g. "6".
                if (string.IsNullOrEmpty(order.ClOrderId))
                    order.ClOrderId = order.Id.ToString();
                orders.Add(order);
                byId[order.Id] = order;
            }
        }

        /// <summary>
        /// Numbers new orders after those of the stored messages, so that no id is used twice.
        /// </summary>
        internal void Continue(IEnumerable<ExecutionMessage> stored)
        {
            // Example: stored messages for orders 3 and 8 give 9, unless nextId is already higher;
            // with nothing stored the value stays at least 1.
            lock (orders) nextId = Math.Max(nextId, stored.Select(m => m.OrderId + 1).DefaultIfEmpty(1).Max());
        }

        public void Send(Order order)
        {
            // Registered first, so the command built below copies the final Id and ClOrderId.
            Register(order);
            if (order.Provider == null)
                throw new InvalidOperationException("OrderManager: order " + order.Id + " has no execution provider");
            // The order's time and transact time come from the framework clock, so in simulation
            // they follow event times, not the wall clock.
            order.ProviderId = order.Provider.Id;
            order.DateTime = framework.Clock.DateTime;
            order.TransactTime = order.DateTime;
            // Sending resets the fill state: the whole Qty is left and the status goes back to
            // PendingNew.
            order.LeavesQty = order.Qty;
            order.Status = OrderStatus.PendingNew;
            // The command copies the order at this point; its DateTime is replaced with the clock
            // time in place of DateTime.Now.
            Execute(new ExecutionCommand(ExecutionCommandType.Send, order) { DateTime = order.DateTime });
        }

        public void Cancel(Order order)
        {
            // Nothing is sent or recorded for an order that is already done.
            if (order.IsDone)
                return;
            Execute(new ExecutionCommand(ExecutionCommandType.Cancel, order) { DateTime = framework.Clock.DateTime });
        }

        /// <summary>
        /// Asks the provider to change the order; the order keeps its values until the provider
        /// reports them replaced.
        /// </summary>
        public void Replace(Order order, double price, double stopPx, decimal qty)
        {
            if (order.IsDone)
                return;
            var command = new ExecutionCommand(ExecutionCommandType.Replace, order)
            {
                DateTime = framework.Clock.DateTime,
                Price = price,
                StopPx = stopPx,
                Qty = qty,
            };
            Execute(command);
        }

        private void Execute(ExecutionCommand command)
        {
            var order = command.Order;
            // The steps run in this order: the command joins the order's history, is saved,
            // reaches the ExecutionCommand handlers, and only then goes to the provider. Anything
            // the provider reports back therefore finds the command already recorded.
            order.Commands.Add(command);
            order.Messages.Add(command);
            Save(command);
            framework.EventManager.Dispatcher.OnExecutionCommand(command);
            order.Provider.Send(command);
        }

        internal void OnExecutionReport(ExecutionReport report)
        {
            // A report without its Order object is matched by OrderId. A report for an order this
            // manager does not know is dropped without being saved or raised.
            var order = report.Order ?? Get(report.OrderId);
            if (order == null)
                return;
            // PortfolioManager.OnExecutionReport, which EventManager.Dispatch calls after this
            // method, relies on this link to find the portfolio.
            report.Order = order;
            order.OnExecutionReport(report);
            Save(report);
            // OrderUpdated comes after the order has taken the report and the report has been
            // saved.
            framework.EventManager.Dispatcher.OnOrderUpdated(order);
        }

        /// <summary>
        /// The orders of a simulated run (back test, optimization) are not kept.
        /// </summary>
        private void Save(ExecutionMessage message)
        {
            if (framework.Mode != FrameworkMode.Simulation)
                Server?.Save(message);
        }

        /// <summary>
        /// Orders of a cleared run can no longer be found by Get, so later reports for them are
        /// dropped; nextId stays.
        /// </summary>
        public void Clear()
        {
            lock (orders)
            {
                orders.Clear();
                byId.Clear();
            }
        }
    }

    public partial class Portfolio
    {
        public Portfolio(string name)
        {
            Name = name;
        }

        /// <summary>
        /// -1 until PortfolioManager.Add numbers it.
        /// </summary>
        public int Id { get; set; } = -1;
        public string Name { get; private set; }
        public string Description { get; set; }
        public PortfolioAccount Account { get; set; }
        /// <summary>
        /// USD unless set.
        /// </summary>
        public byte CurrencyId { get; set; } = BrireTo.CurrencyId.USD;

        public override string ToString()
        {
            return Name;
        }
    }

    public class PortfolioManager
    {
        private readonly Framework framework;
        /// <summary>
        /// Keyed by name: adding a portfolio whose name is already present replaces the old one.
        /// </summary>
        private readonly Dictionary<string, Portfolio> portfolios = new Dictionary<string, Portfolio>();
        /// <summary>
        /// Starts at 0, unlike the order ids. The first unnumbered portfolio gets 0, and one loaded
        /// with Id 4 moves the next to 5.
        /// </summary>
        private int nextId;

        public PortfolioManager(Framework framework)
        {
            this.framework = framework;
        }

        public PortfolioServer Server { get; set; }

        public PortfolioCollection Portfolios
        {
            get { lock (portfolios) return new PortfolioCollection(portfolios.Values); }
        }

        public Portfolio this[string name] => GetByName(name);

        public Portfolio GetByName(string name)
        {
            // A null name returns null instead of being looked up.
            lock (portfolios) return name != null && portfolios.TryGetValue(name, out Portfolio portfolio) ? portfolio : null;
        }

        public void Add(Portfolio portfolio, bool save = true)
        {
            lock (portfolios)
            {
                if (portfolio.Id < 0)
                    portfolio.Id = nextId;
                nextId = Math.Max(nextId, portfolio.Id + 1);
                portfolios[portfolio.Name] = portfolio;
            }
            // The save happens outside the lock.
            if (save)
                Server?.Save(portfolio);
        }

        internal void Load()
        {
            if (Server == null)
                return;
            foreach (var portfolio in Server.LoadAllUninitialized())
                Add(portfolio, false);
        }

        /// <summary>
        /// A fill goes to the portfolio of its order.
        /// </summary>
        internal void OnExecutionReport(ExecutionReport report)
        {
            // report.Order is set by OrderManager.OnExecutionReport, which Dispatch calls first. A
            // report with no order or portfolio, or one Fill.IsFill rejects, changes nothing.
            var portfolio = report.Order?.Portfolio;
            if (portfolio != null && Fill.IsFill(report))
                portfolio.Add(new Fill(report));
        }

        /// <summary>
        /// The market's price of an instrument (a trade's, a bar's close) goes to the positions in
        /// it, so the portfolios' values follow the market.
        /// </summary>
        internal void OnPrice(int instrumentId, double price)
        {
            // An id the InstrumentManager does not know is ignored.
            Instrument instrument = framework.InstrumentManager.GetById(instrumentId);
            if (instrument == null)
                return;
            // Every portfolio with a position in the instrument gets the same price; portfolios
            // without one are skipped.
            lock (portfolios)
                foreach (Portfolio portfolio in portfolios.Values)
                {
                    Position position = portfolio.GetPosition(instrument);
                    if (position != null)
                        position.Price = price;
                }
        }
    }

    /// <summary>
    /// Takes the events of the providers to the managers, the loggers and the dispatcher's
    /// events.
    /// </summary>
    public class EventManager
    {
        private readonly Framework framework;

        public EventManager(Framework framework)
        {
            this.framework = framework;
            Dispatcher = new EventDispatcher(framework);
            // A new manager is Stopped until Start is called.
            Status = EventManagerStatus.Stopped;
        }

        public EventDispatcher Dispatcher { get; private set; }
        public EventManagerStatus Status { get; private set; }

        /// <summary>
        /// While stepping, the events that pass until one of the step's type (see Step).
        /// </summary>
        private bool stepping;
        private byte stepTypeId;
        /// <summary>
        /// Events held while paused, in arrival order. Its lock also keeps the releases in Resume,
        /// Stop and Step from running alongside OnEvent's queuing.
        /// </summary>
        private readonly Queue<Event> paused = new Queue<Event>();

        /// <summary>
        /// The run pauses before the first data event at or after this time.
        /// </summary>
        public DateTime PauseDateTime { get; set; } = DateTime.MaxValue;

        public void Start()
        {
            // Start acts only when stopped, Pause only when running, and Resume only when paused;
            // any other call is ignored.
            if (Status != EventManagerStatus.Stopped)
                return;
            Status = EventManagerStatus.Running;
            Dispatcher.OnEventManagerStarted();
        }

        public void Stop()
        {
            if (Status == EventManagerStatus.Stopped)
                return;
            // the held events go first, as on Resume: the run ends once the status changes
            lock (paused)
            {
                stepping = false;
                while (paused.Count > 0)
                    Dispatch(paused.Dequeue());
                // The status changes only after the queue is empty and still under the lock. An
                // event waiting in OnEvent on another thread then sees the new status and is
                // dispatched, not queued again.
                Status = EventManagerStatus.Stopped;
            }
            Dispatcher.OnEventManagerStopped();
        }

        public void Pause()
        {
            if (Status != EventManagerStatus.Running)
                return;
            Status = EventManagerStatus.Paused;
            Dispatcher.OnEventManagerPaused();
        }

        public void Resume()
        {
            if (Status != EventManagerStatus.Paused)
                return;
            // the held events go first: the simulator waits until the status changes
            lock (paused)
            {
                stepping = false;
                while (paused.Count > 0)
                    Dispatch(paused.Dequeue());
                Status = EventManagerStatus.Running;
            }
            Dispatcher.OnEventManagerResumed();
        }

        /// <summary>
        /// While paused, lets events through up to and including the next of the given type
        /// (EventType; 0 any event, the order and position types an execution report).
        /// </summary>
        public void Step(byte typeId = 0)
        {
            if (Status != EventManagerStatus.Paused)
                return;
            lock (paused)
            {
                // Held events go out one by one until one of the step's type has passed. For
                // example, a step for the trade type on a queue of bid, ask, trade, bid dispatches
                // the first three and keeps the last bid.
                while (paused.Count > 0)
                {
                    var e = paused.Dequeue();
                    Dispatch(e);
                    if (IsStepType(e, typeId))
                        return;
                }
                // The queue ran out without a match, so OnEvent lets new events through until one
                // of the step's type passes, then holds events again.
                stepping = true;
                stepTypeId = typeId;
            }
        }

        private static bool IsStepType(Event e, byte typeId)
        {
            // A type at or above OnOrderFilled matches every execution report, whatever its own
            // type.
            return typeId == 0 || e.TypeId == typeId || (typeId >= (byte)EventType.OnOrderFilled && e is ExecutionReport);
        }

        /// <summary>
        /// Holds a data simulator while the run is paused (and not stepping): it goes on after
        /// Resume, Step or Stop.
        /// </summary>
        public void WaitWhilePaused()
        {
            // Polls every 10 ms. A step releases the simulator until the step's event has passed.
            while (Status == EventManagerStatus.Paused && !stepping)
                System.Threading.Thread.Sleep(10);
        }

        /// <summary>
        /// Takes one event; while paused, events wait until Resume or Step, but a user's command
        /// goes at once, ahead of the data held, and so does an event raised while a held one is
        /// dispatched (its fill), as it would running. A data event at or after the pause time
        /// pauses the run first.
        /// </summary>
        public void OnEvent(Event e)
        {
            if (e == null)
                return;
            // Only data objects trigger the time pause, and only while running; PauseDateTime goes
            // back to MaxValue first, so the pause fires once.
            if (e is DataObject data && data.DateTime >= PauseDateTime && Status == EventManagerStatus.Running)
            {
                PauseDateTime = DateTime.MaxValue;
                Pause();
            }
            // IsEntered is true only on the thread that holds the lock while releasing held
            // events, which is how events raised during that release skip the queue.
            if (Status == EventManagerStatus.Paused && !(e is OnUserCommand) && !System.Threading.Monitor.IsEntered(paused))
            {
                lock (paused)
                {
                    // read again under the lock: a Resume or Stop since then has let the held events go
                    if (!stepping && Status == EventManagerStatus.Paused)
                    {
                        paused.Enqueue(e);
                        return;
                    }
                    // While stepping, the event passes; once one of the step's type has passed,
                    // stepping ends and later events are held again.
                    if (stepping)
                        stepping = !IsStepType(e, stepTypeId);
                }
            }
            Dispatch(e);
        }

        private void Dispatch(Event e)
        {
            // The clock moves to the event's time before any handler runs, so code called from the
            // handlers, such as OrderManager.Send, reads the event's time in simulation.
            if (e is DataObject data && framework.Clock.Mode == ClockMode.Simulation)
                framework.Clock.DateTime = data.DateTime;

            switch (e)
            {
                case Bid bid:
                    framework.DataManager.OnData(bid);
                    Dispatcher.OnBid(bid);
                    break;
                case Ask ask:
                    framework.DataManager.OnData(ask);
                    Dispatcher.OnAsk(ask);
                    break;
                case Trade trade:
                    // a bar the trade completes comes before it
                    framework.BarFactory.OnData(trade);
                    framework.DataManager.OnData(trade);
                    // A trade's price, and below it a bar's close, revalues the positions before
                    // the Trade or Bar handlers see the event.
                    framework.PortfolioManager.OnPrice(trade.InstrumentId, trade.Price);
                    Dispatcher.OnTrade(trade);
                    break;
                case Bar bar:
                    framework.BarFactory.OnData(bar);
                    framework.DataManager.OnData(bar);
                    framework.PortfolioManager.OnPrice(bar.InstrumentId, bar.Close);
                    Dispatcher.OnBar(bar);
                    break;
                case Quote quote:
                    framework.DataManager.OnData(quote);
                    if (quote.Bid != null)
                        Dispatcher.OnBid(quote.Bid);
                    if (quote.Ask != null)
                        Dispatcher.OnAsk(quote.Ask);
                    break;
                case Level2Snapshot snapshot:
                    // Level 2 data only updates the books; no event of its own is raised, only
                    // NewEvent below.
                    framework.DataManager.OnData(snapshot);
                    break;
                case Level2Update update:
                    framework.DataManager.OnData(update);
                    break;
                case ExecutionReport report:
                    // OrderManager must come first: it sets report.Order, which PortfolioManager
                    // needs to book the fill, and the order is updated before the ExecutionReport
                    // handlers run.
                    framework.OrderManager.OnExecutionReport(report);
                    framework.PortfolioManager.OnExecutionReport(report);
                    Dispatcher.OnExecutionReport(report);
                    break;
                case ProviderError error:
                    Dispatcher.OnProviderError(error);
                    break;
                case AccountData accountData:
                    Dispatcher.OnAccountData(accountData);
                    break;
                case HistoricalData historicalData:
                    Dispatcher.OnHistoricalData(historicalData);
                    break;
                case HistoricalDataEnd historicalDataEnd:
                    Dispatcher.OnHistoricalDataEnd(historicalDataEnd);
                    break;
            }
            // Every event, including types with no case above, reaches NewEvent and the loggers
            // after the specific handlers.
            Dispatcher.OnEvent(e);
            framework.EventLoggerManager.OnEvent(e);
        }

        /// <summary>
        /// Instrument definitions do not pass through OnEvent, so they are neither held while
        /// paused nor logged.
        /// </summary>
        internal void OnInstrumentDefinition(InstrumentDefinition definition)
        {
            Dispatcher.OnInstrumentDefinition(definition);
        }

        internal void OnInstrumentDefinitionEnd(InstrumentDefinitionEnd end)
        {
            Dispatcher.OnInstrumentDefinitionEnd(end);
        }
    }

    public class FrameworkEventArgs : EventArgs
    {
        public FrameworkEventArgs(Framework framework)
        {
            Framework = framework;
        }

        public Framework Framework { get; private set; }
    }

    public class SimulatorProgressEventArgs : EventArgs
    {
        public SimulatorProgressEventArgs(long count, int percent)
        {
            Count = count;
            Percent = percent;
        }

        public long Count { get; private set; }
        public int Percent { get; private set; }
    }

    /// <summary>
    /// The framework's events.
    /// </summary>
    public class EventDispatcher
    {
        private readonly Framework framework;

        public EventDispatcher(Framework framework)
        {
            this.framework = framework;
        }

        public event EventHandler<Event> NewEvent;
        public event EventHandler<Bid> Bid;
        public event EventHandler<Ask> Ask;
        public event EventHandler<Trade> Trade;
        public event EventHandler<Bar> Bar;
        public event EventHandler<ExecutionCommand> ExecutionCommand;
        public event EventHandler<ExecutionReport> ExecutionReport;
        public event EventHandler<OrderEventArgs> OrderUpdated;
        public event EventHandler<ProviderError> ProviderError;
        public event EventHandler<AccountData> AccountData;
        public event EventHandler<HistoricalData> HistoricalData;
        public event EventHandler<HistoricalDataEnd> HistoricalDataEnd;
        public event EventHandler<InstrumentDefinition> InstrumentDefinition;
        public event EventHandler<InstrumentDefinitionEnd> InstrumentDefinitionEnd;
        public event EventHandler<Instrument> InstrumentAdded;
        public event EventHandler<Instrument> InstrumentDeleted;
        public event ProviderEventHandler ProviderAdded;
        public event ProviderEventHandler ProviderStatusChanged;
        public event ProviderEventHandler ProviderConnected;
        public event ProviderEventHandler ProviderDisconnected;
        public event EventHandler EventManagerStarted;
        public event EventHandler EventManagerStopped;
        public event EventHandler EventManagerPaused;
        public event EventHandler EventManagerResumed;
        public event EventHandler<SimulatorProgressEventArgs> SimulatorProgress;
        public event EventHandler SimulatorStop;
        public event EventHandler<FrameworkEventArgs> FrameworkCleared;
        public event EventHandler<BrireTo.Groups.GroupEventEventAgrs> NewGroupEvent;
        public event EventHandler<BrireTo.StreamInfo.StreamOrderInfo> StreamOrderInfo;
        public event EventHandler<BrireTo.StreamInfo.StreamOrderInfoList> StreamOrderInfoList;

        /// <summary>
        /// Each raiser passes the framework as sender and does nothing when no handler is attached.
        /// </summary>
        internal void OnEvent(Event e) => NewEvent?.Invoke(framework, e);
        internal void OnBid(Bid bid) => Bid?.Invoke(framework, bid);
        internal void OnAsk(Ask ask) => Ask?.Invoke(framework, ask);
        internal void OnTrade(Trade trade) => Trade?.Invoke(framework, trade);
        internal void OnBar(Bar bar) => Bar?.Invoke(framework, bar);
        internal void OnExecutionCommand(ExecutionCommand command) => ExecutionCommand?.Invoke(framework, command);
        internal void OnExecutionReport(ExecutionReport report) => ExecutionReport?.Invoke(framework, report);
        internal void OnOrderUpdated(Order order) => OrderUpdated?.Invoke(framework, new OrderEventArgs(order));
        internal void OnProviderError(ProviderError error) => ProviderError?.Invoke(framework, error);
        internal void OnAccountData(AccountData data) => AccountData?.Invoke(framework, data);
        internal void OnHistoricalData(HistoricalData data) => HistoricalData?.Invoke(framework, data);
        internal void OnHistoricalDataEnd(HistoricalDataEnd end) => HistoricalDataEnd?.Invoke(framework, end);
        internal void OnInstrumentDefinition(InstrumentDefinition definition) => InstrumentDefinition?.Invoke(framework, definition);
        internal void OnInstrumentDefinitionEnd(InstrumentDefinitionEnd end) => InstrumentDefinitionEnd?.Invoke(framework, end);
        internal void OnInstrumentAdded(Instrument instrument) => InstrumentAdded?.Invoke(framework, instrument);
        internal void OnInstrumentDeleted(Instrument instrument) => InstrumentDeleted?.Invoke(framework, instrument);
        internal void OnProviderAdded(IProvider provider) => ProviderAdded?.Invoke(framework, new ProviderEventArgs(provider));
        internal void OnProviderStatusChanged(IProvider provider) => ProviderStatusChanged?.Invoke(framework, new ProviderEventArgs(provider));
        internal void OnProviderConnected(IProvider provider) => ProviderConnected?.Invoke(framework, new ProviderEventArgs(provider));
        internal void OnProviderDisconnected(IProvider provider) => ProviderDisconnected?.Invoke(framework, new ProviderEventArgs(provider));
        internal void OnEventManagerStarted() => EventManagerStarted?.Invoke(framework, EventArgs.Empty);
        internal void OnEventManagerStopped() => EventManagerStopped?.Invoke(framework, EventArgs.Empty);
        internal void OnEventManagerPaused() => EventManagerPaused?.Invoke(framework, EventArgs.Empty);
        internal void OnEventManagerResumed() => EventManagerResumed?.Invoke(framework, EventArgs.Empty);
        public void OnSimulatorProgress(long count, int percent) => SimulatorProgress?.Invoke(framework, new SimulatorProgressEventArgs(count, percent));
        public void OnSimulatorStop() => SimulatorStop?.Invoke(framework, EventArgs.Empty);
        /// <summary>
        /// The parameter shadows the field, so both sender and argument are the framework passed
        /// in.
        /// </summary>
        internal void OnFrameworkCleared(Framework framework) => FrameworkCleared?.Invoke(framework, new FrameworkEventArgs(framework));
        internal void OnNewGroupEvent(BrireTo.Groups.GroupEvent groupEvent) => NewGroupEvent?.Invoke(framework, new BrireTo.Groups.GroupEventEventAgrs(groupEvent));
        public void OnStreamOrderInfo(BrireTo.StreamInfo.StreamOrderInfo info) => StreamOrderInfo?.Invoke(framework, info);
        public void OnStreamOrderInfoList(BrireTo.StreamInfo.StreamOrderInfoList list) => StreamOrderInfoList?.Invoke(framework, list);
    }

    /// <summary>
    /// Base of the loggers the framework hands every event to.
    /// </summary>
    public abstract class EventLogger
    {
        protected EventLogger(Framework framework, string name)
        {
            Framework = framework;
            Name = name;
        }

        public Framework Framework { get; private set; }
        public string Name { get; private set; }

        /// <summary>
        /// Called for every dispatched event, on the dispatching thread, after the dispatcher's own
        /// events.
        /// </summary>
        public abstract void OnEvent(Event e);
    }

    public class EventLoggerManager
    {
        private readonly List<EventLogger> loggers = new List<EventLogger>();

        public void Add(EventLogger logger)
        {
            lock (loggers) loggers.Add(logger);
        }

        public void Remove(EventLogger logger)
        {
            lock (loggers) loggers.Remove(logger);
        }

        public EventLogger Get(string name)
        {
            // Returns the first logger with that name, or null; Add does not check for duplicate
            // names.
            lock (loggers) return loggers.FirstOrDefault(p => p.Name == name);
        }

        internal void OnEvent(Event e)
        {
            EventLogger[] list;
            // Loggers are called on a copy taken under the lock, so one may be added or removed
            // from inside OnEvent.
            lock (loggers) list = loggers.ToArray();
            foreach (var logger in list)
            {
                try
                {
                    // A failing logger has its message written to the console and the remaining
                    // loggers still get the event; the exception never reaches Dispatch.
                    logger.OnEvent(e);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("EventLoggerManager: " + logger.Name + ": " + ex.Message);
                }
            }
        }
    }

    /// <summary>
    /// What the licence check reports.
    /// </summary>
    public interface ILicenseInfo
    {
        bool Licensed { get; }
        bool ExpirationDateLockEnabled { get; }
        DateTime ExpirationDate { get; }
        int EvaluationTime { get; }
        int EvaluationTimeCurrent { get; }
    }

    /// <summary>
    /// The framework's licence, as License.dll reports it.
    /// </summary>
    public class LicenseManager
    {
        public const string ProductName = "BrireTo";

        public ILicenseInfo GetLicense()
        {
            // Each call runs the check again and wraps the state it returns.
            return new LicenseInfo(global::License.LicenseCheck.Check(ProductName));
        }

        private class LicenseInfo : ILicenseInfo
        {
            private readonly global::License.LicenseState state;

            public LicenseInfo(global::License.LicenseState state)
            {
                this.state = state;
            }

            public bool Licensed => state.Licensed;
            public bool ExpirationDateLockEnabled => state.ExpirationDateLockEnabled;
            public DateTime ExpirationDate => state.ExpirationDate;
            public int EvaluationTime => state.EvaluationTime;
            public int EvaluationTimeCurrent => state.EvaluationTimeCurrent;
        }
    }
}

namespace BrireTo.Installation
{
    /// <summary>
    /// Folders shared by the users of the machine.
    /// </summary>
    public static class CommonAppDataFolders
    {
        /// <summary>
        /// Each access builds a new DirectoryInfo and none creates the folder, so callers create
        /// it, as CreateDatabaseServers does for Data.
        /// </summary>
        public static DirectoryInfo Base => Folder(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BrireTo");
        public static DirectoryInfo Data => Folder(Base.FullName, "data");
        public static DirectoryInfo Logs => Folder(Base.FullName, "logs");

        internal static DirectoryInfo Folder(string parent, string name)
        {
            // When the special folder is not available its path is empty, and the temporary folder
            // is used in its place.
            if (string.IsNullOrEmpty(parent))
                parent = Path.GetTempPath();
            return new DirectoryInfo(Path.Combine(parent, name));
        }
    }

    /// <summary>
    /// Folders of the current user.
    /// </summary>
    public static class AppDataFolders
    {
        /// <summary>
        /// The same layout under the user's roaming application data, with the same fallback.
        /// </summary>
        public static DirectoryInfo Base => CommonAppDataFolders.Folder(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BrireTo");
        public static DirectoryInfo Config => CommonAppDataFolders.Folder(Base.FullName, "config");
        public static DirectoryInfo Data => CommonAppDataFolders.Folder(Base.FullName, "data");
    }
}
