using System;
using System.Collections.Generic;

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
    /// optimization).
    /// </summary>
    public class StrategyManager
    {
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
    /// indexed by instrument id (null where an instrument has none).
    /// </summary>
    public class BarFactory
    {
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
    }

    public class BarFactoryItem
    {
        public BarFactoryItem(Instrument instrument, BarType barType, long barSize)
        {
            Instrument = instrument;
            BarType = barType;
            BarSize = barSize;
        }

        public Instrument Instrument { get; private set; }
        public BarType BarType { get; private set; }
        public long BarSize { get; private set; }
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

        public BarFactory BarFactory => barFactory ?? (barFactory = new BarFactory());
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
