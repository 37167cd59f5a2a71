/*
 * Drives the provider's single order session through the framework. Each test builds a fresh
 * provider whose session carries a SenderSubID and registers it. It then connects, and sends,
 * replaces and cancels orders through Framework.OrderManager, reading results back from Reports.
 * Dispose disconnects and waits for the Disconnected status before the base teardown.
 */
using BrireTo.BBG.FIX;
using BrireTo.FIXBaseProviders.Constants;
using BrireTo.FIXBaseProviders.Sessions;
using Xunit;

namespace BrireTo.FIX.Tests
{
    /// <summary>
    /// The Bloomberg FIX provider (004 FIX side) on the taker base (011) against the venue
    /// stand-in: orders only, each sent to the desk of its instrument type (DeliverToLocationID)
    /// under the session's SenderSubID.
    /// </summary>
    public class BloombergFixTests : VenueTest
    {
        private readonly Bloomberg provider;
        private readonly Instrument instrument = new Instrument(InstrumentType.FX, "USD/JPY") { Id = 4 };

        public BloombergFixTests()
        {
            provider = new Bloomberg(Framework)
            {
                ConfigFile = FixFile("FIX44_BBG.cfg"),
                DataDictionary = FixFile("FIX44_BBG.xml"),
                LoggingEnabled = false,
                StorePath = string.Empty,
                Sessions = new IBaseSessionInfo[] { Session("DESK1") },
            };
            Framework.ProviderManager.AddProvider(provider);
        }

        /// <summary>
        /// Only SenderSubID varies between tests; the comp ids, host and port are fixed.
        /// </summary>
        private BloombergSessionInfo Session(string senderSubId)
        {
            return new BloombergSessionInfo { Type = SessionType.Order, SenderCompID = "BBG_ORDER", TargetCompID = "BBG", SocketConnectHost = "127.0.0.1", SocketConnectPort = Port, SenderSubID = senderSubId };
        }

        public override void Dispose()
        {
            provider.Disconnect();
            WaitFor(() => provider.Status == ProviderStatus.Disconnected);
            base.Dispose();
        }

        [Fact]
        public void OrdersGoToTheDeskOfTheirInstrument()
        {
            // Assigning the XML form back rebuilds the sessions from it, so a SenderSubID lost in
            // that round trip would show up as a refused logon.
            provider.SessionsXml = provider.SessionsXml;
            Assert.True(provider.Connect(15000));

            var filled = new Order(provider, instrument, OrderType.Market, OrderSide.Buy, 1000);
            Framework.OrderManager.Send(filled);
            var fill = Next(Reports, p => p.OrderId == filled.Id && p.ExecType == ExecType.Trade);
            Assert.Equal(OrderStatus.Filled, filled.Status);

            // Ten under the fill keeps the buy limit below the market, so it rests. For example, a
            // fill at 150.20 gives 140.20, and the replace moves it to 141.20 with quantity 2000.
            var resting = new Order(provider, instrument, OrderType.Limit, OrderSide.Buy, 1000, fill.AvgPx - 10);
            Framework.OrderManager.Send(resting);
            Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.New);
            // The 0 is the stop price, which a limit order leaves unset.
            Framework.OrderManager.Replace(resting, fill.AvgPx - 9, 0, 2000);
            Assert.Equal(2000, Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.Replaced).OrdQty);
            Framework.OrderManager.Cancel(resting);
            Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.Cancelled);

            // A commodity has no desk, so the first report for this order carries the rejection
            // text.
            var noDesk = new Order(provider, new Instrument(InstrumentType.Commodity, "XAU") { Id = 3 }, OrderType.Market, OrderSide.Buy, 1);
            Framework.OrderManager.Send(noDesk);
            Assert.Equal("Unsupported InstrumentType - Commodity", Next(Reports, p => p.OrderId == noDesk.Id).Text);
        }

        [Fact]
        public void AnotherSenderSubIdIsNotLetIn()
        {
            // DESK2 replaces DESK1 before connecting, and the venue refuses that logon.
            provider.Sessions = new IBaseSessionInfo[] { Session("DESK2") };

            Assert.False(provider.Connect(3000));
        }
    }
}
