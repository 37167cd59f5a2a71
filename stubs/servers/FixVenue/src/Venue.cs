// Stands in for the FIX venues the FIX providers (011 and 012 bases, 005, 032, ...) connect to:
// a QuickFIXn acceptor on 127.0.0.1 that logs clients on with the credentials of its sessions
// file, answers market data requests with snapshots and updates from a random walk (or mass
// quotes), fills or cancels orders, replaces them, and lists its instruments. FIX 4.4, 4.2 and 4.3
// sessions (the messages and dictionaries of stubs/QuickFix.FIX42 and FIX43), each venue's own
// ways as its sessions file names them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using QuickFix;
using QuickFix.Fields;
using QuickFix.Logger;
using QuickFix.Store;

namespace FixVenue
{
    public class Venue : IApplication, IDisposable
    {
        private class Credentials
        {
            public string Username;
            public string Password;
            public bool PipFields;
            public bool MassQuotes;
            public bool Routed;
            public bool UserRequests;
            public bool ProductFields;
            public bool SymbolList;
            public bool QuoteConditions;
            public bool ReplaceNew;
            public bool EntryIds;
            public bool SessionStatus;
            public string DataDictionary;
        }

        private class VenueInstrument
        {
            public string Symbol;
            public decimal Mid;
            public decimal Pip;
            /// <summary>
            /// Every quote here is a fixed ten pips wide around the mid: with Mid 1.10000 and Pip
            /// 0.0001 the bid is 1.09950 and the ask 1.10050.
            /// </summary>
            public decimal Bid => Mid - Pip * 5;
            public decimal Ask => Mid + Pip * 5;
        }

        private class MdSubscription
        {
            public SessionID SessionId;
            public string MdReqId;
            public VenueInstrument Instrument;
            public bool Bids;
            public bool Offers;
            public bool Incremental;
            public bool MassQuotes;
            public string UnacknowledgedQuoteId;
            public decimal LastBid;
            public decimal LastAsk;
        }

        private class VenueOrder
        {
            public SessionID SessionId;
            public string OrderId;
            public string ClOrdId;
            public string OrigClOrdId;
            public VenueInstrument Instrument;
            public char Side;
            public char OrdType;
            public char TimeInForce;
            public decimal Qty;
            public decimal Price;
            public decimal StopPx;
            public decimal CumQty;
            public decimal AvgPx;
            public bool Done;
        }

        /// <summary>
        /// Every book entry and mass quote this venue sends carries this one fixed size.
        /// </summary>
        private const decimal QuoteSize = 1000000m;

        private readonly int port;
        private readonly string dataDictionaryFolder;
        private readonly Dictionary<SessionID, Credentials> sessions = new Dictionary<SessionID, Credentials>();
        private readonly Dictionary<string, VenueInstrument> instruments = new Dictionary<string, VenueInstrument>();
        private readonly List<MdSubscription> subscriptions = new List<MdSubscription>();
        private readonly List<VenueOrder> orders = new List<VenueOrder>();
        private readonly object sync = new object();
        private readonly Random random = new Random();
        private ThreadedSocketAcceptor acceptor;
        private Timer timer;
        private int nextId;

        public Venue(int port, string sessionsFile, string instrumentsFile, string dataDictionaryFolder)
        {
            this.port = port;
            this.dataDictionaryFolder = dataDictionaryFolder;
            foreach (var line in ReadLines(sessionsFile))
            {
                // a client that names its sub id (subid=X) is known by it
                var subId = line.Skip(5).FirstOrDefault(p => p.StartsWith("subid="))?.Substring(6);
                var id = subId == null ? new SessionID(line[0], line[1], line[2]) : new SessionID(line[0], line[1], "", line[2], subId);
                sessions[id] = new Credentials
                {
                    Username = line[3] == "-" ? null : line[3],
                    Password = line[4] == "-" ? null : line[4],
                    PipFields = line.Skip(5).Contains("pips"),
                    MassQuotes = line.Skip(5).Contains("massquote"),
                    Routed = line.Skip(5).Contains("route"),
                    UserRequests = line.Skip(5).Contains("users"),
                    ProductFields = line.Skip(5).Contains("products"),
                    SymbolList = line.Skip(5).Contains("symbols"),
                    QuoteConditions = line.Skip(5).Contains("conditions"),
                    ReplaceNew = line.Skip(5).Contains("replacenew"),
                    EntryIds = line.Skip(5).Contains("entryids"),
                    SessionStatus = line.Skip(5).Contains("status"),
                    DataDictionary = line.Skip(5).FirstOrDefault(p => p.EndsWith(".xml")) ?? id.BeginString.Replace(".", "") + ".xml",
                };
            }
            foreach (var line in ReadLines(instrumentsFile))
            {
                instruments[line[0]] = new VenueInstrument
                {
                    Symbol = line[0],
                    Mid = decimal.Parse(line[1], CultureInfo.InvariantCulture),
                    Pip = decimal.Parse(line[2], CultureInfo.InvariantCulture),
                };
            }
        }

