/*
 * Tests a provider on the older QuickFIXProvider base against the venue on the test port, with a
 * price session and an execution session. Its session type is not public, so Session creates one
 * by reflection and sets the credentials by property name. The tests cover logon, quotes and an
 * order's fill, replace and cancel; rejects without text; the instrument list; logging on again
 * after the venue stops and restarts; and the two ways credentials keep a session from connecting.
 * Dispose polls for Disconnected before the base teardown.
 */
using System;
using System.IO;
using System.Linq;
using BrireTo.FIXApplication;
using BrireTo.FIXBaseProviders.Constants;
using BrireTo.XF;
using Xunit;

namespace BrireTo.FIX.Tests
{
    /// <summary>
    /// The XFFIX provider (032) on the old base (QuickFIXProvider) against the venue stand-in.
    /// </summary>
    public class XFFIXTests : VenueTest
    {
        private readonly XFFIX provider;
        /// <summary>
        /// Subscribed and traded; the ask assertions check its Id, 9.
        /// </summary>
        private readonly Instrument instrument = new Instrument(InstrumentType.FX, "GBP/USD") { Id = 9 };

        public XFFIXTests()
        {
            provider = new XFFIX(Framework)
            {
                DataDictionary = Path.Combine(AppContext.BaseDirectory, "FIX44_XF.xml"),
                Sessions = new[] { Session(SessionType.PRICE, "XF_PRICE", "xfpass"), Session(SessionType.EXECUTION, "XF_TRADE", "xfpass") },
            };
            Framework.ProviderManager.AddProvider(provider);
        }

        /// <summary>
        /// The provider's session type is internal to 032: made and filled as the settings
        /// loader does.
        /// </summary>
        private SessionInfo Session(SessionType type, string senderCompId, string password)
        {
            // Created with Activator from the provider's assembly by full name; the cast to
            // SessionInfo gives typed access to the common fields.
            var session = (SessionInfo)Activator.CreateInstance(typeof(XFFIX).Assembly.GetType("BrireTo.XF.XFFIXSessionInfo"));
            session.Type = type;
            session.SenderCompID = senderCompId;
            session.TargetCompID = "XF";
            session.SocketConnectHost = "127.0.0.1";
            session.SocketConnectPort = Port;
            // Username and Password exist only on the internal type, so they are set by name;
            // GetProperty returns null and the call throws if either is renamed.
            session.GetType().GetProperty("Username").SetValue(session, "xfuser");
            session.GetType().GetProperty("Password").SetValue(session, password);
            return session;
        }

        public override void Dispose()
        {
            provider.Disconnect();
            WaitFor(() => provider.Status == ProviderStatus.Disconnected);
            base.Dispose();
        }

