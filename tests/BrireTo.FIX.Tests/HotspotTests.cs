/*
 * Tests a FIX 4.2 provider against the venue on the local test port. Before each test it builds
 * the provider with one data session and one trading session and registers it with the framework.
 * Each test connects, drives the provider through its subscribe and send calls and the framework's
 * order manager, and reads the events it raises in order with Next. Dispose disconnects, polls
 * until the status reads Disconnected, and only then runs the base teardown.
 */
using System;
using System.Linq;
using BrireTo.FIXApplication;
using BrireTo.FIXBaseProviders.Constants;
using BrireTo.HS;
using Xunit;

namespace BrireTo.FIX.Tests
{
    /// <summary>
    /// Hotspot (016, FIX 4.2 on the old base) against the venue stand-in, which sends its symbol
    /// list unasked after the data session's logon.
    /// </summary>
    public class HotspotTests : VenueTest
    {
        private readonly Hotspot provider;
        /// <summary>
        /// Subscribed and traded by every test; the snapshot test names its symbol in the Symbol
        /// field.
        /// </summary>
        private readonly Instrument instrument = new Instrument(InstrumentType.FX, "EUR/USD") { Id = 6 };

        public HotspotTests()
        {
            // Only the trading session carries SenderSubID=desk1; Session adds the credentials to
            // both.
            provider = new Hotspot(Framework)
            {
                BeginString = "FIX.4.2",
                DataDictionary = System.IO.Path.Combine(AppContext.BaseDirectory, "FIX42.xml"),
                Sessions = new[] { Session(SessionType.Data, "HS_DATA"), Session(SessionType.Trading, "HS_TRADE", "SenderSubID=desk1") },
            };
            // Registered before any test runs, so the framework's order and event managers reach
            // it.
            Framework.ProviderManager.AddProvider(provider);
        }

        private SessionInfo Session(SessionType type, string senderCompId, params string[] settings)
        {
            // The shared user name and password are appended after any per-session settings, so
            // the data session gets only the credentials and the trading session gets SenderSubID
            // as well; the session info type is passed by its full name.
            return NewSession(typeof(Hotspot), "BrireTo.HS.HotspotSessionInfo", type, senderCompId, "HS", settings.Concat(new[] { "Username=hsuser", "Password=hspass" }).ToArray());
        }

        public override void Dispose()
        {
            provider.Disconnect();
            // Disconnect is followed by polling, not by an assumption about the status, and the
            // base teardown runs once the status reads Disconnected or the wait gives up.
            WaitFor(() => provider.Status == ProviderStatus.Disconnected);
            base.Dispose();
        }

        [Fact]
        public void ListsTheSymbolsTheVenueSentAndTrades()
        {
            // Connect with a timeout returns false when the sessions are not up in time, as the
            // wrong-password tests elsewhere show.
            Assert.True(provider.Connect(15000));

            // the list comes just after the logon: asked until it is there
            Instrument[] listed = null;
            // Each pass sends a fresh request and consumes exactly one end and one definition
            // event, so the two queues stay paired across retries; an empty list still ends with
            // Success.
            Assert.True(WaitFor(() =>
            {
                provider.Send(new InstrumentDefinitionRequest { Id = "h1", FilterSymbol = "usd/" });
                Assert.Equal(RequestResult.Success, Next(DefinitionEnds).Result);
                listed = Next(Definitions).Instruments;
                return listed.Length > 0;
            }));
            // Single fails the test unless the lower-case filter usd/ left exactly one symbol, so
            // the filter matches regardless of case.
            var jpy = listed.Single();
            Assert.Equal("USD/JPY", jpy.Symbol);
            // F3 is the .NET fixed-point format with three decimals.
            Assert.Equal("F3", jpy.PriceFormat);

            provider.Subscribe(instrument);
            var ask = Next(Asks);
            // The quote carries the provider's id, 26.
            Assert.Equal(26, ask.ProviderId);

            // A buy limit at 1.0 rests, so it can be replaced and cancelled.
            var resting = new Order(provider, instrument, OrderType.Limit, OrderSide.Buy, 100000, 1.0);
            Framework.OrderManager.Send(resting);
            Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.New);
            Framework.OrderManager.Replace(resting, 1.01, 0, 200000);
            // For this provider the replace is recognised by OrdStatus Replaced, not by ExecType.
            Next(Reports, p => p.OrderId == resting.Id && p.OrdStatus == OrderStatus.Replaced);
            Framework.OrderManager.Cancel(resting);
            Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.Cancelled);
            // Status is read after the cancel report, so the framework has applied the report to
            // the order.
            Assert.Equal(OrderStatus.Cancelled, resting.Status);
        }

        /// <summary>
        /// Two bids at one price in a snapshot make one level holding both sizes.
        /// </summary>
        [Fact]
        public void ASnapshotSumsTheEntriesAtOnePrice()
        {
            Assert.True(provider.Connect(15000));
            provider.Subscribe(instrument);
            // Waiting for the first ask makes sure the subscription is live before the snapshot is
            // sent.
            Next(Asks);

            // The snapshot carries no MDReqID, so the provider can map it to the subscription only
            // by Symbol.
            var snapshot = new QuickFix.Message();
            snapshot.Header.SetField(new QuickFix.Fields.MsgType(QuickFix.Fields.MsgType.MARKET_DATA_SNAPSHOT_FULL_REFRESH));
            snapshot.SetField(new QuickFix.Fields.Symbol("EUR/USD"));
            foreach (var size in new[] { 1000m, 2000m })
            {
                var entry = new QuickFix.Group(QuickFix.Fields.Tags.NoMDEntries, QuickFix.Fields.Tags.MDEntryType);
                entry.SetField(new QuickFix.Fields.MDEntryType(QuickFix.Fields.MDEntryType.BID));
                entry.SetField(new QuickFix.Fields.MDEntryPx(0.5m));
                entry.SetField(new QuickFix.Fields.MDEntrySize(size));
                snapshot.AddGroup(entry);
            }
            // Sent on the venue's end of the data session, where sender and target are swapped
            // relative to the provider's HS_DATA session.
            QuickFix.Session.SendToTarget(snapshot, new QuickFix.SessionID("FIX.4.2", "HS", "HS_DATA"));
            // Sizes 1000 and 2000 at 0.5 make one bid of 3000; the predicate skips bids at the
            // venue's own prices.
            Assert.Equal(3000, Next(Bids, b => b.Price == 0.5).Size);
        }
    }
}
