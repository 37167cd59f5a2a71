/*
 * Drives a provider that keeps a price session and an order session open to the local venue on the
 * base's Port, and checks logon, quotes, the order life cycle, rejects, the instrument list and
 * reconnection. The constructor builds the provider and registers it with the framework's provider
 * manager. Each test then connects, acts through the provider or the order manager, and reads the
 * results from the base's queues (Bids, Asks, Reports, Errors, Definitions, DefinitionEnds) with
 * Next. Dispose disconnects and waits for Disconnected before the base's own disposal runs.
 */
using System.Linq;
using BrireTo.BSN;
using BrireTo.FIXBaseProviders.Constants;
using BrireTo.FIXBaseProviders.Sessions;
using Xunit;

namespace BrireTo.FIX.Tests
{
    /// <summary>
    /// The Bosonic provider (005) on the taker base (011) against the venue stand-in.
    /// </summary>
    public class BosonicTests : VenueTest
    {
        private readonly Bosonic provider;
        /// <summary>
        /// Quotes carry this Id back, and the first test asserts InstrumentId 7 on a bid.
        /// </summary>
        private readonly Instrument instrument = new Instrument(InstrumentType.FX, "EUR/USD") { Id = 7 };

        public BosonicTests()
        {
            // Both sessions point at the same host and port and differ only by type and
            // SenderCompID. Later tests address the venue side of each session by "BSN" and these
            // SenderCompIDs.
            provider = new Bosonic(Framework)
            {
                ConfigFile = FixFile("FIX44_BSN.cfg"),
                DataDictionary = FixFile("FIX44_BSN.xml"),
                LoggingEnabled = false,
                PartyID = "P1",
                StorePath = string.Empty,
                Sessions = new IBaseSessionInfo[] { Session(SessionType.Price, "BSN_PRICE"), Session(SessionType.Order, "BSN_ORDER") },
            };
            Framework.ProviderManager.AddProvider(provider);
        }

        private BosonicSessionInfo Session(SessionType type, string senderCompId)
        {
            return new BosonicSessionInfo { Type = type, SenderCompID = senderCompId, TargetCompID = "BSN", SocketConnectHost = "127.0.0.1", SocketConnectPort = Port };
        }

        /// <summary>
        /// The provider is disconnected and seen Disconnected before base.Dispose, so the base does
        /// not tear down under an open session.
        /// </summary>
        public override void Dispose()
        {
            provider.Disconnect();
            WaitFor(() => provider.Status == ProviderStatus.Disconnected);
            base.Dispose();
        }

        [Fact]
        public void LogsOnBothSessionsAndGetsQuotes()
        {
            // the sessions as the program stores and reloads them
            provider.SessionsXml = provider.SessionsXml;
            // Connect takes a timeout and returns whether the provider connected within it.
            Assert.True(provider.Connect(15000));

            provider.Subscribe(instrument);
            var bid = Next(Bids);
            var ask = Next(Asks);
            // The bid is stamped with the provider's id and the subscribed instrument's Id.
            Assert.Equal(72, bid.ProviderId);
            Assert.Equal(7, bid.InstrumentId);
            Assert.True(ask.Price > bid.Price);
            // the random walk moves the quotes on
            Next(Bids, p => p.Price != bid.Price);

            // After unsubscribing, the sleep lets quotes already sent arrive and the loop drains
            // them. The one-second TryTake that must come back empty then shows that no new bids
            // come in.
            provider.Unsubscribe(instrument);
            System.Threading.Thread.Sleep(500);
            while (Bids.TryTake(out _))
            {
            }
            Assert.False(Bids.TryTake(out _, 1000));
        }
    
        /// <summary>
        /// Defaults to a Day limit buy of 100000; the tests pass 1.0 as a price the quotes stay
        /// above, so that order rests.
        /// </summary>
        private Order Send(double price, TimeInForce timeInForce = TimeInForce.Day, OrderType type = OrderType.Limit)
        {
            var order = new Order(provider, instrument, type, OrderSide.Buy, 100000, price) { TimeInForce = timeInForce };
            Framework.OrderManager.Send(order);
            return order;
        }

