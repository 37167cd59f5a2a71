/*
 * Connects the framework's provider calls to a FIX 4.4 counterparty over two QuickFIX sessions.
 * The PRICE session carries market data and security lists, and the EXECUTION session carries
 * orders. Each outgoing subscription, instrument request or order command is recorded in a
 * dictionary keyed by the FIX ID it sends. Incoming messages look that ID up to find the
 * instrument, request or order they belong to, then emit ticks, level-2 books, instrument
 * definitions or execution reports. Market-data maps share one lock and order maps another; both
 * are emptied on Clear and when the matching session logs out.
 */
using BrireTo.FIXApplication;
using BrireTo.Providers;
using QuickFix;
using QuickFix.Fields;
using QuickFix.FIX44;
using System;
using System.Collections.Generic;
using System.Linq;
using Message = QuickFix.Message;

namespace BrireTo.XF
{
    class XFFIXApplication : QuickFIXApplication
    {
        /// <summary>
        /// Pending security list requests keyed by SecurityReqID; each entry is removed when its
        /// SecurityList reply arrives, and Clear and OnLogout leave this map untouched.
        /// </summary>
        readonly private Dictionary<string, InstrumentDefinitionRequest> _instrumentRecords;
        /// <summary>
        /// Active subscriptions keyed by MDReqID; incoming snapshots, refreshes and rejects find
        /// their instrument and book tracker here.
        /// </summary>
        readonly private Dictionary<string, MdRecord> _mdRecords;
        /// <summary>
        /// Reverse index from instrument to MDReqID, kept in step with _mdRecords so Subscribe can
        /// skip an instrument already subscribed and Unsubscribe can find the ID to cancel.
        /// </summary>
        readonly private Dictionary<Instrument, string> _mdReqIDs;
        /// <summary>
        /// Guards _mdRecords and _mdReqIDs together so the two maps are always changed as a pair.
        /// </summary>
        readonly private object _mdLockObject;
        /// <summary>
        /// Order records keyed by every ClOrdID that refers to them: cancel and replace requests
        /// add their new ClOrdID pointing at the same record, so execution reports carrying either
        /// ID resolve to the same order.
        /// </summary>
        readonly private Dictionary<string, OrderRecord> _ordRecords;
        /// <summary>
        /// Framework order ID to the order's current ClOrdID; a confirmed replace moves it to the
        /// new ClOrdID so later cancels and replaces name the latest one as OrigClOrdID.
        /// </summary>
        readonly private Dictionary<int, string> _ordClOrdIDs;
        /// <summary>
        /// Outgoing MsgSeqNum of each NewOrderSingle mapped to its ClOrdID, so a
        /// BusinessMessageReject, which names only the rejected sequence number, can be traced back
        /// to an order.
        /// </summary>
        readonly private Dictionary<int, string> _ordMsgNums;
        /// <summary>
        /// Guards the three order maps together so a ClOrdID is never visible in one map without
        /// the others.
        /// </summary>
        readonly private object _ordLockObject;

        public XFFIXApplication() : base()
        {
            _instrumentRecords = new Dictionary<string, InstrumentDefinitionRequest>();
            _mdRecords = new Dictionary<string, MdRecord>();
            _mdReqIDs = new Dictionary<Instrument, string>();
            _mdLockObject = new object();
            _ordRecords = new Dictionary<string, OrderRecord>();
            _ordClOrdIDs = new Dictionary<int, string>();
            _ordMsgNums = new Dictionary<int, string>();
            _ordLockObject = new object();
        }

        #region ■ IFIXApplication implementations ■

        /// <summary>
        /// Calls the base first; then, for Logon (MsgType A) only, adds the username and password
        /// from this session's settings and the custom tag 93635 with value 8. Other admin messages
        /// pass through unchanged. The cast requires every session to have been configured with
        /// XFFIXSessionInfo.
        /// </summary>
        public override void ToAdmin(Message message, SessionID sessionID)
        {
            base.ToAdmin(message, sessionID);
            XFFIXSessionInfo ses = (XFFIXSessionInfo)GetSessionInfoByID(sessionID);
            string msgType = message.Header.GetString(35);
            if (msgType == "A")
            {
                message.SetField(new QuickFix.Fields.Username(ses.Username));
                message.SetField(new QuickFix.Fields.Password(ses.Password));
                message.SetField(new QuickFix.Fields.IntField(93635, 8));
            }
        }

