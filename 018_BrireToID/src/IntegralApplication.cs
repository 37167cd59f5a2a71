/*
 * Translates the framework's market-data subscriptions and order commands into FIX 4.3 messages
 * sent through QuickFIX sessions, and turns the counterparty's FIX replies back into ticks,
 * level-2 events, errors and execution reports. Two groups of shared state drive everything.
 * Market-data records are keyed both by MDReqID and by instrument under mdLockObject, so a request
 * is sent only on the first subscription to an instrument and a disable request only when its last
 * flag is cleared. Order records are keyed by ClOrdID, with a second map from order Id to the
 * latest ClOrdID, under ordLockObject. Cancel and replace add their new ClOrdID as an alias of the
 * same record, and a replace confirmation repoints the order Id at that new ClOrdID.
 */
using System.Collections.Generic;
using System.Threading;

using QuickFix;
using QuickFix.Fields;
using QuickFix.FIX43;

namespace BrireTo.ID
{
    /// <summary>
    /// Class used to handle all FIX messages for Integral.
    /// </summary>
    class IntegralApplication : BrireTo.FIXApplication.QuickFIXApplication
    {
        /// <summary>
        /// Market-data records keyed by the MDReqID sent to the counterparty; every incoming
        /// market-data message is matched to its instrument and tracker through this map. Entries
        /// are removed on final unsubscribe, on a MarketDataRequestReject, and when the market-data
        /// session logs out.
        /// </summary>
        Dictionary<string, MDRecord> mdRecords;
        /// <summary>
        /// Reverse index from instrument to its MDReqID, kept in step with mdRecords so each
        /// instrument has at most one live request. Both maps are changed only while mdLockObject
        /// is held.
        /// </summary>
        Dictionary<Instrument, string> mdReqIDs;
        /// <summary>
        /// Guards only the two market-data maps; the MDRecord objects they hold, and their
        /// trackers, are read and changed after the lock is released.
        /// </summary>
        object mdLockObject;

        /// <summary>
        /// Order records keyed by ClOrdID. Several keys can share one OrdRecord: cancel and replace
        /// add their new ClOrdID next to the existing one, so a reply carrying either ID resolves
        /// to the same order.
        /// </summary>
        Dictionary<string, OrdRecord> ordRecords;
        /// <summary>
        /// Maps the framework order Id to the ClOrdID most recently confirmed by the counterparty.
        /// Cancel and replace read it to fill OrigClOrdID, and a Replace ExecutionReport overwrites
        /// it with the new ClOrdID.
        /// </summary>
        Dictionary<int, string> ordClOrdIDs;
        /// <summary>
        /// Guards ordRecords and ordClOrdIDs together so the two maps never go out of step between
        /// a lookup and an insert.
        /// </summary>
        object ordLockObject;
        /// <summary>
        /// Pending replaces as new ClOrdID to OrigClOrdID. An entry is added when a Replace
        /// ExecutionReport is held back and removed when a New report with that ClOrdID arrives. It
        /// is locked on itself, not on ordLockObject.
        /// </summary>
        Dictionary<string, string> replaceMap;

        /// <summary>
        /// Initializes a new instance of the IntegralApplication class.
        /// </summary>
        public IntegralApplication()
        {
            // All maps start empty; nothing is tracked until a subscription, LinkActiveOrder or an
            // order send adds to them.
            mdRecords = new Dictionary<string, MDRecord>();
            mdReqIDs = new Dictionary<Instrument, string>();

            mdLockObject = new object();

            ordRecords = new Dictionary<string, OrdRecord>();
            ordClOrdIDs = new Dictionary<int, string>();

            ordLockObject = new object();
            replaceMap = new Dictionary<string, string>();
        }

        /// <summary>
        /// Called when a message is ready to be sent out via the specified session.
        /// </summary>
        /// <param name="message">Message being sent.</param>
        /// <param name="sessionID">Session ID of session sending message.</param>
        public override void ToAdmin(QuickFix.Message message, SessionID sessionID)
        {
            // Base handling runs first. Credentials are added afterwards and only to Logon, so
            // other admin messages such as heartbeats go out unchanged.
            base.ToAdmin(message, sessionID);

            if (message is Logon)
            {
                // The cast assumes the session info registered for this session is the
                // provider-specific type that carries Username and Password.
                var sessionInfo = (IntegralSessionInfo)GetSessionInfoByID(sessionID);
                message.SetField(new Username(sessionInfo.Username));
                message.SetField(new Password(sessionInfo.Password));
            }
        }

        /// <summary>
        /// Called after session is out logged out.
        /// </summary>
        /// <param name="sessionID">Session ID of session logging out.</param>
        public override void OnLogout(SessionID sessionID)
        {
            base.OnLogout(sessionID);

            // Only logout of the market-data session clears state. An execution-session logout
            // leaves the order maps intact; only Clear empties them.
            if (GetSessionInfoByID(sessionID).Type == SessionType.MarketData)
            {
                lock (mdLockObject)
                {
                    // Clearing both maps means the next Subscribe for any instrument takes the
                    // new-request path and sends a fresh MarketDataRequest, instead of only
                    // setting flags on a subscription the counterparty no longer serves.
                    mdRecords.Clear();
                    mdReqIDs.Clear();
                }
            }
        }