        [Fact]
        public void OrdersAreFilledCancelledAndReplaced()
        {
            Assert.True(provider.Connect(15000));
            provider.Subscribe(instrument);
            var ask = Next(Asks);

            // A limit one cent above the ask crosses the market, so it fills, at a price no worse
            // than the limit.
            var filled = Send(ask.Price + 0.01);
            var fill = Next(Reports, p => p.OrderId == filled.Id && p.ExecType == ExecType.Trade);
            Assert.Equal(OrderStatus.Filled, filled.Status);
            Assert.Equal(100000, fill.CumQty);
            Assert.True(fill.LastPx <= ask.Price + 0.01);

            var resting = Send(1.0);
            Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.New);
            // Replace takes the new price, 0 for the second price and the new quantity; the report
            // must show 200000 and the order the new price.
            Framework.OrderManager.Replace(resting, 1.01, 0, 200000);
            var replaced = Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.Replaced);
            Assert.Equal(200000, replaced.OrdQty);
            Assert.Equal(1.01, resting.Price);
            Framework.OrderManager.Cancel(resting);
            Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.Cancelled);
            Assert.Equal(OrderStatus.Cancelled, resting.Status);

            // an immediate-or-cancel order the market does not reach is cancelled
            var immediate = Send(1.0, TimeInForce.IOC);
            // The IOC at 1.0 cannot fill, so the venue's answer is a cancel instead of a resting
            // order.
            Next(Reports, p => p.OrderId == immediate.Id && p.ExecType == ExecType.Cancelled);
        }

        [Fact]
        public void OrdersTheVenueDoesNotTakeAreRejected()
        {
            Assert.True(provider.Connect(15000));

            // Market orders are refused with this reject text.
            var market = Send(0, type: OrderType.Market);
            var report = Next(Reports, p => p.OrderId == market.Id);
            Assert.Equal(ExecType.Rejected, report.ExecType);
            Assert.Equal("Unsupported OrdType - Market", report.Text);

            // a session reject names an order by its sequence number on the order session alone
            var resting = Send(1.0);
            Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.New);
            // The Reject's RefSeqNum is the order session's last sent sequence number, which is
            // the resting order's message. The same reject goes to the client on both sessions.
            // Only the order-session copy may reject the order, so the wait for a further report
            // must fail and the reject also appears as a MessageReject error.
            var reject = new QuickFix.FIX44.Reject(new QuickFix.Fields.RefSeqNum(QuickFix.Session.LookupSession(new QuickFix.SessionID("FIX.4.4", "BSN_ORDER", "BSN")).NextSenderMsgSeqNum - 1));
            QuickFix.Session.SendToTarget(reject, new QuickFix.SessionID("FIX.4.4", "BSN", "BSN_PRICE"));
            QuickFix.Session.SendToTarget(reject, new QuickFix.SessionID("FIX.4.4", "BSN", "BSN_ORDER"));
            Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.Rejected);
            Assert.False(WaitFor(() => Reports.Any(p => p.OrderId == resting.Id), 2));
            Assert.StartsWith("MessageReject:", Next(Errors));

            // With no PartyID the order is rejected with this text instead of being sent.
            provider.PartyID = string.Empty;
            var noParty = Send(1.0);
            Assert.Equal("PartyID is not set", Next(Reports, p => p.OrderId == noParty.Id).Text);

            // A symbol the venue does not list comes back as an error naming it unknown.
            provider.Subscribe(new Instrument(InstrumentType.FX, "XAU/EUR") { Id = 8 });
            Assert.Contains("Unknown symbol", Next(Errors));
        }

        [Fact]
        public void ListsTheVenuesInstruments()
        {
            Assert.True(provider.Connect(15000));

            provider.Send(new InstrumentDefinitionRequest { Id = "r1" });
            var end = Next(DefinitionEnds);
            Assert.Equal(RequestResult.Success, end.Result);
            // The symbols from all definition batches are sorted so the comparison does not depend
            // on the venue's order.
            var symbols = Definitions.SelectMany(p => p.Instruments).Select(p => p.Symbol).OrderBy(p => p).ToArray();
            Assert.Equal(new[] { "EUR/USD", "GBP/USD", "USD/JPY" }, symbols);
        }
    
        [Fact]
        public void ReconnectsWhenTheVenueDropsTheSessions()
        {
            Assert.True(provider.Connect(15000));

            // on the venue's logout the provider stops its engine before it reconnects, which can
            // take long while other tests load the machine
            Venue.Stop();
            // Stopping the venue drops both sessions; the long wait allows for the provider's
            // restart under load.
            Assert.True(WaitFor(() => provider.Status == ProviderStatus.Connecting, 60));
            Venue.Start();

            Assert.True(WaitFor(() => provider.Status == ProviderStatus.Connected, 60));
            // Quotes after the reconnect show that both sessions are live again.
            provider.Subscribe(instrument);
            Next(Bids);
        }
    }
}
