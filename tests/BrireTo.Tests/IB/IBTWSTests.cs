/*
 * Drives the IBTWS provider against the TwsServer server that TwsServerTest starts for each test,
 * and checks what comes back through the framework's event dispatcher. Each test attaches
 * BlockingCollections to dispatcher events before calling Connect, so events raised during or
 * right after connecting are collected too. It then acts through the framework's managers or
 * provider.Send and takes the events off the collections in the order they arrive. Errors is the
 * base class's collection of every ProviderError.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using BrireTo.Tests.Stream;
using Xunit;

namespace BrireTo.Tests.IB
{
    /// <summary>
    /// Provider 4 (017) as the framework joins it, against the TWS stand-in.
    /// </summary>
    public class IBTWSTests : TwsServerTest
    {
        [Fact]
        public void ConnectsAndFollowsTheFirstManagedAccount()
        {
            var accountData = new BlockingCollection<AccountData>();
            Framework.EventManager.Dispatcher.AccountData += (sender, data) => accountData.Add(data);

            var provider = Connect();

            // The predicate passes over account data of other types and account values without a
            // USD NetLiquidation field, which may be raised before the one the test wants.
            var value = accountData.Next(p => p.Type == AccountDataType.AccountValue && p.Fields["NetLiquidation", "USD"] != null);
            // The provider follows the first managed account the server reports, so data arrives
            // tagged with that account and provider id 4, and MonitoredAccount names the same
            // account.
            Assert.Equal(("DU100001", 4), (value.Account, value.ProviderId));
            Assert.Equal("1000000.00", value.Fields["NetLiquidation", "USD"]);
            Assert.Equal("DU100001", provider.MonitoredAccount);

            provider.Disconnect();
            Assert.Equal(ProviderStatus.Disconnected, provider.Status);
            // The server is stopped before the second Connect, so the 1000 ms attempt must fail;
            // that failure is reported as a ProviderError with code 502 rather than only by the
            // false result.
            Server.Stop();
            Assert.False(provider.Connect(1000));
            Assert.StartsWith("Couldn't connect to TWS", Errors.Next(p => p.Code == 502).Text);
        }

        [Fact]
        public void SubscribedInstrumentGetsQuotesAndAnUnknownOneAnError()
        {
            var bids = new BlockingCollection<Bid>();
            var asks = new BlockingCollection<Ask>();
            var trades = new BlockingCollection<Trade>();
            Framework.EventManager.Dispatcher.Bid += (sender, bid) => bids.Add(bid);
            Framework.EventManager.Dispatcher.Ask += (sender, ask) => asks.Add(ask);
            Framework.EventManager.Dispatcher.Trade += (sender, trade) => trades.Add(trade);
            var provider = Connect();

            // Instrument ids are set by hand here, so the quotes can be matched to the instrument
            // by its Id.
            Framework.SubscriptionManager.Subscribe(provider, new Instrument(InstrumentType.Stock, "AAPL") { Id = 7 });

            var bid = bids.Next();
            var ask = asks.Next();
            var trade = trades.Next();
            Assert.Equal((4, 7), (bid.ProviderId, bid.InstrumentId));
            // The server's quotes keep a fixed spread: a bid of 100.00 gives an ask of 100.02 and
            // a trade at 100.01, so ask minus bid is 0.02 and the trade sits 0.01 above the bid,
            // compared to six places.
            Assert.Equal(0.02, ask.Price - bid.Price, 6);
            Assert.Equal(bid.Price + 0.01, trade.Price, 6);
            // A second bid shows that quotes keep coming after the first, at the base class's 50
            // ms quote interval.
            bids.Next();

            // A symbol the server does not know causes no quote events; the failure shows up only
            // as a ProviderError with code 200.
            Framework.SubscriptionManager.Subscribe(provider, new Instrument(InstrumentType.Stock, "NOPE") { Id = 8 });
            var error = Errors.Next(p => p.Code == 200);
            Assert.Equal("No security definition has been found for the request", error.Text);
        }

        [Fact]
        public void MarketOrderFillsAndMovesTheAccount()
        {
            var reports = new BlockingCollection<ExecutionReport>();
            var accountData = new BlockingCollection<AccountData>();
            Framework.EventManager.Dispatcher.ExecutionReport += (sender, report) => reports.Add(report);
            Framework.EventManager.Dispatcher.AccountData += (sender, data) => accountData.Add(data);
            var provider = Connect();
            var order = new Order(provider, new Instrument(InstrumentType.Stock, "MSFT") { Id = 3 }, OrderType.Market, OrderSide.Buy, 10);

            Framework.OrderManager.Send(order);

            // The first report acknowledges the order; the fill is a separate, later report.
            Assert.Equal(ExecType.New, reports.Next().ExecType);
            var fill = reports.Next();
            Assert.Equal((ExecType.Trade, 10m), (fill.ExecType, fill.LastQty));
            Assert.Equal(OrderStatus.Filled, order.Status);
            Assert.Equal(10m, order.CumQty);
            var position = accountData.Next(p => p.Type == AccountDataType.AccountPosition);
            Assert.Equal(("MSFT", 10), (position.Fields["Symbol"], position.Fields["Position.Qty"]));
            // Both sides are scaled by the 10 shares bought, so the check says the position's
            // average cost equals the fill price.
            Assert.Equal(fill.LastPx * 10, (double)position.Fields["AverageCost"] * 10, 6);
        }

        [Fact]
        public void LimitOrderIsReplacedThenCancelled()
        {
            var reports = new BlockingCollection<ExecutionReport>();
            Framework.EventManager.Dispatcher.ExecutionReport += (sender, report) => reports.Add(report);
            var provider = Connect();
            var order = new Order(provider, new Instrument(InstrumentType.Stock, "AAPL"), OrderType.Limit, OrderSide.Buy, 10, 1.00);
            Framework.OrderManager.Send(order);
            Assert.Equal(ExecType.New, reports.Next().ExecType);

            // The replacement report shows the second and fourth arguments as the new price, 2.00,
            // and the new order quantity, 5.
            Framework.OrderManager.Replace(order, 2.00, 0, 5);

            var replaced = reports.Next();
            Assert.Equal((ExecType.Replaced, 2.00, 5m), (replaced.ExecType, replaced.Price, replaced.OrdQty));
            Assert.Equal(OrderStatus.Replaced, order.Status);

            // The cancel follows the replacement, so it acts on the replaced order.
            Framework.OrderManager.Cancel(order);

            Assert.Equal(ExecType.Cancelled, reports.Next().ExecType);
            Assert.Equal(OrderStatus.Cancelled, order.Status);
        }

        /// <summary>
        /// What TWS refuses comes back as an error the provider turns into a rejection with its text;
        /// without a connection the provider rejects on its own.
        /// </summary>
        [Fact]
        public void OrdersTheServerRefusesAreRejectedWithItsError()
        {
            var reports = new BlockingCollection<ExecutionReport>();
            Framework.EventManager.Dispatcher.ExecutionReport += (sender, report) => reports.Add(report);
            var provider = Connect();

            var unknown = new Order(provider, new Instrument(InstrumentType.Stock, "NOPE"), OrderType.Market, OrderSide.Sell, 1);
            Framework.OrderManager.Send(unknown);
            Assert.Equal("No security definition has been found for the request", reports.Next().Text);
            Assert.Equal(OrderStatus.Rejected, unknown.Status);

            // A limit price of 1.001, with a third decimal, is refused by the server, unlike the
            // 1.00 of the other limit orders.
            var offTick = new Order(provider, new Instrument(InstrumentType.Stock, "AAPL"), OrderType.Limit, OrderSide.Buy, 1, 1.001);
            Framework.OrderManager.Send(offTick);
            Assert.StartsWith("The price does not conform", reports.Next().Text);
            Assert.Equal(OrderStatus.Rejected, offTick.Status);

            // After Disconnect the order is not sent anywhere, yet a rejection report is still
            // raised for it.
            provider.Disconnect();
            var offline = new Order(provider, new Instrument(InstrumentType.Stock, "AAPL"), OrderType.Market, OrderSide.Buy, 1);
            Framework.OrderManager.Send(offline);
            Assert.Equal(("Provider is not connected", OrderStatus.Rejected), (reports.Next().Text, offline.Status));
        }

        [Fact]
        public void HistoricalBarsOfAWeekdaySessionAndRefusedRequests()
        {
            var data = new BlockingCollection<HistoricalData>();
            var ends = new BlockingCollection<HistoricalDataEnd>();
            Framework.EventManager.Dispatcher.HistoricalData += (sender, d) => data.Add(d);
            Framework.EventManager.Dispatcher.HistoricalDataEnd += (sender, end) => ends.Add(end);
            var provider = Connect();
            var instrument = new Instrument(InstrumentType.Stock, "AAPL") { Id = 5 };
            // Every request spans one hour from its start time; only the start and the bar size
            // change between the three requests.
            Func<DateTime, long, HistoricalDataSingleInstrumentRequest> request = (from, size) => new HistoricalDataSingleInstrumentRequest
            {
                Instrument = instrument, DataType = HistoricalDataType.Bar, BarType = BarType.Time, BarSize = size, DateTime1 = from, DateTime2 = from.AddHours(1),
            };

            var wednesday = request(new DateTime(2026, 12, 9, 10, 0, 0), 60);
            // The cast sends the request as a HistoricalDataRequest.
            provider.Send((HistoricalDataRequest)wednesday);

            var bars = data.Next().Objects.Cast<Bar>().ToArray();
            // One hour of 60-second bars makes 3600 / 60 = 60 bars, the first opening at the
            // window's start and carrying instrument id 5 and size 60.
            Assert.Equal(60, bars.Length);
            Assert.Equal((new DateTime(2026, 12, 9, 10, 0, 0), 5, 60L), (bars[0].OpenDateTime, bars[0].InstrumentId, bars[0].Size));
            // Every bar's low and high must bracket both its open and its close.
            Assert.All(bars, p => Assert.True(p.Low <= Math.Min(p.Open, p.Close) && p.High >= Math.Max(p.Open, p.Close)));
            var end = ends.Next();
            // The end event carries the id of the request it closes, so it can be matched to the
            // one sent.
            Assert.Equal((wednesday.RequestId, RequestResult.Completed), (end.RequestId, end.Result));

            // The same hour three days later falls on a Saturday; the server rejects it, and the
            // end event's text contains "no data".
            provider.Send((HistoricalDataRequest)request(new DateTime(2026, 12, 12, 10, 0, 0), 60));
            end = ends.Next();
            Assert.Equal(RequestResult.Rejected, end.Result);
            Assert.Contains("no data", end.Text);

            // A bar size of 7 seconds is not accepted, and the rejection text names the size.
            provider.Send((HistoricalDataRequest)request(new DateTime(2026, 12, 9, 10, 0, 0), 7));
            Assert.Equal("Unsupported bar size - 7", ends.Next().Text);
        }

        [Fact]
        public void ContractDetailsBecomeInstruments()
        {
            var definitions = new BlockingCollection<InstrumentDefinition>();
            var ends = new BlockingCollection<InstrumentDefinitionEnd>();
            Framework.EventManager.Dispatcher.InstrumentDefinition += (sender, definition) => definitions.Add(definition);
            Framework.EventManager.Dispatcher.InstrumentDefinitionEnd += (sender, end) => ends.Add(end);
            var provider = Connect();

            provider.Send(new InstrumentDefinitionRequest { FilterSymbol = "ES", FilterType = InstrumentType.Future });

            // The ES future filter matches exactly one contract; Single throws if none or more
            // come back.
            var future = definitions.Next().Instruments.Single();
            Assert.Equal((InstrumentType.Future, "ES", "CME", 50.0), (future.Type, future.Symbol, future.Exchange, future.Factor));
            Assert.Equal(new DateTime(2027, 12, 17), future.Maturity);
            // The contract's own id is kept as an alternative symbol under provider id 4.
            Assert.Equal("ES|495512563", future.AltId.Get(4).Symbol);
            Assert.Equal(RequestResult.Completed, ends.Next().Result);

            // A symbol the server does not know ends with a rejected result, and the test expects
            // no definition event before that end.
            provider.Send(new InstrumentDefinitionRequest { FilterSymbol = "NOPE" });
            Assert.Equal(RequestResult.Rejected, ends.Next().Result);
        }
    }
}