        /// <summary>
        /// For each outgoing NewOrderSingle (MsgType D), stores the header's MsgSeqNum (tag 34)
        /// against the body's ClOrdID (tag 11). Cancel and replace requests are not stored, so only
        /// rejects of new orders can be mapped back to an order.
        /// </summary>
        public override void ToApp(Message message, SessionID sessionID)
        {
            base.ToApp(message, sessionID);
            string msgType = message.Header.GetString(35);
            if (msgType == "D")
            {
                lock (_ordLockObject)
                {
                    _ordMsgNums[message.Header.GetInt(34)] = message.GetString(11);
                }
            }
        }

        /// <summary>
        /// Drops only the state tied to the session that logged out: a PRICE logout forgets all
        /// subscriptions, and an EXECUTION logout forgets all order mappings.
        /// </summary>
        public override void OnLogout(SessionID sessionID)
        {
            base.OnLogout(sessionID);
            
            if (GetSessionInfoByID(sessionID).Type ==SessionType.PRICE)
            {
                lock (_mdLockObject)
                {
                    _mdRecords.Clear();
                    _mdReqIDs.Clear();
                }
            }
            if (GetSessionInfoByID(sessionID).Type == SessionType.EXECUTION)
            {
                lock (_ordLockObject)
                {
                    _ordMsgNums.Clear();
                    _ordClOrdIDs.Clear();
                    _ordRecords.Clear();
                }
            }
        }

        #region ◊ Market data support ◊

        /// <summary>
        /// Sends one snapshot-plus-updates MarketDataRequest the first time an instrument is
        /// subscribed; later calls for the same instrument find its ID in _mdReqIDs and do nothing.
        /// Depth and update type are read from the PRICE session settings at this moment and stored
        /// in the record, so the matching unsubscribe sends the same values.
        /// </summary>
        public override void Subscribe(Instrument instrument)
        {
            var sessionId = GetSessionIDByType(SessionType.PRICE);
            var mdSes = (XFFIXSessionInfo)GetSessionInfoByID(sessionId);
            var updType = (int)mdSes.UpdateType;
            var mktDpth = (int)mdSes.MarketDepth;
            MdRecord mdRec = null;
            string mdReqId;
            bool mustSend = false;
            lock (_mdLockObject)
            {
                if (!_mdReqIDs.TryGetValue(instrument, out mdReqId))
                {
                    mdRec = new MdRecord(instrument, updType, mktDpth);
                    mdReqId = GetNextMDReqID();
                    _mdRecords.Add(mdReqId, mdRec);
                    _mdReqIDs.Add(instrument, mdReqId);
                    mustSend = true;
                }
            }
            // The request is sent after the lock is released, so the network write does not hold
            // up incoming market-data handlers that need the same lock.
            if (mustSend)
            {
                SendMarketDataRequest(mdRec, mdReqId, SubscriptionRequestType.SNAPSHOT_PLUS_UPDATES);
            }
        }

        /// <summary>
        /// Removes the subscription from both maps and sends a disable request with the same
        /// MDReqID, depth and update type. An instrument that was never subscribed, or was already
        /// removed by a reject, logout or Clear, sends nothing.
        /// </summary>
        public override void Unsubscribe(Instrument instrument)
        {
            MdRecord mdRec = null;
            string mdReqId;
            bool mustDisable = false;
            lock (_mdLockObject)
            {
                if (_mdReqIDs.TryGetValue(instrument, out mdReqId))
                {
                    mdRec = _mdRecords[mdReqId];
                    _mdRecords.Remove(mdReqId);
                    _mdReqIDs.Remove(instrument);
                    mustDisable = true;
                }
            }
            if (mustDisable)
            {
                SendMarketDataRequest(mdRec, mdReqId, SubscriptionRequestType.DISABLE_PREVIOUS_SNAPSHOT_PLUS_UPDATE_REQUEST);
            }
        }

        #endregion ◊ Market data support ◊

        #region ◊ Instrument definition support ◊

        /// <summary>
        /// Sends a SecurityListRequest for all securities on the PRICE session, using the framework
        /// request ID as SecurityReqID, and keeps the request so its filters can be applied to the
        /// reply. With no PRICE session the request ends at once as Rejected.
        /// </summary>
        public override void Send(InstrumentDefinitionRequest request)
        {
            var sessionId = GetSessionIDByType(SessionType.PRICE);
            if (sessionId == null)
            {
                EmitInstrumentDefinitionEnd(request.Id, RequestResult.Rejected, "PRICE session is not defined.");
                return;
            }
            var msg = new QuickFix.FIX44.SecurityListRequest();
            msg.Set(new SecurityReqID(request.Id));
            msg.Set(new SecurityListRequestType(SecurityListRequestType.ALL_SECURITIES));
            // The request is stored before sending so a fast reply can find it; a request ID that
            // is still pending makes Dictionary.Add throw before anything is sent.
            _instrumentRecords.Add(request.Id, request);
            Session.SendToTarget(msg, sessionId);
        }