        /// <summary>
        /// Subscribes to market data.
        /// </summary>
        /// <param name="instrument">Instrument to subscribe to.</param>
        public override void Subscribe(Instrument instrument)
        {
            // Both quotes and level 2 are requested together, so one MarketDataRequest with bid
            // and offer entries serves both kinds of data.
            SendMarketDataRequest(instrument, true, true, true);
        }

        /// <summary>
        /// Unsubscribes from market data.
        /// </summary>
        /// <param name="instrument">Instrument to unsubscribe from.</param>
        public override void Unsubscribe(Instrument instrument)
        {
            // Both flags are cleared at once, so for a subscribed instrument this always removes
            // the record and sends the disable request.
            SendMarketDataRequest(instrument, false, true, true);
        }

        /// <summary>
        /// Sends MarketDataRequest message.
        /// </summary>
        /// <param name="instrument">Instrument of the request.</param>
        /// <param name="subscribe">True to subscribe, false to unsubscribe.</param>
        /// <param name="quotes">Whether quotes are affected.</param>
        /// <param name="level2">Whether level 2 data is affected.</param>
        void SendMarketDataRequest(Instrument instrument, bool subscribe, bool quotes, bool level2)
        {
            // The provider cast and the session lookups happen before any lock. The market-data
            // session info supplies the optional SenderSubID for both request kinds.
            var provider = (Integral)Provider;
            SessionID marketDataSessionID = GetSessionIDByType(SessionType.MarketData);
            IntegralSessionInfo sessionInfo = (IntegralSessionInfo)GetSessionInfoByID(marketDataSessionID);

            if (subscribe)
            {
                // Monitor.Enter and Exit are used instead of a lock block so the lock can be
                // released before the message is built and sent; each branch below calls Exit
                // exactly once.
                Monitor.Enter(mdLockObject);
                string mdReqID;
                // Instrument already subscribed: only the record's flags change and no message is
                // sent, because the existing request already streams both entry types.
                if (mdReqIDs.TryGetValue(instrument, out mdReqID))
                {
                    MDRecord mdRecord = mdRecords[mdReqID];
                    // The lock is released before the flags are set, so those writes happen
                    // outside mdLockObject.
                    Monitor.Exit(mdLockObject);

                    if (quotes)
                        mdRecord.Quotes = true;

                    if (level2)
                    {
                        // Resetting SnapshotStatus makes the incremental handler send the
                        // tracker's whole book as a snapshot on its next Level2Update, so a
                        // renewed level-2 subscriber gets a full book before any deltas.
                        mdRecord.SnapshotStatus = SnapshotStatus.NotProcessed;
                        mdRecord.Level2 = true;
                    }
                }
                else
                {
                    // New request: the record is registered under both keys before the message is
                    // sent, so a snapshot that arrives straight after sending finds it.
                    mdReqID = GetNextMDReqID();
                    // Delivery target, depth and update type are copied from the provider settings
                    // into the record, so a later disable request repeats exactly the values used
                    // to subscribe.
                    MDRecord mdRecord = new MDRecord(instrument, provider.DeliverToCompID, provider.MarketDepth, provider.MDUpdateTypeRaw);
                    mdRecord.Quotes = quotes;
                    mdRecord.Level2 = level2;
                    mdRecords.Add(mdReqID, mdRecord);
                    mdReqIDs.Add(instrument, mdReqID);
                    Monitor.Exit(mdLockObject);

                    var msg = new MarketDataRequest();
                    if(!string.IsNullOrWhiteSpace(sessionInfo.SenderSubID))
                        msg.Header.SetField(new SenderSubID(sessionInfo.SenderSubID));
                    msg.Header.SetField(new DeliverToCompID(mdRecord.DeliverToCompID));
                    msg.MDReqID = new MDReqID(mdReqID);
                    // Asks for an initial snapshot followed by streamed updates under this
                    // MDReqID.
                    msg.SubscriptionRequestType = new SubscriptionRequestType(SubscriptionRequestType.SNAPSHOT_PLUS_UPDATES);
                    msg.MarketDepth = new MarketDepth(mdRecord.MarketDepth);
                    msg.MDUpdateType = new QuickFix.Fields.MDUpdateType(mdRecord.MDUpdateType);
                    msg.AggregatedBook = new AggregatedBook(true);
                    // Field 7548 with value 'F' is set only on the subscribe request; the disable
                    // request below omits it.
                    msg.SetField(new CharField(7548, 'F'));

                    // Exactly one symbol group is sent, marked with the currency product and using
                    // the provider-specific symbol of the instrument.
                    var symbolGroup = new MarketDataRequest.NoRelatedSymGroup();
                    symbolGroup.Symbol = new Symbol(instrument.GetSymbol(Provider.Id));
                    symbolGroup.Product = new Product(Product.CURRENCY);
                    msg.AddGroup(symbolGroup);

                    // Only bid and offer entries are requested; the trackers receive no other
                    // entry types from this request.
                    char[] mdEntryTypes = { MDEntryType.BID, MDEntryType.OFFER };
                    foreach (char type in mdEntryTypes)
                    {
                        var typeGroup = new MarketDataRequest.NoMDEntryTypesGroup();
                        typeGroup.MDEntryType = new MDEntryType(type);
                        msg.AddGroup(typeGroup);
                    }

                    // Sent after the lock is released, so a slow send does not block the
                    // market-data handlers.
                    Session.SendToTarget(msg, marketDataSessionID);
                }
            }
            else
            {
                Monitor.Enter(mdLockObject);
                string mdReqID;
                if (mdReqIDs.TryGetValue(instrument, out mdReqID))
                {
                    MDRecord mdRecord = mdRecords[mdReqID];

                    // Only the requested flags are cleared. For example, with both flags true,
                    // clearing quotes alone leaves Level2 true, so the record stays and nothing is
                    // sent.
                    if (quotes)
                        mdRecord.Quotes = false;

                    if (level2)
                        mdRecord.Level2 = false;

                    // The record is dropped and a disable request sent only once neither quotes
                    // nor level 2 remain wanted.
                    if (!mdRecord.Quotes && !mdRecord.Level2)
                    {
                        mdRecords.Remove(mdReqID);
                        mdReqIDs.Remove(instrument);
                        Monitor.Exit(mdLockObject);

                        var msg = new MarketDataRequest();
                        if (!string.IsNullOrWhiteSpace(sessionInfo.SenderSubID))
                            msg.Header.SetField(new SenderSubID(sessionInfo.SenderSubID));
                        msg.Header.SetField(new DeliverToCompID(mdRecord.DeliverToCompID));
                        msg.MDReqID = new MDReqID(mdReqID);
                        // The disable request reuses the original MDReqID so the counterparty
                        // knows which subscription to stop; depth, update type and grouping come
                        // from the stored record.
                        msg.SubscriptionRequestType = new SubscriptionRequestType(SubscriptionRequestType.DISABLE_PREVIOUS_SNAPSHOT_PLUS_UPDATE_REQUEST);
                        msg.MarketDepth = new MarketDepth(mdRecord.MarketDepth);
                        msg.MDUpdateType = new QuickFix.Fields.MDUpdateType(mdRecord.MDUpdateType);
                        msg.AggregatedBook = new AggregatedBook(true);

                        var symbolGroup = new MarketDataRequest.NoRelatedSymGroup();
                        symbolGroup.Symbol = new Symbol(instrument.GetSymbol(Provider.Id));
                        symbolGroup.Product = new Product(Product.CURRENCY);
                        msg.AddGroup(symbolGroup);

                        char[] mdEntryTypes = { MDEntryType.BID, MDEntryType.OFFER };
                        foreach (char type in mdEntryTypes)
                        {
                            var typeGroup = new MarketDataRequest.NoMDEntryTypesGroup();
                            typeGroup.MDEntryType = new MDEntryType(type);
                            msg.AddGroup(typeGroup);
                        }

                        Session.SendToTarget(msg, marketDataSessionID);
                    }
                    else
                    {
                        Monitor.Exit(mdLockObject);
                    }
                }
                else
                {
                    // No record for the instrument: nothing is sent and no error is emitted.
                    Monitor.Exit(mdLockObject);
                }
            }
        }

