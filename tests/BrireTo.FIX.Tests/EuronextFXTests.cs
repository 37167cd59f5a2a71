/*
 * Connects a price and an order session, each logging on with a password, then checks quotes, stop
 * orders and the instrument list the venue sends. Subscribed quotes arrive through Bids and Asks.
 * Orders go through Framework.OrderManager with their results in Reports, and definitions come
 * through Definitions and DefinitionEnds. Each test builds a fresh provider, and Dispose
 * disconnects and waits for Disconnected before the base teardown.
 */
using System.Linq;
using BrireTo.FIXBaseProviders.Constants;
using BrireTo.FIXBaseProviders.Sessions;
using BrireTo.FM;
using Xunit;

namespace BrireTo.FIX.Tests
{
    /// <summary>
    /// The Euronext FX provider (013, FIX 4.2) on the taker base (011) against the venue stand-in:
    /// a password logon resetting sequence numbers, market data by MDEntryID, stop orders,
    /// instruments from a security list.
    /// </summary>
    public class EuronextFXTests : VenueTest
    {
        private readonly EuronextFX provider;
        private readonly Instrument instrument = new Instrument(InstrumentType.FX, "EUR/USD") { Id = 2 };

        public EuronextFXTests()
        {
            provider = new EuronextFX(Framework)
            {
                ConfigFile = FixFile("FIX42_FM.cfg"),
                DataDictionary = FixFile("FIX42_FM.xml"),
                LoggingEnabled = false,
                StorePath = string.Empty,
                Sessions = new IBaseSessionInfo[] { Session(SessionType.Price, "FM_PRICE"), Session(SessionType.Order, "FM_TRADE") },
            };
            Framework.ProviderManager.AddProvider(provider);
        }

        /// <summary>
        /// The password defaults to the one the venue accepts; the refusal test passes another.
        /// </summary>
        private FastMatchSessionInfo Session(SessionType type, string senderCompId, string password = "fmpass")
        {
            return new FastMatchSessionInfo { Type = type, SenderCompID = senderCompId, TargetCompID = "FM", SocketConnectHost = "127.0.0.1", SocketConnectPort = Port, Password = password };
        }

        public override void Dispose()
        {
            provider.Disconnect();
            WaitFor(() => provider.Status == ProviderStatus.Disconnected);
            base.Dispose();
        }

        [Fact]
        public void QuotesByEntryIdAndStopOrders()
        {
            provider.SessionsXml = provider.SessionsXml;
            Assert.True(provider.Connect(15000));

            provider.Subscribe(instrument);
            var bid = Next(Bids);
            Assert.Equal(83, bid.ProviderId);
            // incremental refreshes delete the old entry by its id and add the new one
            var moved = Next(Bids, p => p.Price != bid.Price);
            // Only an ask stamped no earlier than the moved bid is compared, so a stale ask from
            // before the move cannot decide the spread check.
            Assert.True(Next(Asks, p => p.DateTime >= moved.DateTime).Price > moved.Price);

            // A buy stop below the current bid is already triggered, so the venue fills it at
            // once.
            var stop = new Order(provider, instrument, OrderType.Stop, OrderSide.Buy, 100000, 0, moved.Price - 0.01);
            Framework.OrderManager.Send(stop);
            Next(Reports, p => p.OrderId == stop.Id && p.ExecType == ExecType.Trade);
            Assert.Equal(OrderStatus.Filled, stop.Status);

            // A stop one above the bid is not reached and rests, so it can be replaced and
            // cancelled.
            var resting = new Order(provider, instrument, OrderType.Stop, OrderSide.Buy, 100000, 0, moved.Price + 1);
            Framework.OrderManager.Send(resting);
            Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.New);
            Framework.OrderManager.Replace(resting, 0, moved.Price + 2, 100000);
            // Comparing to 5 decimal places absorbs rounding in moved.Price + 2 once the value has
            // passed through the message.
            Assert.Equal(moved.Price + 2, Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.Replaced).StopPx, 5);
            Framework.OrderManager.Cancel(resting);
            Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.Cancelled);
        }

        [Fact]
        public void ARefusedLogonEndsDisconnectedOnDisconnect()
        {
            // the venue refuses each logon, and the provider reconnects after each logout until stopped
            provider.Sessions = new IBaseSessionInfo[] { Session(SessionType.Price, "FM_PRICE", "wrong"), Session(SessionType.Order, "FM_TRADE", "wrong") };
            // Three refused rounds check that Disconnect brings the status to Disconnected each
            // time. The valid sessions afterwards show that no refused state lingers.
            for (int i = 0; i < 3; i++)
            {
                Assert.False(provider.Connect(2500));
                provider.Disconnect();
                Assert.True(WaitFor(() => provider.Status == ProviderStatus.Disconnected));
            }

            provider.Sessions = new IBaseSessionInfo[] { Session(SessionType.Price, "FM_PRICE"), Session(SessionType.Order, "FM_TRADE") };
            Assert.True(provider.Connect(15000));
        }

        [Fact]
        public void ListsInstrumentsFromASecurityList()
        {
            Assert.True(provider.Connect(15000));

            provider.Send(new InstrumentDefinitionRequest { Id = "fm1" });
            Assert.Equal(RequestResult.Success, Next(DefinitionEnds).Result);
            // The first Definitions batch must hold all three symbols.
            Assert.Equal(new[] { "EUR/USD", "GBP/USD", "USD/JPY" }, Next(Definitions).Instruments.Select(p => p.Symbol).OrderBy(p => p).ToArray());
        }
    }
}