        [Fact]
        public void LogsOnAndTrades()
        {
            // Sends the sessions through their XML form, so the internal session type must come
            // back intact from it.
            provider.SessionsXml = provider.SessionsXml;
            Assert.True(provider.Connect(15000));

            provider.Subscribe(instrument);
            var ask = Next(Asks);
            // 57 is the provider's id on every quote.
            Assert.Equal(57, ask.ProviderId);
            Assert.Equal(9, ask.InstrumentId);
            // incremental refreshes move the quote on
            Next(Asks, p => p.Price != ask.Price);

            // One hundredth above the ask crosses it, so this buy fills.
            var order = new Order(provider, instrument, OrderType.Limit, OrderSide.Buy, 100000, ask.Price + 0.01);
            Framework.OrderManager.Send(order);
            Next(Reports, p => p.OrderId == order.Id && p.ExecType == ExecType.Trade);
            Assert.Equal(OrderStatus.Filled, order.Status);

            // A buy limit at 1.0 rests, so it can be replaced and cancelled.
            var resting = new Order(provider, instrument, OrderType.Limit, OrderSide.Buy, 100000, 1.0);
            Framework.OrderManager.Send(resting);
            Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.New);
            // The price moves to 1.02 with the quantity unchanged, and the report comes back with
            // ExecType Replaced.
            Framework.OrderManager.Replace(resting, 1.02, 0, 100000);
            Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.Replaced);
            Framework.OrderManager.Cancel(resting);
            Next(Reports, p => p.OrderId == resting.Id && p.ExecType == ExecType.Cancelled);
            Assert.Equal(OrderStatus.Cancelled, resting.Status);
        }

        /// <summary>
        /// Rejects without a text are told as errors all the same.
        /// </summary>
        [Fact]
        public void RejectsWithoutTextAreTold()
        {
            Assert.True(provider.Connect(15000));

            // The venue's end of the XF_TRADE session: sender XF, target XF_TRADE.
            var venueSession = new QuickFix.SessionID("FIX.4.4", "XF", "XF_TRADE");
            var reject = new QuickFix.Message();
            reject.Header.SetField(new QuickFix.Fields.MsgType(QuickFix.Fields.MsgType.REJECT));
            reject.SetField(new QuickFix.Fields.RefSeqNum(1));
            reject.SetField(new QuickFix.Fields.RefMsgType("D"));
            reject.SetField(new QuickFix.Fields.SessionRejectReason(QuickFix.Fields.SessionRejectReason.OTHER));
            // A session Reject for a D message with no Text; the error starts with MessageReject:
            // and ends with the Text: label and nothing after it.
            QuickFix.Session.SendToTarget(reject, venueSession);
            Assert.EndsWith("Text: ", Next(Errors, e => e.StartsWith("MessageReject:")));

            var businessReject = new QuickFix.Message();
            businessReject.Header.SetField(new QuickFix.Fields.MsgType(QuickFix.Fields.MsgType.BUSINESS_MESSAGE_REJECT));
            // RefSeqNum 999999 points at no sent message; the business reject is still reported,
            // under its own prefix.
            businessReject.SetField(new QuickFix.Fields.RefSeqNum(999999));
            businessReject.SetField(new QuickFix.Fields.RefMsgType("D"));
            businessReject.SetField(new QuickFix.Fields.BusinessRejectReason(QuickFix.Fields.BusinessRejectReason.OTHER));
            QuickFix.Session.SendToTarget(businessReject, venueSession);
            Assert.EndsWith("Text: ", Next(Errors, e => e.StartsWith("BusinessMessageReject:")));
        }

        [Fact]
        public void ListsInstrumentsWithPipSizeAndSecondCurrency()
        {
            Assert.True(provider.Connect(15000));

            provider.Send(new InstrumentDefinitionRequest { Id = "x1", FilterSymbol = "USD/JPY" });
            // With the exact symbol as the filter, the list ends with NormalCompletion.
            Assert.Equal(RequestResult.NormalCompletion, Next(DefinitionEnds).Result);
            var jpy = Next(Definitions).Instruments.Single();
            Assert.Equal("USD/JPY", jpy.Symbol);
            // USD/JPY comes with a tick size of 0.001, and JPY as its second currency in the
            // framework's currency ids.
            Assert.Equal(0.001, jpy.TickSize);
            Assert.Equal(CurrencyId.GetId("JPY"), jpy.CCY2);
        }

        [Fact]
        public void LogsOnAgainWhenTheVenueComesBack()
        {
            Assert.True(provider.Connect(15000));

            // With the venue stopped, the provider goes back to Connecting and answers a
            // subscription with the error Provider is not connected.
            Venue.Stop();
            Assert.True(WaitFor(() => provider.Status == ProviderStatus.Connecting));
            provider.Subscribe(instrument);
            Assert.Equal("Provider is not connected.", Next(Errors));
            Venue.Start();

            // A longer limit is passed to WaitFor so the sessions have time to log on again.
            Assert.True(WaitFor(() => provider.Status == ProviderStatus.Connected, 30));
            // Subscribed again after the reconnect; an ask shows that quotes flow on the new
            // sessions.
            provider.Subscribe(instrument);
            Next(Asks);
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            // A single price session with a bad password.
            provider.Sessions = new[] { Session(SessionType.PRICE, "XF_PRICE", "wrong") };

            // Connect returns false after the wait, and the provider stays in Connecting instead
            // of falling back to Disconnected.
            Assert.False(provider.Connect(3000));
            Assert.Equal(ProviderStatus.Connecting, provider.Status);
        }

        [Fact]
        public void SessionsWithoutCredentialsDoNotConnect()
        {
            // With an empty password, Connect never starts: the status stays Disconnected and the
            // error names the session as type, sender->target and the missing field.
            var session = Session(SessionType.PRICE, "XF_PRICE", string.Empty);
            provider.Sessions = new[] { session };

            provider.Connect();

            Assert.Equal(ProviderStatus.Disconnected, provider.Status);
            Assert.Equal("Price XF_PRICE->XF::Password is not set", Next(Errors));
        }
    }
}