        #endregion ◊ Instrument definition support ◊

        #region ◊ Order execution support ◊

        /// <summary>
        /// Registers an order already live at the counterparty so its execution reports can be
        /// matched. Orders without a ClOrdID are skipped, since reports are looked up only by
        /// ClOrdID.
        /// </summary>
        public override void LinkActiveOrder(Order order)
        {
            string clOrdId = order.ClOrderId;
            if (!string.IsNullOrEmpty(clOrdId))
            {
                lock (_ordLockObject)
                {
                    _ordRecords.Add(clOrdId, new OrderRecord(order));
                    _ordClOrdIDs.Add(order.Id, clOrdId);
                }
            }
        }

        /// <summary>
        /// Registers the order under its ClOrdID before sending, so an execution report arriving
        /// right after the send finds it. All other fields are filled by SendExecutionRequest.
        /// </summary>
        public override void ExecutionCommandSend(ExecutionCommand command)
        {
            string clOrderId = command.ClOrderId;
            lock (_ordLockObject)
            {
                _ordRecords.Add(clOrderId, new OrderRecord(command.Order));
                _ordClOrdIDs.Add(command.OrderId, clOrderId);
            }
            var msg = new QuickFix.FIX44.NewOrderSingle
            {
                ClOrdID = new ClOrdID(clOrderId)
            };
            SendExecutionRequest(msg, command);
        }

        /// <summary>
        /// Cancels under a fresh ClOrdID, with OrigClOrdID taken from the order's current entry in
        /// _ordClOrdIDs. The new ID is added to _ordRecords pointing at the same record, so the
        /// reply resolves to the same order. For example, order 7 sent as X1 is cancelled as X2
        /// with OrigClOrdID X1, and then both X1 and X2 map to order 7's record. An unknown order
        /// is rejected without sending.
        /// </summary>
        public override void ExecutionCommandCancel(ExecutionCommand command)
        {
            string origClOrdId;
            string clOrderId = GetNextClOrdID();
            lock (_ordLockObject)
            {
                if (!_ordClOrdIDs.TryGetValue(command.OrderId, out origClOrdId))
                {
                    Reject(command, "Unknown order id - {0}", command.OrderId);
                    return;
                }
                // Every ClOrdID held in _ordClOrdIDs also has an entry in _ordRecords, so this
                // indexer finds the record.
                var orderRec = _ordRecords[origClOrdId];
                _ordRecords.Add(clOrderId, orderRec);
            }
            var msg = new QuickFix.FIX44.OrderCancelRequest
            {
                ClOrdID = new ClOrdID(clOrderId),
                OrigClOrdID = new OrigClOrdID(origClOrdId)
            };
            SendExecutionRequest(msg, command);
        }

        /// <summary>
        /// Follows the same flow as cancel but sends an OrderCancelReplaceRequest. _ordClOrdIDs
        /// keeps the old ClOrdID until an execution report with ExecType Replaced arrives, so a
        /// rejected replace leaves the order addressed by its old ID.
        /// </summary>
        public override void ExecutionCommandReplace(ExecutionCommand command)
        {
            string origClOrdId;
            string clOrderId = GetNextClOrdID();
            lock (_ordLockObject)
            {
                if (!_ordClOrdIDs.TryGetValue(command.OrderId, out origClOrdId))
                {
                    Reject(command, "Unknown order id - {0}", command.OrderId);
                    return;
                }
                var orderRec = _ordRecords[origClOrdId];
                _ordRecords.Add(clOrderId, orderRec);
            }
            var msg = new QuickFix.FIX44.OrderCancelReplaceRequest
            {
                ClOrdID = new ClOrdID(clOrderId),
                OrigClOrdID = new OrigClOrdID(origClOrdId)
            };
            SendExecutionRequest(msg, command);
        }

        #endregion ◊ Order execution support ◊

        /// <summary>
        /// Empties the market-data maps and the order maps, each under its own lock; pending
        /// security list requests in _instrumentRecords are kept.
        /// </summary>
        public override void Clear()
        {
            lock (_mdLockObject)
            {
                _mdRecords.Clear();
                _mdReqIDs.Clear();
            }
            lock (_ordLockObject)
            {
                _ordMsgNums.Clear();
                _ordRecords.Clear();
                _ordClOrdIDs.Clear();
            }
        }

        #endregion ■ IFIXApplication implementations ■

        #region ■ Specific methods ■

