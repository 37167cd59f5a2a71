using System;
using BrireTo.CX;
using BrireTo.FIXApplication;
using BrireTo.FIXBaseProviders.Constants;
using QuickFix;
using QuickFix.Fields;
using Xunit;

namespace BrireTo.FIX.Tests
{
    /// <summary>
    /// Currenex (007, FIX 4.2 on the old base) against the venue stand-in, which sends its book as
    /// incremental refreshes with entry ids.
    /// </summary>
    public class CurrenexTests : VenueTest
    {
        private readonly Currenex provider;
        private readonly Instrument instrument = new Instrument(InstrumentType.FX, "GBP/USD") { Id = 3 };

        public CurrenexTests()
        {
            provider = new Currenex(Framework)
            {
                BeginString = "FIX.4.2",
                DataDictionary = System.IO.Path.Combine(AppContext.BaseDirectory, "FIX42.xml"),
                Sessions = new[] { Session(SessionType.Market, "CX_MARKET"), Session(SessionType.Trade, "CX_TRADE") },
            };
            Framework.ProviderManager.AddProvider(provider);
        }

        private SessionInfo Session(SessionType type, string senderCompId)
        {
            return NewSession(typeof(Currenex), "BrireTo.CX.CurrenexSessionInfo", type, senderCompId, "CX", "Password=cxpass");
        }

        public override void Dispose()
        {
            provider.Disconnect();
            WaitFor(() => provider.Status == ProviderStatus.Disconnected);
            base.Dispose();
        }

        /// <summary>
        /// The venue's trading session status is told; the trade and the quote requests go out
        /// side by side; the quotes come from the book the venue's incremental refreshes build; the
        /// venue's own PU message is taken without a reject (the venue's session would count one
        /// more message in).
        /// </summary>
        [Fact]
        public void StatusQuotesFromTheIncrementalBookAndPU()
        {
            Assert.True(provider.Connect(15000));
            Assert.EndsWith("Status=2 Text=Open", Next(Errors, e => e.StartsWith("TradingSessionStatus:")));
            provider.Subscribe(instrument);
            var bid = Next(Bids);
            Assert.Equal(28, bid.ProviderId);
            Assert.True(Next(Asks).Price > bid.Price);

            var venueSession = QuickFix.Session.LookupSession(new SessionID("FIX.4.2", "CX", "CX_TRADE"));
            var expected = venueSession.NextTargetMsgSeqNum;
            var update = new Message();
            update.Header.SetField(new MsgType("PU"));
            update.SetField(new ClOrdID("1"));
            QuickFix.Session.SendToTarget(update, venueSession.SessionID);
            var order = new Order(provider, instrument, OrderType.Market, OrderSide.Buy, 1000, 0);
            Framework.OrderManager.Send(order);
            Next(Reports, p => p.OrderId == order.Id && p.ExecType == ExecType.Trade);
            Assert.Equal(expected + 1, venueSession.NextTargetMsgSeqNum);
        }

        /// <summary>
        /// Orders go out with the forex order types; the replace moves the order's ClOrdID on, so
        /// the cancel after it names the replacing order.
        /// </summary>
        [Fact]
        public void OrdersAreReplacedAndCancelled()
        {
            Assert.True(provider.Connect(15000));
            var resting = new Order(provider, instrument, OrderType.Limit, OrderSide.Buy, 100000, 1.0);
            Framework.OrderManager.Send(resting);
            Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.New);
            Framework.OrderManager.Replace(resting, 1.01, 0, 200000);
            Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.Replaced);
            Framework.OrderManager.Cancel(resting);
            Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.Cancelled);
            Assert.Equal(OrderStatus.Cancelled, resting.Status);
        }
    }
}
