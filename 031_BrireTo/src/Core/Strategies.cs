using System;
using System.Collections.Generic;
using System.Linq;
using BrireTo.Groups;

namespace BrireTo
{
    /// <summary>
    /// The events a paused run can be stepped to (EventManager.Step): the market data and
    /// execution events carry their event type id; the order and position events of the
    /// strategies have ids of their own. OnEvent (0) is any event.
    /// </summary>
    public enum EventType : byte
    {
        OnEvent = 0,
        OnBid = EventTypeId.Bid,
        OnAsk = EventTypeId.Ask,
        OnTrade = EventTypeId.Trade,
        OnBar = EventTypeId.Bar,
        OnLevel2 = EventTypeId.Level2,
        OnExecutionReport = EventTypeId.ExecutionReport,
        OnFundamental = EventTypeId.Fundamental,
        OnNews = EventTypeId.News,
        OnOrderFilled = 240,
        OnOrderPartiallyFilled = 241,
        OnOrderCancelled = 242,
        OnOrderDone = 243,
        OnOrderReplaced = 244,
        OnOrderStatusChanged = 245,
        OnFill = 246,
        OnPositionOpened = 247,
        OnPositionClosed = 248,
        OnPositionChanged = 249,
    }

    public enum ScenarioStatus : byte
    {
        Idle = 0,
        Running = 1,
        Closing = 2,
    }

    /// <summary>
    /// The strategies' side of the framework: the mode the next run starts in (live, back test,
    /// optimization), and the running strategies: it hands them their market data, bars and
    /// execution reports, and their parameters, logs and bars to the groups the windows show.
    /// </summary>
    public class StrategyManager
    {
        private readonly List<Strategy> strategies = new List<Strategy>();
        private readonly Dictionary<int, Strategy> orders = new Dictionary<int, Strategy>();
        private readonly Dictionary<string, Group> groups = new Dictionary<string, Group>();

        public StrategyManager(Framework framework)
        {
            Framework = framework;
        }

        public Framework Framework { get; private set; }
        public StrategyMode Mode { get; set; }

        /// <summary>
        /// The root of the strategies the current run started (null when none has).
        /// </summary>
        public Strategy Strategy { get; set; }
        public StrategyStatus Status { get; set; } = StrategyStatus.Stopped;

        /// <summary>
        /// Back tests and optimizations run on the simulators and the simulated clock.
        /// </summary>
        public bool IsSimulation => Mode == StrategyMode.BackTesting || Mode == StrategyMode.Optimization;

        /// <summary>
        /// Starts the strategy and those under it: in a simulation on the data and execution
        /// simulators, live on their own providers (a strategy under another without them takes
        /// its parent's, and its portfolio). Each instrument of a strategy is subscribed.
        /// </summary>
        public void Start(Strategy strategy)
        {
            Strategy = strategy;
            bool simulation = IsSimulation;
            Framework.Mode = simulation ? FrameworkMode.Simulation : FrameworkMode.Normal;
            Framework.Clock.Mode = simulation ? ClockMode.Simulation : ClockMode.Realtime;
            if (simulation)
            {
                strategy.DataProvider = Framework.ProviderManager.DataSimulator;
                strategy.ExecutionProvider = Framework.ProviderManager.ExecutionSimulator;
            }
            if (strategy.Portfolio == null)
                strategy.Portfolio = new Portfolio(strategy.Name);
            Framework.PortfolioManager.Add(strategy.Portfolio, false);
            strategy.Init();
            lock (strategies)
            {
                strategies.Clear();
                orders.Clear();
                groups.Clear();
                Add(strategy, null);
            }

            EventDispatcher dispatcher = Framework.EventManager.Dispatcher;
            dispatcher.Bid += Dispatcher_Bid;
            dispatcher.Ask += Dispatcher_Ask;
            dispatcher.Trade += Dispatcher_Trade;
            dispatcher.Bar += Dispatcher_Bar;
            dispatcher.ExecutionReport += Dispatcher_ExecutionReport;
            dispatcher.NewEvent += Dispatcher_NewEvent;
            Status = StrategyStatus.Running;

            Send("SolutionStatus", null, new StrategyStatusInfo(Framework.Clock.DateTime, StrategyStatusType.Started));
            foreach (Strategy item in All(strategy))
                Send("StrategyParameters", null, GetParameters(item));
            foreach (Strategy item in Strategies)
            {
                item.OnStrategyStart();
                foreach (Instrument instrument in item.Instruments)
                    Framework.SubscriptionManager.Subscribe(item.DataProvider, instrument);
            }
        }

