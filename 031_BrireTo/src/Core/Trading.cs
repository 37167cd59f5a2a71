/*
 * Simulates a broker and a data feed inside the framework and keeps count of data subscriptions.
 * SubscriptionManager counts subscribers per provider and instrument, so a provider hears
 * Subscribe only on the first subscriber and Unsubscribe only on the last. ExecutionSimulator
 * takes orders through Send and holds the live ones in a locked list. Bid, ask, trade and bar
 * events from the dispatcher then match those orders and fill them, and each step is reported as
 * an execution report stamped with the framework clock. RealtimeDataSimulator gathers the stored
 * items of its subscribed instruments that fall inside a time window, sorts them by time and feeds
 * them to the event manager. It pauses, stops and reports progress as it goes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireTo
{
    /// <summary>
    /// Command types of the stream server's Command_ (see BriretoStreamClient).
    /// </summary>
    public static class Command
    {
        /// <summary>[0] order id, [1] text.</summary>
        public const int OrderCancelRequest = 24;

        /// <summary>[0] order id, [1] limit price, [2] stop price, [3] quantity, [4] text.</summary>
        public const int OrderReplaceRequest = 25;
    }

    /// <summary>
    /// The financing (swap) rates of an instrument for a day, for long and short positions.
    /// </summary>
    public class Financing : DataObject
    {
        /// <summary>
        /// Type id handed to the base DataObject by both constructors, so every Financing carries
        /// it.
        /// </summary>
        public const byte FinancingTypeId = 49;

        /// <summary>
        /// Leaves the instrument id and both rates at zero and the time at DateTime.MinValue.
        /// </summary>
        public Financing() : base(FinancingTypeId, DateTime.MinValue)
        {
        }

        public Financing(DateTime dateTime, int instrumentId, double @long, double @short) : base(FinancingTypeId, dateTime)
        {
            InstrumentId = instrumentId;
            Long = @long;
            Short = @short;
        }

        public int InstrumentId { get; set; }
        public double Long { get; set; }
        public double Short { get; set; }
    }

    /// <summary>
    /// A stored series together with the instrument it belongs to.
    /// </summary>
    public class InstrumentDataSeries
    {
        public InstrumentDataSeries(Instrument instrument, DataSeries dataSeries)
        {
            Instrument = instrument;
            DataSeries = dataSeries;
        }

        public Instrument Instrument { get; private set; }
        public DataSeries DataSeries { get; private set; }
    }

    /// <summary>
    /// Subscribes instruments at data providers, counting the subscribers: the provider is asked
    /// on the first subscription of an instrument and told to stop on the last unsubscription.
    /// </summary>
    public class SubscriptionManager
    {
        private readonly Framework framework;
        /// <summary>
        /// Maps (provider id, instrument id) to its number of subscribers; a key exists only while
        /// at least one subscriber remains.
        /// </summary>
        private readonly Dictionary<(int, int), int> counts = new Dictionary<(int, int), int>();

        public SubscriptionManager(Framework framework)
        {
            this.framework = framework;
        }

        /// <summary>
        /// Null arguments are ignored. For example, the first call for a pair finds no entry,
        /// stores 1 and asks the provider; a second call stores 2 and returns before reaching the
        /// provider. The provider call runs after the lock is released.
        /// </summary>
        public void Subscribe(IDataProvider provider, Instrument instrument)
        {
            if (provider == null || instrument == null)
                return;
            lock (counts)
            {
                counts.TryGetValue((provider.Id, instrument.Id), out int count);
                counts[(provider.Id, instrument.Id)] = count + 1;
                if (count > 0)
                    return;
            }
            provider.Subscribe(instrument);
        }

        /// <summary>
        /// A pair with no entry is ignored. A count of 2 drops to 1 without telling the provider. A
        /// count of 1 removes the key and then tells the provider, outside the lock.
        /// </summary>
        public void Unsubscribe(IDataProvider provider, Instrument instrument)
        {
            if (provider == null || instrument == null)
                return;
            lock (counts)
            {
                if (!counts.TryGetValue((provider.Id, instrument.Id), out int count))
                    return;
                if (count > 1)
                {
                    counts[(provider.Id, instrument.Id)] = count - 1;
                    return;
                }
                counts.Remove((provider.Id, instrument.Id));
            }
            provider.Unsubscribe(instrument);
        }

        /// <summary>
        /// Reads Id from both arguments, so unlike Subscribe it needs them non-null.
        /// </summary>
        public bool IsSubscribed(IDataProvider provider, Instrument instrument)
        {
            lock (counts) return counts.ContainsKey((provider.Id, instrument.Id));
        }

        /// <summary>
        /// Forgets every count without calling Unsubscribe on any provider.
        /// </summary>
        public void Clear()
        {
            lock (counts) counts.Clear();
        }
    }

    /// <summary>
    /// A provider that plays stored data back into the framework.
    /// </summary>
    public interface IDataSimulator : IDataProvider
    {
        DateTime DateTime1 { get; set; }
        DateTime DateTime2 { get; set; }

        /// <summary>
        /// Plays the data back; returns at its end or once the run is stopped.
        /// </summary>
        void Run();
    }

    /// <summary>
    /// A provider that fills orders against the framework's own quotes.
    /// </summary>
    public interface IExecutionSimulator : IExecutionProvider
    {
        bool FillOnQuote { get; set; }
        bool FillOnTrade { get; set; }
        bool FillOnBar { get; set; }
        bool PartialFills { get; set; }
        double Commission { get; set; }
    }

    /// <summary>
    /// Fills orders at the last quote (market orders at once, limit and stop orders once the
    /// quote or trade reaches their price), cancels and replaces them, all through execution
    /// reports.
    /// </summary>
    public class ExecutionSimulator : Provider, IExecutionSimulator
    {
        /// <summary>
        /// Orders that have been accepted but are not yet fully filled or cancelled; every access
        /// takes the lock on the list itself.
        /// </summary>
        private readonly List<Order> working = new List<Order>();

        /// <summary>
        /// Bids drive sell orders and asks drive buy orders. Trades and bars drive both sides, and
        /// a bar offers its close price with its volume as size.
        /// </summary>
        public ExecutionSimulator(Framework framework) : base(framework)
        {
            id = 2;
            name = "ExecutionSimulator";
            description = "Execution simulator";
            Status = ProviderStatus.Connected;
            framework.EventManager.Dispatcher.Bid += (s, bid) => OnPrice(bid.InstrumentId, bid.Price, bid.Size, FillOnQuote, OrderSide.Sell);
            framework.EventManager.Dispatcher.Ask += (s, ask) => OnPrice(ask.InstrumentId, ask.Price, ask.Size, FillOnQuote, OrderSide.Buy);
            framework.EventManager.Dispatcher.Trade += (s, trade) => OnPrice(trade.InstrumentId, trade.Price, trade.Size, FillOnTrade, null);
            framework.EventManager.Dispatcher.Bar += (s, bar) => OnPrice(bar.InstrumentId, bar.Close, (decimal)bar.Volume, FillOnBar, null);
        }

        public bool FillOnQuote { get; set; } = true;
        public bool FillOnTrade { get; set; }

        /// <summary>
        /// Fill at the close of each bar (back tests on bars).
        /// </summary>
        public bool FillOnBar { get; set; } = true;

        /// <summary>
        /// Fill no more than the size quoted; the rest waits for the next quote.
        /// </summary>
        public bool PartialFills { get; set; }

        /// <summary>
        /// Commission per unit filled.
        /// </summary>
        public double Commission { get; set; }

        /// <summary>
        /// Handles Send, Cancel and Replace commands; any other command type is ignored.
        /// </summary>
        public override void Send(ExecutionCommand command)
        {
            var order = command.Order;
            switch (command.Type)
            {
                case ExecutionCommandType.Send:
                    // An order without an instrument or with a quantity of zero or less is
                    // rejected and never enters the working list.
                    if (order.Instrument == null || order.Qty <= 0)
                    {
                        Reject(command, "Invalid order");
                        return;
                    }
                    // The New report goes out before the order is listed or filled, so it always
                    // comes ahead of any Trade report for the same order.
                    Report(order, ExecType.New, OrderStatus.New, 0, 0);
                    lock (working) working.Add(order);
                    // A market order fills at once, for its whole LeavesQty, when a quote or trade
                    // exists; otherwise it waits in the list for the next price event.
                    if (order.Type == OrderType.Market)
                    {
                        var price = QuotePrice(order);
                        if (price.HasValue)
                            Fill(order, price.Value, order.LeavesQty);
                    }
                    else
                    {
                        // Checks a limit or stop order at once against the current ask (buy) or
                        // bid (sell).
                        var bid = framework.DataManager.GetBid(order.Instrument.Id);
                        var ask = framework.DataManager.GetAsk(order.Instrument.Id);
                        if (order.Side == OrderSide.Buy && ask != null)
                            TryFill(order, ask.Price, ask.Size);
                        else if (order.Side == OrderSide.Sell && bid != null)
                            TryFill(order, bid.Price, bid.Size);
                    }
                    break;
                // Removes the order and reports it cancelled, with LeavesQty set to 0 by Report.
                case ExecutionCommandType.Cancel:
                    lock (working) working.Remove(order);
                    Report(order, ExecType.Cancelled, OrderStatus.Cancelled, 0, 0);
                    break;
                // Only the report carries the new quantity and prices. LeavesQty is the new
                // quantity less what is already filled, e.g. a new quantity of 100 with 30 filled
                // gives 70.
                case ExecutionCommandType.Replace:
                    var report = NewReport(order, ExecType.Replaced, OrderStatus.Replaced);
                    report.OrdQty = command.Qty;
                    report.Price = command.Price;
                    report.StopPx = command.StopPx;
                    report.LeavesQty = command.Qty - order.CumQty;
                    EmitExecutionReport(report);
                    break;
            }
        }

        /// <summary>
        /// A buy looks at the ask and a sell at the bid, falling back to the last trade; it returns
        /// null when none of them exists.
        /// </summary>
        private double? QuotePrice(Order order)
        {
            var tick = order.Side == OrderSide.Buy ? (Tick)framework.DataManager.GetAsk(order.Instrument.Id) : framework.DataManager.GetBid(order.Instrument.Id);
            tick = tick ?? framework.DataManager.GetTrade(order.Instrument.Id);
            return tick?.Price;
        }

        /// <summary>
        /// Nothing happens when the matching FillOn switch is off. A null side means the price
        /// applies to orders on both sides.
        /// </summary>
        private void OnPrice(int instrumentId, double price, decimal size, bool enabled, OrderSide? side)
        {
            if (!enabled)
                return;
            Order[] orders;
            // Copies the matching orders to an array so Fill can remove them from the list while
            // the loop runs.
            lock (working) orders = working.Where(p => p.Instrument.Id == instrumentId && (side == null || p.Side == side)).ToArray();
            foreach (var order in orders)
            {
                if (order.Type == OrderType.Market)
                    Fill(order, price, PartialFills ? Math.Min(size, order.LeavesQty) : order.LeavesQty);
                else
                    TryFill(order, price, size);
            }
        }

        /// <summary>
        /// A buy limit fills at or below its price, a sell limit at or above; a stop becomes a
        /// market (or, stop limit, a limit) order once the price reaches it.
        /// </summary>
        private void TryFill(Order order, double price, decimal size)
        {
            bool buy = order.Side == OrderSide.Buy;
            switch (order.Type)
            {
                case OrderType.Limit:
                    if (buy ? price <= order.Price : price >= order.Price)
                        Fill(order, price, PartialFills ? Math.Min(size, order.LeavesQty) : order.LeavesQty);
                    break;
                case OrderType.Stop:
                case OrderType.StopLimit:
                    // A buy stop triggers at or above StopPx and a sell stop at or below, e.g. a
                    // buy stop at 10 triggers on a price of 10.5.
                    if (buy ? price >= order.StopPx : price <= order.StopPx)
                    {
                        // A triggered stop limit is turned into a plain limit order for good, then
                        // tested at once against the same price.
                        if (order.Type == OrderType.StopLimit)
                        {
                            order.Type = OrderType.Limit;
                            TryFill(order, price, size);
                        }
                        else
                            Fill(order, price, order.LeavesQty);
                    }
                    break;
            }
        }

        private void Fill(Order order, double price, decimal qty)
        {
            // A quantity of zero or less sends no report, e.g. a quote of size 0 with PartialFills
            // on.
            if (qty <= 0)
                return;
            decimal cumQty = order.CumQty + qty;
            var report = NewReport(order, ExecType.Trade, cumQty >= order.Qty ? OrderStatus.Filled : OrderStatus.PartiallyFilled);
            report.LastPx = price;
            report.LastQty = qty;
            report.CumQty = cumQty;
            report.LeavesQty = order.Qty - cumQty;
            // Running average weighted by quantity, e.g. 50 filled at 10 and then 50 at 12 gives
            // (500 + 600) / 100 = 11.
            report.AvgPx = cumQty == 0 ? 0 : (double)(((decimal)order.AvgPx * order.CumQty + (decimal)price * qty) / cumQty);
            // Commission scales with the units in this fill only, e.g. 0.01 per unit on 50 units
            // gives 0.5.
            report.Commission = Commission * (double)qty;
            // The order leaves the list before its report is emitted, so later price events no
            // longer see a filled order.
            if (report.LeavesQty <= 0)
            {
                lock (working) working.Remove(order);
            }
            EmitExecutionReport(report, false);
        }

        /// <summary>
        /// Stamps both the event time and the transaction time with the framework clock, which is
        /// simulated time during a back test.
        /// </summary>
        private ExecutionReport NewReport(Order order, ExecType execType, OrderStatus status)
        {
            return new ExecutionReport(order)
            {
                DateTime = framework.Clock.DateTime,
                TransactTime = framework.Clock.DateTime,
                ExecType = execType,
                OrdStatus = status,
            };
        }

        /// <summary>
        /// Only a Cancelled status changes the report here, by setting LeavesQty to 0.
        /// </summary>
        private void Report(Order order, ExecType execType, OrderStatus status, double lastPx, decimal lastQty)
        {
            var report = NewReport(order, execType, status);
            if (status == OrderStatus.Cancelled)
                report.LeavesQty = 0;
            EmitExecutionReport(report, false);
        }

        /// <summary>
        /// Drops every working order without sending any report.
        /// </summary>
        public override void Clear()
        {
            lock (working) working.Clear();
        }
    }

    public partial class Framework
    {
        private SubscriptionManager subscriptionManager;

        /// <summary>
        /// The manager is created on first access and then reused.
        /// </summary>
        public SubscriptionManager SubscriptionManager => subscriptionManager ?? (subscriptionManager = new SubscriptionManager(this));
    }
}

namespace BrireTo.Data.Simulators
{
    /// <summary>
    /// Plays back the stored series (data manager) of the instruments subscribed, from DateTime1
    /// to DateTime2, in time order, through the event manager: it waits while the run is paused
    /// and ends when it is stopped; the progress goes to the dispatcher's SimulatorProgress.
    /// </summary>
    public class RealtimeDataSimulator : Provider, IDataSimulator
    {
        /// <summary>
        /// Instruments whose series are played back; Subscribe keeps each instrument in it only
        /// once.
        /// </summary>
        private readonly List<Instrument> instruments = new List<Instrument>();

        public RealtimeDataSimulator(Framework framework) : base(framework)
        {
            id = 1;
            name = "DataSimulator";
            description = "Data simulator";
            Status = ProviderStatus.Connected;
        }

        /// <summary>
        /// By default the window takes in every stored item.
        /// </summary>
        public DateTime DateTime1 { get; set; } = DateTime.MinValue;
        public DateTime DateTime2 { get; set; } = DateTime.MaxValue;

        public override void Subscribe(Instrument instrument)
        {
            lock (instruments)
                if (!instruments.Contains(instrument))
                    instruments.Add(instrument);
        }

        public override void Unsubscribe(Instrument instrument)
        {
            lock (instruments) instruments.Remove(instrument);
        }

        /// <summary>
        /// Collects every item inside the window from every series of the subscribed instruments,
        /// then sorts them all by time before playing them back.
        /// </summary>
        public void Run()
        {
            Instrument[] list;
            lock (instruments) list = instruments.ToArray();
            var data = new List<DataObject>();
            foreach (DataSeries series in list.SelectMany(p => framework.DataManager.GetDataSeriesList(p)))
            {
                for (long i = 0; i < series.Count; i++)
                {
                    DataObject item = series[i];
                    if (item.DateTime >= DateTime1 && item.DateTime <= DateTime2)
                        data.Add(item);
                }
            }
            EventManager manager = framework.EventManager;
            int percent = 0;
            long count = 0;
            // OrderBy is a stable sort, so items with the same time keep the order they were
            // collected in, instrument by instrument and series by series.
            foreach (DataObject item in data.OrderBy(p => p.DateTime))
            {
                // The stop check comes after the wait, so a run that is stopped while paused ends
                // without sending another item.
                manager.WaitWhilePaused();
                if (manager.Status == EventManagerStatus.Stopped)
                    break;
                manager.OnEvent(item);
                count++;
                // Progress is sent only when the whole percent rises, e.g. with 200 items once
                // every 2 items. With no items the loop never runs, so there is no division by
                // zero.
                if (count * 100 / data.Count > percent)
                {
                    percent = (int)(count * 100 / data.Count);
                    manager.Dispatcher.OnSimulatorProgress(count, percent);
                }
            }
            // Sent both when the data runs out and when the run is stopped.
            manager.Dispatcher.OnSimulatorStop();
        }

        /// <summary>
        /// Forgets all subscribed instruments; stored series are left as they are.
        /// </summary>
        public override void Clear()
        {
            lock (instruments) instruments.Clear();
        }
    }
}
