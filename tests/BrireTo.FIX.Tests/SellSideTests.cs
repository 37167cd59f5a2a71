/*
 * Drives sell-side FIX acceptors end to end against a QuickFIXn initiator over the loopback.
 * Listen prepares each provider: it writes a minimal acceptor config, points the provider at
 * makerPort, answers each login attempt by matching name and password against users, and queues
 * every provider event in messages. StartClient then starts a SocketInitiator whose Client adds
 * credentials to its Logon and queues each application message it receives. A test sends FIX
 * requests with Session.SendToTarget and reads the provider's resulting events from messages. It
 * answers through SendMessage with the int the event came with, then checks the FIX message the
 * client receives.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using BrireTo.FIXBaseProviders;
using BrireTo.FIXBaseProviders.Applications;
using BrireTo.FIXBaseProviders.Constants;
using BrireTo.FIXBaseProviders.Sessions;
using BrireTo.Users;
using QuickFix;
using QuickFix.Fields;
using QuickFix.Logger;
using QuickFix.Store;
using QuickFix.Transport;
using Xunit;
using Message = QuickFix.Message;

namespace BrireTo.FIX.Tests
{
    /// <summary>
    /// The sell side of 011 (a maker provider, acceptor) with a QuickFIXn initiator as its client.
    /// No part has a maker yet, so the smallest one is made here.
    /// </summary>
    public class SellSideTests : VenueTest
    {
        /// <summary>
        /// Empty; exists only to be the application type argument of Maker.
        /// </summary>
        public class MakerApplication : FixMakerApplication
        {
        }

        /// <summary>
        /// Adds the TargetCompID that GetSessionId needs to name the acceptor's session.
        /// </summary>
        public class MakerSession : MakerSessionInfo
        {
            public string TargetCompID { get; set; }
        }

        /// <summary>
        /// An acceptor-side maker provider with a fixed id of 99; Listen fills Sessions before
        /// Connect is called.
        /// </summary>
        public class Maker : FixMakerProvider<MakerApplication, MakerSession>
        {
            public Maker(Framework framework) : base(framework, new MakerApplication(), FixConnectionType.Acceptor)
            {
                id = 99;
                name = "Maker";
            }

            public override IBaseSessionInfo[] Sessions { get; set; }

            protected override SessionID GetSessionId(IBaseSessionInfo sessionInfo)
            {
                // Builds the provider's BeginString and SenderCompId plus the session's
                // TargetCompID. With Listen's "MAKER" and the test's "CLIENT" this mirrors
                // clientSession, which QuickFIXn needs in order to match the initiator's logon.
                // The cast throws for any session that is not a MakerSession.
                return new SessionID(BeginString, SenderCompId, ((MakerSession)sessionInfo).TargetCompID);
            }

            protected override SettingsDictionary GetSettingsDictionary(IBaseSessionInfo sessionInfo)
            {
                // Adds no per-session settings of its own.
                return new SettingsDictionary();
            }
        }

        /// <summary>
        /// Empty; exists only to be the application type argument of Publisher.
        /// </summary>
        public class PublisherApplication : FixPublisherApplication
        {
        }

        public class PublisherSession : PublisherSessionInfo
        {
            public string TargetCompID { get; set; }
        }

        /// <summary>
        /// Same shape as Maker, for the publisher provider, with id 98.
        /// </summary>
        public class Publisher : FixPublisherProvider<PublisherApplication, PublisherSession>
        {
            public Publisher(Framework framework) : base(framework, new PublisherApplication(), FixConnectionType.Acceptor)
            {
                id = 98;
                name = "Publisher";
            }

            public override IBaseSessionInfo[] Sessions { get; set; }

            protected override SessionID GetSessionId(IBaseSessionInfo sessionInfo)
            {
                // Mirrors clientSession in the same way as Maker.GetSessionId; the cast throws for
                // any session that is not a PublisherSession.
                return new SessionID(BeginString, SenderCompId, ((PublisherSession)sessionInfo).TargetCompID);
            }

            protected override SettingsDictionary GetSettingsDictionary(IBaseSessionInfo sessionInfo)
            {
                return new SettingsDictionary();
            }
        }

        /// <summary>
        /// The client: logs on with a user name and password and keeps what it is sent.
        /// </summary>
        private class Client : IApplication
        {
            /// <summary>
            /// A public field, so UnknownUsersAreLoggedOut can replace it before StartClient; the
            /// other tests need it to equal the password in users.
            /// </summary>
            public string Password = "secret";
            /// <summary>
            /// FromApp fills this on QuickFIXn's threads, and Next takes from it on the test
            /// thread; BlockingCollection carries the items between them.
            /// </summary>
            public readonly BlockingCollection<Message> Messages = new BlockingCollection<Message>();
            /// <summary>
            /// Volatile because QuickFIXn callbacks set these flags while WaitFor polls them from
            /// the test thread.
            /// </summary>
            public volatile bool LoggedOn;
            public volatile bool LoggedOut;

            public void ToAdmin(Message message, SessionID sessionId)
            {
                // Only the outgoing Logon gets credentials; other admin messages such as
                // heartbeats go out unchanged. The user name must equal the entry in users.
                if (message.Header.GetString(Tags.MsgType) == MsgType.LOGON)
                {
                    message.SetField(new Username("client1"));
                    message.SetField(new QuickFix.Fields.Password(Password));
                }
            }

            public void FromAdmin(Message message, SessionID sessionId)
            {
            }

            public void ToApp(Message message, SessionID sessionId)
            {
            }

            /// <summary>
            /// Only application messages are queued, so Next(client.Messages) never sees Logon,
            /// Logout or heartbeats.
            /// </summary>
            public void FromApp(Message message, SessionID sessionId)
            {
                Messages.Add(message);
            }

            public void OnCreate(SessionID sessionId)
            {
            }

            public void OnLogout(SessionID sessionId)
            {
                LoggedOut = true;
            }

            public void OnLogon(SessionID sessionId)
            {
                LoggedOn = true;
            }
        }

        /// <summary>
        /// The only credentials the login handler in Listen accepts.
        /// </summary>
        private readonly User[] users = { new User { Name = "client1", Password = "secret" } };
        private readonly Maker maker;
        private readonly Client client = new Client();
        /// <summary>
        /// Item1 is the int the provider attaches to each event; in these tests it equals the
        /// session's InternalUserId.
        /// </summary>
        private readonly BlockingCollection<Tuple<int, Event>> messages = new BlockingCollection<Tuple<int, Event>>();
        /// <summary>
        /// Sender CLIENT and target MAKER: the reverse of the acceptor's session id built by
        /// GetSessionId.
        /// </summary>
        private readonly SessionID clientSession = new SessionID("FIX.4.4", "CLIENT", "MAKER");
        /// <summary>
        /// Maker and Publisher both listen on this port. The publisher test never connects the
        /// maker, so only one of them is bound at a time.
        /// </summary>
        private readonly int makerPort = FreePort();
        /// <summary>
        /// Stays null until StartClient runs, so Dispose uses null-conditional calls for tests that
        /// never start the client.
        /// </summary>
        private SocketInitiator initiator;

        public SellSideTests()
        {
            // InternalUserId 5 is the value tests later read as Item1 and pass back to
            // SendMessage. ProviderId 4 is the provider id the published snapshots carry.
            maker = Listen(new Maker(Framework), new MakerSession { TargetCompID = "CLIENT", InternalUserId = 5, ProviderId = 4 });
            // Registers EUR/USD with id 1, the instrument id the snapshots and updates in the
            // tests use.
            Framework.InstrumentManager.Add(new Instrument(InstrumentType.FX, "EUR/USD") { Id = 1 }, false);
        }

        /// <summary>
        /// Sets a sell-side provider to listen for the client on makerPort, as the program would,
        /// with the login checked against its users.
        /// </summary>
        private T Listen<T>(T provider, IBaseSessionInfo session) where T : FixBaseProvider, ISellSideProvider
        {
            // Uses a new temp directory on each call, so each provider gets its own config file.
            var config = Path.Combine(Directory.CreateTempSubdirectory().FullName, "acceptor.cfg");
            // Equal StartTime and EndTime make a QuickFIXn session that is open around the clock,
            // so the tests pass at any hour.
            File.WriteAllText(config, "[DEFAULT]\nStartTime=00:00:00\nEndTime=00:00:00\n");
            provider.ConfigFile = config;
            provider.DataDictionary = Path.Combine(AppContext.BaseDirectory, "FIX44.xml");
            provider.LoggingEnabled = false;
            provider.StorePath = string.Empty;
            provider.SenderCompId = "MAKER";
            provider.Port = makerPort;
            provider.Sessions = new[] { session };
            // Both name and password must match one user. Any mismatch calls AuthFailed with an
            // OnLogout, and the client sees that as its OnLogout in UnknownUsersAreLoggedOut.
            provider.NewLoginAttempt += (s, login) =>
            {
                if (users.Any(u => u.Name == login.UserName && u.Password == login.Password))
                    provider.AuthSucceed(login);
                else
                    provider.AuthFailed(login, new OnLogout());
            };
            provider.NewMessage += (s, m) => messages.Add(m);
            Framework.ProviderManager.AddProvider(provider);
            return provider;
        }

        /// <param name="dictionary">false: the client takes the fields as they come (the publisher's
        /// counterparty knows values the stock FIX 4.4 dictionary does not, such as SymbolSfx SP)</param>
        private void StartClient(bool dictionary = true)
        {
            var settings = new SessionSettings();
            var defaults = new SettingsDictionary();
            // Settings are built in code rather than read from a file; the client connects to the
            // same makerPort that Listen gave the provider.
            defaults.SetString("ConnectionType", "initiator");
            defaults.SetString("StartTime", "00:00:00");
            defaults.SetString("EndTime", "00:00:00");
            defaults.SetLong("HeartBtInt", 30);
            defaults.SetLong("ReconnectInterval", 1);
            defaults.SetString("SocketConnectHost", "127.0.0.1");
            defaults.SetLong("SocketConnectPort", makerPort);
            defaults.SetString("DataDictionary", Path.Combine(AppContext.BaseDirectory, "FIX44.xml"));
            // When false, the client stops validating incoming fields against FIX44.xml; see the
            // dictionary parameter.
            defaults.SetBool("UseDataDictionary", dictionary);
            // Both sides restart their sequence numbers at 1 on every logon; the initiator's
            // in-memory store is then never out of step with the acceptor.
            defaults.SetString("ResetOnLogon", "Y");
            settings.Set(defaults);
            settings.Set(clientSession, new SettingsDictionary());
            // A null log factory means the initiator writes no QuickFIXn logs.
            initiator = new SocketInitiator(client, new MemoryStoreFactory(), settings, (ILogFactory)null);
            initiator.Start();
        }

        public override void Dispose()
        {
            // The initiator is stopped before the maker is disconnected, so the client's session
            // ends before its acceptor does.
            initiator?.Stop();
            initiator?.Dispose();
            maker.Disconnect();
            // The result of WaitFor is ignored: if the maker does not report Disconnected within
            // 15 seconds, Dispose goes on anyway.
            WaitFor(() => maker.Status == ProviderStatus.Disconnected);
            base.Dispose();
        }

        [Fact]
        public void ClientsGetMarketDataAndTrade()
        {
            maker.Connect();
            Assert.True(WaitFor(() => maker.IsConnected));
            StartClient();
            Assert.True(WaitFor(() => client.LoggedOn));

            // FIX values: SubscriptionRequestType 1 asks for a snapshot plus updates, MarketDepth
            // 1 asks for top of book, and MDUpdateType 0 asks for full refreshes.
            var request = new QuickFix.FIX44.MarketDataRequest(new MDReqID("m1"), new SubscriptionRequestType('1'), new MarketDepth(1)) { MDUpdateType = new MDUpdateType(0) };
            // Entry type 0 is bid and entry type 1 is offer; both are requested.
            request.AddGroup(new QuickFix.FIX44.MarketDataRequest.NoMDEntryTypesGroup { MDEntryType = new MDEntryType('0') });
            request.AddGroup(new QuickFix.FIX44.MarketDataRequest.NoMDEntryTypesGroup { MDEntryType = new MDEntryType('1') });
            request.AddGroup(new QuickFix.FIX44.MarketDataRequest.NoRelatedSymGroup { Symbol = new Symbol("EUR/USD") });
            Session.SendToTarget(request, clientSession);
            // The first provider event must be the subscription, tagged with the session's user id
            // 5.
            var subscribe = Next(messages);
            Assert.Equal(5, subscribe.Item1);
            Assert.Equal("EUR/USD", ((OnSubscribe)subscribe.Item2).Subscription.Symbol);

            // the program publishes the book of its provider 4 to the client
            var snapshot = new Level2Snapshot(DateTime.Now, 4, 1, new[] { new Bid(DateTime.Now, 4, 1, 1.1, 1000) }, new[] { new Ask(DateTime.Now, 4, 1, 1.2, 2000) });
            Framework.EventManager.OnEvent(snapshot);
            // The snapshot holds one bid (1.1 × 1000) and one ask (1.2 × 2000), which become the
            // two entries the refresh is checked for.
            maker.SendMessage(subscribe.Item1, snapshot);
            var refresh = Next(client.Messages);
            // W is MarketDataSnapshotFullRefresh, matching MDUpdateType 0, and it echoes the
            // request's MDReqID.
            Assert.Equal("W", refresh.Header.GetString(Tags.MsgType));
            Assert.Equal("m1", refresh.GetString(Tags.MDReqID));
            Assert.Equal(2, refresh.GetInt(Tags.NoMDEntries));

            // A buy limit order for 1000 at 1.2; it reaches the maker as an ExecutionCommand of
            // type Send with the same quantity.
            var order = new QuickFix.FIX44.NewOrderSingle(new ClOrdID("c1"), new Symbol("EUR/USD"), new Side(Side.BUY), new TransactTime(DateTime.UtcNow), new OrdType(OrdType.LIMIT))
            {
                OrderQty = new OrderQty(1000), Price = new Price(1.2m), TimeInForce = new QuickFix.Fields.TimeInForce(QuickFix.Fields.TimeInForce.DAY),
            };
            Session.SendToTarget(order, clientSession);
            // The cast throws if the next event is not an ExecutionCommand.
            var command = (ExecutionCommand)Next(messages).Item2;
            Assert.Equal(ExecutionCommandType.Send, command.Type);
            Assert.Equal(1000, command.Order.Qty);

            // a cancel the program refuses reaches the client as a reject of that cancel request
            Session.SendToTarget(new QuickFix.FIX44.OrderCancelRequest(new OrigClOrdID("c1"), new ClOrdID("c2"), new Symbol("EUR/USD"), new Side(Side.BUY), new TransactTime(DateTime.UtcNow)), clientSession);
            Assert.Equal(ExecutionCommandType.Cancel, ((ExecutionCommand)Next(messages).Item2).Type);
            // A CancelRejected report to user 5 must reach the client as an OrderCancelReject (9).
            // That message carries the cancel request's own ClOrdID c2 and OrigClOrdID c1.
            maker.SendMessage(5, new ExecutionReport(command.Order) { ExecType = ExecType.CancelRejected, OrdStatus = OrderStatus.New, Text = "Too late" });
            var cancelReject = Next(client.Messages);
            Assert.Equal("9", cancelReject.Header.GetString(Tags.MsgType));
            Assert.Equal(("c2", "c1"), (cancelReject.GetString(Tags.ClOrdID), cancelReject.GetString(Tags.OrigClOrdID)));

            // A Trade with status Filled must reach the client as an ExecutionReport (8) for the
            // original ClOrdID c1.
            maker.SendMessage(5, new ExecutionReport(command.Order) { ExecType = ExecType.Trade, OrdStatus = OrderStatus.Filled, CumQty = 1000, LastQty = 1000, LastPx = 1.2, AvgPx = 1.2, ExecId = "e1" });
            var report = Next(client.Messages);
            Assert.Equal("8", report.Header.GetString(Tags.MsgType));
            Assert.Equal("c1", report.GetString(Tags.ClOrdID));
            Assert.Equal(OrdStatus.FILLED, report.GetChar(Tags.OrdStatus));
        }

        [Fact]
        public void IncrementalSubscribersGetTheChangesOfTheBook()
        {
            maker.Connect();
            Assert.True(WaitFor(() => maker.IsConnected));
            StartClient();
            Assert.True(WaitFor(() => client.LoggedOn));
            // MarketDepth 0 asks for the full book and MDUpdateType 1 asks for incremental
            // refreshes.
            var request = new QuickFix.FIX44.MarketDataRequest(new MDReqID("m2"), new SubscriptionRequestType('1'), new MarketDepth(0)) { MDUpdateType = new MDUpdateType(1) };
            request.AddGroup(new QuickFix.FIX44.MarketDataRequest.NoMDEntryTypesGroup { MDEntryType = new MDEntryType('0') });
            request.AddGroup(new QuickFix.FIX44.MarketDataRequest.NoMDEntryTypesGroup { MDEntryType = new MDEntryType('1') });
            request.AddGroup(new QuickFix.FIX44.MarketDataRequest.NoRelatedSymGroup { Symbol = new Symbol("EUR/USD") });
            Session.SendToTarget(request, clientSession);
            var guid = Next(messages).Item1;

            Framework.EventManager.OnEvent(new Level2Snapshot(DateTime.Now, 4, 1, new[] { new Bid(DateTime.Now, 4, 1, 1.1, 1000) }, new[] { new Ask(DateTime.Now, 4, 1, 1.2, 2000) }));
            // The event manager has just received the book with its 1.1 bid. The subscriber is
            // sent an empty snapshot, which still reaches the client as a W.
            maker.SendMessage(guid, new Level2Snapshot(DateTime.Now, 4, 1, new Bid[0], new Ask[0]));
            Assert.Equal("W", Next(client.Messages).Header.GetString(Tags.MsgType));

            // the bid moves up: the old level goes, the new one comes
            var update = new Level2Update(DateTime.Now, 4, 1, new[]
            {
                new Level2(DateTime.Now, 4, 1, 1.1, 1000, Level2Side.Bid, Level2UpdateAction.Delete, 0),
                new Level2(DateTime.Now, 4, 1, 1.15, 500, Level2Side.Bid, Level2UpdateAction.New, 0),
            });
            Framework.EventManager.OnEvent(update);
            maker.SendMessage(guid, update);
            var refresh = Next(client.Messages);
            Assert.Equal("X", refresh.Header.GetString(Tags.MsgType));
            // FIX group indices start at 1, so this reads groups 1 through NoMDEntries.
            var entries = Enumerable.Range(1, refresh.GetInt(Tags.NoMDEntries)).Select(i => refresh.GetGroup(i, Tags.NoMDEntries)).ToList();
            Assert.Equal(new[] { MDEntryType.BID, MDEntryType.BID }, entries.Select(e => e.GetChar(Tags.MDEntryType)));
            // Entry order is not checked, only that a NEW entry at 1.15 is among the two bid
            // entries.
            Assert.Contains(entries, e => e.GetChar(Tags.MDUpdateAction) == MDUpdateAction.NEW && e.GetDecimal(Tags.MDEntryPx) == 1.15m);
        }

        [Fact]
        public void PublisherAcksTradeRequestsAndSendsDropCopies()
        {
            // The test expects the SourceUserIds text "1, x;3" to become [1, 3]. Commas and
            // semicolons both separate entries, spaces are ignored, and the non-numeric x is
            // dropped.
            var publisher = Listen(new Publisher(Framework), new PublisherSession { TargetCompID = "CLIENT", InternalUserId = 6, SourceUserIds = "1, x;3" });
            publisher.Connect();
            Assert.True(WaitFor(() => publisher.IsConnected));
            // Validation is off because the publisher's messages carry values the stock dictionary
            // rejects.
            StartClient(false);
            Assert.True(WaitFor(() => client.LoggedOn));

            // TradeRequestType 0 asks for all trades, and SubscriptionRequestType 1 asks for a
            // snapshot plus updates.
            var trades = new QuickFix.FIX44.TradeCaptureReportRequest(new TradeRequestID("t1"), new TradeRequestType(0)) { SubscriptionRequestType = new SubscriptionRequestType('1') };
            trades.SetField(new Symbol("ALL"));
            Session.SendToTarget(trades, clientSession);
            // Next takes and discards any event that does not match, until an
            // ExecutionReportRequest arrives.
            var request = Next(messages, m => m.Item2 is ExecutionReportRequest);
            var executionRequest = (ExecutionReportRequest)request.Item2;
            Assert.Equal(6, request.Item1);
            // The symbol ALL becomes an empty Symbol in the request, yet the ack sent back carries
            // ALL again.
            Assert.Equal(string.Empty, executionRequest.Symbol);
            Assert.Equal(ExecutionReportSubscriptionType.PublishTrades, executionRequest.SubscriptionType);
            Assert.Equal(new[] { 1, 3 }, executionRequest.SourceUserIds);

            publisher.SendMessage(6, new ExecutionReportRequestAck { Request = executionRequest, IsAccepted = true });
            var ack = Next(client.Messages);
            // AQ is TradeCaptureReportRequestAck; TradeRequestResult 0 means the request
            // succeeded.
            Assert.Equal("AQ", ack.Header.GetString(Tags.MsgType));
            Assert.Equal("ALL", ack.GetString(Tags.Symbol));
            Assert.Equal(0, ack.GetInt(Tags.TradeRequestResult));

            var order = new Order { Id = 12, ClOrderId = "o12", Instrument = new Instrument(InstrumentType.FXSpot, "EUR/USD"), Side = OrderSide.Sell };
            var fill = new ExecutionReport(order) { ExecType = ExecType.Trade, OrdStatus = OrderStatus.Filled, LastQty = 1000, LastPx = 1.1, ExecId = "e12", DateTime = DateTime.Now, TransactTime = DateTime.UtcNow };
            // The drop copy must arrive as a TradeCaptureReport (AE). Its TradeReportID comes from
            // the drop copy's Id, and its ClOrdID comes from the order's ClOrderId.
            publisher.SendMessage(6, new ExecutionReportDropCopy { Id = "r1", ExecutionReport = fill });
            var copy = Next(client.Messages);
            Assert.Equal("AE", copy.Header.GetString(Tags.MsgType));
            Assert.Equal("r1", copy.GetString(Tags.TradeReportID));
            Assert.Equal("o12", copy.GetString(Tags.ClOrdID));
            Assert.Equal(OrdStatus.FILLED, copy.GetChar(Tags.OrdStatus));
        }

        [Fact]
        public void UnknownUsersAreLoggedOut()
        {
            // The wrong password makes the login handler call AuthFailed, so the client gets a
            // Logout and its LoggedOut flag is set.
            client.Password = "wrong";
            maker.Connect();
            Assert.True(WaitFor(() => maker.IsConnected));
            StartClient();

            Assert.True(WaitFor(() => client.LoggedOut));
        }
    }
}
