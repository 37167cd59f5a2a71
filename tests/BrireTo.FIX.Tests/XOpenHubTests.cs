/*
 * Connects XOpenHubProvider over a price session and an order session and subscribes EUR/USD. It
 * then checks that a market buy fills in full and that a limit order is refused with a text. The
 * constructor builds and registers the provider for the one test, and Dispose must see the
 * provider disconnected before the base class cleans up.
 */
using BrireTo.FIXBaseProviders.Constants;
using BrireTo.FIXBaseProviders.Sessions;
using BrireTo.XOH;
using Xunit;

namespace BrireTo.FIX.Tests
{
    /// <summary>
    /// The XOpenHub provider (033, FIX 4.3) on the taker base (011) and the FIX 4.3 stand-ins
    /// against the venue stand-in: a password logon, full refreshes of its own request layout,
    /// market orders in its own field order, other orders refused.
    /// </summary>
    public class XOpenHubTests : VenueTest
    {
        private readonly XOpenHubProvider provider;
        private readonly Instrument instrument = new Instrument(InstrumentType.FX, "EUR/USD") { Id = 8 };

        public XOpenHubTests()
        {
            provider = new XOpenHubProvider(Framework)
            {
                ConfigFile = FixFile("FIX43_XOH.cfg"),
                DataDictionary = FixFile("FIX43.xml"),
                LoggingEnabled = false,
                StorePath = string.Empty,
                Sessions = new IBaseSessionInfo[] { Session(SessionType.Price, "XOH_PRICE"), Session(SessionType.Order, "XOH_TRADE") },
            };
            Framework.ProviderManager.AddProvider(provider);
        }

        private XOpenHubSessionInfo Session(SessionType type, string senderCompId)
        {
            return new XOpenHubSessionInfo { Type = type, SenderCompID = senderCompId, TargetCompID = "XOH", SocketConnectHost = "127.0.0.1", SocketConnectPort = Port, Password = "xohpass" };
        }

        public override void Dispose()
        {
            provider.Disconnect();
            WaitFor(() => provider.Status == ProviderStatus.Disconnected);
            base.Dispose();
        }

        [Fact]
        public void QuotesAndMarketOrdersOnly()
        {
            // Assigning SessionsXml its own value runs the setter on what the getter returns,
            // before Connect uses the sessions.
            provider.SessionsXml = provider.SessionsXml;
            Assert.True(provider.Connect(15000));

            provider.Subscribe(instrument);
            var ask = Next(Asks);
            Assert.Equal(82, ask.ProviderId);
            // Waiting for an ask at a different price shows that the quotes keep refreshing.
            Next(Asks, p => p.Price != ask.Price);

            var market = new Order(provider, instrument, OrderType.Market, OrderSide.Buy, 100000);
            Framework.OrderManager.Send(market);
            var fill = Next(Reports, p => p.OrderId == market.Id && p.ExecType == ExecType.Trade);
            // The first Trade report must already carry a CumQty of the whole 100000, so the order
            // fills at once rather than in parts.
            Assert.Equal(100000, fill.CumQty);
            Assert.Equal(OrderStatus.Filled, market.Status);

            var limit = new Order(provider, instrument, OrderType.Limit, OrderSide.Buy, 100000, 1.0);
            Framework.OrderManager.Send(limit);
            // Only the first report for the limit order is read, and its text names the refused
            // order type.
            Assert.Equal("Unsupported order type - Limit", Next(Reports, p => p.OrderId == limit.Id).Text);
        }
    }
}