        /// <summary>
        /// Builds a MarketDataRequest for bids and offers of one instrument as an aggregated book
        /// and sends it on the PRICE session. Depth and update type arrive as ints cast from the
        /// session enums, whose values 0 and 1 match the FIX codes: full book or top of book, and
        /// full or incremental refresh.
        /// </summary>
        private void SendMarketDataRequest(MdRecord mdRecord, string mdReqId, char subscriptionRequestType)
        {
            var msg = new QuickFix.FIX44.MarketDataRequest
            {
                MDReqID = new MDReqID(mdReqId),
                SubscriptionRequestType = new SubscriptionRequestType(subscriptionRequestType),
                MarketDepth = new MarketDepth(mdRecord.MarketDepth),
                MDUpdateType = new MDUpdateType(mdRecord.UpdateType),
                AggregatedBook = new AggregatedBook(true)
            };
            // Adds one repeating-group entry per entry type, so NoMDEntryTypes becomes 2.
            var entryTypes = new char[1 + 1];
            entryTypes[0] = MDEntryType.BID;
            entryTypes[1] = MDEntryType.OFFER;
            foreach (var entryType in entryTypes)
            {
                var grp = new QuickFix.FIX44.MarketDataRequest.NoMDEntryTypesGroup
                {
                    MDEntryType = new MDEntryType(entryType)
                };
                msg.AddGroup(grp);
            }
            // The instrument is named by its provider-specific symbol in the message body, not in
            // a related-symbol group.
            msg.SetField(new Symbol(mdRecord.Instrument.GetSymbol(Provider.Id)));
            Session.SendToTarget(msg, GetSessionIDByType(SessionType.PRICE));
        }

        /// <summary>
        /// Fills the fields shared by new, cancel and replace requests, then sends the message on
        /// the EXECUTION session. Side, order type and time in force are converted in that order.
        /// If a converter has no FIX value, the command is rejected and nothing is sent.
        /// </summary>
        private void SendExecutionRequest(Message message, ExecutionCommand command)
        {
            var sessionID = GetSessionIDByType(SessionType.EXECUTION);
            var sessionInfo = (XFFIXSessionInfo)GetSessionInfoByID(sessionID);
            // A command with no time (DateTime.MinValue) is stamped with the local current time;
            // either way the time is sent as UTC.
            var transactTime = command.DateTime > DateTime.MinValue ? command.DateTime : DateTime.Now;
            message.SetField(new Symbol(command.Instrument.GetSymbol(Provider.Id)));
            message.SetField(new TransactTime(transactTime.ToUniversalTime()));
            message.SetField(new OrderQty(command.Qty));
            // MinQty is sent only when non-zero; because of Math.Abs, a negative value also counts
            // as set.
            if (Math.Abs(command.MinQty) > 0)
            {
                message.SetField(new MinQty(command.MinQty));
            }
            // Account comes from the EXECUTION session settings and is sent trimmed; a blank or
            // whitespace-only value sends no Account tag.
            if (!string.IsNullOrWhiteSpace(sessionInfo.Account))
            {
                message.SetField(new QuickFix.Fields.Account(sessionInfo.Account.Trim()));
            }
            var side = FIXTypeConverter.Side.Convert(command.Side);
            if (side == null)
            {
                Reject(command, "Unsupported order side - {0}", command.Side);
                return;
            }
            message.SetField(new Side(side.Value));
            var ordType = FIXTypeConverter.OrdType.Convert(command.OrdType);
            if (ordType == null)
            {
                Reject(command, "Unsupported order type - {0}", command.OrdType);
                return;
            }
            message.SetField(new OrdType(ordType.Value));
            // Price fields follow the order type. Limit sends Price, Stop sends StopPx, and
            // StopLimit sends both. Pegged sends ExecInst, and adds Price only when ExecInst is
            // "d". Any other type sends no price field.
            switch (command.OrdType)
            {
                case OrderType.Limit:
                    message.SetField(new Price((decimal)command.Price));
                    break;
                case OrderType.Stop:
                    message.SetField(new StopPx((decimal)command.StopPx));
                    break;
                case OrderType.StopLimit:
                    message.SetField(new Price((decimal)command.Price));
                    message.SetField(new StopPx((decimal)command.StopPx));
                    break;
                case OrderType.Pegged:
                    message.SetField(new ExecInst(command.ExecInst));
                    if (command.ExecInst == "d")
                    {
                        message.SetField(new Price((decimal)command.Price));
                    }
                    break;
            }
            var tif = FIXTypeConverter.TimeInForce.Convert(command.TimeInForce);
            if (tif == null)
            {
                Reject(command, "Unsupported time in force - {0}", command.TimeInForce);
                return;
            }
            message.SetField(new QuickFix.Fields.TimeInForce(tif.Value));
            // For good-till-date orders, only the date part of ExpireTime is sent, formatted
            // yyyyMMdd. It is formatted as stored, without the UTC conversion applied to
            // TransactTime.
            if (command.TimeInForce == TimeInForce.GTD)
            {
                message.SetField(new ExpireDate(command.ExpireTime.ToString("yyyyMMdd")));
            }
            Session.SendToTarget(message, sessionID);
        }

