/*
 * Tests the Bloomberg provider's quotes, orders and historical requests, each test on a framework
 * of its own. The constructor registers the provider and IBM. It routes the dispatcher's execution
 * reports, historical data, data ends and error texts into blocking collections, which the tests
 * read in arrival order with Next or empty at once with Drain. Most tests first show what happens
 * before Connect and then what happens after it. Dispose disconnects the provider before disposing
 * the framework.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using BrireTo.BBG.API;
using BrireTo.Tests.Stream;
using Xunit;

namespace BrireTo.Tests.BBG
{
    /// <summary>
    /// Provider 74 on the blpapi stand-in's session, with a framework of its own for each test.
    /// </summary>
    public class BloombergTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets a new framework, provider
        /// and set of collections.
        /// </summary>
        private readonly Framework framework = new Framework("BloombergTests");
        private readonly Bloomberg bloomberg;
        private readonly Instrument ibm = new Instrument(InstrumentType.Stock, "IBM US Equity");
        /// <summary>
        /// These are filled by the dispatcher's handlers and read by the test thread, and
        /// BlockingCollection lets the two sides share them.
        /// </summary>
        private readonly BlockingCollection<ExecutionReport> reports = new BlockingCollection<ExecutionReport>();
        private readonly BlockingCollection<HistoricalData> data = new BlockingCollection<HistoricalData>();
        private readonly BlockingCollection<HistoricalDataEnd> ends = new BlockingCollection<HistoricalDataEnd>();
        private readonly BlockingCollection<string> errors = new BlockingCollection<string>();

        public BloombergTests()
        {
            bloomberg = new Bloomberg(framework) { LoggingEnabled = false };
            framework.ProviderManager.AddProvider(bloomberg);
            framework.InstrumentManager.Add(ibm);
            framework.EventManager.Dispatcher.ExecutionReport += (sender, report) => reports.Add(report);
            framework.EventManager.Dispatcher.HistoricalData += (sender, item) => data.Add(item);
            framework.EventManager.Dispatcher.HistoricalDataEnd += (sender, end) => ends.Add(end);
            // Only errors of type Error are kept, so Assert.Empty(errors) ignores every other
            // error type.
            framework.EventManager.Dispatcher.ProviderError += (sender, error) => { if (error.Type == ProviderErrorType.Error) errors.Add(error.Text); };
        }

        public void Dispose()
        {
            bloomberg.Disconnect();
            framework.Dispose();
        }

        private void Connect()
        {
            Assert.True(bloomberg.Connect(5000));
        }

        /// <summary>
        /// Every order this helper sends is a buy of IBM routed through OrderManager, and it is
        /// returned so that a test can cancel or replace it.
        /// </summary>
        private Order Send(OrderType type, decimal qty, double price = 0, TimeInForce timeInForce = TimeInForce.Day)
        {
            var order = new Order(bloomberg, ibm, type, OrderSide.Buy, qty, price, 0, timeInForce);
            framework.OrderManager.Send(order);
            return order;
        }

        /// <summary>
        /// Sends the request straight to the provider; BarSize and BarType stay null for trade
        /// requests.
        /// </summary>
        private HistoricalDataSingleInstrumentRequest Request(HistoricalDataType type, DateTime from, DateTime to, long? barSize = null, BarType? barType = null)
        {
            var request = new HistoricalDataSingleInstrumentRequest { Instrument = ibm, DataType = type, DateTime1 = from, DateTime2 = to, BarType = barType, BarSize = barSize };
            bloomberg.Send(request);
            return request;
        }

        [Fact]
        public void QuotesComeAfterTheConnectStopAfterUnsubscribeAndComeBackOnANewSubscription()
        {
            var bids = new BlockingCollection<Bid>();
            framework.EventManager.Dispatcher.Bid += (sender, bid) => bids.Add(bid);
            // before the connect (a window restored at start) nothing goes out
            bloomberg.Subscribe(ibm);
            Connect();

            bloomberg.Subscribe(ibm);
            var first = bids.Next();
            Assert.Equal((74, ibm.Id), (first.ProviderId, first.InstrumentId));
            bloomberg.Unsubscribe(ibm);
            // The first pause lets bids already under way arrive so that the drain removes them;
            // any bid that comes during the second pause would mean the subscription still runs.
            System.Threading.Thread.Sleep(600);
            while (bids.TryTake(out _)) { }
            System.Threading.Thread.Sleep(600);
            Assert.Empty(bids);

            // the ended subscription was forgotten, without an error, so the instrument subscribes again
            bloomberg.Subscribe(ibm);
            bids.Next();
            Assert.Empty(errors);
        }

        [Fact]
        public void MarketOrderIsFilledInPartsAtTheQuotedPrices()
        {
            Connect();

            var order = Send(OrderType.Market, 2500);

            Assert.Equal(ExecType.New, reports.Next().ExecType);
            var fills = new List<ExecutionReport>();
            // Reports after New are collected up to and including the first one whose status is
            // Filled.
            do
                fills.Add(reports.Next());
            while (fills.Last().OrdStatus != OrderStatus.Filled);
            Assert.All(fills.Take(fills.Count - 1), p => Assert.Equal(OrderStatus.PartiallyFilled, p.OrdStatus));
            Assert.True(fills.Count > 1);
            Assert.Equal(2500m, fills.Sum(p => p.LastQty));
            // AvgPx must be the quantity-weighted mean of the fill prices. For fills of 1000 at 10
            // and 1500 at 11 it is (10000 + 16500) / 2500 = 10.6, compared to 6 decimal places.
            Assert.Equal(fills.Sum(p => p.LastPx * (double)p.LastQty) / 2500, fills.Last().AvgPx, 6);
            Assert.Equal((2500m, 0m), (fills.Last().CumQty, fills.Last().LeavesQty));
            Assert.Equal(OrderStatus.Filled, order.Status);
        }

        [Fact]
        public void LimitOrderWorksUntilCancelledAndIsThenNoLongerFound()
        {
            Connect();
            var order = Send(OrderType.Limit, 100, 1.0);
            Assert.Equal(ExecType.New, reports.Next().ExecType);

            framework.OrderManager.Cancel(order);

            var cancelled = reports.Next();
            Assert.Equal((ExecType.Cancelled, "Route cancelled"), (cancelled.ExecType, cancelled.Text));
            Assert.Equal(OrderStatus.Cancelled, order.Status);
            // The second cancel goes straight to the provider, not through OrderManager, so the
            // order service sees a cancel for an order it has already ended.
            bloomberg.Send(new ExecutionCommand(ExecutionCommandType.Cancel, order));
            var rejected = reports.Next();
            Assert.Equal((ExecType.CancelReject, "Cannot find order"), (rejected.ExecType, rejected.Text));
        }

        [Fact]
        public void OrdersTheOrderServiceCannotTakeAreRejected()
        {
            // An order sent before Connect gets a report with this text.
            Send(OrderType.Market, 100);
            Assert.Equal("Service is not opened", reports.Next().Text);
            Connect();

            // 0.5 goes out as an amount of 0, which the order service refuses
            Send(OrderType.Market, 0.5m);
            Assert.Equal("CODE=2 MESSAGE=Invalid EMSX_AMOUNT 0", reports.Next(p => p.ExecType == ExecType.Rejected).Text);
            // A good-till-cancel order is refused with a text that names the time in force.
            Send(OrderType.Market, 100, 0, TimeInForce.GoodTillCancel);
            Assert.StartsWith("Unsupported TimeInForce", reports.Next(p => p.ExecType == ExecType.Rejected).Text);

            var order = Send(OrderType.Limit, 100, 1.0);
            reports.Next(p => p.ExecType == ExecType.New);
            // Replacing a working order is answered with ReplaceReject.
            framework.OrderManager.Replace(order, 2.0, 0, 100);
            Assert.Equal("Operation is not supported", reports.Next(p => p.ExecType == ExecType.ReplaceReject).Text);
        }

        [Fact]
        public void IntradayBarsAndTradesComeFromTheReferenceDataService()
        {
            Connect();
            DateTime open = DateTime.Today.AddHours(9.5);

            // From 9:30 to 16:00 in 60-second time bars gives 6.5 × 60 = 390 bars, the count
            // checked below.
            var bars = Request(HistoricalDataType.Bar, open, open.AddHours(6.5), 60, BarType.Time);

            // The end is awaited first because Drain takes only what is already queued, so this
            // relies on every part arriving before its end.
            var end = ends.Next();
            Assert.Equal((bars.RequestId, RequestResult.Completed), (end.RequestId, end.Result));
            var parts = Drain(data);
            Assert.True(parts.Length > 1, "the bars came in one part");
            var all = parts.SelectMany(p => p.Objects).Cast<Bar>().ToArray();
            Assert.Equal(390, all.Length);
            Assert.Equal((open, open.AddMinutes(1), 60L, ibm.Id), (all[0].OpenDateTime, all[0].CloseDateTime, all[0].Size, all[0].InstrumentId));
            // Each bar's high and low must enclose its open and close.
            Assert.All(all, p => Assert.True(p.Low <= Math.Min(p.Open, p.Close) && p.High >= Math.Max(p.Open, p.Close)));

            Request(HistoricalDataType.Trade, open, open.AddHours(1));
            Assert.Equal(RequestResult.Completed, ends.Next().Result);
            // The bar Drain emptied data, so everything left belongs to the trade request.
            var trades = Drain(data).SelectMany(p => p.Objects).ToArray();
            Assert.NotEmpty(trades);
            Assert.All(trades, p => Assert.IsType<Trade>(p));
        }

        [Fact]
        public void HistoricalRequestsTheServiceCannotTakeEndWithTheirReason()
        {
            DateTime open = DateTime.Today.AddHours(9.5);
            // A request sent before Connect still gets an end, which carries this reason.
            Request(HistoricalDataType.Bar, open, open.AddHours(1), 60, BarType.Time);
            Assert.Equal("Service is not open", ends.Next().Text);
            Connect();

            // Tick bars are refused with a text that names the bar type.
            Request(HistoricalDataType.Bar, open, open.AddHours(1), 60, BarType.Tick);
            Assert.StartsWith("Unsupported BarType", ends.Next().Text);
            // a bar size under a minute asks for an interval of 0 minutes
            Request(HistoricalDataType.Bar, open, open.AddHours(1), 30, BarType.Time);
            var end = ends.Next();
            Assert.Equal((RequestResult.Rejected, "code=1 message=interval must be 1 to 1440 minutes"), (end.Result, end.Text));
            // A trade request whose start equals its end is refused.
            Request(HistoricalDataType.Trade, open, open);
            Assert.Equal("code=1 message=startDateTime must be before endDateTime", ends.Next().Text);
            // None of the refused requests delivered any data.
            Assert.Empty(data);
        }

        /// <summary>
        /// Takes every item already queued without waiting and returns the items in queue order; an
        /// empty collection gives an empty array.
        /// </summary>
        private static T[] Drain<T>(BlockingCollection<T> items)
        {
            var list = new List<T>();
            while (items.TryTake(out T item))
                list.Add(item);
            return list.ToArray();
        }
    }
}
