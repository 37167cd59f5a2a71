/*
 * Tests a provider built on the newer session base, with separate price and order sessions whose
 * info objects are built directly from host, port and credentials. The config and data dictionary
 * come from FixFile, logging is off and the store path is empty. The tests cover logon and
 * quoting, refusal of a wrong password, and the order path: a report for an order sent without an
 * account, a fill, a refused replace and a cancel. Dispose polls for Disconnected before the base
 * teardown.
 */
using BrireTo.FIXBaseProviders.Constants;
using BrireTo.FIXBaseProviders.Sessions;
using BrireTo.PXM;
using Xunit;

namespace BrireTo.FIX.Tests
{
    /// <summary>
    /// The PrimeXM provider (025) on the taker base (011) against the venue stand-in: mass quotes
    /// acknowledged, the account on new orders, cancels by ClOrdID, replaces refused.
    /// </summary>
    public class PrimeXMTests : VenueTest
    {
        private readonly PrimeXM provider;
        /// <summary>
        /// The bid assertions check this Id, 5, on the quotes.
        /// </summary>
        private readonly Instrument instrument = new Instrument(InstrumentType.FX, "EUR/USD") { Id = 5 };

        public PrimeXMTests()
        {
            provider = new PrimeXM(Framework)
            {
                ConfigFile = FixFile("FIX44_PXM.cfg"),
                DataDictionary = FixFile("FIX44_PXM.xml"),
                LoggingEnabled = false,
                StorePath = string.Empty,
                Sessions = new IBaseSessionInfo[] { Session(SessionType.Price, "PXM_PRICE", "pxmpass"), Session(SessionType.Order, "PXM_ORDER", "pxmpass") },
            };
            Framework.ProviderManager.AddProvider(provider);
        }

        private PrimeXMSessionInfo Session(SessionType type, string senderCompId, string password)
        {
            return new PrimeXMSessionInfo { Type = type, SenderCompID = senderCompId, TargetCompID = "PXM", SocketConnectHost = "127.0.0.1", SocketConnectPort = Port, Username = "pxmuser", Password = password };
        }

        public override void Dispose()
        {
            provider.Disconnect();
            WaitFor(() => provider.Status == ProviderStatus.Disconnected);
            base.Dispose();
        }

        [Fact]
        public void LogsOnAndQuotesFromAcknowledgedMassQuotes()
        {
            // Assigning SessionsXml to itself sends the sessions through their XML form, so the
            // connection runs on sessions rebuilt from that form.
            provider.SessionsXml = provider.SessionsXml;
            Assert.True(provider.Connect(15000));

            provider.Subscribe(instrument);
            var bid = Next(Bids);
            // 75 is the provider's id on every quote.
            Assert.Equal(75, bid.ProviderId);
            Assert.Equal(5, bid.InstrumentId);
            // Ask above bid shows that the two sides are not swapped.
            Assert.True(Next(Asks).Price > bid.Price);
            // the venue quotes again only once the last mass quote was acknowledged
            Next(Bids, p => p.Price != bid.Price);
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            // Only the price session is given, and it has a bad password.
            provider.Sessions = new IBaseSessionInfo[] { Session(SessionType.Price, "PXM_PRICE", "wrong") };

            // Connect returns false after the wait, and the provider stays in Connecting instead
            // of dropping to Disconnected.
            Assert.False(provider.Connect(3000));
            Assert.Equal(ProviderStatus.Connecting, provider.Status);
        }

        private Order Send(double price)
        {
            // Every order from this helper is a GTC buy limit for 100000.
            var order = new Order(provider, instrument, OrderType.Limit, OrderSide.Buy, 100000, price) { TimeInForce = TimeInForce.GTC };
            Framework.OrderManager.Send(order);
            return order;
        }

        [Fact]
        public void OrdersNeedAnAccountCancelAndRefuseReplace()
        {
            Assert.True(provider.Connect(15000));
            provider.Subscribe(instrument);
            var ask = Next(Asks);

            // With no account set, the first report for the order carries the text Account is not
            // set.
            var noAccount = Send(ask.Price);
            Assert.Equal("Account is not set", Next(Reports, p => p.OrderId == noAccount.Id).Text);

            provider.Account = "A1";
            // One hundredth above the ask crosses it, so this buy fills.
            var filled = Send(ask.Price + 0.01);
            Next(Reports, p => p.OrderId == filled.Id && p.ExecType == ExecType.Trade);
            Assert.Equal(OrderStatus.Filled, filled.Status);

            var resting = Send(1.0);
            Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.New);
            // The replace is answered with a replace reject whose text contains Unsupported
            // command type; the order stays live for the cancel.
            Framework.OrderManager.Replace(resting, 1.01, 0, 100000);
            Assert.Contains("Unsupported command type", Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.ExecReplaceReject).Text);
            Framework.OrderManager.Cancel(resting);
            Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.Cancelled);
            Assert.Equal(OrderStatus.Cancelled, resting.Status);
        }
    }
}