        #region ◊ Incoming administrative messages ◊

        /// <summary>
        /// Session-level rejects are only logged, with the referenced sequence number, message
        /// type, tag and reason; they are not matched to any order or subscription.
        /// </summary>
        public override void OnMessage(QuickFix.FIX44.Reject message, SessionID sessionID)
        {
            var refSeqNum = message.RefSeqNum;
            var refMsgType = message.RefMsgType;
            var refTagID = message.IsSetRefTagID() ? message.RefTagID : null;
            var reason = message.SessionRejectReason;
            var text = message.IsSetText() ? message.Text.getValue() : string.Empty;
            EmitError($"MessageReject: MsgNum: {refSeqNum}, MsgType: {refMsgType}, TagNum: {refTagID}, Reason: {reason}, Text: {text}");
        }

        #endregion ◊ Incoming administrative messages ◊

        #region ◊ Incoming execution messages ◊

        /// <summary>
        /// Maps the rejected sequence number through _ordMsgNums to a ClOrdID, then to the order.
        /// When that chain succeeds, the order is reported Rejected with its current quantities and
        /// average price; otherwise the reject is only logged. Only NewOrderSingle sequence numbers
        /// are stored, so rejects of other message types end up in the log.
        /// </summary>
        public void OnMessage(BusinessMessageReject message, SessionID sessionID)
        {
            int refSeqNum = (int)message.RefSeqNum.Obj;
            Order order = null;
            lock (_ordLockObject)
            {
                string clOrdId;
                // On a miss, TryGetValue leaves clOrdId null, which the null check below relies
                // on.
                _ordMsgNums.TryGetValue(refSeqNum, out clOrdId);
                if (clOrdId != null)
                {
                    OrderRecord rec;
                    _ordRecords.TryGetValue(clOrdId, out rec);
                    if (rec != null)
                    {
                        order = rec.Order;
                    }
                }
            }
            if (order == null)
            {
                var refMsgType = message.RefMsgType;
                var reason = message.BusinessRejectReason;
                var text = message.IsSetText() ? message.Text.getValue() : string.Empty;
                EmitError($"BusinessMessageReject: MsgNum: {refSeqNum}, MsgType: {refMsgType}, Reason: {reason}, Text: {text}");
                return;
            }
            // REJECTED ORDERS
            var rept = new ExecutionReport(order)
            {
                ExecType = ExecType.Rejected,
                OrdStatus = OrderStatus.Rejected,
                LeavesQty = order.LeavesQty,
                CumQty = order.CumQty,
                AvgPx = order.AvgPx,
                DateTime = Framework.Clock.DateTime
            };
            EmitExecutionReport(rept);
        }

        /// <summary>
        /// Drops a rejected subscription from both maps, so a later Subscribe for the instrument
        /// sends a new request, then logs the reason. A reject for an unknown MDReqID is ignored.
        /// </summary>
        public void OnMessage(MarketDataRequestReject message, SessionID sessionID)
        {
            string mdReqId = message.MDReqID.Obj;
            MdRecord mdRec;
            lock (_mdLockObject)
            {
                _mdRecords.TryGetValue(mdReqId, out mdRec);
                if (mdRec == null)
                {
                    return;
                }
                _mdRecords.Remove(mdReqId);
                _mdReqIDs.Remove(mdRec.Instrument);
            }
            // Optional fields are read only when set; absent ones print as empty in the error
            // text.
            QuickFix.Fields.MDReqRejReason reason = message.IsSetMDReqRejReason() ? message.MDReqRejReason : null;
            QuickFix.Fields.Text text = message.IsSetText() ? message.Text : null;
            EmitError($"MarketDataRequestReject: {mdRec.Instrument}, Reason: {reason}, Text: {text}");
        }

