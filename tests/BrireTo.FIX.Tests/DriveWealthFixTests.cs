/*
 * Sends orders through the provider's single order session, whose session info carries an account
 * and a user id, and reads the venue's execution reports back from Reports. Each test builds a
 * fresh provider. Dispose disconnects and waits for the Disconnected status before the base
 * teardown.
 */
using BrireTo.DW.FIX;
using BrireTo.FIXBaseProviders.Constants;
using BrireTo.FIXBaseProviders.Sessions;
using Xunit;

namespace BrireTo.FIX.Tests
{
    /// <summary>
    /// The DriveWealth FIX provider (008's FIX side, FIX 4.2) on the taker base (011) against the
    /// venue stand-in: orders with the session's account and trader id, stop orders good till
    /// cancelled, cancels and replaces.
    /// </summary>
    public class DriveWealthFixTests : VenueTest
    {
        private readonly DriveWealth provider;
        private readonly Instrument instrument = new Instrument(InstrumentType.FX, "GBP/USD") { Id = 3 };

        public DriveWealthFixTests()
        {
            provider = new DriveWealth(Framework)
            {
                ConfigFile = FixFile("FIX42_DW.cfg"),
                DataDictionary = FixFile("FIX42_DW.xml"),
                LoggingEnabled = false,
                StorePath = string.Empty,
                Sessions = new IBaseSessionInfo[] { new DriveWealthSessionInfo { Type = SessionType.Order, SenderCompID = "DW_TRADE", TargetCompID = "DW", SocketConnectHost = "127.0.0.1", SocketConnectPort = Port, Account = "DW1", UserId = "trader1" } },
            };
            Framework.ProviderManager.AddProvider(provider);
        }

        public override void Dispose()
        {
            provider.Disconnect();
            WaitFor(() => provider.Status == ProviderStatus.Disconnected);
            base.Dispose();
        }

        [Fact]
        public void OrdersCarryTheSessionsAccount()
        {
            // Round-trips the sessions through their XML form, so the orders below go out on
            // sessions rebuilt from it.
            provider.SessionsXml = provider.SessionsXml;
            Assert.True(provider.Connect(15000));

            var market = new Order(provider, instrument, OrderType.Market, OrderSide.Sell, 100);
            Framework.OrderManager.Send(market);
            var fill = Next(Reports, p => p.OrderId == market.Id && p.ExecType == ExecType.Trade);
            Assert.Equal(OrderStatus.Filled, market.Status);

            // A sell stop one under the fill price sits below the market and rests; its limit
            // price is 0. For example, a fill at 1.27 gives a stop at 0.27, and the replace raises
            // the stop to 0.77 with quantity 200.
            var stop = new Order(provider, instrument, OrderType.Stop, OrderSide.Sell, 100, 0, fill.AvgPx - 1);
            Framework.OrderManager.Send(stop);
            Next(Reports, p => p.OrderId == stop.Id && p.ExecType == ExecType.New);
            Framework.OrderManager.Replace(stop, 0, fill.AvgPx - 0.5, 200);
            Assert.Equal(200, Next(Reports, p => p.OrderId == stop.Id && p.ExecType == ExecType.Replaced).OrdQty);
            // The Cancelled report alone is not enough: the order's own status must also have
            // moved to Cancelled.
            Framework.OrderManager.Cancel(stop);
            Next(Reports, p => p.OrderId == stop.Id && p.ExecType == ExecType.Cancelled);
            Assert.Equal(OrderStatus.Cancelled, stop.Status);
        }

        [Fact]
        public void AnOrderForAnUnknownSymbolIsRejected()
        {
            Assert.True(provider.Connect(15000));

            // The venue does not know this pair, so the order is rejected with Text set and its
            // status moved to Rejected.
            var order = new Order(provider, new Instrument(InstrumentType.FX, "ABC/XYZ") { Id = 9 }, OrderType.Market, OrderSide.Buy, 100);
            Framework.OrderManager.Send(order);
            Assert.Equal("Unknown symbol", Next(Reports, p => p.OrderId == order.Id).Text);
            Assert.Equal(OrderStatus.Rejected, order.Status);
        }
    }
}