        /// <summary>
        /// Ticks of the random walk, in milliseconds.
        /// </summary>
        public int TickInterval { get; set; } = 250;

        private static IEnumerable<string[]> ReadLines(string path)
        {
            return File.ReadAllLines(path)
                .Select(l => l.Trim())
                .Where(l => l.Length > 0 && !l.StartsWith("#"))
                .Select(l => l.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
        }

        public void Start()
        {
            var settings = new SessionSettings();
            var defaults = new SettingsDictionary();
            defaults.SetString("ConnectionType", "acceptor");
            defaults.SetString("SocketAcceptHost", "127.0.0.1");
            defaults.SetLong("SocketAcceptPort", port);
            defaults.SetString("StartTime", "00:00:00");
            defaults.SetString("EndTime", "00:00:00");
            defaults.SetString("UseDataDictionary", "Y");
            defaults.SetString("ValidateUserDefinedFields", "N");
            defaults.SetString("ValidateFieldsOutOfOrder", "N");
            defaults.SetString("ValidateFieldsHaveValues", "N");
            defaults.SetString("AllowUnknownMsgFields", "Y");
            defaults.SetString("ResetOnLogon", "Y");
            defaults.SetString("ResetOnDisconnect", "Y");
            settings.Set(defaults);
            foreach (var id in sessions.Keys)
            {
                var dictionary = new SettingsDictionary();
                dictionary.SetString("DataDictionary", Path.Combine(dataDictionaryFolder, sessions[id].DataDictionary));
                settings.Set(id, dictionary);
            }
            // With no log factory this acceptor keeps no message or event logs, and the memory
            // store holds sequence numbers only while the process runs.
            acceptor = new ThreadedSocketAcceptor(this, new MemoryStoreFactory(), settings, (ILogFactory)null);
            acceptor.Start();
            timer = new Timer(_ => Tick(), null, TickInterval, TickInterval);
        }

        public void Stop()
        {
            timer?.Dispose();
            timer = null;
            acceptor?.Stop();
            acceptor?.Dispose();
            acceptor = null;
        }

        public void Dispose()
        {
            Stop();
        }

        private string NextId()
        {
            return Interlocked.Increment(ref nextId).ToString(CultureInfo.InvariantCulture);
        }

        #region IApplication

        public void FromAdmin(Message message, SessionID sessionId)
        {
            if (message.Header.GetString(Tags.MsgType) != MsgType.LOGON)
                return;
            if (!sessions.TryGetValue(sessionId, out var credentials) || (credentials.Username == null && credentials.Password == null) || credentials.UserRequests)
                return;
            var username = message.IsSetField(Tags.Username) ? message.GetString(Tags.Username) : null;
            var password = message.IsSetField(Tags.Password) ? message.GetString(Tags.Password) : null;
            if ((credentials.Username != null && username != credentials.Username) || password != credentials.Password)
                throw new RejectLogon("Invalid username or password");
        }

        public void FromApp(Message message, SessionID sessionId)
        {
            switch (message.Header.GetString(Tags.MsgType))
            {
                case MsgType.MARKET_DATA_REQUEST:
                    OnMarketDataRequest(message, sessionId);
                    break;
                case MsgType.ORDER_SINGLE:
                    OnNewOrderSingle(message, sessionId);
                    break;
                case MsgType.ORDER_CANCEL_REQUEST:
                    OnOrderCancelRequest(message, sessionId);
                    break;
                case MsgType.ORDER_CANCEL_REPLACE_REQUEST:
                    OnOrderCancelReplaceRequest(message, sessionId);
                    break;
                case MsgType.SECURITY_LIST_REQUEST:
                    OnSecurityListRequest(message, sessionId);
                    break;
                case MsgType.SECURITY_DEFINITION_REQUEST:
                    OnSecurityDefinitionRequest(message, sessionId);
                    break;
                case MsgType.MASSQUOTEACKNOWLEDGEMENT:
                    OnMassQuoteAcknowledgement(message, sessionId);
                    break;
                case MsgType.USER_REQUEST:
                    OnUserRequest(message, sessionId);
                    break;
                default:
                    var reject = NewMessage(MsgType.BUSINESS_MESSAGE_REJECT);
                    reject.SetField(new RefSeqNum(message.Header.GetULong(Tags.MsgSeqNum)));
                    reject.SetField(new RefMsgType(message.Header.GetString(Tags.MsgType)));
                    reject.SetField(new BusinessRejectReason(BusinessRejectReason.UNSUPPORTED_MESSAGE_TYPE));
                    Send(reject, sessionId);
                    break;
            }
        }

        public void OnCreate(SessionID sessionId)
        {
        }

        public void OnLogon(SessionID sessionId)
        {
            Console.WriteLine("FixVenue: logon " + sessionId);
            if (sessions.TryGetValue(sessionId, out var credentials) && credentials.SymbolList)
                SendSymbolList(sessionId);
            // venues that tell their trading session's status ("status") tell it open
            if (credentials?.SessionStatus == true)
            {
                var status = NewMessage(MsgType.TRADING_SESSION_STATUS);
                status.SetField(new TradingSessionID("FX"));
                status.SetField(new TradSesStatus(TradSesStatus.OPEN));
                status.SetField(new Text("Open"));
                Send(status, sessionId);
            }
        }

        /// <summary>
        /// A client that logs out loses its market data subscriptions; its orders stay.
        /// </summary>
        public void OnLogout(SessionID sessionId)
        {
            lock (sync)
                subscriptions.RemoveAll(s => s.SessionId.Equals(sessionId));
        }

        public void ToAdmin(Message message, SessionID sessionId)
        {
        }

        public void ToApp(Message message, SessionID sessionId)
        {
        }

        #endregion

        private static Message NewMessage(string msgType)
        {
            var message = new Message();
            message.Header.SetField(new MsgType(msgType));
            return message;
        }

        private static void Send(Message message, SessionID sessionId)
        {
            try
            {
                Session.SendToTarget(message, sessionId);
            }
            catch (SessionNotFound)
            {
            }
        }

        private VenueInstrument FindInstrument(string symbol)
        {
            return symbol != null && instruments.TryGetValue(symbol, out var instrument) ? instrument : null;
        }

        #region Market data

        private void OnMarketDataRequest(Message message, SessionID sessionId)
        {
            var mdReqId = message.GetString(Tags.MDReqID);
            var requestType = message.GetChar(Tags.SubscriptionRequestType);
            if (requestType == SubscriptionRequestType.DISABLE_PREVIOUS_SNAPSHOT_PLUS_UPDATE_REQUEST)
            {
                lock (sync)
                    subscriptions.RemoveAll(s => s.SessionId.Equals(sessionId) && s.MdReqId == mdReqId);
                return;
            }

            var types = new List<char>();
            var noTypes = message.IsSetField(Tags.NoMDEntryTypes) ? message.GetInt(Tags.NoMDEntryTypes) : 0;
            for (int i = 1; i <= noTypes; i++)
            {
                var group = new Group(Tags.NoMDEntryTypes, Tags.MDEntryType);
                message.GetGroup(i, group);
                types.Add(group.GetChar(Tags.MDEntryType));
            }
            var incremental = message.IsSetField(Tags.MDUpdateType) && message.GetInt(Tags.MDUpdateType) == MDUpdateType.INCREMENTAL_REFRESH;

            // the symbols of the request's group, or the one symbol some venues take in the body
            var symbols = new List<string>();
            var noSymbols = message.IsSetField(Tags.NoRelatedSym) ? message.GetInt(Tags.NoRelatedSym) : 0;
            for (int i = 1; i <= noSymbols; i++)
            {
                var group = new Group(Tags.NoRelatedSym, Tags.Symbol);
                message.GetGroup(i, group);
                symbols.Add(group.IsSetField(Tags.Symbol) ? group.GetString(Tags.Symbol) : null);
            }
            if (noSymbols == 0 && message.IsSetField(Tags.Symbol))
                symbols.Add(message.GetString(Tags.Symbol));
            foreach (var symbol in symbols)
            {
                var instrument = FindInstrument(symbol);
                if (instrument == null)
                {
                    var reject = NewMessage(MsgType.MARKET_DATA_REQUEST_REJECT);
                    reject.SetField(new MDReqID(mdReqId));
                    reject.SetField(new MDReqRejReason(MDReqRejReason.UNKNOWN_SYMBOL));
                    reject.SetField(new Text("Unknown symbol " + symbol));
                    Send(reject, sessionId);
                    continue;
                }
                var subscription = new MdSubscription
                {
                    SessionId = sessionId,
                    MdReqId = mdReqId,
                    Instrument = instrument,
                    Bids = types.Count == 0 || types.Contains(MDEntryType.BID),
                    Offers = types.Count == 0 || types.Contains(MDEntryType.OFFER),
                    Incremental = incremental,
                    MassQuotes = sessions.TryGetValue(sessionId, out var credentials) && credentials.MassQuotes,
                };
                lock (sync)
                {
                    // venues that name their levels send the book as new entries of an update
                    if (incremental && credentials?.EntryIds == true)
                        SendUpdate(subscription);
                    else
                        SendSnapshot(subscription);
                    if (requestType == SubscriptionRequestType.SNAPSHOT_PLUS_UPDATES)
                        subscriptions.Add(subscription);
                }
            }
        }

        private static readonly int[] UpdateEntryOrder = { Tags.MDUpdateAction, Tags.MDEntryType, Tags.Symbol, Tags.MDEntryPx, Tags.MDEntrySize, Tags.MDEntryPositionNo };

        /// <summary>
        /// An entry of a snapshot, or with its update action first, of an incremental refresh.
        /// </summary>
        private Group NewEntry(char type, decimal price, char? action = null, string symbol = null)
        {
            var entry = action == null ? new Group(Tags.NoMDEntries, Tags.MDEntryType) : new Group(Tags.NoMDEntries, Tags.MDUpdateAction, UpdateEntryOrder);
            if (action != null)
            {
                entry.SetField(new MDUpdateAction(action.Value));
                entry.SetField(new Symbol(symbol));
            }
            entry.SetField(new MDEntryType(type));
            entry.SetField(new MDEntryPx(price));
            entry.SetField(new MDEntrySize(QuoteSize));
            entry.SetField(new MDEntryPositionNo(1));
            return entry;
        }

        private void SendSnapshot(MdSubscription subscription)
        {
            if (subscription.MassQuotes)
            {
                SendMassQuote(subscription);
                return;
            }
            var instrument = subscription.Instrument;
            var message = NewMessage(MsgType.MARKET_DATA_SNAPSHOT_FULL_REFRESH);
            message.SetField(new MDReqID(subscription.MdReqId));
            message.SetField(new Symbol(instrument.Symbol));
            // venues that tell their quotes' condition ("conditions") send them open
            var conditions = sessions.TryGetValue(subscription.SessionId, out var credentials) && credentials.QuoteConditions;
            var entries = new List<Group>();
            if (subscription.Bids)
                entries.Add(NewEntry(MDEntryType.BID, instrument.Bid));
            if (subscription.Offers)
                entries.Add(NewEntry(MDEntryType.OFFER, instrument.Ask));
            foreach (var entry in entries)
            {
                if (conditions)
                    entry.SetField(new QuoteCondition(QuoteCondition.OPEN_ACTIVE));
                message.AddGroup(entry);
            }
            subscription.LastBid = instrument.Bid;
            subscription.LastAsk = instrument.Ask;
            Send(message, subscription.SessionId);
        }

        /// <summary>
        /// An incremental subscriber gets the moved levels as a delete of the old price and a new
        /// entry at the new one.
        /// </summary>
        private void SendUpdate(MdSubscription subscription)
        {
            var instrument = subscription.Instrument;
            var message = NewMessage(MsgType.MARKET_DATA_INCREMENTAL_REFRESH);
            message.SetField(new MDReqID(subscription.MdReqId));
            var sides = new List<Tuple<bool, char, decimal, decimal>>
            {
                Tuple.Create(subscription.Bids, MDEntryType.BID, subscription.LastBid, instrument.Bid),
                Tuple.Create(subscription.Offers, MDEntryType.OFFER, subscription.LastAsk, instrument.Ask),
            };
            // venues that name their levels ("entryids") give each the id of its side and price
            var entryIds = sessions.TryGetValue(subscription.SessionId, out var credentials) && credentials.EntryIds;
            foreach (var side in sides.Where(s => s.Item1 && s.Item3 != s.Item4))
            {
                var delete = NewEntry(side.Item2, side.Item3, MDUpdateAction.DELETE, instrument.Symbol);
                var add = NewEntry(side.Item2, side.Item4, MDUpdateAction.NEW, instrument.Symbol);
                foreach (var entry in side.Item3 == 0 ? new[] { add } : new[] { delete, add })
                {
                    if (entryIds)
                        entry.SetField(new MDEntryID(side.Item2 + entry.GetDecimal(Tags.MDEntryPx).ToString(CultureInfo.InvariantCulture)));
                    message.AddGroup(entry);
                }
            }
            subscription.LastBid = instrument.Bid;
            subscription.LastAsk = instrument.Ask;
            if (message.IsSetField(Tags.NoMDEntries))
                Send(message, subscription.SessionId);
        }

        /// <summary>
        /// Moves every price by up to three pips, sends the subscribers their quotes and fills
        /// the resting limit orders the new prices reach.
        /// </summary>
        private void Tick()
        {
            lock (sync)
            {
                foreach (var instrument in instruments.Values)
                    instrument.Mid += instrument.Pip * random.Next(-3, 4);
                foreach (var subscription in subscriptions)
                {
                    if (subscription.Incremental)
                        SendUpdate(subscription);
                    else
                        SendSnapshot(subscription);
                }
                foreach (var order in orders.Where(o => !o.Done).ToList())
                    TryFill(order);
            }
        }

        /// <summary>
        /// Venues that quote by mass quotes send a subscription's book as one quote set (its
        /// QuoteSetID the MDReqID) and the next one only once the client has acknowledged the last.
        /// </summary>
        private void SendMassQuote(MdSubscription subscription)
        {
            if (subscription.UnacknowledgedQuoteId != null)
                return;
            var instrument = subscription.Instrument;
            var entry = new Group(Tags.NoQuoteEntries, Tags.QuoteEntryID);
            entry.SetField(new QuoteEntryID("0"));
            entry.SetField(new BidSize(QuoteSize));
            entry.SetField(new OfferSize(QuoteSize));
            entry.SetField(new BidSpotRate(instrument.Bid));
            entry.SetField(new OfferSpotRate(instrument.Ask));
            var set = new Group(Tags.NoQuoteSets, Tags.QuoteSetID);
            set.SetField(new QuoteSetID(subscription.MdReqId));
            set.SetField(new TotNoQuoteEntries(1));
            set.AddGroup(entry);
            var message = NewMessage(MsgType.MASSQUOTE);
            subscription.UnacknowledgedQuoteId = NextId();
            message.SetField(new QuoteID(subscription.UnacknowledgedQuoteId));
            message.AddGroup(set);
            Send(message, subscription.SessionId);
        }

        private void OnMassQuoteAcknowledgement(Message message, SessionID sessionId)
        {
            var quoteId = message.IsSetField(Tags.QuoteID) ? message.GetString(Tags.QuoteID) : null;
            lock (sync)
            {
                foreach (var subscription in subscriptions.Where(s => s.SessionId.Equals(sessionId) && s.UnacknowledgedQuoteId == quoteId))
                    subscription.UnacknowledgedQuoteId = null;
            }
        }

        #endregion

        #region Orders

        private static bool IsFix42(SessionID sessionId)
        {
            return sessionId.BeginString == "FIX.4.2";
        }

        private Message GetExecutionReport(VenueOrder order, char execType, char ordStatus, decimal lastQty, decimal lastPx, string text = null)
        {
            var report = NewMessage(MsgType.EXECUTION_REPORT);
            report.SetField(new OrderID(order.OrderId));
            report.SetField(new ClOrdID(order.ClOrdId));
            if (order.OrigClOrdId != null)
                report.SetField(new OrigClOrdID(order.OrigClOrdId));
            report.SetField(new ExecID(NextId()));
            if (IsFix42(order.SessionId))
            {
                report.SetField(new ExecTransType(ExecTransType.NEW));
                if (execType == ExecType.TRADE)
                    execType = ordStatus;
            }
            report.SetField(new ExecType(execType));
            report.SetField(new OrdStatus(ordStatus));
            report.SetField(new Symbol(order.Instrument?.Symbol ?? string.Empty));
            report.SetField(new Side(order.Side));
            report.SetField(new OrderQty(order.Qty));
            report.SetField(new OrdType(order.OrdType));
            if (order.OrdType == OrdType.LIMIT)
                report.SetField(new Price(order.Price));
            if (order.OrdType == OrdType.STOP)
                report.SetField(new StopPx(order.StopPx));
            report.SetField(new TimeInForce(order.TimeInForce));
            report.SetField(new LeavesQty(order.Done ? 0 : order.Qty - order.CumQty));
            report.SetField(new CumQty(order.CumQty));
            report.SetField(new AvgPx(order.AvgPx));
            if (lastQty > 0)
            {
                report.SetField(new LastQty(lastQty));
                report.SetField(new LastPx(lastPx));
            }
            report.SetField(new TransactTime(DateTime.UtcNow));
            if (text != null)
                report.SetField(new Text(text));
            return report;
        }

        private void OnNewOrderSingle(Message message, SessionID sessionId)
        {
            var order = new VenueOrder
            {
                SessionId = sessionId,
                OrderId = NextId(),
                ClOrdId = message.GetString(Tags.ClOrdID),
                Instrument = FindInstrument(message.IsSetField(Tags.Symbol) ? message.GetString(Tags.Symbol) : null),
                Side = message.GetChar(Tags.Side),
                // the forex market and limit types of FIX 4.2 venues are taken as market and limit
                OrdType = message.GetChar(Tags.OrdType) == OrdType.FOREX_MARKET ? OrdType.MARKET : message.GetChar(Tags.OrdType) == OrdType.FOREX_LIMIT ? OrdType.LIMIT : message.GetChar(Tags.OrdType),
                Qty = message.GetDecimal(Tags.OrderQty),
                Price = message.IsSetField(Tags.Price) ? message.GetDecimal(Tags.Price) : 0,
                TimeInForce = message.IsSetField(Tags.TimeInForce) ? message.GetChar(Tags.TimeInForce) : QuickFix.Fields.TimeInForce.DAY,
            };
            // a stop order's trigger: its StopPx, or its Price where the venue takes it there
            order.StopPx = message.IsSetField(Tags.StopPx) ? message.GetDecimal(Tags.StopPx) : order.Price;
            lock (sync)
            {
                string error = null;
                if (sessions[sessionId].Routed && !message.Header.IsSetField(Tags.DeliverToLocationID))
                    error = "No desk to deliver to";
                else if (order.Instrument == null)
                    error = "Unknown symbol";
                else if (order.Qty <= 0)
                    error = "Incorrect quantity";
                else if (order.OrdType != OrdType.MARKET && order.OrdType != OrdType.LIMIT && order.OrdType != OrdType.STOP)
                    error = "Unsupported order type";
                else if (order.OrdType == OrdType.LIMIT && order.Price <= 0)
                    error = "Incorrect price";
                else if (order.OrdType == OrdType.STOP && order.StopPx <= 0)
                    error = "Incorrect stop price";
                if (error != null)
                {
                    order.Done = true;
                    var reject = GetExecutionReport(order, ExecType.REJECTED, OrdStatus.REJECTED, 0, 0, error);
                    if (message.IsSetField(Tags.Symbol)) // the order's symbol, known to the venue or not
                        reject.SetField(new Symbol(message.GetString(Tags.Symbol)));
                    Send(reject, sessionId);
                    return;
                }
                orders.Add(order);
                Send(GetExecutionReport(order, ExecType.NEW, OrdStatus.NEW, 0, 0), sessionId);
                TryFill(order);
            }
        }

        /// <summary>
        /// Market orders fill at once at the touch; a limit order fills when the touch reaches
        /// its price, and is cancelled when it does not at once and is immediate or cancel (or
        /// fill or kill); a stop order fills at the touch once the touch reaches its stop price.
        /// </summary>
        private void TryFill(VenueOrder order)
        {
            var buy = order.Side == Side.BUY;
            var touch = buy ? order.Instrument.Ask : order.Instrument.Bid;
            if (order.OrdType == OrdType.STOP && (buy ? touch < order.StopPx : touch > order.StopPx))
                return;
            if (order.OrdType == OrdType.LIMIT && (buy ? touch > order.Price : touch < order.Price))
            {
                if (order.TimeInForce == QuickFix.Fields.TimeInForce.IMMEDIATE_OR_CANCEL || order.TimeInForce == QuickFix.Fields.TimeInForce.FILL_OR_KILL)
                {
                    order.Done = true;
                    Send(GetExecutionReport(order, ExecType.CANCELED, OrdStatus.CANCELED, 0, 0, "Not filled at once"), order.SessionId);
                }
                return;
            }
            // The whole remaining quantity fills in one execution at the touch, whatever the size;
            // this venue sends no partial fills, so fill or kill acts just as immediate or cancel
            // does.
            var qty = order.Qty - order.CumQty;
            order.AvgPx = (order.AvgPx * order.CumQty + touch * qty) / order.Qty;
            order.CumQty = order.Qty;
            order.Done = true;
            Send(GetExecutionReport(order, ExecType.TRADE, OrdStatus.FILLED, qty, touch), order.SessionId);
        }

        /// <summary>
        /// The order a cancel or replace names by its OrigClOrdID, or without one by its OrderID,
        /// or else by its ClOrdID alone.
        /// </summary>
        private VenueOrder FindOpenOrder(Message message, SessionID sessionId)
        {
            if (!message.IsSetField(Tags.OrigClOrdID) && message.IsSetField(Tags.OrderID))
                return orders.FirstOrDefault(o => !o.Done && o.OrderId == message.GetString(Tags.OrderID) && o.SessionId.Equals(sessionId));
            var clOrdId = message.GetString(message.IsSetField(Tags.OrigClOrdID) ? Tags.OrigClOrdID : Tags.ClOrdID);
            return orders.FirstOrDefault(o => !o.Done && o.ClOrdId == clOrdId && o.SessionId.Equals(sessionId));
        }

        /// <summary>
        /// The order takes the request's ClOrdID, and its last one as OrigClOrdID, unless the
        /// request named it by that ClOrdID.
        /// </summary>
        private static void Rename(VenueOrder order, Message message)
        {
            var clOrdId = message.GetString(Tags.ClOrdID);
            if (clOrdId == order.ClOrdId)
                return;
            order.OrigClOrdId = order.ClOrdId;
            order.ClOrdId = clOrdId;
        }

        private void SendCancelReject(Message message, SessionID sessionId, char responseTo)
        {
            var reject = NewMessage(MsgType.ORDER_CANCEL_REJECT);
            reject.SetField(new OrderID("NONE"));
            reject.SetField(new ClOrdID(message.GetString(Tags.ClOrdID)));
            reject.SetField(new OrigClOrdID(message.GetString(message.IsSetField(Tags.OrigClOrdID) ? Tags.OrigClOrdID : Tags.ClOrdID)));
            reject.SetField(new OrdStatus(OrdStatus.REJECTED));
            reject.SetField(new CxlRejResponseTo(responseTo));
            reject.SetField(new CxlRejReason(CxlRejReason.UNKNOWN_ORDER));
            reject.SetField(new Text("Unknown order or order done"));
            Send(reject, sessionId);
        }

        private void OnOrderCancelRequest(Message message, SessionID sessionId)
        {
            lock (sync)
            {
                var order = FindOpenOrder(message, sessionId);
                if (order == null)
                {
                    SendCancelReject(message, sessionId, CxlRejResponseTo.ORDER_CANCEL_REQUEST);
                    return;
                }
                Rename(order, message);
                order.Done = true;
                Send(GetExecutionReport(order, ExecType.CANCELED, OrdStatus.CANCELED, 0, 0), sessionId);
            }
        }

        private void OnOrderCancelReplaceRequest(Message message, SessionID sessionId)
        {
            lock (sync)
            {
                var order = FindOpenOrder(message, sessionId);
                if (order == null)
                {
                    SendCancelReject(message, sessionId, CxlRejResponseTo.ORDER_CANCEL_REPLACE_REQUEST);
                    return;
                }
                Rename(order, message);
                if (message.IsSetField(Tags.OrderQty))
                    order.Qty = message.GetDecimal(Tags.OrderQty);
                if (message.IsSetField(Tags.Price))
                    order.Price = message.GetDecimal(Tags.Price);
                if (message.IsSetField(Tags.StopPx))
                    order.StopPx = message.GetDecimal(Tags.StopPx);
                var status = IsFix42(sessionId) ? OrdStatus.REPLACED : OrdStatus.NEW;
                Send(GetExecutionReport(order, ExecType.REPLACED, status, 0, 0), sessionId);
                // venues that confirm the replacing order ("replacenew") report it new too
                if (sessions.TryGetValue(sessionId, out var credentials) && credentials.ReplaceNew)
                    Send(GetExecutionReport(order, ExecType.NEW, OrdStatus.NEW, 0, 0), sessionId);
                TryFill(order);
            }
        }

        #endregion

        /// <summary>
        /// Venues that log users on after the session's logon ("users" in the sessions file) check
        /// the credentials of a user request (BE) and answer with the user's status (BF).
        /// </summary>
        private void OnUserRequest(Message message, SessionID sessionId)
        {
            sessions.TryGetValue(sessionId, out var credentials);
            var username = message.IsSetField(Tags.Username) ? message.GetString(Tags.Username) : null;
            var password = message.IsSetField(Tags.Password) ? message.GetString(Tags.Password) : null;
            var answer = NewMessage(MsgType.USER_RESPONSE);
            answer.SetField(new UserRequestID(message.GetString(Tags.UserRequestID)));
            answer.SetField(new Username(username ?? string.Empty));
            if (credentials != null && username == credentials.Username && password == credentials.Password)
                answer.SetField(new UserStatus(UserStatus.LOGGED_IN));
            else
            {
                answer.SetField(new UserStatus(UserStatus.PASSWORD_INCORRECT));
                answer.SetField(new UserStatusText("Invalid username or password"));
            }
            Send(answer, sessionId);
        }

        #region Instruments

        /// <summary>
        /// Venues that list their symbols unasked ("symbols" in the sessions file) send them after
        /// the logon as an incremental refresh, each entry with its price's decimal places (5071).
        /// </summary>
        private void SendSymbolList(SessionID sessionId)
        {
            var message = NewMessage(MsgType.MARKET_DATA_INCREMENTAL_REFRESH);
            foreach (var instrument in instruments.Values)
            {
                var entry = new Group(Tags.NoMDEntries, Tags.MDUpdateAction, new[] { Tags.MDUpdateAction, Tags.Symbol, 5071 });
                entry.SetField(new MDUpdateAction(MDUpdateAction.NEW));
                entry.SetField(new Symbol(instrument.Symbol));
                entry.SetField(new IntField(5071, -(int)Math.Log10((double)instrument.Pip)));
                message.AddGroup(entry);
            }
            Send(message, sessionId);
        }

        private IEnumerable<VenueInstrument> Matching(Message message)
        {
            // "NA": not applicable, as some venues' clients name no symbol
            var symbol = message.IsSetField(Tags.Symbol) ? message.GetString(Tags.Symbol) : null;
            return instruments.Values.Where(i => string.IsNullOrEmpty(symbol) || symbol == "NA" || i.Symbol == symbol).ToList();
        }

        private static void SetInstrumentFields(FieldMap map, VenueInstrument instrument)
        {
            map.SetField(new Symbol(instrument.Symbol));
            map.SetField(new SecurityType(SecurityType.FOREIGN_EXCHANGE_CONTRACT));
            map.SetField(new Currency(instrument.Symbol.Split('/')[0]));
        }

        private void OnSecurityListRequest(Message message, SessionID sessionId)
        {
            var list = Matching(message);
            var answer = NewMessage(MsgType.SECURITY_LIST);
            answer.SetField(new SecurityReqID(message.GetString(Tags.SecurityReqID)));
            answer.SetField(new SecurityResponseID(NextId()));
            answer.SetField(new SecurityRequestResult(SecurityRequestResult.VALID_REQUEST));
            answer.SetField(new TotNoRelatedSym(list.Count()));
            var pipFields = sessions.TryGetValue(sessionId, out var credentials) && credentials.PipFields;
            foreach (var instrument in list)
            {
                var group = new Group(Tags.NoRelatedSym, Tags.Symbol);
                SetInstrumentFields(group, instrument);
                if (credentials?.ProductFields == true)
                {
                    group.SetField(new ContractMultiplier(1));
                    group.SetField(new IntField(9080, 1));
                }
                if (pipFields)
                {
                    group.SetField(new DecimalField(9361, instrument.Pip));
                    group.SetField(new StringField(9362, instrument.Symbol.Split('/').Last()));
                }
                answer.AddGroup(group);
            }
            Send(answer, sessionId);
        }

        /// <summary>
        /// One SecurityDefinition per instrument, each telling the total.
        /// </summary>
        private void OnSecurityDefinitionRequest(Message message, SessionID sessionId)
        {
            var list = Matching(message).ToList();
            foreach (var instrument in list)
            {
                var answer = NewMessage(MsgType.SECURITY_DEFINITION);
                answer.SetField(new SecurityReqID(message.GetString(Tags.SecurityReqID)));
                answer.SetField(new SecurityResponseID(NextId()));
                answer.SetField(new SecurityResponseType(SecurityResponseType.LIST_OF_SECURITIES_RETURNED_PER_REQUEST));
                answer.SetField(new TotNumReports(list.Count));
                SetInstrumentFields(answer, instrument);
                Send(answer, sessionId);
            }
        }

        #endregion
    }
}
