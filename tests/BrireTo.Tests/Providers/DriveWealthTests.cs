/*
 * Runs the DriveWealth provider end to end against a local Server that binds a free port and sends
 * quotes every 50 ms. Each test instance builds its own Server and provider in the constructor,
 * registers the provider with the test Framework, and gives server.Stop to the base class to call
 * at teardown. Tests hook dispatcher events into BlockingCollections and then wait on them with
 * Next, so assertions follow the order in which the provider raises events. Tests call Connect
 * first, and Stock before any subscribe or order, because those need an instrument the provider
 * has defined and the InstrumentManager holds.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using BrireTo.DW.REST;
using BrireTo.Tests.Stream;
using DriveWealthServer;
using Xunit;

namespace BrireTo.Tests.Providers
{
    /// <summary>
    /// The provider finds quoted instruments through Framework.Current, so these tests run alone.
    /// </summary>
    [CollectionDefinition(nameof(DriveWealthTests), DisableParallelization = true)]
    public class DriveWealthCollection
    {
    }

    /// <summary>
    /// DriveWealth REST (81) as the framework joins it, against the DriveWealth stand-in on a free
    /// port.
    /// </summary>
    [Collection(nameof(DriveWealthTests))]
    public class DriveWealthTests : ProviderTest
    {
        private readonly Server server;
        private readonly DriveWealth provider;

        /// <summary>
        /// Port 0 lets the Server take any free port, so runs never compete for a fixed one; the
        /// port it gets reaches the provider through server.BaseAddress.
        /// </summary>
        public DriveWealthTests() : this(new Server(new Settings { Port = 0, QuoteIntervalMs = 50 }))
        {
        }

        /// <summary>
        /// The private constructor lets one Server instance feed both the base call, for its Stop
        /// callback, and the field, which a single public constructor expression could not do.
        /// </summary>
        private DriveWealthTests(Server server) : base("DriveWealthTests", server.Stop)
        {
            this.server = server;
            // The server is started here, before any Fact runs, so each test only has to connect
            // the provider.
            server.Start();
            // These credentials and this AccountNo are the ones the Server accepts; the login test
            // changes them one at a time to draw out each refusal.
            provider = new DriveWealth(Framework)
            {
                Host = server.BaseAddress,
                Username = "brireto",
                Password = "brireto",
                AccountNo = "DWTE000001",
                UpdateInterval = 50,
                LookupIpAddress = false,
            };
            // Registering the provider lets the Framework's managers, which the order tests use,
            // work with it.
            Framework.ProviderManager.AddProvider(provider);
        }

        private void Connect()
        {
            // The failure message joins everything collected in Errors, so a refused login shows
            // the provider's reason rather than a bare false.
            Assert.True(provider.Connect(5000), "not connected: " + string.Join("; ", Errors));
        }

        private Instrument[] RequestInstruments(string filterSymbol = null)
        {
            // The end event is awaited before the definition is read, and only the first
            // InstrumentDefinition is taken, so the whole list is expected in one definition.
            var definitions = new BlockingCollection<InstrumentDefinition>();
            var ends = new BlockingCollection<InstrumentDefinitionEnd>();
            Framework.EventManager.Dispatcher.InstrumentDefinition += (sender, definition) => definitions.Add(definition);
            Framework.EventManager.Dispatcher.InstrumentDefinitionEnd += (sender, end) => ends.Add(end);
            // A null FilterSymbol asks for every instrument, which ListsAndSearchesTheInstruments
            // shows are four.
            provider.Send(new InstrumentDefinitionRequest { FilterSymbol = filterSymbol });
            Assert.Equal(RequestResult.Ok, ends.Next().Result);
            return definitions.Next().Instruments;
        }

        private Instrument Stock(string symbol)
        {
            // Single fails the test unless the filter matches exactly one instrument; adding it to
            // the InstrumentManager makes it findable by symbol later, as InstrumentManager["QQQ"]
            // does below.
            var instrument = RequestInstruments(symbol).Single();
            Framework.InstrumentManager.Add(instrument, false);
            return instrument;
        }

        [Fact]
        public void LogsInAndRefusesAWrongPasswordOrAccount()
        {
            // A good login first proves the credentials work, and waiting for Disconnected makes
            // the next Connect start from that status rather than overlap the teardown.
            Connect();
            provider.Disconnect();
            WaitFor(() => provider.Status == ProviderStatus.Disconnected);

            // Next consumes each message from Errors, so every assertion sees only the refusal
            // that follows the previous one.
            provider.Password = "wrong";
            Assert.False(provider.Connect(1000));
            Assert.Equal("Invalid username or password", Errors.Next());
            WaitFor(() => provider.Status == ProviderStatus.Disconnected);

            provider.Password = "brireto";
            provider.AccountNo = "DWTE999999";
            Assert.False(provider.Connect(1000));
            Assert.Equal("Wrong AccountNo", Errors.Next());
            WaitFor(() => provider.Status == ProviderStatus.Disconnected);

            // Host and Username are both invalid here; the Host error arrives first, which shows
            // Host is validated before Username.
            provider.Host = "not a host";
            provider.Username = " ";
            provider.Connect();
            Assert.Equal("Host does not contain valid URI", Errors.Next());
            Assert.Equal("Username is not set", Errors.Next());
        }

        [Fact]
        public void ListsAndSearchesTheInstruments()
        {
            Connect();

            // The Server returns its instruments in this fixed order, so index 2 is SPY, the ETF.
            var all = RequestInstruments();
            Assert.Equal(new[] { "AAPL", "MSFT", "SPY", "QQQ" }, all.Select(p => p.Symbol));
            Assert.Equal(InstrumentType.ETF, all[2].Type);
            // GetSymbol(81) returns the symbol kept for provider 81, which joins the ticker and an
            // id with a bar.
            Assert.Equal("AAPL|06926627-e950-48f3-9c53-b679f61120ec", all[0].GetSymbol(81));

            // The lowercase "spy" still finds SPY, so the search ignores case.
            var found = RequestInstruments("spy").Single();
            Assert.Equal(("SPY", InstrumentType.ETF, "ARCA"), (found.Symbol, found.Type, found.Exchange));

            // Cancel answers with an InstrumentDefinitionEnd that carries the given id and a
            // Cancelled result.
            var ends = new BlockingCollection<InstrumentDefinitionEnd>();
            Framework.EventManager.Dispatcher.InstrumentDefinitionEnd += (sender, end) => ends.Add(end);
            provider.Cancel("request 1");
            var cancelled = ends.Next();
            Assert.Equal(("request 1", RequestResult.Cancelled), (cancelled.RequestId, cancelled.Result));
        }

        [Fact]
        public void SubscribedInstrumentGetsPolledQuotes()
        {
            // The handler is hooked before Connect and Subscribe, so no quote can arrive before it
            // is listening.
            var quotes = new BlockingCollection<Quote>();
            Framework.EventManager.Dispatcher.NewEvent += (sender, e) => { if (e is Quote quote) quotes.Add(quote); };
            Connect();
            var msft = Stock("MSFT");

            // the quotes' dot decimals are read the same on a machine with comma decimals
            var culture = System.Globalization.CultureInfo.DefaultThreadCurrentCulture;
            // de-DE uses a comma as the decimal separator. DefaultThreadCurrentCulture applies to
            // threads that have not set their own culture, and it is process-wide, so the finally
            // block restores it for other tests.
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                provider.Subscribe(msft);

                var first = quotes.Next();
                Assert.Equal(msft.Id, first.Bid.InstrumentId);
                // The spread is compared to six decimals to absorb double rounding; if the dot
                // were dropped, 100.01 and 100.03 would read as 10001 and 10003, a spread of 2.
                Assert.Equal(0.02, first.Ask.Price - first.Bid.Price, 6);
                // A second quote shows that polling goes on after the first one.
                quotes.Next();
            }
            finally
            {
                System.Globalization.CultureInfo.DefaultThreadCurrentCulture = culture;
            }
        }

        [Fact]
        public void MarketAndStopOrdersFillAndABuyBeyondTheCashIsRejected()
        {
            Connect();
            var aapl = Stock("AAPL");

            // A market buy of 10 reports New and then a Trade, and the fill updates Status and
            // CumQty on the Order object itself.
            var market = new Order(provider, aapl, OrderType.Market, OrderSide.Buy, 10);
            Framework.OrderManager.Send(market);
            Assert.Equal(ExecType.New, Reports.Next().ExecType);
            var fill = Reports.Next();
            Assert.Equal((ExecType.Trade, OrderStatus.Filled, 10m), (fill.ExecType, market.Status, market.CumQty));
            Assert.True(fill.LastPx > 0);

            var stop = new Order(provider, aapl, OrderType.Stop, OrderSide.Sell, 5) { StopPx = 1000 };
            Framework.OrderManager.Send(stop);
            // Next with a predicate skips reports for other orders until this order's Trade
            // arrives.
            Reports.Next(p => p.OrderId == stop.Id && p.ExecType == ExecType.Trade);
            Assert.Equal(OrderStatus.Filled, stop.Status);

            // 100000 shares cost more than the account's cash, so the Server rejects the order and
            // its Text names the reason.
            var tooLarge = new Order(provider, aapl, OrderType.Market, OrderSide.Buy, 100000);
            Framework.OrderManager.Send(tooLarge);
            var rejected = Reports.Next(p => p.OrderId == tooLarge.Id && p.ExecType == ExecType.Rejected);
            Assert.Equal("Insufficient funds", rejected.Text);
            Assert.Equal(OrderStatus.Rejected, tooLarge.Status);
        }

        [Fact]
        public void LimitOrderWorksUntilCancelled()
        {
            Connect();
            // A buy limit of 3 at 1.00 lies far below the quotes. The 200 ms sleep covers four 50
            // ms quote intervals, long enough for a wrong fill to show up.
            var order = new Order(provider, Stock("QQQ"), OrderType.Limit, OrderSide.Buy, 3, 1.00);

            Framework.OrderManager.Send(order);
            Assert.Equal(ExecType.New, Reports.Next().ExecType);
            System.Threading.Thread.Sleep(200);
            Assert.Equal(OrderStatus.New, order.Status);

            // This provider does not support Replace: it raises an error and the order keeps
            // working, so the Cancel that follows still applies.
            Framework.OrderManager.Replace(order, 2.00, 0, 3);
            Assert.Equal("Command Type not supported", Errors.Next());

            Framework.OrderManager.Cancel(order);
            Reports.Next(p => p.ExecType == ExecType.Cancelled);
            Assert.Equal(OrderStatus.Cancelled, order.Status);

            // XYZ was never defined by the provider, so it has no provider id and the send only
            // raises "InstrumentId required" in Errors.
            Framework.OrderManager.Send(new Order(provider, new Instrument(InstrumentType.Stock, "XYZ"), OrderType.Market, OrderSide.Buy, 1));
            Assert.Equal("InstrumentId required", Errors.Next());
            // A limit price of 0 gives both an error and a Rejected report with the same text, and
            // the order's status follows the report.
            var unpriced = new Order(provider, Framework.InstrumentManager["QQQ"], OrderType.Limit, OrderSide.Buy, 3, 0);
            Framework.OrderManager.Send(unpriced);
            Assert.Equal("Invalid price", Errors.Next());
            Assert.Equal("Invalid price", Reports.Next(p => p.OrderId == unpriced.Id && p.ExecType == ExecType.Rejected).Text);
            Assert.Equal(OrderStatus.Rejected, unpriced.Status);
        }
    }
}
