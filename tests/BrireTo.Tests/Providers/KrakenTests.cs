/*
 * Exercises the Kraken provider against a local Server on a free port: signed login, balances,
 * instrument lookup, websocket quotes and book, and order handling. The constructor starts the
 * Server and gives the shared btc instrument an AltId for provider 70, which ties BTCUSD to
 * XBT/USD. CreateProvider then points REST and both sockets at that port and registers the
 * provider. Tests collect framework events in BlockingCollections and wait on them in order, so
 * each handler is hooked before the call that raises the events.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using BrireTo.KRN;
using BrireTo.Tests.Stream;
using KrakenServer;
using Xunit;

namespace BrireTo.Tests.Providers
{
    /// <summary>
    /// Kraken (70) as the framework joins it, against the Kraken stand-in on a free port.
    /// </summary>
    public class KrakenTests : ProviderTest
    {
        /// <summary>
        /// Key and Secret are the values the Server accepts. The Secret is Base64 text the provider
        /// signs with, so a wrong one gives "Invalid signature".
        /// </summary>
        private const string Key = "brireto-key";
        private const string Secret = "QnPolsDFhf8cQZDsPBCnMj0kIAVuSE6ryFMyNR7szf==";
        private readonly Server server;
        /// <summary>
        /// Id 5 is checked in the quote test to prove that the bids were mapped to this instrument.
        /// </summary>
        private readonly Instrument btc = new Instrument(InstrumentType.CurrencySpot, "BTCUSD") { Id = 5 };

        public KrakenTests() : this(new Server(new Settings { Port = 0, QuoteIntervalMs = 50 }))
        {
        }

        private KrakenTests(Server server) : base("KrakenTests", server.Stop)
        {
            this.server = server;
            server.Start();
            // This runs once per test, because xUnit builds a new class instance for each Fact, so
            // the AltId is never added twice.
            btc.AltId.Add(new AltId(70, "XBT/USD", "Kraken"));
        }

        private Kraken CreateProvider(string key = Key, string secret = Secret)
        {
            // SocketScheme "ws" opens plain websockets to the local Server, and Book depth 10 is
            // why the book snapshot below holds 10 bids.
            var provider = new Kraken(Framework)
            {
                BaseUrl = $"http://127.0.0.1:{server.Port}/0",
                ApiKey = key,
                ApiSecretKey = secret,
                SocketScheme = "ws",
                Book = Depth.book_10,
            };
            // Both sockets use the Server's port, the private one under /auth. The private socket
            // must be enabled because orders go through it, as the rejection after Disconnect
            // shows.
            provider.PublicSocketSettings.EndPoint = $"127.0.0.1:{server.Port}";
            provider.PrivateSocketSettings.EndPoint = $"127.0.0.1:{server.Port}/auth";
            provider.PrivateSocketSettings.Enabled = true;
            Framework.ProviderManager.AddProvider(provider);
            return provider;
        }

        private Kraken Connect()
        {
            var provider = CreateProvider();
            // On failure the message joins the collected errors, so the provider's reason shows in
            // the test output.
            Assert.True(provider.Connect(5000), "not connected: " + string.Join("; ", Errors));
            return provider;
        }

        [Fact]
        public void ConnectsAndReportsTheBalances()
        {
            var accountData = new BlockingCollection<AccountData>();
            Framework.EventManager.Dispatcher.AccountData += (sender, data) => accountData.Add(data);

            Connect();

            // A State event comes first, then three Cash events. Each one holds a single currency,
            // so Single(p != null) finds the one carrying ZUSD (100000) and the one carrying XXBT
            // (2).
            Assert.Equal(AccountDataType.State, accountData.Next().Type);
            var balances = Enumerable.Range(0, 3).Select(_ => accountData.Next()).ToArray();
            Assert.All(balances, p => Assert.Equal(AccountDataType.Cash, p.Type));
            Assert.Equal(100000m, balances.Select(p => p.Fields["AccountBalance", "ZUSD"]).Single(p => p != null));
            Assert.Equal(2m, balances.Select(p => p.Fields["AccountBalance", "XXBT"]).Single(p => p != null));
        }

        [Fact]
        public void AWrongKeyOrSecretIsRefused()
        {
            // A wrong key is refused with the exchange's error text, and Status stays
            // Disconnected.
            var provider = CreateProvider(key: "nobody");
            Assert.False(provider.Connect(1000));
            Assert.Equal("EAPI:Invalid key", Errors.Next());
            Assert.Equal(ProviderStatus.Disconnected, provider.Status);

            provider.ApiKey = Key;
            // A Base64 secret of three bytes is well formed but signs wrongly, so the Server
            // reports a bad signature, not a format error.
            provider.ApiSecretKey = Convert.ToBase64String(new byte[] { 1, 2, 3 });
            Assert.False(provider.Connect(1000));
            Assert.Equal("EAPI:Invalid signature", Errors.Next());

            // An empty secret is caught by the provider's own check, whose message names both
            // settings, so a short 200 ms timeout is enough.
            provider.ApiSecretKey = string.Empty;
            Assert.False(provider.Connect(200));
            Assert.Equal("ApiKey and/or ApiSecretKey are not set", Errors.Next());
        }

        [Fact]
        public void ListsTheAssetPairsUnderPlainCurrencyCodes()
        {
            var definitions = new BlockingCollection<InstrumentDefinition>();
            var ends = new BlockingCollection<InstrumentDefinitionEnd>();
            Framework.EventManager.Dispatcher.InstrumentDefinition += (sender, definition) => definitions.Add(definition);
            Framework.EventManager.Dispatcher.InstrumentDefinitionEnd += (sender, end) => ends.Add(end);
            // The provider is created but never connected; the instrument list is served without
            // login.
            var provider = CreateProvider();

            provider.Send(new InstrumentDefinitionRequest { FilterSymbol = "ETH" });

            var instruments = definitions.Next().Instruments;
            // "ETH" matches two pairs. They are named ETHUSD and ETHBTC in the framework, while
            // GetSymbol(70) keeps the exchange form ETH/XBT, and PriceFormat F5 shows five
            // decimals.
            Assert.Equal(new[] { "ETHUSD", "ETHBTC" }, instruments.Select(p => p.Symbol));
            Assert.Equal("ETH/XBT", instruments[1].GetSymbol(70));
            Assert.Equal("F5", instruments[1].PriceFormat);
            Assert.Equal(RequestResult.Succeeded, ends.Next().Result);
        }

        [Fact]
        public void SubscribedPairGetsQuotesTradesAndItsBook()
        {
            var bids = new BlockingCollection<Bid>();
            var trades = new BlockingCollection<Trade>();
            var books = new BlockingCollection<Event>();
            Framework.EventManager.Dispatcher.Bid += (sender, bid) => bids.Add(bid);
            Framework.EventManager.Dispatcher.Trade += (sender, trade) => trades.Add(trade);
            // Book events are taken from NewEvent. A Level2Snapshot comes first and Level2Update
            // events follow it.
            Framework.EventManager.Dispatcher.NewEvent += (sender, e) => { if (e is Level2Snapshot || e is Level2Update) books.Add(e); };
            var provider = Connect();

            provider.Subscribe(btc);

            Assert.Equal(5, bids.Next().InstrumentId);
            Assert.Equal(70, trades.Next().ProviderId);
            var snapshot = Assert.IsType<Level2Snapshot>(books.Next());
            Assert.Equal(10, snapshot.Bids.Length);
            // The best bid lies below the best ask, so the book built from the snapshot is not
            // crossed.
            Assert.True(snapshot.Bids[0].Price < snapshot.Asks[0].Price);
            Assert.IsType<Level2Update>(books.Next());

            // DOGEUSD is given a provider symbol that the Server does not list, so each channel
            // answers with an error instead of data.
            var unknown = new Instrument(InstrumentType.CurrencySpot, "DOGEUSD") { Id = 6 };
            unknown.AltId.Add(new AltId(70, "XDG/USD", "Kraken"));
            provider.Subscribe(unknown);
            // each channel refuses it, in no set order
            Assert.Equal("Subscription: trade Error: Currency pair not supported XDG/USD", Errors.Next(p => p.StartsWith("Subscription: trade")));
        }

        [Fact]
        public void MarketOrderFillsAtTheTouch()
        {
            var provider = Connect();
            // A market buy of 0.5 fills in full. ProviderOrderId is the exchange's id, which
            // starts with "O".
            var order = new Order(provider, btc, OrderType.Market, OrderSide.Buy, 0.5m);

            Framework.OrderManager.Send(order);

            Assert.Equal(ExecType.New, Reports.Next().ExecType);
            var fill = Reports.Next();
            Assert.Equal(ExecType.Trade, fill.ExecType);
            Assert.Equal(OrderStatus.Filled, order.Status);
            Assert.Equal(0.5m, order.CumQty);
            Assert.StartsWith("O", fill.ProviderOrderId);
        }

        [Fact]
        public void LimitOrderRestsRefusesReplaceAndCancels()
        {
            // Open orders arrive as AccountData of type Order, whose Fields hold the status, price
            // and exchange symbol.
            var openOrders = new BlockingCollection<AccountData>();
            Framework.EventManager.Dispatcher.AccountData += (sender, data) => { if (data.Type == AccountDataType.Order) openOrders.Add(data); };
            var provider = Connect();
            var order = new Order(provider, btc, OrderType.Limit, OrderSide.Buy, 0.1m, 1000);
            Framework.OrderManager.Send(order);
            Assert.Equal(ExecType.New, Reports.Next().ExecType);
            var open = openOrders.Next();
            Assert.Equal((OrderStatus.New, 1000m, "XBT/USD"), ((OrderStatus)open.Fields["Order.Status"], (decimal)open.Fields["Order.Price"], open.Fields["Symbol"]));

            // Replace is answered with an OrderReplaceReject report, and the order stays New and
            // can still be cancelled.
            Framework.OrderManager.Replace(order, 1100, 0, 0.1m);
            var refused = Reports.Next();
            Assert.Equal(ExecType.OrderReplaceReject, refused.ExecType);
            Assert.Equal("Unsupported operation", refused.Text);
            Assert.Equal(OrderStatus.New, order.Status);

            Framework.OrderManager.Cancel(order);
            // The report uses ExecType.Canceled while the order's status is OrderStatus.Cancelled;
            // the two enums are spelled differently.
            Assert.Equal(ExecType.Canceled, Reports.Next().ExecType);
            Assert.Equal(OrderStatus.Cancelled, order.Status);
            // The open-orders feed also reports the cancel, with the same status.
            Assert.Equal(OrderStatus.Cancelled, openOrders.Next().Fields["Order.Status"]);
        }

        [Fact]
        public void OrdersTheExchangeCannotTakeAreRejected()
        {
            var provider = Connect();

            // Selling 100 BTC is more than the 2 XBT balance reported at login, so the exchange
            // refuses it with its EOrder error.
            var tooLarge = new Order(provider, btc, OrderType.Market, OrderSide.Sell, 100);
            Framework.OrderManager.Send(tooLarge);
            Assert.Equal("EOrder:Insufficient funds", Reports.Next().Text);
            Assert.Equal(OrderStatus.Rejected, tooLarge.Status);

            var stop = new Order(provider, btc, OrderType.Stop, OrderSide.Sell, 1) { StopPx = 100 };
            Framework.OrderManager.Send(stop);
            // The provider refuses stop orders itself, so the text has no exchange prefix.
            Assert.Equal("Unsupported OrdType - Stop", Reports.Next().Text);

            // After Disconnect a new order still gets a report, rejected because the private
            // socket is down.
            provider.Disconnect();
            WaitFor(() => provider.Status == ProviderStatus.Disconnected);
            Framework.OrderManager.Send(new Order(provider, btc, OrderType.Market, OrderSide.Buy, 1));
            Assert.Equal("Private socket is not connected", Reports.Next().Text);
        }
    }
}
