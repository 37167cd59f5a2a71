/*
 * Connects XOpenHubProvider2 over a price session and an order session, subscribes GBP/USD and
 * trades: a market sell that must fill, then a limit buy that is replaced and cancelled. The
 * constructor builds and registers the provider for the one test, and Dispose must see the
 * provider disconnected before the base class cleans up.
 */
using BrireTo.FIXBaseProviders.Constants;
using BrireTo.FIXBaseProviders.Sessions;
using BrireTo.XOH2;
using Xunit;

namespace BrireTo.FIX.Tests
{
    /// <summary>
    /// The XOpenHub2 provider (034, FIX 4.4) on the taker base (011) against the venue stand-in:
    /// a password logon, full refreshes, cancels and replaces by the OrderID of the last report.
    /// </summary>
    public class XOpenHub2Tests : VenueTest
    {
        private readonly XOpenHubProvider2 provider;
        private readonly Instrument instrument = new Instrument(InstrumentType.FX, "GBP/USD") { Id = 6 };

        public XOpenHub2Tests()
        {
            provider = new XOpenHubProvider2(Framework)
            {
                ConfigFile = FixFile("FIX44_XOH.cfg"),
                DataDictionary = FixFile("FIX44_XOH.xml"),
                LoggingEnabled = false,
                StorePath = string.Empty,
                Sessions = new IBaseSessionInfo[] { Session(SessionType.Price, "XOH2_PRICE"), Session(SessionType.Order, "XOH2_TRADE") },
            };
            Framework.ProviderManager.AddProvider(provider);
        }

        /// <summary>
        /// Both sessions share the target, host, port and password, so the two logons differ only
        /// by session type and SenderCompID.
        /// </summary>
        private XOpenHubSessionInfo Session(SessionType type, string senderCompId)
        {
            return new XOpenHubSessionInfo { Type = type, SenderCompID = senderCompId, TargetCompID = "XOH", SocketConnectHost = "127.0.0.1", SocketConnectPort = Port, Password = "xohpass" };
        }

        public override void Dispose()
        {
            provider.Disconnect();
            // Disconnect is followed by a wait for Disconnected so that the provider's sessions
            // are down before base.Dispose runs.
            WaitFor(() => provider.Status == ProviderStatus.Disconnected);
            base.Dispose();
        }

        [Fact]
        public void QuotesAndOrdersByTheVenuesOrderId()
        {
            // Reading SessionsXml and assigning it straight back runs the property's setter on the
            // value its getter produces, before Connect uses the sessions.
            provider.SessionsXml = provider.SessionsXml;
            Assert.True(provider.Connect(15000));

            provider.Subscribe(instrument);
            var ask = Next(Asks);
            Assert.Equal(88, ask.ProviderId);
            Assert.True(Next(Bids).Price < ask.Price);
            // A second ask at another price shows that the quotes keep refreshing after the first
            // one.
            Next(Asks, p => p.Price != ask.Price);

            var filled = new Order(provider, instrument, OrderType.Market, OrderSide.Sell, 100000);
            Framework.OrderManager.Send(filled);
            Next(Reports, p => p.OrderId == filled.Id && p.ExecType == ExecType.Trade);
            Assert.Equal(OrderStatus.Filled, filled.Status);

            var resting = new Order(provider, instrument, OrderType.Limit, OrderSide.Buy, 100000, 1.0);
            Framework.OrderManager.Send(resting);
            var accepted = Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.New);
            // Moves the limit price from 1.0 to 1.01 and keeps the quantity at 100000.
            Framework.OrderManager.Replace(resting, 1.01, 0, 100000);
            var replaced = Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.Replaced);
            Assert.Equal(accepted.ProviderOrderId, replaced.ProviderOrderId);
            Assert.Equal(1.01, replaced.Price);
            Framework.OrderManager.Cancel(resting);
            Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.Cancelled);
            Assert.Equal(OrderStatus.Cancelled, resting.Status);
        }
    }
}
