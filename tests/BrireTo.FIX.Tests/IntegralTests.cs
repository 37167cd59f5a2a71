/*
 * Tests a FIX 4.3 provider with a market-data session and an execution session against the venue
 * on the test port. Both sessions carry the credentials and SenderSubID=desk1. One test walks an
 * order through new, replace and cancel. The other injects a full refresh from the venue side,
 * addressed with the market-data request id that is read out of the provider's private state by
 * reflection. Dispose disconnects and polls for Disconnected before the base teardown.
 */
using System;
using System.Linq;
using BrireTo.FIXApplication;
using BrireTo.FIXBaseProviders.Constants;
using BrireTo.ID;
using Xunit;

namespace BrireTo.FIX.Tests
{
    /// <summary>
    /// Integral (018, FIX 4.3 on the old base) against the venue stand-in.
    /// </summary>
    public class IntegralTests : VenueTest
    {
        private readonly Integral provider;
        /// <summary>
        /// Subscribed and traded by both tests; its symbol is the one the injected refresh names.
        /// </summary>
        private readonly Instrument instrument = new Instrument(InstrumentType.FX, "USD/JPY") { Id = 8 };

        public IntegralTests()
        {
            // No BeginString is set here; the venue session id used below is FIX.4.3.
            provider = new Integral(Framework)
            {
                DataDictionary = System.IO.Path.Combine(AppContext.BaseDirectory, "FIX43_ID.xml"),
                Sessions = new[] { Session(SessionType.MarketData, "ID_MD"), Session(SessionType.Execution, "ID_EXEC") },
            };
            Framework.ProviderManager.AddProvider(provider);
        }

        private SessionInfo Session(SessionType type, string senderCompId)
        {
            // Every session gets the same credentials and SenderSubID, passed as name=value
            // settings.
            return NewSession(typeof(Integral), "BrireTo.ID.IntegralSessionInfo", type, senderCompId, "ID", "Username=iduser", "Password=idpass", "SenderSubID=desk1");
        }

        public override void Dispose()
        {
            provider.Disconnect();
            WaitFor(() => provider.Status == ProviderStatus.Disconnected);
            base.Dispose();
        }

        /// <summary>
        /// The venue's replace and the new report after it come to the framework as one replace.
        /// </summary>
        [Fact]
        public void OrdersAreReplacedAndCancelledOverFix43()
        {
            Assert.True(provider.Connect(15000));
            provider.Subscribe(instrument);
            // The first bid shows the subscription is live, and it carries the provider's id, 35.
            Assert.Equal(35, Next(Bids).ProviderId);

            var resting = new Order(provider, instrument, OrderType.Limit, OrderSide.Sell, 100000, 200.0);
            Framework.OrderManager.Send(resting);
            // This provider reports an accepted order as ExecNew, not New.
            Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.ExecNew);
            Framework.OrderManager.Replace(resting, 199.0, 0, 200000);
            // PendingReplace reports are skipped, and the next report is asserted, which proves
            // that no other report for the order comes between them.
            var replaced = Next(Reports, p => p.OrderId == resting.Id && p.ExecType != ExecType.PendingReplace);
            Assert.Equal(ExecType.Replaced, replaced.ExecType);
            // 200000 is the quantity the replace asked for, so the report carries the new size
            // instead of the original 100000.
            Assert.Equal(200000, replaced.OrdQty);
            Framework.OrderManager.Cancel(resting);
            Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.Cancelled);
            Assert.Equal(OrderStatus.Cancelled, resting.Status);
        }

        /// <summary>
        /// A full refresh whose entries carry no quote condition, with two bids at one price, makes
        /// one level holding both sizes.
        /// </summary>
        [Fact]
        public void AFullRefreshWithoutConditionsSumsTheEntriesAtOnePrice()
        {
            Assert.True(provider.Connect(15000));
            provider.Subscribe(instrument);
            Next(Bids);

            // the request's id, which the provider keeps with its record
            var application = typeof(QuickFIXProvider).GetField("Application", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(provider);
            // Both Application and mdRecords are non-public, so this breaks if either is renamed
            // or changes type; mdRecords must be an IDictionary keyed by strings.
            var records = (System.Collections.IDictionary)application.GetType().GetField("mdRecords", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(application);
            var refresh = new QuickFix.Message();
            refresh.Header.SetField(new QuickFix.Fields.MsgType(QuickFix.Fields.MsgType.MARKET_DATA_SNAPSHOT_FULL_REFRESH));
            // The test locks on the dictionary itself while reading its keys; Single throws unless
            // exactly one request is on record, the one this test's subscribe made.
            lock (records)
                refresh.SetField(new QuickFix.Fields.MDReqID(records.Keys.Cast<string>().Single()));
            refresh.SetField(new QuickFix.Fields.Symbol("USD/JPY"));
            foreach (var size in new[] { 1000m, 2000m })
            {
                var entry = new QuickFix.Group(QuickFix.Fields.Tags.NoMDEntries, QuickFix.Fields.Tags.MDEntryType);
                entry.SetField(new QuickFix.Fields.MDEntryType(QuickFix.Fields.MDEntryType.BID));
                entry.SetField(new QuickFix.Fields.MDEntryPx(100m));
                entry.SetField(new QuickFix.Fields.MDEntrySize(size));
                refresh.AddGroup(entry);
            }
            // Sent on the venue's end of the ID_MD session, so the provider receives it as a venue
            // message.
            QuickFix.Session.SendToTarget(refresh, new QuickFix.SessionID("FIX.4.3", "ID", "ID_MD"));
            // Sizes 1000 and 2000 at 100 make one bid level of 3000.
            Assert.Equal(3000, Next(Bids, b => b.Price == 100).Size);
        }
    }
}