        /// <summary>
        /// Stops the strategies of the run: they are told, their instruments unsubscribed, and
        /// they get no more events; a simulated run's orders still working stay unfilled.
        /// </summary>
        public void Stop()
        {
            if (Status == StrategyStatus.Stopped)
                return;
            EventDispatcher dispatcher = Framework.EventManager.Dispatcher;
            dispatcher.Bid -= Dispatcher_Bid;
            dispatcher.Ask -= Dispatcher_Ask;
            dispatcher.Trade -= Dispatcher_Trade;
            dispatcher.Bar -= Dispatcher_Bar;
            dispatcher.ExecutionReport -= Dispatcher_ExecutionReport;
            dispatcher.NewEvent -= Dispatcher_NewEvent;
            foreach (Strategy item in Strategies)
            {
                item.OnStrategyStop();
                foreach (Instrument instrument in item.Instruments)
                    Framework.SubscriptionManager.Unsubscribe(item.DataProvider, instrument);
            }
            if (IsSimulation)
                (Framework.ProviderManager.ExecutionSimulator as Provider)?.Clear();
            Status = StrategyStatus.Stopped;
            Send("SolutionStatus", null, new StrategyStatusInfo(Framework.Clock.DateTime, StrategyStatusType.Completed));
        }

        /// <summary>
        /// The strategies that trade: those with none under them.
        /// </summary>
        private Strategy[] Strategies
        {
            get { lock (strategies) return strategies.ToArray(); }
        }

        private void Add(Strategy strategy, Strategy parent)
        {
            if (parent != null)
            {
                if (strategy.DataProvider == null || IsSimulation)
                    strategy.DataProvider = parent.DataProvider;
                if (strategy.ExecutionProvider == null || IsSimulation)
                    strategy.ExecutionProvider = parent.ExecutionProvider;
                if (strategy.Portfolio == null)
                    strategy.Portfolio = parent.Portfolio;
            }
            if (strategy.Strategies.Count == 0)
                strategies.Add(strategy);
            foreach (Strategy child in strategy.Strategies)
                Add(child, strategy);
        }

        private Strategy[] Trading(int instrumentId)
        {
            return Strategies.Where(p => p.Instruments.Any(i => i.Id == instrumentId)).ToArray();
        }

        private void Dispatcher_Bid(object sender, Bid bid)
        {
            foreach (Strategy strategy in Trading(bid.InstrumentId))
                strategy.OnBid(bid);
        }

        private void Dispatcher_Ask(object sender, Ask ask)
        {
            foreach (Strategy strategy in Trading(ask.InstrumentId))
                strategy.OnAsk(ask);
        }

        private void Dispatcher_Trade(object sender, Trade trade)
        {
            foreach (Strategy strategy in Trading(trade.InstrumentId))
                strategy.OnTrade(trade);
        }

        /// <summary>
        /// A bar goes to the strategies of its instrument and to their charts.
        /// </summary>
        private void Dispatcher_Bar(object sender, Bar bar)
        {
            foreach (Strategy strategy in Trading(bar.InstrumentId))
            {
                Send(strategy.Name, "Bars", bar);
                strategy.OnBar(bar);
            }
        }

        private void Dispatcher_ExecutionReport(object sender, ExecutionReport report)
        {
            Strategy strategy;
            lock (strategies)
                if (!orders.TryGetValue(report.OrderId, out strategy))
                    return;
            strategy.OnExecutionReport(report);
            if (Fill.IsFill(report))
            {
                var fill = new Fill(report);
                Send(strategy.Name, "Fills", fill);
                strategy.OnFill(fill);
            }
        }

        /// <summary>
        /// The user's command from the Strategy Manager: "Parameter", the strategy's path, the
        /// parameter, its new value (tab separated) sets that field and shows the parameters again.
        /// </summary>
        private void Dispatcher_NewEvent(object sender, Event e)
        {
            string[] command = (e as OnUserCommand)?.Command.Split('\t');
            if (command == null || command.Length < 4 || command[0] != "Parameter")
                return;
            Strategy strategy = All(Strategy).FirstOrDefault(p => GetPath(p) == command[1]);
            System.Reflection.FieldInfo field = strategy?.GetType().GetField(command[2]);
            if (field == null)
                return;
            field.SetValue(strategy, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, command[3]) : Convert.ChangeType(command[3], field.FieldType, System.Globalization.CultureInfo.CurrentCulture));
            Send("StrategyParameters", null, GetParameters(strategy));
        }