        /// <summary>
        /// Handles MarketDataRequestReject message.
        /// </summary>
        /// <param name="message">QuickFIX message.</param>
        /// <param name="sessionID">Session ID of session sending message.</param>
        public void OnMessage(MarketDataRequestReject message, SessionID sessionID)
        {
            // MDReqID is the only link from the reject to the subscribed instrument.
            string mdReqID = message.MDReqID.Obj;
            MDRecord mdRecord;
            bool found;
            lock (mdLockObject)
            {
                // The record is removed under both keys while the lock is held, so a later
                // Subscribe for the instrument starts a new request instead of flipping flags on a
                // rejected one.
                found = mdRecords.TryGetValue(mdReqID, out mdRecord);
                if(found)
                {
                    mdRecords.Remove(mdReqID);
                    mdReqIDs.Remove(mdRecord.Instrument);
                }
            }

            // The error is emitted after the lock is released. A reject for an MDReqID that is no
            // longer tracked is dropped without an error.
            if(found)
            {
                // A missing reject reason or text is written as "<notset>" in the error message.
                string rejReason = message.IsSetMDReqRejReason() ? message.MDReqRejReason.Obj.ToString() : "<notset>";
                string description = message.IsSetText() ? message.Text.Obj : "<notset>";
                EmitError(string.Format("MarketDataRequestReject: {0} reason={1} text={2}", mdRecord.Instrument, rejReason, description));
            }
        }