        /// <summary>
        /// Rebuilds a subscribed instrument's book from a full snapshot. Every entry is passed to
        /// the tracker as a NEW action stamped with the message's SendingTime. Then the tracker's
        /// ticks are emitted, followed by the whole level-2 snapshot. Snapshots for unknown
        /// MDReqIDs, such as ones arriving after an unsubscribe, are ignored.
        /// </summary>
        public void OnMessage(MarketDataSnapshotFullRefresh message, SessionID sessionID)
        {
            string mdReqId = message.MDReqID.Obj;
            MdRecord mdRec;
            lock (_mdLockObject)
            {
                _mdRecords.TryGetValue(mdReqId, out mdRec);
            }
            if (mdRec == null)
            {
                return;
            }
            mdRec.Tracker.BeginSnapshot();
            var mdTime = message.Header.GetDateTime(QuickFix.Fields.Tags.SendingTime);
            var entryCount = message.NoMDEntries.Obj;
            // QuickFIX numbers repeating groups from 1, so the loop runs from 1 through
            // NoMDEntries inclusive.
            for (int i = 1; i <= entryCount; i++)
            {
                var grp = new MarketDataSnapshotFullRefresh.NoMDEntriesGroup();
                message.GetGroup(i, grp);
                var entryType = grp.MDEntryType.Obj;
                // Missing position, price or size default to 1, 0 and 0 respectively.
                var entryPos = grp.IsSetMDEntryPositionNo() ? grp.MDEntryPositionNo.Obj : 1;
                double entryPrice = grp.IsSetMDEntryPx() ? (double)grp.MDEntryPx.Obj : 0;
                // Sizes are truncated toward zero when cast to int; for example, a size of 2.7
                // becomes 2.
                int entryVolume = grp.IsSetMDEntrySize() ? (int)grp.MDEntrySize.Obj : 0;
                mdRec.Tracker.Add(MDUpdateAction.NEW, entryType, mdTime, entryPos, entryPrice, entryVolume);
            }
            mdRec.Tracker.EndUpdate();
            foreach (var tick in mdRec.Tracker.Ticks)
            {
                EmitTick(mdRec.Instrument, tick);
            }
            EmitLevel2Snapshot(mdRec.Instrument, mdRec.Tracker.GetSnapshot());
        }

        /// <summary>
        /// Applies an incremental refresh: each entry's own MDUpdateAction (new, change or delete)
        /// is passed to the tracker between BeginUpdate and EndUpdate. Afterwards the resulting
        /// ticks are emitted, and only the level-2 changes are sent, not the whole book.
        /// </summary>
        public void OnMessage(MarketDataIncrementalRefresh message, SessionID sessionID)
        {
            string mdReqId = message.MDReqID.Obj;
            MdRecord mdRec;
            lock (_mdLockObject)
            {
                _mdRecords.TryGetValue(mdReqId, out mdRec);
            }
            if (mdRec == null)
            {
                return;
            }
            mdRec.Tracker.BeginUpdate();
            var mdTime = message.Header.GetDateTime(QuickFix.Fields.Tags.SendingTime);
            var entryCount = message.NoMDEntries.Obj;
            for (int i = 1; i <= entryCount; i++)
            {
                var grp = new QuickFix.FIX44.MarketDataIncrementalRefresh.NoMDEntriesGroup();
                message.GetGroup(i, grp);
                var updType = grp.MDUpdateAction.Obj;
                var entryType = grp.MDEntryType.Obj;
                var entryPos = grp.IsSetMDEntryPositionNo() ? grp.MDEntryPositionNo.Obj : 1;
                double entryPrice = grp.IsSetMDEntryPx() ? (double)grp.MDEntryPx.Obj : 0;
                int entryVolume = grp.IsSetMDEntrySize() ? (int)grp.MDEntrySize.Obj : 0;
                mdRec.Tracker.Add(updType, entryType, mdTime, entryPos, entryPrice, entryVolume);
            }
            mdRec.Tracker.EndUpdate();
            foreach (var tick in mdRec.Tracker.Ticks)
            {
                EmitTick(mdRec.Instrument, tick);
            }
            EmitLevel2Update(mdRec.Instrument, mdRec.Tracker.GetUpdate());
        }

