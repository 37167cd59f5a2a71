/*
 * Checks the Livex provider end to end against the local Livex server that the base class starts.
 * Each test builds a provider aimed at that server's REST and push ports and connects it. It then
 * waits on blocking collections for what the framework dispatches. Account data and execution
 * reports are gathered by handlers attached in the constructor, while quotes and provider errors
 * come from the base class's collections. Together the tests cover credentials, account status,
 * quoting with currency conversion, subscriptions made before connecting, fills pushed by the
 * server, resting orders reported back as account data after a reconnect, and rejected orders.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using BrireTo.LVX;
using BrireTo.Tests.Stream;
using Xunit;

namespace BrireTo.Tests.Providers
{
    public class LivexTests : ProviderServersTest
    {
        /// <summary>
        /// Holds every AccountData the dispatcher raises, in arrival order, so a test can wait on
        /// them from its own thread while the provider raises them from another.
        /// </summary>
        private readonly BlockingCollection<AccountData> accountData = new BlockingCollection<AccountData>();
        private readonly BlockingCollection<ExecutionReport> reports = new BlockingCollection<ExecutionReport>();

        public LivexTests()
        {
            // Both handlers are attached before any provider exists, so nothing dispatched while
            // Connect runs is lost.
            Framework.EventManager.Dispatcher.AccountData += (sender, data) => accountData.Add(data);
            Framework.EventManager.Dispatcher.ExecutionReport += (sender, report) => reports.Add(report);
        }

        /// <summary>
        /// The default secret and the fixed key are the credentials the base class gives the Livex
        /// server, so only an explicit other secret is refused. Add registers the provider, which
        /// lets the base class disconnect it on Dispose.
        /// </summary>
        private Livex Create(string secret = "BrireTo")
        {
            return Add(new Livex(Framework)
            {
                BaseURI = "http://127.0.0.1:" + Livex.Port,
                OrderPushServicePort = Livex.PushPort,
                Key = "BrireTo",
                Secret = secret,
            });
        }

        private Livex Connect()
        {
            var provider = Create();
            // On failure, the provider errors gathered so far are joined into the assertion
            // message.
            Assert.True(provider.Connect(5000), string.Join("; ", Errors));
            // A successful Connect does not show that the push client has reached the server, so
            // this polls the server's PushClients every 10 ms for up to 5 seconds. A timeout ends
            // the loop silently and leaves later waits to fail.
            var until = DateTime.Now.AddSeconds(5);
            while (Livex.PushClients == 0 && DateTime.Now < until)
                System.Threading.Thread.Sleep(10);
            return provider;
        }

        /// <summary>
        /// The symbol is the LWIN with "|SIB" appended, so "999" becomes "999|SIB". The EUR
        /// currency makes the provider convert prices that the test below expects in pounds.
        /// </summary>
        private Instrument Wine(string lwin) => AddInstrument(InstrumentType.Stock, lwin + "|SIB", CurrencyId.EUR);

        [Fact]
        public void ConnectsWithItsKeyAndSendsTheAccountStatus()
        {
            Connect();
            // The Account record is expected first, then the Currency record carrying the server's
            // GBP balance.
            Assert.Equal(AccountDataType.Account, accountData.Next().Type);
            var status = accountData.Next();
            Assert.Equal(AccountDataType.Currency, status.Type);
            Assert.Equal("GBP", status.Fields["currency"]);
            Assert.Equal(100000m, status.Fields["currentBalance"]);
        }

        [Fact]
        public void AWrongSecretIsRefused()
        {
            var provider = Create("wrong");
            Assert.False(provider.Connect(1000));
            // The server's 401 answer reaches the framework as one provider error holding its
            // status, code and message.
            Assert.Equal("Status=Unauthorized HttpCode=401 InternalErrorCode=V001 Message=Invalid client key or secret.", Errors.Next());
            Assert.True(provider.IsDisconnected);
        }

        [Fact]
        public void QuotesBestBidAndOfferInTheInstrumentsCurrency()
        {
            var provider = Connect();
            var wine = Wine(ProviderServers.LivexServer.LWINs[0]);
            provider.Subscribe(wine);

            // Other ticks are skipped, so the bid and the ask are each taken by type.
            var bid = (Bid)Quotes.Next(p => p is Bid);
            var ask = (Ask)Quotes.Next(p => p is Ask);
            Assert.Equal(wine.Id, bid.InstrumentId);
            // Offer 4% above bid in pounds, and the euro's offer rate (1.18) above its bid rate (1.16).
            Assert.InRange(ask.Price / bid.Price, 1.04 * 1.18 / 1.16 - 0.001, 1.04 * 1.18 / 1.16 + 0.001);

            // An unknown LWIN surfaces as a provider error rather than an exception, and the
            // predicate skips any earlier errors.
            provider.Subscribe(Wine("999"));
            Assert.Equal("Unknown LWIN - 999", Errors.Next(p => p.StartsWith("Unknown")));
        }

        [Fact]
        public void QuotesOfASubscriptionMadeBeforeTheConnectionComeWithIt()
        {
            var provider = Create();
            var wine = Wine(ProviderServers.LivexServer.LWINs[3]);
            // The subscription is made while disconnected, so its quotes can only come from the
            // provider sending it when it connects.
            Framework.SubscriptionManager.Subscribe(provider, wine);
            Assert.True(provider.Connect(5000));
            Assert.Equal(wine.Id, Quotes.Next(p => p is Bid).InstrumentId);
        }

        [Fact]
        public void ALimitOrderIsFilledFromThePushService()
        {
            var provider = Connect();
            // A buy of 1 at a limit of 1,000,000 is expected to fill, and the fill price must lie
            // between 1 and that limit.
            var order = new Order(provider, Wine(ProviderServers.LivexServer.LWINs[1]), OrderType.Limit, OrderSide.Buy, 1, 1000000);
            Framework.OrderManager.Send(order);

            // The acceptance report comes first, carrying the exchange's order id as a GUID, then
            // a single full fill where the last and average prices agree.
            var accepted = reports.Next();
            Assert.Equal(ExecType.New, accepted.ExecType);
            Assert.True(Guid.TryParse(accepted.ProviderOrderId, out _));
            var fill = reports.Next();
            Assert.Equal(ExecType.Trade, fill.ExecType);
            Assert.Equal(OrderStatus.Filled, fill.OrdStatus);
            Assert.Equal(1m, fill.LastQty);
            Assert.Equal(fill.LastPx, fill.AvgPx);
            Assert.InRange(fill.LastPx, 1, 1000000);
        }

        [Fact]
        public void ARestingOrderIsAPositionUntilDeleted()
        {
            var provider = Connect();
            // A buy of 3 at a limit of 1 is expected to rest. Its acceptance report gives the GUID
            // that the reconnect is checked against.
            var order = new Order(provider, Wine(ProviderServers.LivexServer.LWINs[2]), OrderType.Limit, OrderSide.Buy, 3, 1);
            Framework.OrderManager.Send(order);
            var guid = Guid.Parse(reports.Next().ProviderOrderId);

            // After a reconnect, the resting order comes back as account data of type Order with
            // the same ID, quantity and side.
            provider.Disconnect();
            Assert.True(provider.Connect(5000));
            var position = accountData.Next(p => p.Type == AccountDataType.Order);
            Assert.Equal(guid, position.Fields["Order.ID"]);
            Assert.Equal(3m, position.Fields["Order.Qty"]);
            Assert.Equal("Buy", position.Fields["Order.Side"]);

            // Cancelling through the OrderManager yields a report that is Canceled both as exec
            // type and as order status.
            Framework.OrderManager.Cancel(order);
            var canceled = reports.Next();
            Assert.Equal(ExecType.Canceled, canceled.ExecType);
            Assert.Equal(OrderStatus.Canceled, canceled.OrdStatus);
        }

        [Fact]
        public void OrdersTheExchangeRefusesAreRejected()
        {
            var provider = Connect();
            // The exchange's refusal arrives as a rejection report whose text carries its code and
            // message.
            Framework.OrderManager.Send(new Order(provider, Wine("999"), OrderType.Limit, OrderSide.Sell, 1, 100));
            Assert.Equal("Code=V030 Message=Unknown LWIN 999", reports.Next().Text);

            // A market order is turned away with its own text, since only limit orders go through
            // here.
            Framework.OrderManager.Send(new Order(provider, Wine(ProviderServers.LivexServer.LWINs[0]), OrderType.Market, OrderSide.Sell, 1));
            Assert.Equal("Unsupported OrdType - Market", reports.Next().Text);
        }
    }
}