        /// <summary>
        /// Handles MarketDataSnapshotFullRefresh message.
        /// </summary>
        /// <param name="message">QuickFIX message.</param>
        /// <param name="sessionID">Session ID of session sending message.</param>
        public void OnMessage(MarketDataSnapshotFullRefresh message, SessionID sessionID)
        {
            // The lock covers only the lookup; the tracker is fed outside it.
            string mdReqID = message.MDReqID.Obj;
            MDRecord mdRecord;
            bool found;
            lock (mdLockObject)
            {
                found = mdRecords.TryGetValue(mdReqID, out mdRecord);
            }

            if (found)
            {
                int numMDEntries = message.NoMDEntries.Obj;
                // BeginUpdate, one Add per entry and EndUpdate bracket the whole message, so
                // EndUpdate reports events for the full batch, not for single entries.
                mdRecord.Tracker.BeginUpdate();
                // FIX repeating groups are 1-based, so i runs from 1 to NoMDEntries inclusive;
                // with zero entries the loop body never runs and the tracker still gets an empty
                // update.
                for (int i = 1; i <= numMDEntries; i++)
                {
                    var mdEntryGroup = new MarketDataSnapshotFullRefresh.NoMDEntriesGroup();
                    message.GetGroup(i, mdEntryGroup);

                    char mdEntryType = mdEntryGroup.MDEntryType.Obj;
                    double price = (double)mdEntryGroup.MDEntryPx.Obj;
                    // The decimal size is truncated to an int by the cast; for example, 1000000.75
                    // becomes 1000000.
                    int quantity = (int)mdEntryGroup.MDEntrySize.Obj;
                    // QuoteCondition is optional and passed as null when absent.
                    string quoteCondition = mdEntryGroup.IsSetQuoteCondition() ? mdEntryGroup.QuoteCondition.Obj : null;
                    mdRecord.Tracker.Add(mdEntryType, price, quantity, quoteCondition);
                }
                // Each object from EndUpdate is emitted according to its type: ticks and full
                // snapshots go to subscribers and tracker errors are reported as errors. This
                // handler emits snapshots directly and does not read or change SnapshotStatus.
                foreach (var obj in mdRecord.Tracker.EndUpdate())
                {
                    if (obj is Tick)
                        EmitTick(mdRecord.Instrument, (Tick)obj);

                    if (obj is Level2Snapshot)
                        EmitLevel2Snapshot(mdRecord.Instrument, (Level2Snapshot)obj);

                    if (obj is MDTrackerError)
                        EmitError(((MDTrackerError)obj).Description);
                }
            }
        }

        /// <summary>
        /// Handles MarketDataIncrementalRefresh message.
        /// </summary>
        /// <param name="message">QuickFIX message.</param>
        /// <param name="sessionID">Session ID of session sending message.</param>
        public void OnMessage(MarketDataIncrementalRefresh message, SessionID sessionID)
        {
            // Matched to a subscription by MDReqID, as in the full-refresh handler; messages for
            // unknown IDs are ignored.
            string mdReqID = message.MDReqID.Obj;
            MDRecord mdRecord;
            bool found;
            lock (mdLockObject)
            {
                found = mdRecords.TryGetValue(mdReqID, out mdRecord);
            }

            if(found)
            {
                int numMDEntries = message.NoMDEntries.Obj;
                mdRecord.Tracker.BeginUpdate();
                for(int i = 1; i <= numMDEntries; i++)
                {
                    var mdEntryGroup = new MarketDataIncrementalRefresh.NoMDEntriesGroup();
                    message.GetGroup(i, mdEntryGroup);

                    // MDEntryID is read unconditionally, while type, price and size are nullable
                    // because an incremental entry may leave them out, for example on a delete.
                    string mdEntryID = mdEntryGroup.MDEntryID.Obj;
                    char? mdEntryType = mdEntryGroup.IsSetMDEntryType() ? mdEntryGroup.MDEntryType.Obj : (char?)null;
                    // The update action tells the tracker whether the entry is new, changed or
                    // deleted.
                    char mdUpdateAction = mdEntryGroup.MDUpdateAction.Obj;
                    double? price = mdEntryGroup.IsSetMDEntryPx() ? (double)mdEntryGroup.MDEntryPx.Obj : (double?)null;
                    int? quantity = mdEntryGroup.IsSetMDEntrySize() ? (int)mdEntryGroup.MDEntrySize.Obj : (int?)null;
                    mdRecord.Tracker.Add(mdEntryID, mdEntryType, mdUpdateAction, price, quantity);
                }
                foreach (var obj in mdRecord.Tracker.EndUpdate())
                {
                    if (obj is Tick)
                        EmitTick(mdRecord.Instrument, (Tick)obj);

                    if (obj is Level2Update)
                    {
                        // The first level-2 delta after a subscription or re-subscription is
                        // turned into the tracker's full book and SnapshotStatus becomes
                        // Processed. The delta object itself is not emitted in that case; later
                        // deltas pass through as updates.
                        if(mdRecord.SnapshotStatus == SnapshotStatus.NotProcessed)
                        {
                            EmitLevel2Snapshot(mdRecord.Instrument, mdRecord.Tracker.GetSnapshot());
                            mdRecord.SnapshotStatus = SnapshotStatus.Processed;
                        }
                        else
                        {
                            EmitLevel2Update(mdRecord.Instrument, (Level2Update)obj);
                        }
                    }

                    if (obj is MDTrackerError)
                        EmitError(((MDTrackerError)obj).Description);
                }
            }
        }
        /// <summary>
        /// Makes an active order available for linkage.
        /// </summary>
        /// <param name="order">Order object.</param>
        public override void LinkActiveOrder(Order order)
        {
            // The ClOrderId of the existing order becomes the key its FIX replies are matched by.
            string clOrderID = order.ClOrderId;
            // Without a ClOrderId the order could not be found from any reply, so it is not linked
            // and an error is emitted.
            if(string.IsNullOrEmpty(clOrderID))
            {
                EmitError("Can't link active order without ClOrderId");
                return;
            }

            lock(ordLockObject)
            {
                // The order's first command is stored as the record, with the provider's current
                // ExecInst. Dictionary.Add throws if this ClOrderId or order Id is already
                // tracked.
                ordRecords.Add(clOrderID, new OrdRecord(order.Commands[0], ((Integral)Provider).ExecInst));
                // Lets later cancel and replace commands find the order's ClOrdID from its order
                // Id.
                ordClOrdIDs.Add(order.Id, clOrderID);
            }
        }