        private static IEnumerable<Strategy> All(Strategy strategy)
        {
            return new[] { strategy }.Concat(strategy.Strategies.SelectMany(All));
        }

        private string GetPath(Strategy strategy)
        {
            string path = strategy.Name;
            for (Strategy parent = All(Strategy).FirstOrDefault(p => p.Strategies.Contains(strategy)); parent != null; parent = All(Strategy).FirstOrDefault(p => p.Strategies.Contains(parent)))
                path = parent.Name + "/" + path;
            return path;
        }

        /// <summary>
        /// The strategy's [Parameter] fields, named by its path.
        /// </summary>
        private ParameterList GetParameters(Strategy strategy)
        {
            var list = new ParameterList { name = GetPath(strategy) };
            foreach (System.Reflection.FieldInfo field in strategy.GetType().GetFields().Where(p => p.IsDefined(typeof(ParameterAttribute), true)))
                list.parameters.Add(new Parameter(field.Name, field.GetValue(strategy), field.FieldType.AssemblyQualifiedName));
            return list;
        }

        internal void Send(Strategy strategy, Order order)
        {
            Framework.OrderManager.Register(order);
            lock (strategies)
                orders[order.Id] = strategy;
            Framework.OrderManager.Send(order);
        }

        /// <summary>
        /// A log line or value of a strategy: the group of that log (LogName, StrategyName,
        /// Symbol) gets it at the clock's time.
        /// </summary>
        internal void Log(Strategy strategy, string name, object value)
        {
            DateTime now = Framework.Clock.DateTime;
            Event e = value as Event ?? (value is IConvertible number && number.GetTypeCode() >= TypeCode.SByte && number.GetTypeCode() <= TypeCode.Decimal ? new TimeSeriesItem(now, Convert.ToDouble(value)) : (Event)new TextObject(now, Convert.ToString(value)));
            Send(strategy.Name, "LogName\t" + name, e);
        }

