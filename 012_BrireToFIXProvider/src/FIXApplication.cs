/*
 * Connects a trading framework's provider calls to a QuickFIX engine using FIX 4.4 message groups.
 * Subscribe, order and instrument-definition requests are built into messages and sent to a price
 * or trade session. Incoming messages are dispatched by MsgType to handlers that emit ticks,
 * level-2 books, execution reports, instrument definitions or errors. Three groups of dictionaries
 * link the two directions: pending definition requests by SecurityReqID, market data subscriptions
 * by MDReqID and by instrument, and orders by ClOrdID, order id and outgoing sequence number. The
 * market data and order maps each have their own lock and are emptied on logout of the matching
 * session type or on Clear. Outgoing messages pass through ToAdmin and ToApp, where FillMessage
 * adds the logon flag and records order sequence numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuickFix;
using QuickFix.Fields;
using BrireTo.FIXApplication;
using BrireTo.Providers;
using FIX44 = QuickFix.FIX44;

namespace BrireTo.FIXProvider
{
    /// <summary>
    /// Subclasses supply venue-specific behaviour by overriding the protected virtual builders and
    /// parsers, such as ParseSecurityList, which returns null in this class.
    /// </summary>
    public abstract class FIXApplication : QuickFIXApplication
    {
        #region Definition data

        /// <summary>
        /// Pending instrument definition requests keyed by request Id, which is also sent as
        /// SecurityReqID; an entry is removed once its end event is emitted. Unlike the other maps
        /// it is read and written without a lock.
        /// </summary>
        protected readonly Dictionary<string, InstrumentDefinitionRecord> InstrumentRecords;

        #endregion

        #region Market data

        /// <summary>
        /// Active subscriptions keyed by the MDReqID sent with them, so incoming refreshes and
        /// rejects, which quote MDReqID, can find their instrument and book tracker.
        /// </summary>
        protected readonly Dictionary<string, MdRecord> MdRecords;
        /// <summary>
        /// Reverse map from instrument to MDReqID, kept in step with MdRecords under MdLockObject.
        /// An entry means the instrument is subscribed, which makes Subscribe idempotent and lets
        /// Unsubscribe find the ID to disable.
        /// </summary>
        protected readonly Dictionary<Instrument, string> MdReqIDs;
        protected readonly Object MdLockObject;

        #endregion

        #region Order data
        /// <summary>
        /// Order records keyed by ClOrdID. A cancel or replace adds the same record under a new
        /// ClOrdID, so several keys can share one record until a Replaced report drops the original
        /// key.
        /// </summary>
        protected readonly Dictionary<string, OrderRecord> OrdRecords;
        /// <summary>
        /// Maps a framework order Id to the ClOrdID currently in force for that order; cancels and
        /// replaces read it to fill OrigClOrdID.
        /// </summary>
        protected readonly Dictionary<int, string> OrdClOrdIDs;
        /// <summary>
        /// Maps the MsgSeqNum of each outgoing NewOrderSingle to its ClOrdID, filled as orders
        /// leave, so a BusinessMessageReject quoting RefSeqNum can be traced back to its order.
        /// </summary>
        protected readonly Dictionary<int, string> OrdMsgNums;
        /// <summary>
        /// Guards the three order maps together; every access to them in this class goes through
        /// this lock.
        /// </summary>
        protected readonly Object OrdLockObject;
        #endregion

        #region Construction

        /// <summary>
        /// Only creates the empty maps and the two lock objects.
        /// </summary>
        protected FIXApplication()
        {
            InstrumentRecords = new Dictionary<string, InstrumentDefinitionRecord>();

            MdRecords = new Dictionary<string, MdRecord>();
            MdReqIDs = new Dictionary<Instrument, string>();
            MdLockObject = new Object();

            OrdRecords = new Dictionary<string, OrderRecord>();
            OrdClOrdIDs = new Dictionary<int, string>();
            OrdMsgNums = new Dictionary<int, string>();
            OrdLockObject = new Object();
        }

        #endregion

        #region Application messages

        /// <summary>
        /// Session-level and application messages share one dispatcher, so a session Reject, which
        /// arrives as an admin message, reaches the same handler table as business messages.
        /// </summary>
        public override void FromAdmin(Message message, SessionID sessionId)
        {
            OnMessage(message, sessionId);
        }

        public override void FromApp(Message message, SessionID sessionId)
        {
            OnMessage(message, sessionId);
        }

        /// <summary>
        /// The session info is cast to FIXSessionInfo; when the cast yields null, FillMessage
        /// leaves the message untouched.
        /// </summary>
        public override void ToAdmin(Message message, SessionID sessionId)
        {
            FillMessage(message, GetSessionInfoByID(sessionId) as FIXSessionInfo);
        }

        /// <summary>
        /// Runs for every outgoing application message, including the market data and order
        /// requests sent below, so a NewOrderSingle is recorded by sequence number here rather than
        /// where it is built.
        /// </summary>
        public override void ToApp(Message message, SessionID sessionId)
        {
            FillMessage(message, GetSessionInfoByID(sessionId) as FIXSessionInfo);
        }

        #endregion

        #region Session events

        /// <summary>
        /// Base logout handling runs first. Then only the maps belonging to the session's type are
        /// emptied, so a price session dropping leaves working orders tracked and the reverse.
        /// After a price logout MdReqIDs is empty, so a later Subscribe for any instrument sends a
        /// fresh request.
        /// </summary>
        public override void OnLogout(SessionID sessionId)
        {
            base.OnLogout(sessionId);
            if (GetSessionInfoByID(sessionId).Type == SessionType.Price)
            {
                lock (MdLockObject)
                {
                    MdRecords.Clear();
                    MdReqIDs.Clear();
                }
            }
            if (GetSessionInfoByID(sessionId).Type == SessionType.Trade)
            {
                lock (OrdLockObject)
                {
                    OrdMsgNums.Clear();
                    OrdClOrdIDs.Clear();
                    OrdRecords.Clear();
                }
            }
        }
        #endregion

        #region Provider requests

        /// <summary>
        /// Registration happens under the lock and the send outside it. Two concurrent calls for
        /// one instrument therefore produce a single request: the second finds the MDReqID already
        /// present and returns. The request uses SubscriptionRequestType 1, which in FIX asks for a
        /// snapshot plus updates.
        /// </summary>
        public override void Subscribe(Instrument instrument)
        {
            SessionID sessionId = GetSessionIDByType(SessionType.Price);
            FIXSessionInfo sessionInfo = GetSessionInfoByID(sessionId) as FIXSessionInfo;
            MdRecord mdRecord = null;
            string mdReqID;
            bool isSubscribe = false;
            lock (MdLockObject)
            {
                if (!MdReqIDs.TryGetValue(instrument, out mdReqID))
                {
                    // The tracker's depth comes from the price session settings through GetMdData
                    // and is fixed when the subscription is made.
                    mdRecord = new MdRecord(instrument, GetMdData(sessionInfo));
                    mdReqID = GetNextMDReqID();
                    MdRecords.Add(mdReqID, mdRecord);
                    MdReqIDs.Add(instrument, mdReqID);
                    isSubscribe = true;
                }
            }
            // An instrument that is already subscribed is a no-op; no second request is sent.
            if (!isSubscribe)
                return;

            // mdRecord is non-null here because isSubscribe is set only after the record is
            // created.
            Message message = GetMarketDataRequest(mdRecord);
            if (message == null)
                return;
            // MDReqID and the request type are added after building, because GetMarketDataRequest
            // is shared with Unsubscribe and sets neither.
            message.SetField(new MDReqID(mdReqID));
            message.SetField(new SubscriptionRequestType('1'));
            Session.SendToTarget(message, GetSessionIDByType(SessionType.Price));
        }

        /// <summary>
        /// Mirror of Subscribe. The record is removed from both maps before the disable request is
        /// sent, so refreshes that still arrive for this MDReqID find no record in the refresh
        /// handlers and are dropped. An instrument that is not subscribed returns without sending.
        /// </summary>
        public override void Unsubscribe(Instrument instrument)
        {
            MdRecord mdRecord = null;
            string mdReqID;
            bool isUnsubscribe = false;
            lock (MdLockObject)
            {
                if (MdReqIDs.TryGetValue(instrument, out mdReqID))
                {
                    mdRecord = MdRecords[mdReqID];
                    MdRecords.Remove(mdReqID);
                    MdReqIDs.Remove(instrument);
                    isUnsubscribe = true;
                }
            }
            if (!isUnsubscribe)
                return;

            // The removed record is reused to rebuild the same depth, entry types and symbol; the
            // MDReqID below names the subscription being disabled.
            Message message = GetMarketDataRequest(mdRecord);
            if (message == null)
                return;
            message.SetField(new MDReqID(mdReqID));
            // In FIX, SubscriptionRequestType 2 disables the earlier subscription that has the
            // same MDReqID.
            message.SetField(new SubscriptionRequestType('2'));
            Session.SendToTarget(message, GetSessionIDByType(SessionType.Price));
        }

        /// <summary>
        /// The order is registered before the message is sent, so an execution report quoting this
        /// ClOrdID always finds its record. Dictionary.Add throws if the ClOrdID or the order Id is
        /// already present, so each command must carry new values.
        /// </summary>
        public override void ExecutionCommandSend(ExecutionCommand command)
        {
            string clOrdID = command.ClOrderId;
            lock (OrdLockObject)
            {
                OrdRecords.Add(clOrdID, new OrderRecord(command.Order));
                OrdClOrdIDs.Add(command.OrderId, clOrdID);
            }
            Message message = GetExecutionRequest(command);
            if (message == null)
                return;
            message.SetField(new ClOrdID(clOrdID));
            Session.SendToTarget(message, GetSessionIDByType(SessionType.Trade));
        }

        /// <summary>
        /// Each cancel gets a fresh ClOrdID. OrigClOrdID is taken from OrdClOrdIDs, the ClOrdID
        /// currently in force for the order. An order Id never sent through here is rejected
        /// through Reject and nothing is sent.
        /// </summary>
        public override void ExecutionCommandCancel(ExecutionCommand command)
        {
            string origClOrdID;
            string clOrdID = GetNextClOrdID();
            lock (OrdLockObject)
            {
                if (!OrdClOrdIDs.TryGetValue(command.OrderId, out origClOrdID))
                {
                    // Reject is called while OrdLockObject is held; the return releases the lock
                    // and skips sending.
                    Reject(command, "Unknown order id - {0}", command.OrderId);
                    return;
                }
                OrderRecord record = OrdRecords[origClOrdID];
                // The same record is stored under the new key, so reports answering this cancel
                // quote the new ClOrdID and still resolve to the original order. OrdClOrdIDs keeps
                // pointing at the original ClOrdID.
                OrdRecords.Add(clOrdID, record);
            }
            Message message = GetExecutionRequest(command);
            if (message == null)
                return;
            message.SetField(new ClOrdID(clOrdID));
            message.SetField(new OrigClOrdID(origClOrdID));
            Session.SendToTarget(message, GetSessionIDByType(SessionType.Trade));
        }

        /// <summary>
        /// Same bookkeeping as ExecutionCommandCancel, but sent as an OrderCancelReplaceRequest.
        /// The new ClOrdID becomes the order's current one only when a Replaced execution report
        /// arrives in ParseExecutionReport.
        /// </summary>
        public override void ExecutionCommandReplace(ExecutionCommand command)
        {
            string origClOrdID;
            string clOrdID = GetNextClOrdID();
            lock (OrdLockObject)
            {
                if (!OrdClOrdIDs.TryGetValue(command.OrderId, out origClOrdID))
                {
                    Reject(command, "Unknown order id - {0}", command.OrderId);
                    return;
                }
                OrderRecord record = OrdRecords[origClOrdID];
                // Example: order 7 sent as A; the replace sends B with OrigClOrdID A. A and B then
                // map to one record until a report with ExecType 5 for B removes A and sets
                // OrdClOrdIDs[7] to B.
                OrdRecords.Add(clOrdID, record);
            }
            Message message = GetExecutionRequest(command);
            if (message == null)
                return;
            message.SetField(new ClOrdID(clOrdID));
            message.SetField(new OrigClOrdID(origClOrdID));
            Session.SendToTarget(message, GetSessionIDByType(SessionType.Trade));
        }

        /// <summary>
        /// Empties the market data and order state under their separate locks; pending instrument
        /// definition requests in InstrumentRecords are kept.
        /// </summary>
        public override void Clear()
        {
            lock (MdLockObject)
            {
                MdRecords.Clear();
                MdReqIDs.Clear();
            }
            lock (OrdLockObject)
            {
                OrdMsgNums.Clear();
                OrdRecords.Clear();
                OrdClOrdIDs.Clear();
            }
        }
        #endregion

        #region Encoding messages

        /// <summary>
        /// Only Logon and NewOrderSingle are changed; every other outgoing message passes through
        /// unchanged. A null message or null session info returns early.
        /// </summary>
        protected virtual void FillMessage(Message message, FIXSessionInfo sessionInfo)
        {
            if (message == null || sessionInfo == null)
                return;
            string type = message.Header.GetString(Tags.MsgType);
            switch (type)
            {
                case MsgType.LOGON:
                    FillLogon(message, sessionInfo);
                    break;
                case MsgType.ORDER_SINGLE:
                    FillNewOrderSingle(message, sessionInfo);
                    break;
            }
        }

        /// <summary>
        /// ToAdmin runs for every logon, so the session's flag is written on each reconnect as well
        /// as on the first logon.
        /// </summary>
        protected virtual void FillLogon(Message message, FIXSessionInfo sessionInfo)
        {
            message.SetField(new ResetSeqNumFlag(sessionInfo.ResetSeqNumFlag));
        }

        /// <summary>
        /// Reads MsgSeqNum from the outgoing header, which the session has set by the time ToApp
        /// runs, and needs the ClOrdID that ExecutionCommandSend put in the body. The indexer
        /// overwrites an earlier entry, so after a sequence reset a reused number maps to the
        /// newest order.
        /// </summary>
        protected virtual void FillNewOrderSingle(Message message, FIXSessionInfo sessionInfo)
        {
            lock (OrdLockObject)
            {
                OrdMsgNums[message.Header.GetInt(Tags.MsgSeqNum)] = message.GetString(Tags.ClOrdID);
            }
        }

        /// <summary>
        /// Builds the body shared by subscribe and unsubscribe requests: depth from the record,
        /// incremental updates, an aggregated book, three entry types and a single related symbol.
        /// The caller adds MDReqID and SubscriptionRequestType.
        /// </summary>
        protected virtual Message GetMarketDataRequest(MdRecord mdRecord)
        {
            Message message = GetMessage(MsgType.MARKET_DATA_REQUEST);

            message.SetField(new MarketDepth(mdRecord.Data.MarketDepth));
            message.SetField(new MDUpdateType(MDUpdateType.INCREMENTAL_REFRESH));
            message.SetField(new AggregatedBook(true));

            // One NoMDEntryTypes group is added for each of bid, offer and trade.
            foreach (char mdEntryType in new char[] { MDEntryType.BID, MDEntryType.OFFER, MDEntryType.TRADE })
            {
                FIX44.MarketDataRequest.NoMDEntryTypesGroup mdEntryTypesGroup = new FIX44.MarketDataRequest.NoMDEntryTypesGroup();
                mdEntryTypesGroup.MDEntryType = new MDEntryType(mdEntryType);
                message.AddGroup(mdEntryTypesGroup);
            }

            FIX44.MarketDataRequest.NoRelatedSymGroup noRelatedSymGroup = new FIX44.MarketDataRequest.NoRelatedSymGroup();
            // The symbol is resolved for this provider's id, as in GetExecutionRequest, rather
            // than taken from the instrument's own Symbol.
            noRelatedSymGroup.Symbol = new Symbol(mdRecord.Instrument.GetSymbol(Provider.Id));
            message.AddGroup(noRelatedSymGroup);
            return message;
        }

        /// <summary>
        /// Turns a command into a NewOrderSingle, OrderCancelRequest or OrderCancelReplaceRequest
        /// with the same field set for all three; ClOrdID and OrigClOrdID are left to the callers.
        /// Any other command type returns null without a Reject. An unsupported side, order type or
        /// time in force calls Reject and returns null, and the callers then send nothing.
        /// </summary>
        protected virtual Message GetExecutionRequest(ExecutionCommand command)
        {
            // A command without a timestamp, meaning DateTime.MinValue, is stamped with the local
            // time now; TransactTime below converts either value to UTC.
            DateTime now = command.DateTime > DateTime.MinValue ? command.DateTime : DateTime.Now;
            string msgType;
            switch (command.Type)
            {
                case ExecutionCommandType.SendOrder:
                    msgType = MsgType.ORDER_SINGLE;
                    break;
                case ExecutionCommandType.CancelOrder:
                    msgType = MsgType.ORDER_CANCEL_REQUEST;
                    break;
                case ExecutionCommandType.ReplaceOrder:
                    msgType = MsgType.ORDER_CANCEL_REPLACE_REQUEST;
                    break;
                default:
                    return null;
            }
            Message message = GetMessage(msgType);
            message.SetField(new Symbol(command.Instrument.GetSymbol(Provider.Id)));
            message.SetField(new Currency(CurrencyId.GetName(command.Instrument.GetCurrencyId(Provider.Id))));
            message.SetField(new TransactTime(now.ToUniversalTime()));
            message.SetField(new OrderQty(command.Qty));
            // Optional fields are sent only when set: a blank ExecInst, a MinQty of zero or below,
            // and an expiry of MinValue are all left out.
            if (!string.IsNullOrWhiteSpace(command.ExecInst))
            {
                message.SetField(new ExecInst(command.ExecInst));
            }
            if (command.MinQty > 0m)
            {
                message.SetField(new MinQty(command.MinQty));
            }
            if (command.ExpireTime > DateTime.MinValue)
            {
                message.SetField(new ExpireDate(command.ExpireTime.ToString("yyyyMMdd")));
            }
            Side side;
            switch (command.Side)
            {
                case OrderSide.Buy:
                    side = new Side(Side.BUY);
                    break;
                case OrderSide.Sell:
                    side = new Side(Side.SELL);
                    break;
                default:
                    Reject(command, "Unsupported order side - {0}", command.Side);
                    return null;
            }
            message.SetField(side);
            OrdType ordType;
            switch (command.OrdType)
            {
                case OrderType.Market:
                    ordType = new OrdType(OrdType.MARKET);
                    break;
                case OrderType.Limit:
                    ordType = new OrdType(OrdType.LIMIT);
                    // Limit and stop-limit orders carry Price, and stop and stop-limit orders
                    // carry StopPx; market orders carry neither. The command's prices are cast to
                    // decimal for the QuickFIX fields.
                    message.SetField(new QuickFix.Fields.Price((decimal)command.Price));
                    break;
                case OrderType.Stop:
                    ordType = new OrdType(OrdType.STOP);
                    message.SetField(new StopPx((decimal)command.StopPx));
                    break;
                case OrderType.StopLimit:
                    ordType = new OrdType(OrdType.STOP_LIMIT);
                    message.SetField(new QuickFix.Fields.Price((decimal)command.Price));
                    message.SetField(new StopPx((decimal)command.StopPx));
                    break;
                default:
                    Reject(command, "Unsupported order type - {0}", command.OrdType);
                    return null;
            }
            message.SetField(ordType);
            QuickFix.Fields.TimeInForce timeInForce;
            switch (command.TimeInForce)
            {
                case TimeInForce.Day:
                    timeInForce = new QuickFix.Fields.TimeInForce(QuickFix.Fields.TimeInForce.DAY);
                    break;
                case TimeInForce.GoodTillCancel:
                    timeInForce = new QuickFix.Fields.TimeInForce(QuickFix.Fields.TimeInForce.GOOD_TILL_CANCEL);
                    break;
                case TimeInForce.ImmediateOrCancel:
                    timeInForce = new QuickFix.Fields.TimeInForce(QuickFix.Fields.TimeInForce.IMMEDIATE_OR_CANCEL);
                    break;
                case TimeInForce.FillOrKill:
                    timeInForce = new QuickFix.Fields.TimeInForce(QuickFix.Fields.TimeInForce.FILL_OR_KILL);
                    break;
                case TimeInForce.GoodTillDate:
                    timeInForce = new QuickFix.Fields.TimeInForce(QuickFix.Fields.TimeInForce.GOOD_TILL_DATE);
                    // GoodTillDate writes ExpireDate again from the same ExpireTime and format, so
                    // the value matches the one set above when an expiry was given.
                    message.SetField(new ExpireDate(command.ExpireTime.ToString("yyyyMMdd")));
                    break;
                default:
                    Reject(command, "Unsupported time in force - {0}", command.TimeInForce);
                    return null;
            }
            message.SetField(timeInForce);
            return message;
        }

        /// <summary>
        /// Asks for security definitions matching the optional filters. Each filter is sent only
        /// when present, and SecurityReqID is the request Id so that replies can be matched in
        /// InstrumentRecords.
        /// </summary>
        protected virtual Message GetSecurityDefinitionRequest(InstrumentDefinitionRequest request)
        {
            Message message = GetMessage(MsgType.SECURITY_DEFINITION_REQUEST);

            message.SetField(new SecurityReqID(request.Id));
            message.SetField(new SecurityRequestType(3));
            if (!string.IsNullOrEmpty(request.FilterSymbol))
                message.SetField(new Symbol(request.FilterSymbol));
            if (!string.IsNullOrEmpty(request.FilterExchange))
                message.SetField(new SecurityExchange(request.FilterExchange));
            // The converter maps the requested instrument type to a FIX SecurityType string; a
            // null result leaves the field out, so no type filter is sent.
            string securityType = FIXTypeConverter.SecurityType.Convert(request.FilterType);
            if (securityType != null)
                message.SetField(new QuickFix.Fields.SecurityType(securityType));
            return message;
        }

        /// <summary>
        /// An empty FilterSymbol asks for all securities, otherwise only that symbol. Exchange and
        /// type filters are not sent; OnSecurityList applies them locally through FilterInstrument.
        /// </summary>
        protected virtual Message GetSecurityListRequest(InstrumentDefinitionRequest request)
        {
            Message message = GetMessage(MsgType.SECURITY_LIST_REQUEST);

            message.SetField(new SecurityReqID(request.Id));
            if (string.IsNullOrEmpty(request.FilterSymbol))
            {
                message.SetField(new SecurityListRequestType(SecurityListRequestType.ALL_SECURITIES));
            }
            else
            {
                message.SetField(new SecurityListRequestType(SecurityListRequestType.SYMBOL));
                message.SetField(new Symbol(request.FilterSymbol));
            }
            return message;
        }

        /// <summary>
        /// Sends on the price session; with no price session the request ends at once with Failure.
        /// The record is registered before sending so the first reply finds it, and Dictionary.Add
        /// throws if a request with the same Id is still pending.
        /// </summary>
        protected virtual void SendSecurityDefinitionRequest(InstrumentDefinitionRequest request)
        {
            SessionID sessionId = GetSessionIDByType(SessionType.Price);
            if (sessionId == null)
            {
                EmitInstrumentDefinitionEnd(request.Id, RequestResult.Failure, "PRICE session is not defined.");
                return;
            }
            Message message = GetSecurityDefinitionRequest(request);
            if (message == null)
                return;
            InstrumentRecords.Add(request.Id, new InstrumentDefinitionRecord(request));
            Session.SendToTarget(message, sessionId);
        }

        /// <summary>
        /// Same flow as SendSecurityDefinitionRequest with a SecurityListRequest; OnSecurityList
        /// ends the request when the reply arrives.
        /// </summary>
        protected virtual void SendSecurityListRequest(InstrumentDefinitionRequest request)
        {
            SessionID sessionId = GetSessionIDByType(SessionType.Price);
            if (sessionId == null)
            {
                EmitInstrumentDefinitionEnd(request.Id, RequestResult.Failure, "PRICE session is not defined.");
                return;
            }
            Message message = GetSecurityListRequest(request);
            if (message == null)
                return;
            InstrumentRecords.Add(request.Id, new InstrumentDefinitionRecord(request));
            Session.SendToTarget(message, sessionId);
        }

        #endregion

        #region Decoding messages

        /// <summary>
        /// Dispatches on the header MsgType. Messages without it, and types not listed, are
        /// ignored.
        /// </summary>
        protected virtual void OnMessage(Message message, SessionID sessionId)
        {
            if (!message.Header.IsSetField(Tags.MsgType))
                return;
            switch (message.Header.GetString(Tags.MsgType))
            {
                case MsgType.REJECT:
                    OnReject(message, sessionId);
                    break;
                case MsgType.BUSINESS_MESSAGE_REJECT:
                    OnBusinessMessageReject(message, sessionId);
                    break;
                case MsgType.MARKET_DATA_REQUEST_REJECT:
                    OnMarketDataRequestReject(message, sessionId);
                    break;
                case MsgType.MARKET_DATA_SNAPSHOT_FULL_REFRESH:
                    OnMarketDataSnapshotFullRefresh(message, sessionId);
                    break;
                case MsgType.MARKET_DATA_INCREMENTAL_REFRESH:
                    OnMarketDataIncrementalRefresh(message, sessionId);
                    break;
                case MsgType.EXECUTION_REPORT:
                    OnExecutionReport(message, sessionId);
                    break;
                case MsgType.ORDER_CANCEL_REJECT:
                    OnOrderCancelReject(message, sessionId);
                    break;
                case MsgType.SECURITY_DEFINITION:
                    OnSecurityDefinition(message, sessionId);
                    break;
                case MsgType.SECURITY_LIST:
                    OnSecurityList(message, sessionId);
                    break;
            }
        }

        /// <summary>
        /// A session-level reject is only reported as an error and is not tied to an order, even
        /// when RefSeqNum names an outgoing NewOrderSingle. Missing numeric fields show as 0, and
        /// missing text fields show as empty in the formatted message.
        /// </summary>
        protected virtual void OnReject(Message message, SessionID sessionId)
        {
            int msgNum = message.IsSetField(Tags.RefSeqNum) ? message.GetInt(Tags.RefSeqNum) : 0;
            string msgType = message.IsSetField(Tags.RefMsgType) ? message.GetString(Tags.RefMsgType) : null;
            int tagNum = message.IsSetField(Tags.RefTagID) ? message.GetInt(Tags.RefTagID) : 0;
            int reason = message.IsSetField(Tags.SessionRejectReason) ? message.GetInt(Tags.SessionRejectReason) : 0;
            string text = message.IsSetField(Tags.Text) ? message.GetString(Tags.Text) : null;
            EmitError(string.Format("MessageReject: MsgNum: {0}, MsgType: {1}, ", msgNum, msgType) +
                string.Format("TagNum: {0}, Reason: {1}, Text: {2}", tagNum, reason, text));
        }

        /// <summary>
        /// Tries to turn a business reject into an order rejection. RefSeqNum is looked up in
        /// OrdMsgNums to get the ClOrdID, then in OrdRecords to get the order. Example: a
        /// NewOrderSingle sent with MsgSeqNum 57 and ClOrdID A is recorded as 57 to A, so a reject
        /// quoting RefSeqNum 57 rejects A's order. If any step fails, the reject is only logged
        /// with its reference fields.
        /// </summary>
        protected virtual void OnBusinessMessageReject(Message message, SessionID sessionId)
        {
            int msgNum = message.IsSetField(Tags.RefSeqNum) ? message.GetInt(Tags.RefSeqNum) : 0;
            Order order = null;
            lock (OrdLockObject)
            {
                string clOrdID = null;
                // OrdMsgNums holds the trade session's sequence numbers; the price session numbers its own.
                if (GetSessionInfoByID(sessionId).Type == SessionType.Trade)
                    OrdMsgNums.TryGetValue(msgNum, out clOrdID);
                // clOrdID stays null for a price session or for a sequence number that no
                // NewOrderSingle used.
                if (clOrdID != null)
                {
                    OrderRecord record;
                    OrdRecords.TryGetValue(clOrdID, out record);
                    if (record != null)
                        order = record.Order;
                }
            }
            if (order == null)
            {
                string msgType = message.IsSetField(Tags.RefMsgType) ? message.GetString(Tags.RefMsgType) : null;
                int reason = message.IsSetField(Tags.BusinessRejectReason) ? message.GetInt(Tags.BusinessRejectReason) : 0;
                string text = message.IsSetField(Tags.Text) ? message.GetString(Tags.Text) : null;
                EmitError(string.Format("BusinessMessageReject: MsgNum: {0}, MsgType: {1}, Reason: {2}, Text: {3}", msgNum, msgType, reason, text));
                return;
            }
            // The rejected report takes LeavesQty, CumQty and AvgPx from the order itself, because
            // the reject message carries none of them.
            ExecutionReport executionReport = new ExecutionReport(order)
            {
                DateTime = Framework.Clock.DateTime,
                ExecType = ExecType.Rejected,
                OrdStatus = OrderStatus.Rejected,
                LeavesQty = order.LeavesQty,
                CumQty = order.CumQty,
                AvgPx = order.AvgPx
            };
            EmitExecutionReport(executionReport);
        }

        /// <summary>
        /// A rejected subscription is dropped from both maps, so a later Subscribe for the
        /// instrument sends a new request. A reject with no MDReqID, or with an unknown one, is
        /// ignored without an error.
        /// </summary>
        protected virtual void OnMarketDataRequestReject(Message message, SessionID sessionId)
        {
            string mdReqID = message.IsSetField(Tags.MDReqID) ? message.GetString(Tags.MDReqID) : string.Empty;
            MdRecord record;
            lock (MdLockObject)
            {
                MdRecords.TryGetValue(mdReqID, out record);
                if (record == null)
                    return;
                MdRecords.Remove(mdReqID);
                MdReqIDs.Remove(record.Instrument);
            }
            // A missing MDReqRejReason shows as '\0' in the error text.
            char reason = message.IsSetField(Tags.MDReqRejReason) ? message.GetChar(Tags.MDReqRejReason) : '\0';
            string text = message.IsSetField(Tags.Text) ? message.GetString(Tags.Text) : null;
            EmitError(string.Format("MarketDataRequestReject: {0}, Reason: {1}, Text: {2}", record.Instrument, reason, text));
        }

        /// <summary>
        /// The lock covers only the lookup; the tracker is then used outside MdLockObject. A
        /// snapshot whose MDReqID is missing or not subscribed is dropped.
        /// </summary>
        protected virtual void OnMarketDataSnapshotFullRefresh(Message message, SessionID sessionId)
        {
            string mdReqID = message.IsSetField(Tags.MDReqID) ? message.GetString(Tags.MDReqID) : string.Empty;
            MdRecord record;
            lock (MdLockObject)
            {
                MdRecords.TryGetValue(mdReqID, out record);
            }
            if (record == null)
                return;
            Level2Snapshot level2Snapshot = ParseMarketDataSnapshotFullRefresh(message, record);
            if (level2Snapshot == null)
                return;
            EmitLevel2Snapshot(record.Instrument, level2Snapshot);
        }

        /// <summary>
        /// Incremental counterpart of the snapshot handler: it looks up the record the same way and
        /// emits a Level2Update instead of a snapshot.
        /// </summary>
        protected virtual void OnMarketDataIncrementalRefresh(Message message, SessionID sessionId)
        {
            string mdReqID = message.IsSetField(Tags.MDReqID) ? message.GetString(Tags.MDReqID) : string.Empty;
            MdRecord record;
            lock (MdLockObject)
            {
                MdRecords.TryGetValue(mdReqID, out record);
            }
            if (record == null)
                return;
            Level2Update level2Update = ParseMarketDataIncrementalRefresh(message, record);
            if (level2Update == null)
                return;
            EmitLevel2Update(record.Instrument, level2Update);
        }

        /// <summary>
        /// ParseExecutionReport does the order lookup and the ClOrdID bookkeeping; a null result
        /// means it has already emitted an error.
        /// </summary>
        protected virtual void OnExecutionReport(Message message, SessionID sessionId)
        {
            ExecutionReport executionReport = ParseExecutionReport(message);
            if (executionReport == null)
                return;
            EmitExecutionReport(executionReport);
        }

        /// <summary>
        /// Looks the order up by OrigClOrdID, the ClOrdID in force when the cancel or replace was
        /// sent. That key still maps to the order because cancel and replace requests keep the
        /// original key. Unknown IDs are reported as errors.
        /// </summary>
        protected virtual void OnOrderCancelReject(Message message, SessionID sessionId)
        {
            string clOrdID = message.IsSetField(Tags.OrigClOrdID) ? message.GetString(Tags.OrigClOrdID) : string.Empty;
            OrderRecord record;
            lock (OrdLockObject)
            {
                if (!OrdRecords.TryGetValue(clOrdID, out record))
                {
                    EmitError("OrderCancelReject: Unknown OrigClOrdID - " + clOrdID);
                    return;
                }
            }
            ExecutionReport executionReport = ParseOrderCancelReject(message, record);
            if (executionReport == null)
                return;
            EmitExecutionReport(executionReport);
        }

        /// <summary>
        /// Definitions for one request can arrive as several messages, each parsed into one
        /// instrument. Each message lowers Leaves; a message that fails to parse or is filtered out
        /// also lowers Total, so Total ends as the count emitted. Example with TotNoRelatedSym 3
        /// and the second message filtered: Leaves falls 2, 1, 0 and Total goes 3, 2, 2, then the
        /// request ends with 2 found.
        /// </summary>
        protected virtual void OnSecurityDefinition(Message message, SessionID sessionId)
        {
            string securityReqID = message.IsSetField(Tags.SecurityReqID) ? message.GetString(Tags.SecurityReqID) : string.Empty;
            InstrumentDefinitionRecord record;
            // Replies to requests not in InstrumentRecords, including requests that have already
            // ended, are ignored.
            if (!InstrumentRecords.TryGetValue(securityReqID, out record))
                return;
            int totalNoRelatedSym = message.IsSetField(Tags.TotNoRelatedSym) ? message.GetInt(Tags.TotNoRelatedSym) : 0;
            // Total starts equal to Leaves and falls at most once per message while Leaves falls
            // every time, so it never drops below Leaves and this branch runs only on a request's
            // first message. A missing TotNoRelatedSym reads as 0, so such a request ends after
            // its first message.
            if (record.Total == 0)
            {
                record.Total = totalNoRelatedSym;
                record.Leaves = totalNoRelatedSym;
            }
            record.Leaves--;
            Instrument instrument = ParseSecurityDefinition(message);
            if (instrument != null && !(FilterInstrument(instrument, record.Request)))
            {
                // The third argument is the running Total, which can still shrink if later
                // messages are filtered out.
                EmitInstrumentDefinition(securityReqID, new Instrument[] { instrument }, record.Total);
            }
            else
            {
                record.Total--;
            }
            if (record.Leaves < 1)
            {
                InstrumentRecords.Remove(securityReqID);
                EmitInstrumentDefinitionEnd(securityReqID, RequestResult.Success, string.Format("{0} instrument(s) found.", record.Total));
            }
        }

        /// <summary>
        /// The whole list is handled in one message: its instruments are filtered, emitted
        /// together, and the request ends at once with Success. When ParseSecurityList returns
        /// null, nothing is emitted and the end reports the record's Total unchanged.
        /// </summary>
        protected virtual void OnSecurityList(Message message, SessionID sessionId)
        {
            string securityReqID = message.IsSetField(Tags.SecurityReqID) ? message.GetString(Tags.SecurityReqID) : string.Empty;
            InstrumentDefinitionRecord record;
            if (!InstrumentRecords.TryGetValue(securityReqID, out record))
                return;
            Instrument[] instruments = ParseSecurityList(message);
            if (instruments != null)
            {
                instruments = instruments.Where(instrument => !FilterInstrument(instrument, record.Request)).ToArray();
            }
            if (instruments != null)
            {
                record.Total = instruments.Length;
                EmitInstrumentDefinition(securityReqID, instruments, record.Total);
            }
            InstrumentRecords.Remove(securityReqID);
            EmitInstrumentDefinitionEnd(securityReqID, RequestResult.Success, string.Format("{0} instrument(s) found.", record.Total));
        }

        /// <summary>
        /// Every entry is fed to the tracker with update action '0', the FIX value for New, between
        /// BeginSnapshot and EndUpdate. A missing price or size becomes -1 and a missing position
        /// becomes 0, and all entries are stamped with the header's SendingTime. The ticks the
        /// tracker produced are emitted before the snapshot is returned.
        /// </summary>
        protected virtual Level2Snapshot ParseMarketDataSnapshotFullRefresh(Message message, MdRecord mdRecord)
        {
            // Snapshot processing
            mdRecord.Tracker.BeginSnapshot();

            DateTime updateDT = message.Header.GetDateTime(Tags.SendingTime);
            int noMdEntries = message.IsSetField(Tags.NoMDEntries) ? message.GetInt(Tags.NoMDEntries) : 0;
            // QuickFIX numbers repeating groups from 1, hence i runs from 1 to NoMDEntries.
            for (int i = 1; i <= noMdEntries; i++)
            {
                FIX44.MarketDataSnapshotFullRefresh.NoMDEntriesGroup noMdEntriesGroup = new FIX44.MarketDataSnapshotFullRefresh.NoMDEntriesGroup();
                message.GetGroup(i, noMdEntriesGroup);

                char mdEntryType = noMdEntriesGroup.MDEntryType.Obj;
                int position = noMdEntriesGroup.IsSetMDEntryPositionNo() ? noMdEntriesGroup.MDEntryPositionNo.Obj : 0;
                double price = noMdEntriesGroup.IsSetMDEntryPx() ? (double)noMdEntriesGroup.MDEntryPx.Obj : -1;
                // Size is cast to int, so any fractional part of an entry size is dropped.
                int volume = noMdEntriesGroup.IsSetMDEntrySize() ? (int)noMdEntriesGroup.MDEntrySize.Obj : -1;

                mdRecord.Tracker.Add('0', mdEntryType, updateDT, price, volume, position);
            }

            mdRecord.Tracker.EndUpdate();

            foreach (Tick tick in mdRecord.Tracker.Ticks)
            {
                EmitTick(mdRecord.Instrument, tick);
            }
            return mdRecord.Tracker.GetSnapshot();
        }

        /// <summary>
        /// Same flow as the snapshot parser, but each entry's own MDUpdateAction is passed to the
        /// tracker, and the tracker's update is returned instead of a snapshot.
        /// </summary>
        protected virtual Level2Update ParseMarketDataIncrementalRefresh(Message message, MdRecord mdRecord)
        {
            // Incremental update processing
            mdRecord.Tracker.BeginUpdate();

            DateTime updateDT = message.Header.GetDateTime(Tags.SendingTime);
            int noMdEntries = message.IsSetField(Tags.NoMDEntries) ? message.GetInt(Tags.NoMDEntries) : 0;
            for (int i = 1; i <= noMdEntries; i++)
            {
                FIX44.MarketDataIncrementalRefresh.NoMDEntriesGroup noMdEntriesGroup = new FIX44.MarketDataIncrementalRefresh.NoMDEntriesGroup();
                message.GetGroup(i, noMdEntriesGroup);

                // MDUpdateAction and MDEntryType are read without IsSet checks, so an entry
                // lacking either throws.
                char updateAction = noMdEntriesGroup.MDUpdateAction.Obj;
                char mdEntryType = noMdEntriesGroup.MDEntryType.Obj;
                int position = noMdEntriesGroup.IsSetMDEntryPositionNo() ? noMdEntriesGroup.MDEntryPositionNo.Obj : 0;
                double price = noMdEntriesGroup.IsSetMDEntryPx() ? (double)noMdEntriesGroup.MDEntryPx.Obj : -1;
                int volume = noMdEntriesGroup.IsSetMDEntrySize() ? (int)noMdEntriesGroup.MDEntrySize.Obj : -1;

                mdRecord.Tracker.Add(updateAction, mdEntryType, updateDT, price, volume, position);
            }

            mdRecord.Tracker.EndUpdate();

            foreach (Tick tick in mdRecord.Tracker.Ticks)
            {
                EmitTick(mdRecord.Instrument, tick);
            }
            return mdRecord.Tracker.GetUpdate();
        }

        /// <summary>
        /// Maps a FIX execution report onto the framework's report for the order found by ClOrdID.
        /// Order type, instrument and currency come from the stored record and the rest from the
        /// message. Each FIX code is converted, and an unknown code emits an error and returns
        /// null.
        /// </summary>
        protected virtual ExecutionReport ParseExecutionReport(Message message)
        {
            ExecutionReport executionReport;
            // ClOrdID, ExecType, OrdStatus and Side are read with Get, so a report missing any of
            // them throws instead of being skipped; a missing TimeInForce means DAY.
            string clOrdID = message.GetString(Tags.ClOrdID);
            char prtExecType = message.GetChar(Tags.ExecType);
            char ordStatus = message.GetChar(Tags.OrdStatus);
            char side = message.GetChar(Tags.Side);
            char timeInForce = message.IsSetField(Tags.TimeInForce) ? message.GetChar(Tags.TimeInForce) : QuickFix.Fields.TimeInForce.DAY;
            OrderRecord record;
            lock (OrdLockObject)
            {
                if (!OrdRecords.TryGetValue(clOrdID, out record))
                {
                    EmitError("ExecutionReport: Unknown ClOrdID - " + clOrdID);
                    return null;
                }
                // ExecType 5 is Replaced in FIX. The replaced ClOrdID's key is dropped and this
                // ClOrdID becomes the order's current one, so later cancels and replaces send it
                // as OrigClOrdID. OrigClOrdID must be present, or GetString throws.
                if (prtExecType == '5')
                {
                    OrdRecords.Remove(message.GetString(Tags.OrigClOrdID));
                    OrdClOrdIDs[record.Order.Id] = clOrdID;
                }
            }
            // The codes are converted after the lookup, so for a Replaced report the ClOrdID
            // bookkeeping is applied even if a later conversion fails.
            ExecType? execType = FIXTypeConverter.ExecType.Convert(prtExecType);
            if (!execType.HasValue)
            {
                EmitError(string.Format("ExecutionReport: Unknown ExecType - {0}", prtExecType));
                return null;
            }
            OrderStatus? orderStatus = FIXTypeConverter.OrdStatus.Convert(ordStatus);
            if (!orderStatus.HasValue)
            {
                EmitError(string.Format("ExecutionReport: Unknown OrdStatus - {0}", ordStatus));
                return null;
            }
            OrderSide? orderSide = FIXTypeConverter.Side.Convert(side);
            if (!orderSide.HasValue)
            {
                EmitError(string.Format("ExecutionReport: Unknown Side - {0}", side));
                return null;
            }
            TimeInForce? orderTimeInForce = FIXTypeConverter.TimeInForce.Convert(timeInForce);
            if (!orderTimeInForce.HasValue)
            {
                EmitError(string.Format("ExecutionReport: Unknown TimeInForce - {0}", timeInForce));
                return null;
            }
            // OrderID, ExecID, OrderQty, LeavesQty and CumQty are required, since Get throws when
            // any of them is missing. DateTime is the framework clock when the report is parsed,
            // not a time from the message.
            executionReport = new ExecutionReport(record.Order)
            {
                ClOrderId = clOrdID,
                Instrument = record.Instrument,
                CurrencyId = record.Instrument.CurrencyId,
                ProviderOrderId = message.GetString(Tags.OrderID),
                ExecId = message.GetString(Tags.ExecID),
                ExecType = execType.Value,
                OrdStatus = orderStatus.Value,
                OrdType = record.Order.Type,
                Side = orderSide.Value,
                TimeInForce = orderTimeInForce.Value,
                OrdQty = message.GetDecimal(Tags.OrderQty),
                LeavesQty = message.GetDecimal(Tags.LeavesQty),
                CumQty = message.GetDecimal(Tags.CumQty),
                DateTime = Framework.Clock.DateTime,
            };
            // Optional prices and quantities are copied only when present, otherwise the report's
            // own defaults stay; prices are converted from decimal to double.
            if (message.IsSetField(Tags.Price))
                executionReport.Price = (double)message.GetDecimal(Tags.Price);
            if (message.IsSetField(Tags.LastQty))
                executionReport.LastQty = message.GetDecimal(Tags.LastQty);
            if (message.IsSetField(Tags.LastPx))
                executionReport.LastPx = (double)message.GetDecimal(Tags.LastPx);
            if (message.IsSetField(Tags.AvgPx))
                executionReport.AvgPx = (double)message.GetDecimal(Tags.AvgPx);
            if (message.IsSetField(Tags.StopPx))
                executionReport.StopPx = (double)message.GetDecimal(Tags.StopPx);
            DateTime expireTime;
            // ExpireDate must match yyyyMMdd exactly; a malformed value is skipped without an
            // error.
            if (message.IsSetField(Tags.ExpireDate) &&
                DateTime.TryParseExact(message.GetString(Tags.ExpireDate),
                    "yyyyMMdd",
                    System.Globalization.CultureInfo.InvariantCulture,
                    System.Globalization.DateTimeStyles.None,
                    out expireTime))
                executionReport.ExpireTime = expireTime;
            if (message.IsSetField(Tags.Text))
                executionReport.Text = message.GetString(Tags.Text);
            return executionReport;
        }

        /// <summary>
        /// Builds the report for a rejected cancel or replace. OrdStatus is optional: a missing one
        /// is passed as '\0', and any value the converter cannot map falls back to Rejected.
        /// </summary>
        protected virtual ExecutionReport ParseOrderCancelReject(Message message, OrderRecord record)
        {
            char ordStatusChar = message.IsSetField(Tags.OrdStatus) ? message.GetChar(Tags.OrdStatus) : '\0';
            OrderStatus ordStatus = FIXTypeConverter.OrdStatus.Convert(ordStatusChar) ?? OrderStatus.Rejected;
            ExecutionReport executionReport = new ExecutionReport(record.Order)
            {
                Instrument = record.Instrument,
                CurrencyId = record.Instrument.CurrencyId,
                OrdStatus = ordStatus,
                DateTime = Framework.Clock.DateTime,
            };
            // CxlRejResponseTo is required; any value other than the two below leaves ExecType at
            // the report's default.
            switch (message.GetChar(Tags.CxlRejResponseTo))
            {
                case CxlRejResponseTo.ORDER_CANCEL_REQUEST:
                    executionReport.ExecType = ExecType.CancelRejected;
                    break;
                case CxlRejResponseTo.ORDER_CANCEL_REPLACE_REQUEST:
                    executionReport.ExecType = ExecType.ReplaceRejected;
                    break;
            }
            if (message.IsSetField(Tags.Text))
                executionReport.Text = message.GetString(Tags.Text);
            return executionReport;
        }

        /// <summary>
        /// Builds one instrument from a SecurityDefinition; an absent or unmapped SecurityType
        /// yields null, which OnSecurityDefinition counts as not found. Missing optional fields use
        /// sentinels: MaturityDay 01, PutOrCall -1 and StrikePrice -1.
        /// </summary>
        protected virtual Instrument ParseSecurityDefinition(Message message)
        {
            InstrumentType? type = FIXTypeConverter.SecurityType.Convert(message.IsSetField(Tags.SecurityType) ? message.GetString(Tags.SecurityType) : null);
            if (!type.HasValue)
                return null;
            string symbol = message.IsSetField(Tags.Symbol) ? message.GetString(Tags.Symbol) : null;
            string exchange = message.IsSetField(Tags.SecurityExchange) ? message.GetString(Tags.SecurityExchange) : null;
            string currency = message.IsSetField(Tags.Currency) ? message.GetString(Tags.Currency) : null;
            string maturityMonthYear = message.IsSetField(Tags.MaturityMonthYear) ? message.GetString(Tags.MaturityMonthYear) : null;
            string maturityDay = message.IsSetField(Tags.MaturityDay) ? message.GetString(Tags.MaturityDay) : "01";
            int putCallTag = message.IsSetField(Tags.PutOrCall) ? message.GetInt(Tags.PutOrCall) : -1;
            decimal strike = message.IsSetField(Tags.StrikePrice) ? message.GetDecimal(Tags.StrikePrice) : -1;

            Instrument instrument = new Instrument(type.Value, symbol, "", 148) { Exchange = exchange };
            if (!string.IsNullOrEmpty(currency))
            {
                instrument.CurrencyId = CurrencyId.GetId(currency);
            }
            if (!string.IsNullOrEmpty(maturityMonthYear))
            {
                // A one-digit day is padded so that the eight-character yyyyMMdd parse can
                // succeed: MaturityDay 7 becomes 07. A MaturityMonthYear not in yyyyMM form fails
                // the parse, and Maturity stays unset.
                if (maturityDay.Length == 1)
                {
                    maturityDay = "0" + maturityDay;
                }
                DateTime maturity;
                if (DateTime.TryParseExact(maturityMonthYear + maturityDay,
                    "yyyyMMdd",
                    System.Globalization.CultureInfo.InvariantCulture,
                    System.Globalization.DateTimeStyles.None,
                    out maturity))
                    instrument.Maturity = maturity;
            }
            // Only non-negative codes are converted, so the -1 sentinel for a missing PutOrCall is
            // skipped.
            if (putCallTag >= 0)
            {
                PutCall? putCall = FIXTypeConverter.PutOrCall.Convert(putCallTag);
                if (putCall.HasValue)
                    instrument.PutCall = putCall.Value;
            }
            // A strike of zero is kept; only the -1 sentinel and any other negative strike are
            // skipped.
            if (strike >= 0)
            {
                instrument.Strike = (double)strike;
            }
            // Registers the venue symbol and exchange as an alternate id of the instrument under
            // this provider's id.
            instrument.AltId.Add(new AltId(Provider.Id, symbol, exchange));

            return instrument;
        }

        /// <summary>
        /// Override point for venues that answer security list requests; OnSecurityList treats the
        /// null returned here as no instruments.
        /// </summary>
        protected virtual Instrument[] ParseSecurityList(Message message)
        {
            return null;
        }
        #endregion

        #region Messaging

        /// <summary>
        /// The session's MarketDepth setting is cast to int and stored in the record, from which
        /// GetMarketDataRequest sends it.
        /// </summary>
        protected virtual MdData GetMdData(FIXSessionInfo sessionInfo)
        {
            return new MdData()
            {
                MarketDepth = (int)sessionInfo.MarketDepth
            };
        }

        /// <summary>
        /// Returns true when the instrument should be dropped. Filters are checked in the order
        /// symbol, exchange, type, and only the first non-blank one decides: with FilterSymbol X
        /// and FilterExchange Y, an instrument X on exchange Z is kept. With no filter set, every
        /// instrument is kept.
        /// </summary>
        protected virtual bool FilterInstrument(Instrument instrument, InstrumentDefinitionRequest request)
        {
            if (!string.IsNullOrWhiteSpace(request.FilterSymbol))
            {
                return instrument.Symbol != request.FilterSymbol;
            }
            if (!string.IsNullOrWhiteSpace(request.FilterExchange))
            {
                return instrument.Exchange != request.FilterExchange;
            }
            if (request.FilterType.HasValue)
            {
                return instrument.Type != request.FilterType.Value;
            }
            return false;
        }

        /// <summary>
        /// Starts a message with only BeginString and MsgType in the header; Session.SendToTarget
        /// fills in the session's sender and target identifiers when it sends the message.
        /// </summary>
        protected Message GetMessage(string msgType)
        {
            Message message = new Message();
            message.Header.SetField(new BeginString(Provider.BeginString));
            message.Header.SetField(new MsgType(msgType));
            return message;
        }
        #endregion
    }
}