        /// <summary>
        /// Sends a new order or changes the state of an existing one.
        /// </summary>
        /// <param name="command">ExecutionCommand instance.</param>
        public override void ExecutionCommandSend(ExecutionCommand command)
        {
            // The provider cast and the execution session are resolved first; that session
            // supplies the optional SenderSubID.
            var provider = (Integral)Provider;
            SessionID executionSessionID = GetSessionIDByType(SessionType.Execution);
            IntegralSessionInfo sessionInfo = (IntegralSessionInfo)GetSessionInfoByID(executionSessionID);
            
            // The command's ClOrderId is used both as the FIX ClOrdID and as the ordRecords key.
            string clOrderID = command.ClOrderId;

            var message = new NewOrderSingle();
            if (!string.IsNullOrWhiteSpace(sessionInfo.SenderSubID))
                message.Header.SetField(new SenderSubID(sessionInfo.SenderSubID));

            message.ClOrdID = new ClOrdID(clOrderID);
            // The currency field carries the name of the instrument's currency for this provider.
            message.Currency = new Currency(CurrencyId.GetName(command.Instrument.GetCurrencyId(Provider.Id)));
            // ExecInst is sent only when the provider has one configured; the same value is stored
            // in the record and reused by replace.
            if(!string.IsNullOrWhiteSpace(provider.ExecInst))
                message.ExecInst = new ExecInst(provider.ExecInst);
            // HandlInst '1' (automated execution, no broker intervention in FIX) is set on every
            // new order.
            message.HandlInst = new HandlInst('1');
            message.OrderQty = new OrderQty(command.Qty);

            // Market and Stop orders carry PegDifference, Limit carries Price and StopLimit
            // carries both Price and StopPx. Any other type rejects the command and returns before
            // anything is registered or sent.
            switch (command.OrdType)
            {
                case OrderType.Market:
                    message.OrdType = new OrdType(OrdType.MARKET);
                    message.PegDifference = new PegDifference(System.Convert.ToDecimal(command.PegDifference));
                    break;
                case OrderType.Limit:
                    message.OrdType = new OrdType(OrdType.LIMIT);
                    message.Price = new Price((decimal)command.Price);
                    break;
                case OrderType.Stop:
                    message.OrdType = new OrdType(OrdType.STOP);
                    message.StopPx = new StopPx((decimal)command.StopPx);
                    message.PegDifference = new PegDifference(System.Convert.ToDecimal(command.PegDifference));
                    break;
                case OrderType.StopLimit:
                    message.OrdType = new OrdType(OrdType.STOP_LIMIT);
                    message.Price = new Price((decimal)command.Price);
                    message.StopPx = new StopPx((decimal)command.StopPx);
                    break;
                default:
                    Reject(command, "Unsupported OrdType - {0}", command.OrdType);
                    return;
            }

            // Only buy and sell are mapped; any other side rejects the command before it is
            // registered.
            switch (command.Side)
            {
                case OrderSide.Buy:
                    message.Side = new Side(Side.BUY);
                    break;
                case OrderSide.Sell:
                    message.Side = new Side(Side.SELL);
                    break;
                default:
                    Reject(command, "Unsupported Side - {0}", command.Side);
                    return;
            }

            message.Symbol = new Symbol(command.Instrument.GetSymbol(Provider.Id));

            // Only GTD adds ExpireTime; an unmapped time in force rejects the command before it is
            // registered.
            switch (command.TimeInForce)
            {
                case TimeInForce.Day:
                    message.TimeInForce = new QuickFix.Fields.TimeInForce(QuickFix.Fields.TimeInForce.DAY);
                    break;
                case TimeInForce.GTC:
                    message.TimeInForce = new QuickFix.Fields.TimeInForce(QuickFix.Fields.TimeInForce.GOOD_TILL_CANCEL);
                    break;
                case TimeInForce.IOC:
                    message.TimeInForce = new QuickFix.Fields.TimeInForce(QuickFix.Fields.TimeInForce.IMMEDIATE_OR_CANCEL);
                    break;
                case TimeInForce.FOK:
                    message.TimeInForce = new QuickFix.Fields.TimeInForce(QuickFix.Fields.TimeInForce.FILL_OR_KILL);
                    break;
                case TimeInForce.GTD:
                    message.TimeInForce = new QuickFix.Fields.TimeInForce(QuickFix.Fields.TimeInForce.GOOD_TILL_DATE);
                    message.ExpireTime = new ExpireTime(command.ExpireTime);
                    break;
                default:
                    Reject(command, "Unsupported TimeInForce - {0}", command.TimeInForce);
                    return;
            }

            // The new order uses the command's TransactTime, while cancel and replace use the
            // command's DateTime.
            message.TransactTime = new TransactTime(command.TransactTime);
            
            // Every order is sent as security type "FOR" with the currency product.
            message.SecurityType = new SecurityType("FOR");
            message.Product = new Product(Product.CURRENCY);

            // Registration comes after all validation, so a rejected command leaves no record, and
            // before sending, so an ExecutionReport that arrives straight away finds it. A
            // duplicate ClOrderId or order Id makes Add throw before anything is sent.
            lock (ordLockObject)
            {
                ordRecords.Add(clOrderID, new OrdRecord(command, provider.ExecInst));
                ordClOrdIDs.Add(command.OrderId, clOrderID);
            }

            // Sent on the execution session resolved at the start of the method.
            Session.SendToTarget(message, executionSessionID);
        }

