/*
 * Bridges the trading framework to a FIX 4.2 counterparty over two QuickFIX sessions, one for
 * market data and one for trading. Subscribe and Unsubscribe keep up to two market-data requests
 * per instrument, a trade request and a quote request. Each request is stored in one map by
 * request ID and in another by instrument, and incoming rejects and incremental refreshes are
 * routed through these maps into ticks, level-2 snapshots and level-2 updates. Order commands
 * become new, cancel and cancel/replace messages, and each ClOrdID issued for an order maps back
 * to its record, so execution reports and cancel rejects become framework execution reports. Each
 * group of maps has its own lock object, and every network send happens after that lock is
 * released.
 */
using BrireTo.FIXApplication;
using BrireTo.Providers;
using QuickFix;
using QuickFix.FIX42;
using QuickFix.Fields;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireTo.CX
{
    class CurrenexApplication : QuickFIXApplication
    {
        /// <summary>
        /// Every active market-data request, keyed by its MDReqID; incoming refreshes and rejects
        /// are resolved through this map.
        /// </summary>
        private Dictionary<string, MDRecord> mdRecords;
        /// <summary>
        /// Instrument to the MDReqID of its trade request; a present key means a trade request is
        /// already live, so Subscribe sends nothing new.
        /// </summary>
        private Dictionary<Instrument, string> tradeReqIDs;
        /// <summary>
        /// Instrument to the MDReqID of its quote and depth request, kept in step with mdRecords in
        /// the same way as tradeReqIDs.
        /// </summary>
        private Dictionary<Instrument, string> quoteReqIDs;
        /// <summary>
        /// Guards the three market-data maps; it is held only while they are read or changed, never
        /// while a message is sent.
        /// </summary>
        private object mdLockObject;
        /// <summary>
        /// Each ClOrdID issued for an order, including the IDs created for cancels and replaces,
        /// mapped to the same OrderRecord, so a report quoting any of them finds the order.
        /// </summary>
        private Dictionary<string, OrderRecord> ordRecords;
        /// <summary>
        /// Framework order id to the order's current ClOrdID, which cancel and replace send as
        /// OrigClOrdID; it moves to the new ID only when a Replaced report arrives.
        /// </summary>
        private Dictionary<int, string> ordClOrdIDs;
        /// <summary>
        /// Guards ordRecords and ordClOrdIDs together so the two maps change as one step.
        /// </summary>
        private object ordLockObject;

        public CurrenexApplication()
        {
            mdRecords = new Dictionary<string, MDRecord>();
            tradeReqIDs = new Dictionary<Instrument, string>();
            quoteReqIDs = new Dictionary<Instrument, string>();
            mdLockObject = new object();
            ordRecords = new Dictionary<string, OrderRecord>();
            ordClOrdIDs = new Dictionary<int, string>();
            ordLockObject = new object();
        }

        /// <summary>
        /// Base handling runs first, then each outgoing Logon gets the password from the session's
        /// settings; the cast requires the session to be configured with CurrenexSessionInfo.
        /// </summary>
        public override void ToAdmin(QuickFix.Message message, SessionID sessionID)
        {
            base.ToAdmin(message, sessionID);
            if (message is Logon)
            {
                CurrenexSessionInfo info = (CurrenexSessionInfo)GetSessionInfoByID(sessionID);
                message.SetField(new Password(info.Password));
            }
        }

        public override void FromApp(QuickFix.Message message, SessionID sessionID)
        {
           // Tag 35 is the FIX MsgType; messages of type PU go to the pegged order update handler
           // and all others to the base class's handling.
           if (message.Header.GetString(35) == "PU")
            {
                OnMessage_PeggedOrderUpdate(message, sessionID);
             
            }
            else 
            {
                base.FromApp(message, sessionID);
            }
        }

        /// <summary>
        /// Clearing the market-data maps on a market-session logout means the next Subscribe for
        /// any instrument finds no request ID and sends a fresh request; the order maps are left as
        /// they are.
        /// </summary>
        public override void OnLogout(SessionID sessionID)
        {
            base.OnLogout(sessionID);
            if (GetSessionInfoByID(sessionID).Type == SessionType.Market)
            {
                lock (mdLockObject)
                {
                    mdRecords.Clear();
                    tradeReqIDs.Clear();
                    quoteReqIDs.Clear();
                }
            }
        }

        /// <summary>
        /// Logs the session type, the numeric status and the optional text as one space-separated
        /// line, for example "TradingSessionStatus: Market Status=2".
        /// </summary>
        public void OnMessage(TradingSessionStatus message, SessionID sessionID)
        {
            List<string> parts = new List<string>();
            parts.Add("TradingSessionStatus:");
            SessionInfo info = GetSessionInfoByID(sessionID);
            parts.Add(info.Type.ToString());
            int status = message.TradSesStatus.getValue();
            parts.Add(string.Format("Status={0}", status));
            if (message.IsSetText())
            {
                parts.Add(string.Format("Text={0}", message.Text.getValue()));
            }
            EmitMessage(string.Join(" ", parts));
        }

        /// <summary>
        /// Requests trades and quotes as two separate market-data requests, each with its own
        /// MDReqID; the three flags are set to true, so both blocks run on every call. A request is
        /// created only when the instrument has none of that kind yet, so repeated calls send
        /// nothing more, and the message goes out after the lock is released, using the locals
        /// captured inside it.
        /// </summary>
        public override void Subscribe(Instrument instrument)
        {
            bool subscribeTrades = true;
            bool subscribeQuotes = true;
            bool subscribeLevel2 = true;

            if (subscribeTrades)
            {
                MDRecord tradeRecord = null;
                string tradeReqID = null;
                bool tradeSendMessage = false;

                lock (mdLockObject)
                {
                    if (!tradeReqIDs.TryGetValue(instrument, out tradeReqID))
                    {
                        // Trade records get a null depth argument, while quote records below take
                        // the provider's configured MarketDepth.
                        tradeRecord = new MDRecord(instrument, null);
                        if (subscribeTrades)
                        {
                            tradeRecord.Trades = true;
                        }
                        // The ID is entered in both maps before the request is sent, so a reject
                        // or refresh that arrives at once can be matched.
                        tradeReqID = GetNextMDReqID();
                        mdRecords.Add(tradeReqID, tradeRecord);
                        tradeReqIDs.Add(instrument, tradeReqID);
                        tradeSendMessage = true;
                    }
                }

                if (tradeSendMessage)
                {
                    // Trade requests use subscription type 'T'; the quote request below uses '1',
                    // the FIX value for snapshot plus updates.
                    SendMarketDataRequest(tradeRecord, tradeReqID, 'T');
                }
            }

            if (subscribeQuotes || subscribeLevel2)
            {
                MDRecord quoteRecord = null;
                string quoteReqID = null;
                bool quoteSendMessage = false;

                lock (mdLockObject)
                {
                    if (!quoteReqIDs.TryGetValue(instrument, out quoteReqID))
                    {
                        // The cast requires the provider to be a Currenex instance.
                        quoteRecord = new MDRecord(instrument, ((Currenex)Provider).MarketDepth);
                        if (subscribeQuotes)
                        {
                            quoteRecord.Quotes = true;
                        }
                        if (subscribeLevel2)
                        {
                            // NotProcessed makes the first level-2 update after subscribing emit
                            // the full book instead; see the incremental refresh handler.
                            quoteRecord.SnapshotStatus = SnapshotStatus.NotProcessed;
                            quoteRecord.Level2 = true;
                        }
                        quoteReqID = GetNextMDReqID();
                        mdRecords.Add(quoteReqID, quoteRecord);
                        quoteReqIDs.Add(instrument, quoteReqID);
                        quoteSendMessage = true;
                    }
                }

                if (quoteSendMessage)
                {
                    SendMarketDataRequest(quoteRecord, quoteReqID, '1');
                }
            }
        }

        /// <summary>
        /// Clears the flags on each record and cancels a request with FIX subscription type '2'
        /// (disable) only once that record has no trade, quote or level-2 flag left. The record
        /// leaves both maps inside the lock, and the disable message reuses the same MDReqID, depth
        /// and entry types as the original request.
        /// </summary>
        public override void Unsubscribe(Instrument instrument)
        {
            bool unsubscribeTrades = true;
            bool unsubscribeQuotes = true;
            bool unsubscribeLevel2 = true;

            if (unsubscribeTrades)
            {
                MDRecord tradeRecord = null;
                string tradeReqID = null;
                bool tradeSendMessage = false;

                lock (mdLockObject)
                {
                    if (tradeReqIDs.TryGetValue(instrument, out tradeReqID))
                    {
                        // The indexer relies on tradeReqIDs and mdRecords staying in step; it
                        // would throw KeyNotFoundException if the ID were missing from mdRecords.
                        tradeRecord = mdRecords[tradeReqID];
                        if (unsubscribeTrades)
                        {
                            tradeRecord.Trades = false;
                        }
                        if (!tradeRecord.Trades && !tradeRecord.Quotes && !tradeRecord.Level2)
                        {
                            mdRecords.Remove(tradeReqID);
                            tradeReqIDs.Remove(instrument);
                            tradeSendMessage = true;
                        }
                    }
                }

                if (tradeSendMessage)
                {
                    SendMarketDataRequest(tradeRecord, tradeReqID, '2');
                }
            }

            if (unsubscribeQuotes || unsubscribeLevel2)
            {
                MDRecord quoteRecord = null;
                string quoteReqID = null;
                bool quoteSendMessage = false;

                lock (mdLockObject)
                {
                    if (quoteReqIDs.TryGetValue(instrument, out quoteReqID))
                    {
                        // Same reliance on quoteReqIDs and mdRecords being kept in step.
                        quoteRecord = mdRecords[quoteReqID];
                        if (unsubscribeQuotes)
                        {
                            quoteRecord.Quotes = false;
                        }
                        if (unsubscribeLevel2)
                        {
                            quoteRecord.Level2 = false;
                        }
                        if (!quoteRecord.Trades && !quoteRecord.Quotes && !quoteRecord.Level2)
                        {
                            mdRecords.Remove(quoteReqID);
                            quoteReqIDs.Remove(instrument);
                            quoteSendMessage = true;
                        }
                    }
                }

                if (quoteSendMessage)
                {
                    SendMarketDataRequest(quoteRecord, quoteReqID, '2');
                }
            }
        }

        /// <summary>
        /// Builds one request for a single symbol: MDUpdateType 1 asks for incremental refreshes,
        /// AggregatedBook true asks for an aggregated book, and one NoMDEntryTypes group is added
        /// for each entry type on the record. The request always goes to the market session.
        /// </summary>
        private void SendMarketDataRequest(MDRecord mdRecord, string mdReqID, char subscriptionRequestType)
        {
            MarketDataRequest message = new MarketDataRequest();
            message.MDReqID = new MDReqID(mdReqID);
            message.SubscriptionRequestType = new SubscriptionRequestType(subscriptionRequestType);
            message.MarketDepth = new MarketDepth(mdRecord.MarketDepth);
            message.MDUpdateType = new MDUpdateType(1);
            message.AggregatedBook = new AggregatedBook(true);
            foreach (char mdEntryType in mdRecord.MDEntryTypes)
            {
                MarketDataRequest.NoMDEntryTypesGroup entryGroup = new MarketDataRequest.NoMDEntryTypesGroup();
                entryGroup.MDEntryType = new MDEntryType(mdEntryType);
                message.AddGroup(entryGroup);
            }
            {
                MarketDataRequest.NoRelatedSymGroup symGroup = new MarketDataRequest.NoRelatedSymGroup();
                symGroup.Symbol = new Symbol(mdRecord.Instrument.GetSymbol(28));
                message.AddGroup(symGroup);
                Session.SendToTarget(message, GetSessionIDByType(SessionType.Market));
            }
        }

        /// <summary>
        /// Drops the rejected request from every map so a later Subscribe can try again, then
        /// reports the instrument and the optional text. A reject for an unknown or already removed
        /// ID is ignored without output.
        /// </summary>
        public void OnMessage(MarketDataRequestReject message, SessionID sessionID)
        {
            string mdReqID = message.MDReqID.Obj;
            MDRecord mdRecord;
            bool found;
            lock (mdLockObject)
            {
                found = mdRecords.TryGetValue(mdReqID, out mdRecord);
                if (found)
                {
                    mdRecords.Remove(mdReqID);
                    // ContainsValue scans the whole map; only the map that holds this ID loses its
                    // instrument entry, so the other request for the same instrument stays live.
                    if (tradeReqIDs.ContainsValue(mdReqID))
                    {
                        tradeReqIDs.Remove(mdRecord.Instrument);
                    }
                    if (quoteReqIDs.ContainsValue(mdReqID))
                    {
                        quoteReqIDs.Remove(mdRecord.Instrument);
                    }
                }
            }
            if (found)
            {
                string text = message.IsSetText() ? message.Text.Obj : string.Empty;
                EmitError(string.Format("MarketDataRequestReject: {0} {1}", mdRecord.Instrument, text));
            }
        }

        /// <summary>
        /// Only the record lookup runs under the lock. Every entry is then fed to that record's
        /// tracker between BeginUpdate and EndUpdate, and the items EndUpdate returns are
        /// dispatched by type. Refreshes for unknown MDReqIDs, such as ones arriving after an
        /// unsubscribe, are dropped.
        /// </summary>
        public void OnMessage(MarketDataIncrementalRefresh message, SessionID sessionID)
        {
            string mdReqID = message.MDReqID.Obj;
            MDRecord mdRecord;
            bool found;
            lock (mdLockObject)
            {
                found = mdRecords.TryGetValue(mdReqID, out mdRecord);
            }
            if (found)
            {
                mdRecord.Tracker.BeginUpdate();
                // QuickFIX repeating groups are 1-based, so i runs from 1 up to and including the
                // NoMDEntries count.
                for (int i = 1; i <= message.NoMDEntries.Obj; ++i)
                {
                    MarketDataIncrementalRefresh.NoMDEntriesGroup group = new MarketDataIncrementalRefresh.NoMDEntriesGroup();
                    message.GetGroup(i, group);
                    // Absent fields are passed as sentinels: a null ID, price -1.0, size -1, and
                    // ticker type '\0' when tag 7562 is missing; the size is cast to int, so a
                    // fractional size loses its fraction.
                    string mdEntryID = group.IsSetMDEntryID() ? group.MDEntryID.Obj : null;
                    double mdEntryPx = group.IsSetMDEntryPx() ? (double)group.MDEntryPx.Obj : -1.0;
                    int mdEntrySize = group.IsSetMDEntrySize() ? (int)group.MDEntrySize.Obj : -1;
                    char tickerType = group.IsSetField(7562) ? group.GetChar(7562) : '\0';
                    mdRecord.Tracker.Add(
                        mdEntryID,
                        group.MDUpdateAction.Obj,
                        group.MDEntryType.Obj,
                        mdEntryPx,
                        mdEntrySize,
                        tickerType
                    );
                }
                // The type checks are independent rather than else-if, so an item matching more
                // than one type is handled by each matching branch.
                foreach (var mdEntry in mdRecord.Tracker.EndUpdate())
                {
                    if (mdEntry is Tick)
                    {
                        EmitTick(mdRecord.Instrument, (Tick)mdEntry);
                    }
                    if (mdEntry is MDTrackerError)
                    {
                        EmitError(((MDTrackerError)mdEntry).Message);
                    }
                    if (mdEntry is Level2Update)
                    {
                        // The first level-2 update after a subscribe emits the tracker's whole
                        // book in place of that single update and flips the status, so every later
                        // update, even one in the same batch, goes out as a delta.
                        if (mdRecord.SnapshotStatus == SnapshotStatus.NotProcessed)
                        {
                            EmitLevel2Snapshot(mdRecord.Instrument, mdRecord.Tracker.GetSnapshot());
                            mdRecord.SnapshotStatus = SnapshotStatus.Processed;
                        }
                        else
                        {
                            EmitLevel2Update(mdRecord.Instrument, (Level2Update)mdEntry);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registers an order that already exists outside this session under its ClOrderId, so
        /// reports, cancels and replaces can find it; without a ClOrderId it only emits an error.
        /// Dictionary.Add throws if the ClOrderId or the order id is already registered.
        /// </summary>
        public override void LinkActiveOrder(Order order)
        {
            string clOrderID = order.ClOrderId;
            if (string.IsNullOrEmpty(clOrderID))
            {
                EmitError("Can't link active order without ClOrderId");
            }
            else
            {
                OrderRecord orderRecord = new OrderRecord(order);
                lock (ordLockObject)
                {
                    ordRecords.Add(clOrderID, orderRecord);
                    ordClOrdIDs.Add(order.Id, clOrderID);
                }
            }
        }

        /// <summary>
        /// Maps a framework command onto a NewOrderSingle. The command is rejected, and the method
        /// returns before anything is recorded or sent, if the side, order type, required pegged or
        /// trailing field, or time in force is unsupported. The order is registered under its
        /// ClOrdID only after all checks pass, and is then sent on the trade session.
        /// </summary>
        public override void ExecutionCommandSend(ExecutionCommand command)
        {
            string clOrdID = command.ClOrderId;
            NewOrderSingle message = new NewOrderSingle();
            message.ClOrdID = new ClOrdID(clOrdID);
            // HandlInst '1' is the FIX value for automated private execution.
            message.HandlInst = new HandlInst('1');
            // The currency is the name of the instrument's currency for this provider's id.
            message.Currency = new Currency(CurrencyId.GetName(command.Instrument.GetCurrencyId(Provider.Id)));
            // Tag 7534 carries '2' for buys and '1' for sells, but it is attached only to stop,
            // stop-limit and trailing-stop orders.
            CharField sessionRule;
            switch (command.Side)
            {
                case OrderSide.Buy:
                    message.Side = new Side(Side.BUY);
                    sessionRule = new CharField(7534, '2');
                    break;
                case OrderSide.Sell:
                    message.Side = new Side(Side.SELL);
                    sessionRule = new CharField(7534, '1');
                    break;
                default:
                    Reject(command, "Unsupported order side - {0}", command.Side);
                    return;
            }
            message.Symbol = new Symbol(command.Instrument.GetSymbol(Provider.Id));
            message.TransactTime = new TransactTime(command.TransactTime);
            message.OrderQty = new OrderQty(command.Qty);
            switch (command.OrdType)
            {
                case OrderType.Market:
                    message.OrdType = new OrdType(OrdType.FOREX_MARKET);
                    break;
                case OrderType.Limit:
                    message.OrdType = new OrdType(OrdType.FOREX_LIMIT);
                    message.Price = new Price((decimal)command.Price);
                    break;
                case OrderType.Stop:
                    message.OrdType = new OrdType(OrdType.STOP);
                    message.StopPx = new StopPx((decimal)command.StopPx);
                    message.SetField(sessionRule);
                    break;
                case OrderType.StopLimit:
                    message.OrdType = new OrdType(OrdType.STOP_LIMIT);
                    message.Price = new Price((decimal)command.Price);
                    message.StopPx = new StopPx((decimal)command.StopPx);
                    message.SetField(sessionRule);
                    break;
                case OrderType.TrailingStop:
                    message.OrdType = new OrdType('V');
                    message.StopPx = new StopPx((decimal)command.StopPx);
                    // The trail amount must be stored in command[7] as a boxed double; a float,
                    // decimal or int there fails the check and the order is rejected.
                    if (command[7] is double)
                    {
                        message.SetField(new DecimalField(7587, Convert.ToDecimal(command[7])));
                    }
                    else
                    {
                        Reject(command, "TrailBy is not set or is not of double type");
                        return;
                    }
                    message.SetField(sessionRule);
                    break;
                case OrderType.Pegged:
                    message.OrdType = new OrdType(OrdType.PEGGED);
                    // Pegged orders need chars at command[1] and command[2], written to tags 7578
                    // and 7579; command[3] to command[6] are optional, and each becomes tag 7580
                    // to 7583 only when it holds a double.
                    if (command[1] is char)
                    {
                        message.SetField(new CharField(7578, (char)command[1]));
                    }
                    else
                    {
                        Reject(command, "PeggedOrdType is not set or is not of char type");
                        return;
                    }
                    if (command[2] is char)
                    {
                        message.SetField(new CharField(7579, (char)command[2]));
                    }
                    else
                    {
                        Reject(command, "PeggedOrdSide is not set or is not of char type");
                        return;
                    }
                    if (command[3] is double)
                    {
                        message.SetField(new DecimalField(7580, Convert.ToDecimal(command[3])));
                    }
                    if (command[4] is double)
                    {
                        message.SetField(new DecimalField(7581, Convert.ToDecimal(command[4])));
                    }
                    if (command[5] is double)
                    {
                        message.SetField(new DecimalField(7582, Convert.ToDecimal(command[5])));
                    }
                    if (command[6] is double)
                    {
                        message.SetField(new DecimalField(7583, Convert.ToDecimal(command[6])));
                    }
                    break;
                default:
                    Reject(command, "Unsupported order type - {0}", command.OrdType);
                    return;
            }
            // Account and ClientID fall back from the command to the provider settings; when
            // neither has a value, the field is left out.
            string account = GetAccount(command);
            if (account != null)
            {
                message.Account = new Account(account);
            }
            string clientID = GetClientID(command);
            if (clientID != null)
            {
                message.ClientID = new ClientID(clientID);
            }
            switch (command.TimeInForce)
            {
                case TimeInForce.Day:
                    message.TimeInForce = new QuickFix.Fields.TimeInForce('0');
                    break;
                case TimeInForce.GoodTillCancel:
                    message.TimeInForce = new QuickFix.Fields.TimeInForce('1');
                    break;
                case TimeInForce.ImmediateOrCancel:
                    message.TimeInForce = new QuickFix.Fields.TimeInForce('3');
                    break;
                case TimeInForce.FillOrKill:
                    message.TimeInForce = new QuickFix.Fields.TimeInForce('4');
                    break;
                case TimeInForce.GoodTillDate:
                    message.TimeInForce = new QuickFix.Fields.TimeInForce('6');
                    message.ExpireTime = new ExpireTime(command.ExpireTime);
                    break;
                case TimeInForce.GoodTillTime:
                    message.TimeInForce = new QuickFix.Fields.TimeInForce('X');
                    // Good-till-time sends only the time-of-day part of ExpireTime, as whole
                    // seconds since midnight in tag 7558, and drops the date: an expiry at
                    // 14:30:00.750 gives 52200.
                    message.SetField(new IntField(7558, (int)command.ExpireTime.TimeOfDay.TotalSeconds));
                    break;
                default:
                    Reject(command, "Unsupported time in force - {0}", command.TimeInForce);
                    return;
            }
            // A MinQty of zero leaves the field out of the message.
            if (command.MinQty != 0)
            {
                message.MinQty = new MinQty(command.MinQty);
            }
            // Dictionary.Add throws on a ClOrdID or order id that is already mapped, which stops
            // the send.
            OrderRecord orderRecord = new OrderRecord(command.Order);
            lock (ordLockObject)
            {
                ordRecords.Add(clOrdID, orderRecord);
                ordClOrdIDs.Add(command.OrderId, clOrdID);
            }
            Session.SendToTarget(message, GetSessionIDByType(SessionType.Trade));
        }

        /// <summary>
        /// Finds the order's current ClOrdID, maps a fresh ClOrdID to the same record so the
        /// cancel's reports resolve, and sends an OrderCancelRequest that cites the current ID as
        /// OrigClOrdID. The current-ID mapping is not moved here. An unknown order id is rejected
        /// without sending anything.
        /// </summary>
        public override void ExecutionCommandCancel(ExecutionCommand command)
        {
            string mapClOrdID;
            string clOrdID = GetNextClOrdID();
            bool found;
            lock (ordLockObject)
            {
                found = ordClOrdIDs.TryGetValue(command.OrderId, out mapClOrdID);
                if (found)
                {
                    OrderRecord orderRecord = ordRecords[mapClOrdID];
                    ordRecords.Add(clOrdID, orderRecord);
                }
            }
            if (found)
            {
                OrderCancelRequest message = new OrderCancelRequest();
                message.ClOrdID = new ClOrdID(clOrdID);
                message.OrigClOrdID = new OrigClOrdID(mapClOrdID);
                message.Symbol = new Symbol(command.Instrument.GetSymbol(Provider.Id));
                switch (command.Side)
                {
                    case OrderSide.Buy:
                        message.Side = new Side(Side.BUY);
                        break;
                    case OrderSide.Sell:
                        message.Side = new Side(Side.SELL);
                        break;
                    default:
                        Reject(command, "Unsupported order side - {0}", command.Side);
                        return;
                }
                // OrdType is set through SetField; order types not listed here leave it unset in
                // the cancel.
                switch (command.OrdType)
                {
                    case OrderType.Market:
                        message.SetField(new OrdType(OrdType.FOREX_MARKET));
                        break;
                    case OrderType.Limit:
                        message.SetField(new OrdType(OrdType.FOREX_LIMIT));
                        break;
                    case OrderType.Stop:
                        message.SetField(new OrdType(OrdType.STOP));
                        break;
                    case OrderType.StopLimit:
                        message.SetField(new OrdType(OrdType.STOP_LIMIT));
                        break;
                    case OrderType.TrailingStop:
                        message.SetField(new OrdType('V'));
                        break;
                }
                message.TransactTime = new TransactTime(command.DateTime);
                Session.SendToTarget(message, GetSessionIDByType(SessionType.Trade));
            }
            else
            {
                Reject(command, "Unknown order id - {0}", command.OrderId);
            }
        }

        /// <summary>
        /// Handles IDs the same way a cancel does: a fresh ClOrdID is mapped to the same record and
        /// the current ID is sent as OrigClOrdID. Only side, quantity, order type and prices are
        /// sent, and pegged or other unlisted types are rejected. The current-ID mapping moves to
        /// the new ID only when a Replaced report comes back.
        /// </summary>
        public override void ExecutionCommandReplace(ExecutionCommand command)
        {
            string mapClOrdID;
            string clOrdID = GetNextClOrdID();
            bool found;
            lock (ordLockObject)
            {
                found = ordClOrdIDs.TryGetValue(command.OrderId, out mapClOrdID);
                if (found)
                {
                    OrderRecord orderRecord = ordRecords[mapClOrdID];
                    ordRecords.Add(clOrdID, orderRecord);
                }
            }
            if (found)
            {
                OrderCancelReplaceRequest message = new OrderCancelReplaceRequest();
                message.OrigClOrdID = new OrigClOrdID(mapClOrdID);
                message.ClOrdID = new ClOrdID(clOrdID);
                message.HandlInst = new HandlInst('1');
                message.Symbol = new Symbol(command.Instrument.GetSymbol(Provider.Id));
                switch (command.Side)
                {
                    case OrderSide.Buy:
                        message.Side = new Side(Side.BUY);
                        break;
                    case OrderSide.Sell:
                        message.Side = new Side(Side.SELL);
                        break;
                    default:
                        Reject(command, "Unsupported order side - {0}", command.Side);
                        return;
                }
                message.TransactTime = new TransactTime(command.DateTime);
                message.OrderQty = new OrderQty(command.Qty);
                switch (command.OrdType)
                {
                    case OrderType.Market:
                        message.OrdType = new OrdType(OrdType.FOREX_MARKET);
                        break;
                    case OrderType.Limit:
                        message.OrdType = new OrdType(OrdType.FOREX_LIMIT);
                        message.Price = new Price((decimal)command.Price);
                        break;
                    case OrderType.Stop:
                        message.OrdType = new OrdType(OrdType.STOP);
                        message.StopPx = new StopPx((decimal)command.StopPx);
                        break;
                    case OrderType.StopLimit:
                        message.OrdType = new OrdType(OrdType.STOP_LIMIT);
                        message.Price = new Price((decimal)command.Price);
                        message.StopPx = new StopPx((decimal)command.StopPx);
                        break;
                    case OrderType.TrailingStop:
                        message.OrdType = new OrdType('V');
                        message.StopPx = new StopPx((decimal)command.StopPx);
                        // Tag 7587 takes the command's trail amount when command[7] is a boxed
                        // double, and 1 otherwise.
                        message.SetField(new DecimalField(7587, command[7] is double ? Convert.ToDecimal(command[7]) : 1m));
                        break;
                    default:
                        Reject(command, "Unsupported order type - {0}", command.OrdType);
                        return;
                }
                Session.SendToTarget(message, GetSessionIDByType(SessionType.Trade));
            }
            else
            {
                Reject(command, "Unknown order id - {0}", command.OrderId);
            }
        }

        /// <summary>
        /// Finds the order by the report's ClOrdID, so reports for the original, cancel and replace
        /// IDs all resolve to one record. ExecType '5' is the FIX Replaced value: the old ID is
        /// dropped and the order points to the new ClOrdID. For example, order 42 sent as A and
        /// then replaced as B holds both A and B in ordRecords until a Replaced report with ClOrdID
        /// B and OrigClOrdID A leaves only B, with 42 mapped to B.
        /// </summary>
        public void OnMessage(QuickFix.FIX42.ExecutionReport message, SessionID sessionID)
        {
            OrderRecord orderRecord;
            bool found;
            lock (ordLockObject)
            {
                found = ordRecords.TryGetValue(message.ClOrdID.Obj, out orderRecord);
                if (found && message.ExecType.Obj == '5')
                {
                    ordRecords.Remove(message.OrigClOrdID.Obj);
                    ordClOrdIDs[orderRecord.Order.Id] = message.ClOrdID.Obj;
                }
            }
            if (found)
            {
                // Built from the stored order and filled field by field from the message; optional
                // fields are copied only when set.
                ExecutionReport executionReport = new ExecutionReport(orderRecord.Order);
                executionReport.ClOrderId = message.ClOrdID.Obj;
                if (message.IsSetOrderID())
                {
                    executionReport.ProviderOrderId = message.OrderID.Obj;
                }
                if (message.IsSetExecID())
                {
                    executionReport.ExecId = message.ExecID.Obj;
                }
                executionReport.ExecType = FIXTypeConverter.ExecType.Convert(message.ExecType.Obj).Value;
                executionReport.OrdStatus = FIXTypeConverter.OrdStatus.Convert(message.OrdStatus.Obj).Value;
                executionReport.Side = FIXTypeConverter.Side.Convert(message.Side.Obj).Value;
                if (message.IsSetOrderQty())
                {
                    executionReport.OrdQty = message.OrderQty.Obj;
                }
                if (message.IsSetOrdType())
                {
                    // Market, limit and 'V' use this provider's own codes and are mapped here;
                    // every other code goes through the shared converter.
                    switch (message.OrdType.Obj)
                    {
                        case OrdType.FOREX_MARKET:
                            {
                                executionReport.OrdType = OrderType.Market;
                                break;
                            }
                        case OrdType.FOREX_LIMIT:
                            {
                                executionReport.OrdType = OrderType.Limit;
                                break;
                            }
                        case 'V':
                            {
                                executionReport.OrdType = OrderType.TrailingStop;
                                break;
                            }
                        default:
                            {
                                executionReport.OrdType = FIXTypeConverter.OrdType.Convert(message.OrdType.Obj).Value;
                                break;
                            }
                    }
                   
                }
                if (message.IsSetPrice())
                {
                    executionReport.Price = (double)message.Price.Obj;
                }
                if (message.IsSetStopPx())
                {
                    executionReport.StopPx = (double)message.StopPx.Obj;
                }
                if (message.IsSetLastShares())
                {
                    executionReport.LastQty = message.LastShares.Obj;
                }
                if (message.IsSetLastPx())
                {
                    executionReport.LastPx = (double)message.LastPx.Obj;
                }
                // LeavesQty and CumQty are required in FIX 4.2 execution reports and are read
                // without a presence check.
                executionReport.LeavesQty = message.LeavesQty.Obj;
                executionReport.CumQty = message.CumQty.Obj;
                if (message.IsSetAvgPx())
                {
                    executionReport.AvgPx = (double)message.AvgPx.Obj;
                }
                // The report is stamped with the framework clock, not with a time taken from the
                // message.
                executionReport.DateTime = Framework.Clock.DateTime;
                if (message.IsSetText())
                {
                    executionReport.Text = message.Text.Obj;
                }

                EmitExecutionReport(executionReport);
            }
            else
            {
                EmitError(string.Format("ExecutionReport: Unknown ClOrdID - {0}", message.ClOrdID.Obj));
            }
        }

        /// <summary>
        /// Finds the order by OrigClOrdID, the ID the cancel or replace targeted, and reports a
        /// reject that carries the order's current status unchanged. No map entry is removed, so
        /// the ID added by the rejected request stays in ordRecords.
        /// </summary>
        public void OnMessage(OrderCancelReject message, SessionID sessionID)
        {
            OrderRecord orderRecord;
            bool found;
            lock (ordLockObject)
            {
                found = ordRecords.TryGetValue(message.OrigClOrdID.Obj, out orderRecord);
            }
            if (found)
            {
                ExecutionReport executionReport = new ExecutionReport(orderRecord.Order)
                {
                    OrdStatus = orderRecord.Order.Status,
                    DateTime = Framework.Clock.DateTime
                };
                // CxlRejResponseTo '1' answers a cancel request and '2' a cancel/replace request;
                // any other value leaves ExecType unset here.
                switch (message.CxlRejResponseTo.Obj)
                {
                    case CxlRejResponseTo.ORDER_CANCEL_REQUEST:
                        executionReport.ExecType = ExecType.CancelReject;
                        break;
                    case CxlRejResponseTo.ORDER_CANCEL_REPLACE_REQUEST:
                        executionReport.ExecType = ExecType.ReplaceReject;
                        break;
                }
                if (message.IsSetText())
                {
                    executionReport.Text = message.Text.Obj;
                }

                EmitExecutionReport(executionReport);
            }
            else
            {
                EmitError(string.Format("OrderCancelReject: Unknown OrigClOrdID - {0}", message.OrigClOrdID.Obj));
            }
        }

        /// <summary>
        /// Empties only the order maps; market-data subscriptions are kept.
        /// </summary>
        public override void Clear()
        {
            lock (ordLockObject)
            {
                ordRecords.Clear();
                ordClOrdIDs.Clear();
            }
        }

        private void OnMessage_PeggedOrderUpdate(QuickFix.Message message, SessionID sessionID)
        {

        }

        /// <summary>
        /// The command's account wins and is returned as it is; otherwise the provider's account is
        /// used after trimming. Whitespace-only values count as unset, so null means neither has
        /// one.
        /// </summary>
        private string GetAccount(ExecutionCommand command)
        {
            if (!string.IsNullOrWhiteSpace(command.Account))
            {
                return command.Account;
            }
            Currenex provider = (Currenex)Provider;
            if (!string.IsNullOrWhiteSpace(provider.Account))
            {
                return provider.Account.Trim();
            }
            return null;
        }

        /// <summary>
        /// Same precedence as GetAccount, applied to the client ID.
        /// </summary>
        private string GetClientID(ExecutionCommand command)
        {
            if (!string.IsNullOrWhiteSpace(command.ClientID))
            {
                return command.ClientID;
            }
            Currenex provider = (Currenex)Provider;
            if (!string.IsNullOrWhiteSpace(provider.ClientID))
            {
                return provider.ClientID.Trim();
            }
            return null;
        }
    }
}