        /// <summary>
        /// Converts an execution report into the framework's report for the order found under its
        /// ClOrdID. Unknown IDs, and codes the converters cannot map, are logged and the report is
        /// dropped. Optional price, fill and text fields are copied only when present. A missing
        /// TimeInForce is taken as DAY.
        /// </summary>
        public void OnMessage(QuickFix.FIX44.ExecutionReport message, SessionID sessionID)
        {
            string clOrdId = message.GetString(QuickFix.Fields.Tags.ClOrdID);
            char execType = message.GetChar(QuickFix.Fields.Tags.ExecType);
            char ordStatus = message.GetChar(QuickFix.Fields.Tags.OrdStatus);
            char side = message.GetChar(QuickFix.Fields.Tags.Side);
            char tif = message.IsSetField(QuickFix.Fields.Tags.TimeInForce) ? message.GetChar(QuickFix.Fields.Tags.TimeInForce) : QuickFix.Fields.TimeInForce.DAY;
            OrderRecord rec;
            lock (_ordLockObject)
            {
                if (!_ordRecords.TryGetValue(clOrdId, out rec))
                {
                    EmitError($"ExecutionReport: Unknown ClOrdID - {clOrdId}");
                    return;
                }
                // On Replaced, the old ClOrdID is removed from _ordRecords, and the order's entry
                // in _ordClOrdIDs moves to the new ClOrdID, which was added when the replace was
                // sent. This happens before the conversions below, so the maps change even if the
                // report is later dropped.
                if (execType == QuickFix.Fields.ExecType.REPLACED)
                {
                    _ordRecords.Remove(message.GetString(QuickFix.Fields.Tags.OrigClOrdID));
                    _ordClOrdIDs[rec.Order.Id] = clOrdId;
                }
            }
            var execTypeV = FIXTypeConverter.ExecType.Convert(execType);
            if (execTypeV == null)
            {
                EmitError($"ExecutionReport: Unknown ExecType - {execType}");
                return;
            }
            var orderStatus = FIXTypeConverter.OrdStatus.Convert(ordStatus);
            if (orderStatus == null)
            {
                EmitError($"ExecutionReport: Unknown OrdStatus - {ordStatus}");
                return;
            }
            var orderSide = FIXTypeConverter.Side.Convert(side);
            if (orderSide == null)
            {
                EmitError($"ExecutionReport: Unknown Side - {side}");
                return;
            }
            var orderTIF = FIXTypeConverter.TimeInForce.Convert(tif);
            if (orderTIF == null)
            {
                EmitError($"ExecutionReport: Unknown TimeInForce - {tif}");
                return;
            }
            // The report time is the framework clock at receipt, not a time taken from the
            // message.
            var rept = new ExecutionReport(rec.Order)
            {
                ClOrderId = clOrdId,
                ProviderOrderId = message.GetString(QuickFix.Fields.Tags.OrderID),
                ExecId = message.GetString(QuickFix.Fields.Tags.ExecID),
                ExecType = execTypeV.Value,
                OrdStatus = orderStatus.Value,
                Side = orderSide.Value,
                TimeInForce = orderTIF.Value,
                OrdQty = message.GetDecimal(QuickFix.Fields.Tags.OrderQty),
                LeavesQty = message.GetDecimal(QuickFix.Fields.Tags.LeavesQty),
                CumQty = message.GetDecimal(QuickFix.Fields.Tags.CumQty),
                DateTime = Framework.Clock.DateTime
            };
            if (message.IsSetField(QuickFix.Fields.Tags.Price))
            {
                rept.Price = (double)message.GetDecimal(QuickFix.Fields.Tags.Price);
            }
            if (message.IsSetField(QuickFix.Fields.Tags.LastQty))
            {
                rept.LastQty = message.GetDecimal(QuickFix.Fields.Tags.LastQty);
            }
            if (message.IsSetField(QuickFix.Fields.Tags.LastPx))
            {
                rept.LastPx = (double)message.GetDecimal(QuickFix.Fields.Tags.LastPx);
            }
            if (message.IsSetField(QuickFix.Fields.Tags.AvgPx))
            {
                rept.AvgPx = (double)message.GetDecimal(QuickFix.Fields.Tags.AvgPx);
            }
            if (message.IsSetField(QuickFix.Fields.Tags.StopPx))
            {
                rept.StopPx = (double)message.GetDecimal(QuickFix.Fields.Tags.StopPx);
            }
            if (message.IsSetField(QuickFix.Fields.Tags.Text))
            {
                rept.Text = message.GetString(QuickFix.Fields.Tags.Text);
            }
            EmitExecutionReport(rept);
        }

        /// <summary>
        /// Reports a rejected cancel or replace against the order found by OrigClOrdID. An
        /// OrdStatus the converter cannot map falls back to New. CxlRejResponseTo 1 marks a
        /// rejected cancel and 2 a rejected replace; any other value leaves ExecType unset here.
        /// </summary>
        public void OnMessage(OrderCancelReject message, SessionID sessionID)
        {
            string origClOrdId = message.OrigClOrdID.Obj;
            OrderRecord rec;
            lock (_ordLockObject)
            {
                if (!_ordRecords.TryGetValue(origClOrdId, out rec))
                {
                    EmitError($"OrderCancelReject: Unknown OrigClOrdID - {origClOrdId}");
                    return;
                }
            }
            var ordStatus = FIXTypeConverter.OrdStatus.Convert(message.OrdStatus.Obj) ?? OrderStatus.New;
            var rept = new ExecutionReport(rec.Order)
            {
                OrdStatus = ordStatus,
                DateTime = Framework.Clock.DateTime
            };
            switch (message.GetChar(Tags.CxlRejResponseTo))
            {
                case '1':
                    rept.ExecType = ExecType.Cancel_Rejected;
                    break;
                case '2':
                    rept.ExecType = ExecType.Replace_Rejected;
                    break;
            }
            if (message.IsSetField(Tags.Text))
            {
                rept.Text = message.Text.Obj;
            }
            EmitExecutionReport(rept);
        }