        /// <summary>
        /// Requests the cancellation of an existing order.
        /// </summary>
        /// <param name="command">ExecutionCommand instance.</param>
        public override void ExecutionCommandCancel(ExecutionCommand command)
        {
            string origClOrdID;

            // A new ClOrdID is taken before the lookup, so one is used up even when the order is
            // unknown.
            string clOrdID = GetNextClOrdID();

            bool found;
            lock (ordLockObject)
            {
                // The order's latest confirmed ClOrdID becomes OrigClOrdID, and the new ClOrdID is
                // added as an alias of the same record, so an ExecutionReport on the new ID or a
                // reject on the old one both resolve.
                found = ordClOrdIDs.TryGetValue(command.OrderId, out origClOrdID);
                if (found)
                {
                    var ordRecord = ordRecords[origClOrdID];
                    ordRecords.Add(clOrdID, ordRecord);
                }
            }

            if(found)
            {
                var message = new OrderCancelRequest();

                message.ClOrdID = new ClOrdID(clOrdID);
                message.OrigClOrdID = new OrigClOrdID(origClOrdID);

                // Side is mapped after the alias is added; an unknown side rejects the command and
                // nothing is sent.
                switch (command.Side)
                {
                    case OrderSide.Buy:
                        message.Side = new Side(Side.BUY);
                        break;
                    case OrderSide.Sell:
                        message.Side = new Side(Side.SELL);
                        break;
                    default:
                        Reject(command, "Unknown Side - {0}", command.Side);
                        return;
                }

                message.Symbol = new Symbol(command.Instrument.GetSymbol(Provider.Id));
                // TransactTime comes from the command's DateTime.
                message.TransactTime = new TransactTime(command.DateTime);

                message.Product = new Product(Product.CURRENCY);
                
                Session.SendToTarget(message, GetSessionIDByType(SessionType.Execution));                
            }
            else
            {
                // Without a tracked ClOrdID for the order Id no request can be built, so the
                // command is rejected.
                Reject(command, "Uknown OrderId - {0}", command.OrderId);
            }
        }

