/*
 * Drives two FIX providers with a price session and a trade session against the local venue on the
 * base's Port. That venue logs the user on after the session logon and rejects wrong passwords.
 * Each test first calls AddProvider with the provider class and password it needs, because the
 * constructor builds nothing. It then connects and reads results from the base's queues with Next.
 * Dispose disconnects that provider and waits for Disconnected before the base's disposal.
 */
using System;
using System.Linq;
using BrireTo.FIXBaseProviders.Constants;
using BrireTo.FXCM;
using BrireTo.FXCM2;
using Xunit;

namespace BrireTo.FIX.Tests
{
    /// <summary>
    /// FXCM (014, on 012) and FXCM2 (015) against the venue stand-in, whose FXCM sessions log the
    /// user on with a user request (BE) after the session logon.
    /// </summary>
    public class FXCMTests : VenueTest
    {
        private readonly Instrument instrument = new Instrument(InstrumentType.FX, "EUR/USD") { Id = 4 };
        /// <summary>
        /// Set only by AddProvider. Dispose uses it, so every test must call AddProvider before
        /// anything can throw.
        /// </summary>
        private FIXProvider.FIXProvider provider;
        /// <summary>
        /// Orders need the provider as an execution provider; the cast assumes both provider
        /// classes implement it.
        /// </summary>
        private IExecutionProvider Execution => (IExecutionProvider)provider;

        /// <summary>
        /// Both sessions get the same data dictionary, host, port, user and password, and register
        /// the provider with the framework.
        /// </summary>
        private void AddProvider(FIXProvider.FIXProvider fxcm, string password = "fxpass")
        {
            provider = fxcm;
            provider.DataDictionary = FixFile("FIXFXCM10.xml");
            provider.Sessions = new[] { Session(SessionType.Price, "FXCM_PRICE", password), Session(SessionType.Trade, "FXCM_TRADE", password) };
            Framework.ProviderManager.AddProvider(provider);
        }

        private FXCMFIXSessionInfo Session(SessionType type, string senderCompId, string password)
        {
            return new FXCMFIXSessionInfo
            {
                Type = type,
                SenderCompID = senderCompId,
                TargetCompID = "FXCM",
                SocketConnectHost = "127.0.0.1",
                SocketConnectPort = Port,
                Username = "fxuser",
                Password = password,
            };
        }

        public override void Dispose()
        {
            provider.Disconnect();
            WaitFor(() => provider.Status == ProviderStatus.Disconnected);
            base.Dispose();
        }

        [Fact]
        public void LogsOnAfterTheUserResponseAndTrades()
        {
            AddProvider(new FXCMFIX(Framework));
            Assert.True(provider.Connect(15000));

            provider.Subscribe(instrument);
            var ask = Next(Asks);
            // The ask carries this provider's id.
            Assert.Equal(58, ask.ProviderId);

            // A sell at market of 1000 fills at once and ends Filled.
            var order = new Order(Execution, instrument, OrderType.Market, OrderSide.Sell, 1000, 0);
            Framework.OrderManager.Send(order);
            Next(Reports, p => p.OrderId == order.Id && p.ExecType == ExecType.Trade);
            Assert.Equal(OrderStatus.Filled, order.Status);

            // the security list's product id 9080 marks currency pairs
            provider.Send(new InstrumentDefinitionRequest { Id = "f1" });
            // The definition request is answered with a list holding USD/JPY as a currency pair,
            // then a successful end.
            var pairs = Next(Definitions).Instruments;
            Assert.Contains(pairs, p => p.Symbol == "USD/JPY" && p.Type == InstrumentType.CurrencyPair);
            Assert.Equal(RequestResult.Success, Next(DefinitionEnds).Result);

            // a business reject names an order by its sequence number on the trade session alone
            var resting = new Order(Execution, instrument, OrderType.Limit, OrderSide.Buy, 1000, 0.5);
            // A buy limit at 0.5 rests, giving an order for the business reject below to name.
            Framework.OrderManager.Send(resting);
            Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.New);
            // RefSeqNum is the trade session's last sent number, which is this order's message.
            // The copy sent on the price session must not touch the order: only one Rejected
            // report comes, and none follows in the short wait.
            var reject = new QuickFix.FIX44.BusinessMessageReject(new QuickFix.Fields.RefMsgType("D"), new QuickFix.Fields.BusinessRejectReason(0))
            {
                RefSeqNum = new QuickFix.Fields.RefSeqNum(QuickFix.Session.LookupSession(new QuickFix.SessionID("FIX.4.4", "FXCM_TRADE", "FXCM")).NextSenderMsgSeqNum - 1),
            };
            QuickFix.Session.SendToTarget(reject, new QuickFix.SessionID("FIX.4.4", "FXCM", "FXCM_PRICE"));
            QuickFix.Session.SendToTarget(reject, new QuickFix.SessionID("FIX.4.4", "FXCM", "FXCM_TRADE"));
            Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.Rejected);
            Assert.False(WaitFor(() => Reports.Any(p => p.OrderId == resting.Id), 2));
        }

        [Fact]
        public void AWrongPasswordLeavesTheProviderUnconnected()
        {
            AddProvider(new FXCMFIX(Framework), "wrong");
            // The wrong password makes Connect fail within three seconds, and the venue's reason
            // appears as an error.
            Assert.False(provider.Connect(3000));
            Assert.Equal("Authorization error: Invalid username or password", Next(Errors));
        }

        [Fact]
        public void FXCM2DropsTheReportsOfFilledOrders()
        {
            AddProvider(new FXCM2FIX(Framework));
            Assert.True(provider.Connect(15000));

            var order = new Order(Execution, instrument, OrderType.Market, OrderSide.Buy, 1000, 0);
            Framework.OrderManager.Send(order);
            // With the second provider the market order reports only New. No report comes in the
            // short wait, so the order's status stays New although the venue fills it.
            Next(Reports, p => p.OrderId == order.Id && p.ExecType == ExecType.New);
            Assert.False(WaitFor(() => Reports.Any(), 2));
            Assert.Equal(OrderStatus.New, order.Status);
        }

        [Fact]
        public void FXCM2ListsTheVenuesInstruments()
        {
            AddProvider(new FXCM2FIX(Framework));
            Assert.True(provider.Connect(15000));

            provider.Send(new InstrumentDefinitionRequest { Id = "f2" });
            // The second provider answers the definition request too, with USD/JPY among the
            // instruments and a successful end.
            Assert.Contains(Next(Definitions).Instruments, p => p.Symbol == "USD/JPY");
            Assert.Equal(RequestResult.Success, Next(DefinitionEnds).Result);
        }
    }
}
