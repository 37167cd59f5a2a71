/*
 * Connects the framework to FIX 4.2 data and trading sessions. Outgoing Logon messages get
 * credentials. Incremental refreshes on the data session are stored as symbol definitions that
 * answer instrument requests, and subscriptions keep one record per symbol whose tracker turns
 * full snapshots into ticks and level-2 snapshots. Orders go out as new, cancel and replace
 * requests, and execution reports and cancel rejects are matched back to framework orders by
 * ClOrdID. Three lock objects each guard one group of state: definitions, subscriptions, and the
 * two order maps together. A data-session logout empties definitions and subscriptions, while only
 * Clear empties the order maps.
 */
using BrireTo.FIXApplication;
using BrireTo.Providers;
using QuickFix;
using QuickFix.Fields;
using QuickFix.FIX42;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BrireTo.HS
{
    class HotspotApplication : QuickFIXApplication
    {
        /// <summary>
        /// Symbol definitions appended as refreshes arrive; nothing removes duplicates, so a symbol
        /// received twice yields two instruments in a definition answer.
        /// </summary>
        private List<SDRecord> sdRecords;
        private object sdLockObject;

        /// <summary>
        /// Keyed by provider symbol; a key's presence means a market-data request is active, which
        /// decides whether Subscribe or Unsubscribe sends anything.
        /// </summary>
        private Dictionary<string, MDRecord> mdRecords;
        private object mdLockObject;

        /// <summary>
        /// Maps every ClOrdID issued for an order, whether original, cancel or replace, to the same
        /// OrderRecord, so a report quoting any of them resolves to that order.
        /// </summary>
        private Dictionary<string, OrderRecord> ordRecords;
        /// <summary>
        /// Maps the framework order id to the ClOrdID that the next cancel or replace quotes as
        /// OrigClOrdID; it moves forward only when a Replaced report arrives.
        /// </summary>
        private Dictionary<int, string> ordClOrdIDs;
        private object ordLockObject;

        public HotspotApplication()
            : base()
        {
            sdRecords = new List<SDRecord>();
            sdLockObject = new object();

            mdRecords = new Dictionary<string, MDRecord>();
            mdLockObject = new object();

            ordRecords = new Dictionary<string, OrderRecord>();
            ordClOrdIDs = new Dictionary<int, string>();
            ordLockObject = new object();
        }

        /// <summary>
        /// Credentials are added only to Logon; the cast holds because Hotspot declares
        /// HotspotSessionInfo as its session info type. SenderSubID goes only on the trading
        /// session, matching the check in HotspotSessionInfo.VerifySettings.
        /// </summary>
        public override void ToAdmin(Message message, SessionID sessionID)
        {
            base.ToAdmin(message, sessionID);

            if (message is Logon)
            {
                HotspotSessionInfo sessionInfo = (HotspotSessionInfo)this.GetSessionInfoByID(sessionID);
                message.SetField(new Username(sessionInfo.Username));
                message.SetField(new Password(sessionInfo.Password));

                if (sessionInfo.Type == SessionType.Trading)
                {
                    message.SetField(new SenderSubID(((HotspotSessionInfo)sessionInfo).SenderSubID));
                }
            }
        }

        /// <summary>
        /// Only a data-session logout drops definitions and subscription records, so instrument
        /// requests find nothing until refreshes arrive again; order maps survive logouts of either
        /// session.
        /// </summary>
        public override void OnLogout(SessionID sessionID)
        {
            base.OnLogout(sessionID);

            if (this.GetSessionInfoByID(sessionID).Type == SessionType.Data)
            {
                lock (this.sdLockObject)
                    this.sdRecords.Clear();

                lock (this.mdLockObject)
                    this.mdRecords.Clear();
            }
        }

        /// <summary>
        /// Answers only spot requests: any other filter type still ends with Success and zero
        /// instruments. FilterSymbol is a case-insensitive prefix, so "eur" matches "EURUSD", and
        /// null matches every stored symbol.
        /// </summary>
        public override void Send(InstrumentDefinitionRequest request)
        {
            List<Instrument> instruments = new List<Instrument>();
            if (!request.FilterType.HasValue || request.FilterType == InstrumentType.Spot)
            {
                lock (this.sdLockObject)
                {
                    foreach (var sdRecord in this.sdRecords)
                    {
                        if (request.FilterSymbol == null || sdRecord.Symbol.StartsWith(request.FilterSymbol, StringComparison.CurrentCultureIgnoreCase))
                        {
                            Instrument instrument = new Instrument(InstrumentType.Spot, sdRecord.Symbol, String.Empty, 148);
                            // The format follows the symbol's decimal places, e.g. 5 gives "F5".
                            instrument.PriceFormat = string.Format("F{0}", sdRecord.DecimalPlaces);
                            instruments.Add(instrument);
                        }
                    }
                }
            }

            // All matches go out in one array, followed by the end notice; with no matches the
            // text reads "0 instruments found".
            this.EmitInstrumentDefinition(request.Id, instruments.ToArray(), instruments.Count);
            this.EmitInstrumentDefinitionEnd(request.Id, RequestResult.Success, string.Format("{0} instruments found", instruments.Count));
        }

        /// <summary>
        /// Incremental refreshes are read here only as symbol definitions: each entry group adds
        /// one SDRecord from its Symbol and the custom decimal-places tag. QuickFIX numbers groups
        /// from 1, hence the loop bounds.
        /// </summary>
        public void OnMessage(MarketDataIncrementalRefresh message, SessionID sessionID)
        {
            lock (this.sdLockObject)
            {
                for (int i = 1; i <= message.NoMDEntries.Obj; i++)
                {
                    MarketDataIncrementalRefresh.NoMDEntriesGroup group = new MarketDataIncrementalRefresh.NoMDEntriesGroup();

                    message.GetGroup(i, group);
                    this.sdRecords.Add(new SDRecord(group.Symbol.Obj, group.GetDecimal(HotspotConstants.Tag.TickBandNoDecPlaces)));
                }
            }
        }

        public override void Subscribe(Instrument instrument)
        {
            // All three flags are constant true, so every call asks for trades, quotes and depth
            // together.
            const bool trades = true;
            const bool quotes = true;
            const bool level2 = true;

            string symbol = instrument.GetSymbol(this.Provider.Id);
            MDRecord record = null;

            bool isSubscribtionRequired = false;
            lock (this.mdLockObject)
            {
                // Only the first Subscribe for a symbol creates a record and a request id; later
                // calls just set the flags again and send nothing.
                if (!this.mdRecords.TryGetValue(symbol, out record))
                {
                    record = new MDRecord(instrument, this.GetNextMDReqID());
                    this.mdRecords.Add(symbol, record);

                    isSubscribtionRequired = true;
                }

                if (trades)
                    record.Trades = true;

                if (quotes)
                    record.Quotes = true;

                if (level2)
                    record.Level2 = true;
            }

            // Sent after the lock is released. In FIX 4.2, SubscriptionRequestType 1 asks for a
            // snapshot plus updates and MarketDepth 0 for the full book.
            if (isSubscribtionRequired)
            {
                MarketDataRequest request = new MarketDataRequest
                {
                    MDReqID = new MDReqID(record.MDReqID),
                    SubscriptionRequestType = new SubscriptionRequestType('1'),
                    MarketDepth = new MarketDepth(0)
                };

                var entriesGroup = new MarketDataRequest.NoRelatedSymGroup();
                entriesGroup.Symbol = new Symbol(symbol);
                request.AddGroup(entriesGroup);

                Session.SendToTarget(request, this.GetSessionIDByType(SessionType.Data));
            }
        }

        public override void Unsubscribe(Instrument instrument)
        {
            // Because all three flags are cleared together, any Unsubscribe on a known symbol
            // empties the record and stops the subscription; an unknown symbol sends nothing.
            const bool trades = true;
            const bool quotes = true;
            const bool level2 = true;

            string symbol = instrument.GetSymbol(this.Provider.Id);
            MDRecord record = null;

            bool isUnsubscriptionRequired = false;
            lock (this.mdLockObject)
            {
                if (this.mdRecords.TryGetValue(symbol, out record))
                {
                    if (trades)
                        record.Trades = false;

                    if (quotes)
                        record.Quotes = false;

                    if (level2)
                        record.Level2 = false;

                    if (!record.Trades && !record.Quotes && !record.Level2)
                    {
                        // This instrument is not required by any component -- stop subscription
                        this.mdRecords.Remove(symbol);

                        isUnsubscriptionRequired = true;
                    }
                }

                // The stop reuses the record's MDReqID with SubscriptionRequestType 2, which in
                // FIX 4.2 disables the earlier request; unlike Subscribe, it is sent while the
                // lock is held.
                if (isUnsubscriptionRequired)
                {
                    MarketDataRequest request = new MarketDataRequest
                    {
                        MDReqID = new MDReqID(record.MDReqID),
                        SubscriptionRequestType = new SubscriptionRequestType('2'),
                        MarketDepth = new MarketDepth(0)
                    };

                    var entriesGroup = new MarketDataRequest.NoRelatedSymGroup();
                    entriesGroup.Symbol = new Symbol(symbol);
                    request.AddGroup(entriesGroup);

                    Session.SendToTarget(request, this.GetSessionIDByType(SessionType.Data));
                }
            }

        }

        /// <summary>
        /// Only the lookup is locked; snapshots for symbols without a record are dropped. The
        /// tracker's BeginUpdate, Add and EndUpdate run in that order for each message.
        /// </summary>
        public void OnMessage(MarketDataSnapshotFullRefresh message, SessionID sessionID)
        {
            string symbol = message.Symbol.Obj;
            MDRecord record;
            bool contains;

            lock (this.mdLockObject)
                contains = this.mdRecords.TryGetValue(symbol, out record);

            if (contains)
            {
                record.Tracker.BeginUpdate();

                for (int i = 1; i <= message.NoMDEntries.Obj; i++)
                {
                    MarketDataSnapshotFullRefresh.NoMDEntriesGroup group = new MarketDataSnapshotFullRefresh.NoMDEntriesGroup();

                    message.GetGroup(i, group);

                    // TickDirection arrives as a digit character, and subtracting 48 turns it into
                    // its number, e.g. '2' (code 50) gives 2; an absent field gives -1. Sizes are
                    // cast to int, dropping any fraction.
                    sbyte direction = group.IsSetTickDirection() ? (sbyte)(Convert.ToSByte(group.TickDirection.Obj) - 48) : (sbyte)-1;
                    record.Tracker.Add(group.MDEntryType.Obj, (double)group.MDEntryPx.Obj, (int)group.MDEntrySize.Obj, direction);
                }

                // Objects are passed on in the tracker's order; only Tick and Level2Snapshot
                // instances are emitted.
                foreach (DataObject dataObject in record.Tracker.EndUpdate())
                {
                    if (dataObject is Tick)
                        base.EmitTick(record.Instrument, (Tick)dataObject);

                    if (dataObject is Level2Snapshot)
                        base.EmitLevel2Snapshot(record.Instrument, (Level2Snapshot)dataObject);
                }
            }
        }

        /// <summary>
        /// Registers an order that already exists so later reports quoting its ClOrderId resolve to
        /// it. Dictionary.Add throws if the ClOrderId or the order id is already registered.
        /// </summary>
        public override void LinkActiveOrder(Order order)
        {
            string clOrderId = order.ClOrderId;
            if (string.IsNullOrEmpty(clOrderId))
            {
                base.EmitError("Can't link active order without ClOrderId");
                return;
            }

            lock (this.ordLockObject)
            {
                this.ordRecords.Add(clOrderId, new OrderRecord(order));
                this.ordClOrdIDs.Add(order.Id, clOrderId);
            }
        }

        /// <summary>
        /// Builds a FIX 4.2 NewOrderSingle. An unsupported side, order type or time in force
        /// rejects the command and returns before anything is recorded or sent.
        /// </summary>
        public override void ExecutionCommandSend(ExecutionCommand command)
        {
            string clOrdID = command.ClOrderId;
            NewOrderSingle newOrderSingle = new NewOrderSingle();

            // Mandatory fields
            newOrderSingle.ClOrdID = new ClOrdID(clOrdID);
            // HandlInst 1 is the FIX value for automated private execution; the currency comes
            // from the instrument's currency id for this provider.
            newOrderSingle.HandlInst = new HandlInst('1');
            newOrderSingle.Currency = new Currency(CurrencyId.GetName(command.Instrument.GetCurrencyId(this.Provider.Id)));
            newOrderSingle.OrderQty = new OrderQty(command.Qty);

            // Optional fields
            if (command.MinQty != 0)
                newOrderSingle.MinQty = new MinQty(command.MinQty);

            // Side
            switch (command.Side)
            {
                case OrderSide.Buy:
                    newOrderSingle.Side = new QuickFix.Fields.Side(QuickFix.Fields.Side.BUY);
                    break;
                case OrderSide.Sell:
                    newOrderSingle.Side = new QuickFix.Fields.Side(QuickFix.Fields.Side.SELL);
                    break;
                default:
                    this.Reject(command, "Unsupported order side - {0}", command.Side);
                    return;
            }

            // Instrument
            newOrderSingle.Symbol = new Symbol(command.Instrument.GetSymbol(this.Provider.Id));

            // OrdType
            switch (command.OrdType)
            {
                case OrderType.Market:
                    newOrderSingle.OrdType = new QuickFix.Fields.OrdType(QuickFix.Fields.OrdType.MARKET);
                    break;
                case OrderType.Limit:
                    newOrderSingle.OrdType = new QuickFix.Fields.OrdType(QuickFix.Fields.OrdType.LIMIT);
                    // Limit and pegged orders carry the command price; market orders send none.
                    newOrderSingle.Price = new Price((decimal)command.Price);
                    break;
                case OrderType.Pegged:
                    newOrderSingle.OrdType = new QuickFix.Fields.OrdType(QuickFix.Fields.OrdType.PEGGED);
                    // A pegged order needs ExecInst; a blank or whitespace value rejects it.
                    if (!string.IsNullOrWhiteSpace(command.ExecInst))
                        newOrderSingle.ExecInst = new ExecInst(command.ExecInst);
                    else
                    {
                        this.Reject(command, "ExecInst is not set", new object[0]);
                        return;
                    }
                    newOrderSingle.Price = new Price((decimal)command.Price);
                    newOrderSingle.PegDifference = new PegDifference(Convert.ToDecimal(command.PegDifference));
                    break;
                default:
                    this.Reject(command, "Unsupported order type - {0}", command.OrdType);
                    return;
            }

            // Time in force
            switch (command.TimeInForce)
            {
                case TimeInForce.Day:
                    newOrderSingle.TimeInForce = new QuickFix.Fields.TimeInForce(QuickFix.Fields.TimeInForce.DAY);
                    break;
                case TimeInForce.ImmediateOrCancel:
                    newOrderSingle.TimeInForce = new QuickFix.Fields.TimeInForce(QuickFix.Fields.TimeInForce.IMMEDIATE_OR_CANCEL);
                    break;
                default:
                    this.Reject(command, "Unsupported time in force - {0}", command.TimeInForce);
                    return;
            }

            // Transaction time
            newOrderSingle.TransactTime = new TransactTime(command.TransactTime);

            // The order is registered before sending so a report arriving right after the send
            // finds its record; a reused ClOrdID or order id makes Add throw and nothing is sent.
            lock (ordLockObject)
            {
                this.ordRecords.Add(clOrdID, new OrderRecord(command.Order));
                this.ordClOrdIDs.Add(command.OrderId, clOrdID);
            }

            Session.SendToTarget(newOrderSingle, this.GetSessionIDByType(SessionType.Trading));
        }

        /// <summary>
        /// Issues a fresh ClOrdID pointing at the same OrderRecord so the cancel's reports resolve.
        /// ordClOrdIDs is not changed, so OrigClOrdID stays the order's current ClOrdID. The new id
        /// is taken even when the order is unknown and the command is rejected.
        /// </summary>
        public override void ExecutionCommandCancel(ExecutionCommand command)
        {
            string origClOrdID;

            string clOrdID = this.GetNextClOrdID();

            bool contains;
            lock (this.ordLockObject)
            {
                contains = this.ordClOrdIDs.TryGetValue(command.OrderId, out origClOrdID);
                if (contains)
                {
                    OrderRecord record = this.ordRecords[origClOrdID];
                    this.ordRecords.Add(clOrdID, record);
                }
            }

            if (contains)
            {
                OrderCancelRequest orderCancelRequest = new OrderCancelRequest();

                orderCancelRequest.ClOrdID = new ClOrdID(clOrdID);
                orderCancelRequest.OrigClOrdID = new OrigClOrdID(origClOrdID);
                orderCancelRequest.Symbol = new Symbol(command.Instrument.GetSymbol(this.Provider.Id));

                QuickFix.Session.SendToTarget(orderCancelRequest, this.GetSessionIDByType(SessionType.Trading));
            }
            else
                this.Reject(command, "Unknown order id - {0}", command.OrderId);
        }

        /// <summary>
        /// Follows the cancel pattern; only quantity and, for limit orders, price are sent, so
        /// other order types carry no price. The order's current ClOrdID moves to the new one only
        /// when a Replaced report arrives.
        /// </summary>
        public override void ExecutionCommandReplace(ExecutionCommand command)
        {
            string origClOrdID;

            string clOrdID = this.GetNextClOrdID();

            bool contains;
            lock (this.ordLockObject)
            {
                contains = this.ordClOrdIDs.TryGetValue(command.OrderId, out origClOrdID);
                if (contains)
                {
                    OrderRecord record = this.ordRecords[origClOrdID];
                    this.ordRecords.Add(clOrdID, record);
                }
            }

            if (contains)
            {
                OrderCancelReplaceRequest orderCancelReplaceRequest = new OrderCancelReplaceRequest();

                orderCancelReplaceRequest.ClOrdID = new ClOrdID(clOrdID);
                orderCancelReplaceRequest.OrigClOrdID = new OrigClOrdID(origClOrdID);
                orderCancelReplaceRequest.HandlInst = new HandlInst('1');
                orderCancelReplaceRequest.Symbol = new Symbol(command.Instrument.GetSymbol(this.Provider.Id));
                orderCancelReplaceRequest.OrderQty = new OrderQty(command.Qty);

                if (command.OrdType == OrderType.Limit)
                    orderCancelReplaceRequest.Price = new Price((decimal)command.Price);

                QuickFix.Session.SendToTarget(orderCancelReplaceRequest, this.GetSessionIDByType(SessionType.Trading));
            }
            else
                this.Reject(command, "Unknown order id - {0}", command.OrderId);
        }

        /// <summary>
        /// Resolves the report by ClOrdID; ExecType 5 marks Replaced in FIX 4.2.
        /// </summary>
        public void OnMessage(QuickFix.FIX42.ExecutionReport message, SessionID sessionID)
        {
            OrderRecord record;
            bool contains;
            bool containsLink = message.ExecType.Obj == '5';

            lock (this.ordLockObject)
            {
                contains = this.ordRecords.TryGetValue(message.ClOrdID.Obj, out record);

                // On a Replaced report with OrigClOrdID, the old ClOrdID is dropped and the order
                // id now maps to the new one, e.g. after replacing A with B, entry A is removed
                // and the next cancel quotes B.
                if (contains && containsLink && message.IsSetOrigClOrdID())
                {
                    this.ordRecords.Remove(message.OrigClOrdID.Obj);
                    this.ordClOrdIDs[record.Order.Id] = message.ClOrdID.Obj;
                }
            }

            if (contains)
            {
                ExecutionReport er = new ExecutionReport(record.Order)
                {
                    ClOrderId = message.ClOrdID.Obj
                };

                if (message.IsSetExecID())
                    er.ExecId = message.ExecID.Obj;

                if (message.IsSetOrderID())
                    er.ProviderOrderId = message.OrderID.Obj;

                // OrdStatus D, accepted for bidding in FIX 4.2, is shown as New; otherwise a
                // Replaced report forces Replaced and other statuses go through the converter.
                if (message.OrdStatus.Obj == 'D')
                    er.OrdStatus = OrderStatus.New;
                else
                    er.OrdStatus = containsLink ? OrderStatus.Replaced : FIXTypeConverter.OrdStatus.Convert(message.OrdStatus.Obj).Value;

                if (message.IsSetOrderQty())
                    er.OrdQty = (decimal)message.OrderQty.Obj;

                if (message.IsSetPrice())
                    er.Price = (double)message.Price.Obj;

                if (message.IsSetTimeInForce())
                    er.TimeInForce = FIXTypeConverter.TimeInForce.Convert(message.TimeInForce.Obj).Value;

                if (message.IsSetSide())
                    er.Side = FIXTypeConverter.Side.Convert(message.Side.Obj).Value;

                // LeavesQty, CumQty, ExecType and AvgPx are read unconditionally; QuickFIX throws
                // FieldNotFoundException if one is absent.
                er.LeavesQty = message.LeavesQty.Obj;
                er.CumQty = message.CumQty.Obj;

                er.ExecType = FIXTypeConverter.ExecType.Convert(message.ExecType.Obj).Value;
                er.AvgPx = (double)message.AvgPx.Obj;

                if (message.IsSetLastShares())
                    er.LastQty = message.LastShares.Obj;

                if (message.IsSetLastPx())
                    er.LastPx = (double)message.LastPx.Obj;

                if (message.IsSetText())
                    er.Text = message.Text.Obj;

                // The time is the framework clock at receipt, not a time from the message.
                er.DateTime = this.Framework.Clock.DateTime;

                // Order type is inferred from the price alone: above zero is Limit, otherwise
                // Market, so a priced pegged order shows as Limit.
                er.OrdType = er.Price > 0 ? OrderType.Limit : OrderType.Market;

                base.EmitExecutionReport(er);
            }
            else
                base.EmitError(string.Format("ExecutionReport: Unknown ClOrdID - {0}", message.ClOrdID.Obj));
        }

        /// <summary>
        /// Resolved by OrigClOrdID, the id the rejected request targeted.
        /// </summary>
        public void OnMessage(OrderCancelReject message, SessionID sessionID)
        {
            OrderRecord record;
            bool contains;
            lock (this.ordLockObject)
                contains = this.ordRecords.TryGetValue(message.OrigClOrdID.Obj, out record);

            if (contains)
            {
                ExecutionReport executionReport = new ExecutionReport(record.Order);

                // Without OrdStatus the order's current status is kept.
                if (message.IsSetOrdStatus())
                    executionReport.OrdStatus = FIXTypeConverter.OrdStatus.Convert(message.OrdStatus.Obj).Value;
                else
                    executionReport.OrdStatus = record.Order.Status;

                // CxlRejResponseTo 1 is a cancel and 2 a replace; any other value leaves ExecType
                // as constructed.
                switch (message.CxlRejResponseTo.Obj)
                {
                    case CxlRejResponseTo.ORDER_CANCEL_REQUEST:
                        executionReport.ExecType = BrireTo.ExecType.CancelReject;

                        break;
                    case CxlRejResponseTo.ORDER_CANCEL_REPLACE_REQUEST:
                        executionReport.ExecType = BrireTo.ExecType.ReplaceReject;

                        break;
                }

                if (message.IsSetText())
                    executionReport.Text = message.Text.Obj;

                executionReport.DateTime = this.Framework.Clock.DateTime;

                base.EmitExecutionReport(executionReport);
            }
            else
                base.EmitError(string.Format("OrderCancelReject: Unknown OrigClOrdID - {0}", message.OrigClOrdID.Obj));
        }

        /// <summary>
        /// Resets only the order maps; definitions and subscriptions are left as they are.
        /// </summary>
        public override void Clear()
        {
            lock (this.ordLockObject)
            {
                this.ordRecords.Clear();
                this.ordClOrdIDs.Clear();
            }
        }
    }
}