        /// <summary>
        /// Replaces an existing order by cancelling and sending a new order with different attributes.
        /// </summary>
        /// <param name="command">ExecutionCommand instance.</param>
        public override void ExecutionCommandReplace(ExecutionCommand command)
        {
            string origClOrdID;

            // As with cancel, a new ClOrdID is taken first and aliased to the existing record.
            string clOrdID = GetNextClOrdID();

            OrdRecord latestOrdRecord = null;
            bool found;
            lock (ordLockObject)
            {
                found = ordClOrdIDs.TryGetValue(command.OrderId, out origClOrdID);
                if (found)
                {
                    // The stored record is reused, so the replace sends the ExecInst captured when
                    // the order was first sent or linked, not the provider's current setting.
                    latestOrdRecord = ordRecords[origClOrdID];
                    ordRecords.Add(clOrdID, latestOrdRecord);
                }
            }

            if (found)
            {
                var message = new OrderCancelReplaceRequest();

                message.ClOrdID = new ClOrdID(clOrdID);
                message.Currency = new Currency(CurrencyId.GetName(command.Instrument.GetCurrencyId(Provider.Id)));
                if (!string.IsNullOrWhiteSpace(latestOrdRecord.ExecInst))
                    message.ExecInst = new ExecInst(latestOrdRecord.ExecInst);
                message.OrderQty = new OrderQty(command.Qty);

                // Unlike a new order, Market and Stop replaces send no PegDifference; price fields
                // follow the same rules as in ExecutionCommandSend.
                switch (command.OrdType)
                {
                    case OrderType.Market:
                        message.OrdType = new OrdType(OrdType.MARKET);
                        break;
                    case OrderType.Limit:
                        message.OrdType = new OrdType(OrdType.LIMIT);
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
                    default:
                        Reject(command, "Unsupported OrdType - {0}", command.OrdType);
                        return;
                }

                // OrigClOrdID is the latest confirmed ClOrdID, which changes after each confirmed
                // replace.
                message.OrigClOrdID = new OrigClOrdID(origClOrdID);

                switch (command.Side)
                {
                    case OrderSide.Buy:
                        message.Side = new Side(Side.BUY);
                        break;
                    case OrderSide.Sell:
                        message.Side = new Side(Side.SELL);
                        break;
                    default:
                        Reject(command, "Unsupported Side - {0}", command.Side);
                        return;
                }

                message.Symbol = new Symbol(command.Instrument.GetSymbol(Provider.Id));

                switch (command.TimeInForce)
                {
                    case TimeInForce.Day:
                        message.TimeInForce = new QuickFix.Fields.TimeInForce(QuickFix.Fields.TimeInForce.DAY);
                        break;
                    case TimeInForce.GTC:
                        message.TimeInForce = new QuickFix.Fields.TimeInForce(QuickFix.Fields.TimeInForce.GOOD_TILL_CANCEL);
                        break;
                    case TimeInForce.IOC:
                        message.TimeInForce = new QuickFix.Fields.TimeInForce(QuickFix.Fields.TimeInForce.IMMEDIATE_OR_CANCEL);
                        break;
                    case TimeInForce.FOK:
                        message.TimeInForce = new QuickFix.Fields.TimeInForce(QuickFix.Fields.TimeInForce.FILL_OR_KILL);
                        break;
                    case TimeInForce.GTD:
                        message.TimeInForce = new QuickFix.Fields.TimeInForce(QuickFix.Fields.TimeInForce.GOOD_TILL_DATE);
                        message.ExpireTime = new ExpireTime(command.ExpireTime);
                        break;
                    default:
                        Reject(command, "Unsupported TimeInForce - {0}", command.TimeInForce);
                        return;
                }

                // TransactTime comes from the command's DateTime, as in cancel.
                message.TransactTime = new TransactTime(command.DateTime);
                message.HandlInst = new HandlInst('1');

                message.Product = new Product(Product.CURRENCY);

                // Sent on the execution session; the new ClOrdID only becomes the order's current
                // one when a Replace ExecutionReport confirms it.
                Session.SendToTarget(message, GetSessionIDByType(SessionType.Execution));
            }
            else
            {
                Reject(command, "Unknown OrderId - {0}", command.OrderId);
            }
        }