        /// <summary>
        /// Sends the object to the group of that key, made on first use: the strategies' status
        /// and parameters, a strategy's bars or fills (on its chart's first pad) or one of its
        /// logs ("LogName\tname").
        /// </summary>
        private void Send(string name, string kind, Event e)
        {
            if (Framework.GroupDispatcher == null)
                Framework.GroupDispatcher = new GroupDispatcher(Framework);
            string key = name + "\t" + kind;
            Group group;
            bool made = false;
            lock (strategies)
            {
                if (!groups.TryGetValue(key, out group))
                {
                    groups[key] = group = new Group(kind == null ? name : name + " " + kind.Split('\t')[0]);
                    made = true;
                    if (kind == "Bars" || kind == "Fills")
                    {
                        group.Add("Pad", 0);
                        group.Add("SelectorKey", name);
                    }
                    else if (kind != null)
                    {
                        group.Add("LogName", kind.Split('\t')[1]);
                        group.Add("StrategyName", name);
                        group.Add("Symbol", Strategies.FirstOrDefault(p => p.Name == name)?.Instruments.FirstOrDefault()?.Symbol ?? string.Empty);
                    }
                }
            }
            if (made)
                Framework.GroupDispatcher.OnGroup(group);
            Framework.GroupDispatcher.OnGroupEvent(new GroupEvent(group, e));
        }
    }

    /// <summary>
    /// A line of text a strategy logs, at the time it was logged.
    /// </summary>
    public class TextObject : DataObject
    {
        public const byte TextObjectTypeId = 58;

        public TextObject(DateTime dateTime, string text)
            : base(TextObjectTypeId, dateTime)
        {
            Text = text;
        }

        public string Text { get; private set; }

        public override string ToString() => Text;
    }

    public enum StrategyStatus : byte
    {
        Running = 0,
        Stopped = 1,
    }

    /// <summary>
    /// Base of the strategies: the providers, portfolio and instruments it trades, and the
    /// strategies under it.
    /// </summary>
    public abstract class Strategy
    {
        protected Strategy(Framework framework, string name)
        {
            Framework = framework;
            Name = name;
        }

        public Framework Framework { get; private set; }
        public string Name { get; protected set; }
        public IDataProvider DataProvider { get; set; }
        public IExecutionProvider ExecutionProvider { get; set; }
        public Portfolio Portfolio { get; set; }
        public InstrumentList Instruments { get; protected set; } = new InstrumentList();
        public LinkedList<Strategy> Strategies { get; protected set; } = new LinkedList<Strategy>();
        public InstrumentManager InstrumentManager => Framework.InstrumentManager;

        /// <summary>
        /// Adds the instrument of the framework with that symbol, once; an unknown symbol adds
        /// nothing.
        /// </summary>
        public void AddInstrument(string symbol)
        {
            Instrument instrument = Framework.InstrumentManager.Get(symbol);
            if (instrument != null && !Instruments.Contains(instrument))
                Instruments.Add(instrument);
        }

        /// <summary>
        /// Readies this strategy and the strategies under it before a run.
        /// </summary>
        public virtual void Init()
        {
            foreach (Strategy strategy in Strategies)
                strategy.Init();
        }

        /// <summary>
        /// This strategy or the first under it (depth first) with that name; null if none.
        /// </summary>
        public Strategy GetStrategy(string name)
        {
            if (Name == name)
                return this;
            foreach (Strategy strategy in Strategies)
            {
                Strategy found = strategy.GetStrategy(name);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Sends the order on the strategy's execution provider, for its portfolio (unless the
        /// order names others); its reports come back to this strategy.
        /// </summary>
        public void Send(Order order)
        {
            if (order.Provider == null)
                order.Provider = ExecutionProvider;
            if (order.Portfolio == null)
                order.Portfolio = Portfolio;
            Framework.StrategyManager.Send(this, order);
        }

        /// <summary>
        /// Sends a market order to buy qty of the instrument.
        /// </summary>
        public Order Buy(Instrument instrument, decimal qty)
        {
            var order = new Order(ExecutionProvider, instrument, OrderType.Market, OrderSide.Buy, qty);
            Send(order);
            return order;
        }

        /// <summary>
        /// Sends a market order to sell qty of the instrument.
        /// </summary>
        public Order Sell(Instrument instrument, decimal qty)
        {
            var order = new Order(ExecutionProvider, instrument, OrderType.Market, OrderSide.Sell, qty);
            Send(order);
            return order;
        }

        public void Cancel(Order order)
        {
            Framework.OrderManager.Cancel(order);
        }

        public void Replace(Order order, double price, double stopPx, decimal qty)
        {
            Framework.OrderManager.Replace(order, price, stopPx, qty);
        }

        /// <summary>
        /// The strategy's position in the instrument (null when it has none).
        /// </summary>
        public Position GetPosition(Instrument instrument)
        {
            return Portfolio?.GetPosition(instrument);
        }

        /// <summary>
        /// Adds a value (a number, a text, a bar...) to the strategy's log of that name, at the
        /// framework's time: the Strategy Monitor shows it.
        /// </summary>
        public void Log(string name, object value)
        {
            Framework.StrategyManager.Log(this, name, value);
        }

        // What a strategy does on the events of its run: the strategies override those they need.
        protected internal virtual void OnStrategyStart()
        {
        }

        protected internal virtual void OnStrategyStop()
        {
        }

        protected internal virtual void OnBid(Bid bid)
        {
        }

        protected internal virtual void OnAsk(Ask ask)
        {
        }

        protected internal virtual void OnTrade(Trade trade)
        {
        }

        protected internal virtual void OnBar(Bar bar)
        {
        }

        protected internal virtual void OnExecutionReport(ExecutionReport report)
        {
        }

        protected internal virtual void OnFill(Fill fill)
        {
        }
    }

    /// <summary>
    /// Marks a public field of a strategy as a parameter the scenario editor shows and sets.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ParameterAttribute : Attribute
    {
    }

    /// <summary>
    /// A strategy that trades each of its instruments through a copy of itself: Init makes one
    /// copy per instrument under it, named "Name (SYM)", starting with this strategy's field
    /// values.
    /// </summary>
    public abstract class InstrumentStrategy : Strategy
    {
        protected InstrumentStrategy(Framework framework, string name)
            : base(framework, name)
        {
        }

        /// <summary>
        /// The instrument a copy trades; null on the strategy the copies are made from.
        /// </summary>
        public Instrument Instrument { get; private set; }

        /// <summary>
        /// Copies made by an earlier Init are replaced; a copy makes none of its own.
        /// </summary>
        public override void Init()
        {
            if (Instrument != null)
                return;
            Strategies.Clear();
            foreach (Instrument instrument in Instruments)
            {
                var copy = (InstrumentStrategy)MemberwiseClone();
                copy.Name = Name + " (" + instrument.Symbol + ")";
                copy.Instrument = instrument;
                copy.Instruments = new InstrumentList { instrument };
                copy.Strategies = new LinkedList<Strategy>();
                Strategies.Add(copy);
            }
            base.Init();
        }
    }

    /// <summary>
    /// The bars a run asks for: one item per instrument, bar type and bar size. ItemLists is
    /// indexed by instrument id (null where an instrument has none). Each item builds its bars
    /// from the trades of its instrument (and from smaller time bars, e.g. stored ones) and hands
    /// each bar it completes to the framework as an event.
    /// </summary>
    public class BarFactory
    {
        private readonly Framework framework;

        public BarFactory(Framework framework = null)
        {
            this.framework = framework;
        }

        public IdArray<List<BarFactoryItem>> ItemLists { get; } = new IdArray<List<BarFactoryItem>>();

        /// <summary>
        /// Adds the request once; the same instrument, type and size again adds nothing.
        /// </summary>
        public void Add(Instrument instrument, BarType barType, long barSize)
        {
            List<BarFactoryItem> items = ItemLists[instrument.Id];
            if (items == null)
                ItemLists[instrument.Id] = items = new List<BarFactoryItem>();
            if (!items.Exists(p => p.BarType == barType && p.BarSize == barSize))
                items.Add(new BarFactoryItem(instrument, barType, barSize));
        }

        public void Clear()
        {
            ItemLists.Clear();
        }

        /// <summary>
        /// A trade, or a bar, of an instrument: the items of that instrument take it.
        /// </summary>
        internal void OnData(DataObject data)
        {
            int instrumentId = data is Tick tick ? tick.InstrumentId : ((Bar)data).InstrumentId;
            List<BarFactoryItem> items = ItemLists[instrumentId];
            if (items == null)
                return;
            foreach (BarFactoryItem item in items.ToArray())
            {
                Bar bar = item.OnData(data);
                if (bar != null)
                    framework?.EventManager.OnEvent(bar);
            }
        }
    }

    public class BarFactoryItem
    {
        private Bar bar;
        private long count;

        public BarFactoryItem(Instrument instrument, BarType barType, long barSize)
        {
            Instrument = instrument;
            BarType = barType;
            BarSize = barSize;
        }

        public Instrument Instrument { get; private set; }
        public BarType BarType { get; private set; }
        public long BarSize { get; private set; }

        /// <summary>
        /// Adds a trade or a smaller time bar to the bar being built; gives back the bar it
        /// completes, if any. Time bars (size in seconds) end when data of a later period comes,
        /// tick bars after size trades, volume bars once they hold size.
        /// </summary>
        internal Bar OnData(DataObject data)
        {
            var input = data as Bar;
            if (input != null && (BarType != BarType.Time || input.Type != BarType.Time || input.Size >= BarSize))
                return null;
            DateTime time = input != null ? input.OpenDateTime : data.DateTime;
            Bar completed = null;
            if (bar != null && BarType == BarType.Time && time >= bar.OpenDateTime.AddSeconds(BarSize))
            {
                completed = bar;
                bar = null;
            }
            double open = input?.Open ?? ((Tick)data).Price, close = input?.Close ?? open;
            double high = input?.High ?? open, low = input?.Low ?? open, volume = input?.Volume ?? (double)((Tick)data).Size;
            if (bar == null)
            {
                DateTime openTime = BarType == BarType.Time ? new DateTime(time.Ticks - time.Ticks % (BarSize * TimeSpan.TicksPerSecond)) : time;
                bar = new Bar(openTime, BarType == BarType.Time ? openTime.AddSeconds(BarSize) : data.DateTime, Instrument.Id, BarType, BarSize, open, high, low, close, 0, 0);
                count = 0;
            }
            bar.High = Math.Max(bar.High, high);
            bar.Low = Math.Min(bar.Low, low);
            bar.Close = close;
            bar.Volume += volume;
            count++;
            if (BarType != BarType.Time)
                bar.CloseDateTime = data.DateTime;
            if ((BarType == BarType.Tick && count >= BarSize) || (BarType == BarType.Volume && bar.Volume >= BarSize))
            {
                completed = bar;
                bar = null;
            }
            return completed;
        }
    }

    /// <summary>
    /// A run set up in code: Run makes the strategy (the strategy field) and sets up the
    /// instruments, bars and simulators of the framework it runs on.
    /// </summary>
    public abstract class Scenario
    {
        protected Strategy strategy;

        protected Scenario(Framework framework)
        {
            Framework = framework;
        }

        public Framework Framework { get; private set; }
        public Strategy Strategy => strategy;
        public InstrumentManager InstrumentManager => Framework.InstrumentManager;
        public BarFactory BarFactory => Framework.BarFactory;
        public IDataSimulator DataSimulator => Framework.ProviderManager.DataSimulator;
        public IExecutionSimulator ExecutionSimulator => Framework.ProviderManager.ExecutionSimulator;

        public abstract void Run();
    }

    /// <summary>
    /// The running scenario's status, told to whoever listens (e.g. Closing when a run stops).
    /// </summary>
    public class ScenarioManager
    {
        public ScenarioManager(Framework framework)
        {
            Framework = framework;
        }

        public Framework Framework { get; private set; }
        public ScenarioStatus Status { get; private set; }

        public event EventHandler StatusChanged;

        public void OnScenarioStatusChanged(ScenarioStatus status)
        {
            Status = status;
            StatusChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Hands the strategies' groups (series drawn by the charts) to their listeners; the program
    /// sets one on its framework when the main form loads.
    /// </summary>
    public partial class GroupDispatcher
    {
        public GroupDispatcher(Framework framework)
        {
            Framework = framework;
        }

        public Framework Framework { get; private set; }
    }

    public partial class Framework
    {
        private StrategyManager strategyManager;
        private ScenarioManager scenarioManager;
        private BrireTo.Strategy_.StrategyManager_ strategyManager_;
        private BrireTo.Strategy_.ScenarioManager_ scenarioManager_;

        public StrategyManager StrategyManager => strategyManager ?? (strategyManager = new StrategyManager(this));
        public ScenarioManager ScenarioManager => scenarioManager ?? (scenarioManager = new ScenarioManager(this));

        /// <summary>
        /// The managers of the second strategy framework (BrireTo.Strategy_).
        /// </summary>
        public BrireTo.Strategy_.StrategyManager_ StrategyManager_ => strategyManager_ ?? (strategyManager_ = new BrireTo.Strategy_.StrategyManager_(this));
        public BrireTo.Strategy_.ScenarioManager_ ScenarioManager_ => scenarioManager_ ?? (scenarioManager_ = new BrireTo.Strategy_.ScenarioManager_(this));

        public GroupDispatcher GroupDispatcher { get; set; }

        private BarFactory barFactory;

        public BarFactory BarFactory => barFactory ?? (barFactory = new BarFactory(this));
    }
}

namespace BrireTo.Strategy_
{
    /// <summary>
    /// Base of the strategies of the second strategy framework.
    /// </summary>
    public abstract class Strategy_
    {
        protected Strategy_(Framework framework, string name)
        {
            Framework = framework;
            Name = name;
        }

        public Framework Framework { get; private set; }
        public string Name { get; private set; }
        public IDataProvider DataProvider { get; set; }
        public IExecutionProvider ExecutionProvider { get; set; }
        public Portfolio Portfolio { get; set; }
        public List<Subscription> Subscriptions { get; } = new List<Subscription>();
        public List<Strategy_> Strategies { get; } = new List<Strategy_>();

        /// <summary>
        /// This strategy or the first under it (depth first) with that name; null if none.
        /// </summary>
        public Strategy_ GetStrategy(string name)
        {
            if (Name == name)
                return this;
            foreach (Strategy_ strategy in Strategies)
            {
                Strategy_ found = strategy.GetStrategy(name);
                if (found != null)
                    return found;
            }
            return null;
        }
    }

    /// <summary>
    /// A strategy that trades through the strategies under it, one per instrument.
    /// </summary>
    public abstract class InstrumentStrategy_ : Strategy_
    {
        protected InstrumentStrategy_(Framework framework, string name)
            : base(framework, name)
        {
        }
    }

    /// <summary>
    /// A strategy that takes the orders of other strategies (its assembly can be exported alone
    /// from the Solution Explorer).
    /// </summary>
    public abstract class SellSideStrategy_ : Strategy_
    {
        protected SellSideStrategy_(Framework framework, string name)
            : base(framework, name)
        {
        }
    }

    public class StrategyManager_ : StrategyManager
    {
        public StrategyManager_(Framework framework)
            : base(framework)
        {
        }

        /// <summary>
        /// The root of the strategies the current run started (null when none has).
        /// </summary>
        public new Strategy_ Strategy { get; set; }
    }

    public class ScenarioManager_ : ScenarioManager
    {
        public ScenarioManager_(Framework framework)
            : base(framework)
        {
        }
    }
}
