using System;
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
        private readonly Instrument instrument = new Instrument(InstrumentType.FX, "USD/JPY") { Id = 8 };

        public IntegralTests()
        {
            provider = new Integral(Framework)
            {
                DataDictionary = System.IO.Path.Combine(AppContext.BaseDirectory, "FIX43_ID.xml"),
                Sessions = new[] { Session(SessionType.MarketData, "ID_MD"), Session(SessionType.Execution, "ID_EXEC") },
            };
            Framework.ProviderManager.AddProvider(provider);
        }

        private SessionInfo Session(SessionType type, string senderCompId)
        {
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
            Assert.Equal(35, Next(Bids).ProviderId);

            var resting = new Order(provider, instrument, OrderType.Limit, OrderSide.Sell, 100000, 200.0);
            Framework.OrderManager.Send(resting);
            Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.ExecNew);
            Framework.OrderManager.Replace(resting, 199.0, 0, 200000);
            var replaced = Next(Reports, p => p.OrderId == resting.Id && p.ExecType != ExecType.PendingReplace);
            Assert.Equal(ExecType.Replaced, replaced.ExecType);
            Assert.Equal(200000, replaced.OrdQty);
            Framework.OrderManager.Cancel(resting);
            Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.Cancelled);
            Assert.Equal(OrderStatus.Cancelled, resting.Status);
        }
    }
}