        /// <summary>
        /// Handles ExecutionReport message.
        /// </summary>
        /// <param name="message">QuickFIX message.</param>
        /// <param name="sessionID">Session ID of session sending message.</param>
        public void OnMessage(QuickFix.FIX43.ExecutionReport message, SessionID sessionID)
        {
            // Find order record
            string clOrdID = message.ClOrdID.Obj;
            // Reports are matched by ClOrdID, which can be the original ID or a cancel or replace
            // alias, since all of them point to the same record.
            OrdRecord ordRecord;
            bool found;
            lock (ordLockObject)
            {
                found = ordRecords.TryGetValue(clOrdID, out ordRecord);
                // A replace confirmation drops the old ClOrdID and repoints the order Id. For
                // example, order 7 sent as A and replaced as B: a Replace report with ClOrdID B
                // and OrigClOrdID A removes A, and ordClOrdIDs[7] becomes B, so the next cancel
                // uses B as OrigClOrdID.
                if(found && message.ExecType.Obj == QuickFix.Fields.ExecType.REPLACE)
                {
                    ordRecords.Remove(message.OrigClOrdID.Obj);
                    ordClOrdIDs[ordRecord.Order.Id] = clOrdID;
                }
            }

            // Found matching order record
            if (found)
            {
                // The report is built on the stored order, and the ClOrdID that matched is copied
                // into it.
                ExecutionReport report = new ExecutionReport(ordRecord.Order);
                report.ClOrderId = clOrdID;
                // AvgPx, CumQty, OrderQty, OrdStatus, Side, TimeInForce, ExecType and LeavesQty
                // are read unconditionally; the other fields are copied only when IsSet says they
                // are present.
                report.AvgPx = (double)message.AvgPx.Obj;
                report.CumQty = message.CumQty.Obj;
                if (message.IsSetExecID())
                    report.ExecId = message.ExecID.Obj;
                if (message.IsSetLastPx())
                    report.LastPx = (double)message.LastPx.Obj;
                if (message.IsSetLastQty())
                    report.LastQty = message.LastQty.Obj;
                if (message.IsSetOrderID())
                    report.ProviderOrderId = message.OrderID.Obj;
                report.OrdQty = message.OrderQty.Obj;
                // Each converter returns a nullable value and .Value takes it, so every FIX code
                // met here must have a mapping.
                report.OrdStatus = FIXTypeConverter.OrdStatus.Convert(message.OrdStatus.Obj).Value;
                if(message.IsSetOrdType())
                    report.OrdType = FIXTypeConverter.OrdType.Convert(message.OrdType.Obj).Value;
                if (message.IsSetPrice())
                    report.Price = (double)message.Price.Obj;
                if (message.IsSetStopPx())
                    report.StopPx = (double)message.StopPx.Obj;
                report.Side = FIXTypeConverter.Side.Convert(message.Side.Obj).Value;
                if (message.IsSetText())
                    report.Text = message.Text.Obj;
                report.TimeInForce = FIXTypeConverter.TimeInForce.Convert(message.TimeInForce.Obj).Value;
                // The report is stamped with the framework clock, not with any time carried in the
                // FIX message.
                report.DateTime = Framework.Clock.DateTime;
                report.ExecType = FIXTypeConverter.ExecType.Convert(message.ExecType.Obj).Value;
                report.LeavesQty = message.LeavesQty.Obj;

                // Replace handling for buggy counterparty
                if(report.ExecType == ExecType.ExecReplace)
                {
                    // A Replace report is held back, not emitted: its new and original ClOrdIDs
                    // are stored and the method returns. For example, Replace(B, orig A) stores B
                    // to A and emits nothing.
                    lock(replaceMap)
                    {
                        replaceMap.Add(clOrdID, message.OrigClOrdID.Obj);
                    } 
                    return;
                }
                else if(report.ExecType == ExecType.ExecNew)
                {
                    // A New report whose ClOrdID has a pending entry is relabelled as Replace and
                    // emitted. For example, after Replace(B) was held, New(B) removes the entry
                    // and goes out as ExecReplace; a New report with no entry goes out as New.
                    lock(replaceMap)
                    {
                        string origClOrdID;
                        if (replaceMap.TryGetValue(clOrdID, out origClOrdID))
                        {
                            replaceMap.Remove(clOrdID);
                            report.ExecType = ExecType.ExecReplace;
                        }
                    }
                }

                // Emit order report
                EmitExecutionReport(report);
            }
            else
            {
                // Includes ClOrdIDs already dropped by an earlier replace confirmation.
                EmitError(string.Format("ExecutionReport: Unknown ClOrdID - {0}", clOrdID));
            }
        }

        /// <summary>
        /// Handles OrderCancelReject message.
        /// </summary>
        /// <param name="message">QuickFIX message.</param>
        /// <param name="sessionID">Session ID of session sending message.</param>
        public void OnMessage(OrderCancelReject message, SessionID sessionID)
        {
            // Matched by OrigClOrdID, the order's ClOrdID known before the rejected request, which
            // is still in ordRecords because only a replace confirmation removes it.
            OrdRecord ordRecord;
            bool found;
            lock (ordLockObject)
            {
                found = ordRecords.TryGetValue(message.OrigClOrdID.Obj, out ordRecord);
            }

            if (found)
            {
                ExecutionReport report = new ExecutionReport(ordRecord.Order);
                report.DateTime = Framework.Clock.DateTime;
                // OrdStatus is read unconditionally and the converted value is required; Text is
                // copied only when present.
                report.OrdStatus = FIXTypeConverter.OrdStatus.Convert(message.OrdStatus.Obj).Value;
                if(message.IsSetText())
                    report.Text = message.Text.Obj;
                // A rejected cancel becomes a cancel reject and a rejected replace becomes a
                // replace reject. For any other CxlRejResponseTo value ExecType is left as the
                // report constructor set it.
                switch (message.CxlRejResponseTo.Obj)
                {
                    case CxlRejResponseTo.ORDER_CANCEL_REQUEST:
                        report.ExecType = ExecType.ExecCancelReject;
                        break;
                    case CxlRejResponseTo.ORDER_CANCEL_REPLACE_REQUEST:
                        report.ExecType = ExecType.ExecReplaceReject;
                        break;

                }
                EmitExecutionReport(report);
            }
            else
            {
                EmitError(string.Format("OrderCancelReject: Unknown OrigClOrdID - {0}", message.OrigClOrdID.Obj));
            }
        }

        /// <summary>
        /// Clears provider's internal records.
        /// </summary>
        public override void Clear()
        {
            // Only the order maps are emptied; market-data records and pending replaces in
            // replaceMap are kept.
            lock (ordLockObject)
            {
                ordRecords.Clear();
                ordClOrdIDs.Clear();
            }
        }
    }
}