        #endregion ◊ Incoming execution messages ◊

        #region ◊ Incoming general messages ◊
        /// <summary>
        /// Answers a pending instrument request. A positive SecurityRequestResult ends it as
        /// Rejected, with a short text for codes 1, 2 and 4 and an empty text for any other code.
        /// Otherwise, each related symbol whose SecurityType converts and that passes the request's
        /// filters becomes an Instrument. The request is removed before the result is checked, so
        /// each ID is answered at most once; replies for unknown IDs are ignored.
        /// </summary>
        public void OnMessage(SecurityList message, SessionID sessionID)
        {
            string securityReqId = message.GetString(Tags.SecurityReqID);
            InstrumentDefinitionRequest request;
            if (!_instrumentRecords.TryGetValue(securityReqId, out request))
            {
                return;
            }
            _instrumentRecords.Remove(securityReqId);
            var securityRespType = message.GetInt(Tags.SecurityRequestResult);
            if (securityRespType > 0)
            {
                string msg = String.Empty;
                switch (securityRespType)
                {
                    case 1:
                        msg = "Invalid request";
                        break;
                    case 2:
                        msg = "No instruments found";
                        break;
                    case 4:
                        msg = "Temporarily unavailable";
                        break;
                }
                EmitInstrumentDefinitionEnd(request.Id, RequestResult.Rejected, msg);
                return;
            }
            var szRelSym = message.GetInt(Tags.NoRelatedSym);
            var instrList = new List<Instrument>();
            for (int i = 1; i <= szRelSym; i++)
            {
                var rsGrp = new SecurityList.NoRelatedSymGroup();
                message.GetGroup(i, rsGrp);
                var instrType = FIXTypeConverter.SecurityType.Convert(rsGrp.SecurityType.Obj);
                if (instrType == null)
                {
                    continue;
                }
                // An empty filter symbol or a null filter type means no filter on that field; for
                // example, an empty FilterSymbol with FilterType set keeps every symbol of that
                // type.
                if (!string.IsNullOrEmpty(request.FilterSymbol)
                    && request.FilterSymbol != rsGrp.Symbol.Obj)
                {
                    continue;
                }
                if (request.FilterType != null
                    && request.FilterType != instrType)
                {
                    continue;
                }
                // Each instrument takes the counterparty symbol as is, an empty description and
                // the fixed value 148. CCY1 comes from the Currency tag and CCY2 from custom tag
                // 9362.
                var instr = new Instrument(instrType.Value, rsGrp.Symbol.Obj, string.Empty, 148)
                {
                    CCY1 = CurrencyId.GetId(rsGrp.Currency.Obj),
                    CCY2 = CurrencyId.GetId(rsGrp.GetString(9362))
                };
                // Tick size is set from custom tag 9361 only when that value parses as a double;
                // otherwise it is left as the constructor set it.
                if (double.TryParse(rsGrp.GetString(9361), out double tmpD))
                {
                    instr.TickSize = tmpD;
                }
                // Registers the counterparty symbol as an alternate ID under this provider's ID.
                instr.AltId.Add(new AltId(Provider.Id, instr.Symbol, string.Empty));
                instrList.Add(instr);
            }
            // All instruments are emitted in one call with their count. A reply whose symbols are
            // all filtered out still ends normally, reporting 0 instrument(s) found.
            EmitInstrumentDefinition(securityReqId, instrList.ToArray(), instrList.Count);
            EmitInstrumentDefinitionEnd(securityReqId, RequestResult.NormalCompletion, $"{instrList.Count} instrument(s) found.");
        }

        /// <summary>
        /// Trading session status is only written to the console; missing fields print as empty
        /// text or 0.
        /// </summary>
        public void OnMessage(TradingSessionStatus message, SessionID sessionID)
        {
            var tradingSessionID = message.IsSetTradingSessionID() ? message.TradingSessionID.getValue() : string.Empty;
            var tradSesStatus = message.IsSetTradSesStatus() ? message.TradSesStatus.getValue() : 0;
            var text = message.IsSetText() ? message.Text.getValue() : string.Empty;
            Console.WriteLine($"TradingSessionID: {tradingSessionID}, TradSesStatus: {tradSesStatus}, Text: {text}");
        }

        #endregion ◊ Incoming general messages ◊

        #endregion ■ Specific methods ■
    }
}
