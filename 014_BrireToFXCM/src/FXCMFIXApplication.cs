/*
 * Adapts the generic FIX application to the broker's protocol. Logon takes two steps: after the
 * FIX session logs on, OnLogon sends a UserRequest with the stored credentials, and the base logon
 * handling runs only after a UserResponse reports LOGGED_IN. FillMessage stamps TargetSubID on
 * outgoing messages and adds Account or MDUpdateType according to the message type. Subscribe
 * registers an MdRecord keyed by provider symbol under MdLockObject; incoming snapshots and
 * incremental refreshes look that record up by symbol, parse it into Level2 data and emit it.
 * Execution reports are mapped to API enums, with fallbacks for STOPPED values.
 */
using BrireTo;
using BrireTo.FIXApplication;
using BrireTo.FIXProvider;
using BrireTo.Providers;
using QuickFix;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using QuickFix.Fields;

namespace BrireTo.FXCM
{
    public class FXCMFIXApplication : BrireTo.FIXProvider.FIXApplication
    {
        #region Connection related
        /// <summary>
        /// Send log in message if connection established
        /// </summary>
        /// <param name="sessionID"></param>
        public override void OnLogon(SessionID sessionID)
        {
            // A direct cast is used because the UserRequest needs the broker session's Username
            // and Password.
            var sessionInfo = (FXCMFIXSessionInfo)GetSessionInfoByID(sessionID);
            var logOn = new QuickFix.FIX44.UserRequest()
            {
                UserRequestID = new QuickFix.Fields.UserRequestID("1"),
                UserRequestType = new UserRequestType(UserRequestType.LOG_ON_USER),
                Username = new Username(sessionInfo.Username),
                Password = new Password(sessionInfo.Password)
            };
            // The base OnLogon is not called here; it runs from OnUserResponse once the
            // counterparty confirms the user logon.
            Session.SendToTarget(logOn, sessionID);
        }
        #endregion

        #region Request and cancel market data for selected instrument
        /// <summary>
        /// Request level 2 market data for instrument
        /// </summary>
        /// <param name="instrument"></param>
        public override void Subscribe(Instrument instrument)
        {
            // Market data requests are sent on the Trade session, both for the settings lookup and
            // for sending.
            var sessionID = GetSessionIDByType(SessionType.Trade);
            var sessionInfo = GetSessionInfoByID(sessionID) as FIXSessionInfo;
            MdRecord mdRecord = null;
            bool addMd = false;
            // Holding the lock across the check and both Adds makes them atomic, so concurrent
            // Subscribe calls for one instrument register a single record and send a single
            // request.
            lock (MdLockObject)
            {
                if (!MdReqIDs.ContainsKey(instrument))
                {
                    mdRecord = new MdRecord(instrument, GetMdData(sessionInfo));
                    var symbol = instrument.GetSymbol(Provider.Id);
                    // Records are keyed by symbol because incoming refreshes identify the
                    // instrument only by symbol; MdReqIDs maps the instrument back to that symbol.
                    MdRecords.Add(symbol, mdRecord);
                    MdReqIDs.Add(instrument, symbol);
                    addMd = true;
                }
            }
            // An instrument that is already registered is not requested again.
            if (!addMd)
                return;

            // If no request can be built, the record stays registered, so a later Subscribe for
            // the same instrument also returns early.
            var message = GetMarketDataRequest(mdRecord);
            if (message == null)
                return;

            message.SetField(new MDReqID(GetNextMDReqID()));
            // Snapshot plus updates asks for an initial picture followed by a stream of changes,
            // which arrive as full or incremental refreshes.
            message.SetField(new SubscriptionRequestType(SubscriptionRequestType.SNAPSHOT_PLUS_UPDATES));
            Session.SendToTarget(message, GetSessionIDByType(SessionType.Trade));
        }

        /// <summary>
        /// The request goes out as a security list request; the reply is turned into instruments by
        /// ParseSecurityList.
        /// </summary>
        public override void Send(InstrumentDefinitionRequest request)
        {
            SendSecurityListRequest(request);
        }
        #endregion

        #region Session level messages fill methods
        /// <summary>
        /// The base fills the message first, then broker fields are added; any message whose
        /// session info is not the broker type keeps only the base fields.
        /// </summary>
        protected override void FillMessage(Message message, FIXSessionInfo sessionInfo)
        {
            base.FillMessage(message, sessionInfo);

            if (message == null || sessionInfo == null)
                return;
            var brokerSessionInfo = sessionInfo as FXCMFIXSessionInfo;
            if (brokerSessionInfo == null)
                return;

            // TargetSubID goes on the header of every message passed in here, whatever its type.
            message.Header.SetField(new TargetSubID(brokerSessionInfo.TargetSubID));

            // New orders are absent from this switch because they get Account through the
            // FillNewOrderSingle override.
            switch (message.Header.GetString(QuickFix.Fields.Tags.MsgType))
            {
                case QuickFix.FIX44.OrderCancelRequest.MsgType: // MsgType = F
                    FillOrderCancelRequest(message, sessionInfo);
                    break;
                case QuickFix.FIX44.OrderCancelReplaceRequest.MsgType: // MsgType = G
                    FillOrderCancelReplaceRequest(message, sessionInfo);
                    break;
                case QuickFix.FIX44.MarketDataRequest.MsgType: // MsgType = V
                    FillMarketDataRequest(message, sessionInfo);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Account is added after the base has filled the order fields.
        /// </summary>
        protected override void FillNewOrderSingle(QuickFix.Message message, FIXSessionInfo sessionInfo)
        {
            base.FillNewOrderSingle(message, sessionInfo);
            SetExecutionMessagesData(message, sessionInfo);
        }

        void FillOrderCancelRequest(QuickFix.Message message, FIXSessionInfo sessionInfo)
        {
            SetExecutionMessagesData(message, sessionInfo);
        }

        void FillOrderCancelReplaceRequest(QuickFix.Message message, FIXSessionInfo sessionInfo)
        {
            SetExecutionMessagesData(message, sessionInfo);
        }

        /// <summary>
        /// The enum is sent as its integer: FullRefresh 0 and IncrementalRefresh 1, which are the
        /// FIX MDUpdateType values for full and incremental refresh.
        /// </summary>
        void FillMarketDataRequest(QuickFix.Message message, FIXSessionInfo sessionInfo)
        {
            var brokerSessionInfo = sessionInfo as FXCMFIXSessionInfo;
            if (brokerSessionInfo == null)
                return;

            message.SetField(new QuickFix.Fields.MDUpdateType((int)brokerSessionInfo.MDUpdateType));
        }

        /// <summary>
        /// The broker's OrderID is added when the order already received one from an execution
        /// report (see ParseExecutionReport); an order without one gets no OrderID tag.
        /// </summary>
        protected override QuickFix.Message GetExecutionRequest(ExecutionCommand command)
        {
            var msg = base.GetExecutionRequest(command);

            if (!string.IsNullOrEmpty(command.Order.ProviderOrderId))
                msg.SetField(new OrderID(command.Order.ProviderOrderId));

            return msg;
        }
        #endregion

        #region Messages incoming from broker
        /// <summary>
        /// The base handles the standard message types; this override adds dispatch for
        /// UserResponse only, the reply to the logon UserRequest.
        /// </summary>
        protected override void OnMessage(Message message, SessionID sessionId)
        {
            base.OnMessage(message, sessionId);

            if (!message.Header.IsSetField(Tags.MsgType))
                return;

            if (message.Header.GetString(Tags.MsgType) == QuickFix.FIX44.UserResponse.MsgType)
                OnUserResponse(message, sessionId);
        }

        /// <summary>
        /// A message whose symbol has no registered MdRecord, including one without a Symbol tag,
        /// is ignored.
        /// </summary>
        protected override void OnMarketDataSnapshotFullRefresh(Message message, SessionID sessionId)
        {
            string symbol = message.IsSetField(Tags.Symbol) ? message.GetString(Tags.Symbol) : string.Empty;
            MdRecord mdRecord = null;
            // Only the dictionary lookup is held under the lock; parsing and emitting run after it
            // is released.
            lock (MdLockObject)
            {
                MdRecords.TryGetValue(symbol, out mdRecord);
            }
            if (mdRecord == null)
                return;

            Level2Snapshot parsed = ParseMarketDataSnapshotFullRefresh(message, mdRecord);
            if (parsed == null)
                return;
            EmitLevel2Snapshot(mdRecord.Instrument, parsed);
        }

        protected override void OnMarketDataIncrementalRefresh(Message message, SessionID sessionId)
        {
            var symbol = string.Empty;
            var noMDEntries = (message.IsSetField(Tags.NoMDEntries) ? message.GetInt(Tags.NoMDEntries) : 0);
            // Only the first entry's symbol picks the record, so all entries in the message are
            // parsed against that instrument; group indexes in QuickFix start at 1. A message with
            // no entries looks up the empty symbol.
            if (noMDEntries > 0)
            {
                var mdGroup = new QuickFix.FIX44.MarketDataIncrementalRefresh.NoMDEntriesGroup();
                message.GetGroup(1, mdGroup);
                symbol = mdGroup.Symbol.Obj;
            }

            MdRecord mdRecord = null;
            lock (MdLockObject)
            {
                MdRecords.TryGetValue(symbol, out mdRecord);
            }
            if (mdRecord == null)
                return;

            Level2Update parsed = ParseMarketDataIncrementalRefresh(message, mdRecord);
            if (parsed == null)
                return;
            EmitLevel2Update(mdRecord.Instrument, parsed);
        }

        /// <summary>
        /// A missing UserStatus reads as 0. Any status other than LOGGED_IN is reported as an
        /// authorization error with the status text, and the base logon is not run.
        /// </summary>
        void OnUserResponse(Message message, SessionID sessionId)
        {
            int statusResponse = message.IsSetField(Tags.UserStatus) ? message.GetInt(Tags.UserStatus) : 0;
            string text = message.IsSetField(Tags.UserStatusText) ? message.GetString(Tags.UserStatusText) : null;
            if (statusResponse == QuickFix.Fields.UserStatus.LOGGED_IN)
            {
                // Completes the two-step logon that OnLogon started.
                base.OnLogon(sessionId);
                return;
            }

            EmitError("Authorization error: " + text);
        }
        #endregion

        #region Parsing
        protected override ExecutionReport ParseExecutionReport(Message message)
        {
            // ClOrdID, ExecType, OrdStatus and Side are required, and a missing tag makes the Get
            // call throw. TimeInForce falls back to DAY.
            var clOrdId = message.GetString(Tags.ClOrdID);
            var execType = message.GetChar(Tags.ExecType);
            var ordStatus = message.GetChar(Tags.OrdStatus);
            var side = message.GetChar(Tags.Side);
            var timeInForce = message.IsSetField(Tags.TimeInForce) ? message.GetChar(Tags.TimeInForce) : QuickFix.Fields.TimeInForce.DAY;

            // Check for OrderRecord
            OrderRecord orderRecord = null;
            // The lookup and the replace bookkeeping share one lock so they stay consistent with
            // other order-record users.
            lock (OrdLockObject)
            {
                if (!OrdRecords.TryGetValue(clOrdId, out orderRecord))
                {
                    EmitError("ExecutionReport: Unknown ClOrdID - " + clOrdId);
                    return null;
                }
                // A replace report carries the new ClOrdID. The record under OrigClOrdID is
                // dropped, and the order's Id is pointed at the new ClOrdID.
                if (execType == QuickFix.Fields.ExecType.REPLACED)
                {
                    OrdRecords.Remove(message.GetString(Tags.OrigClOrdID));
                    OrdClOrdIDs[orderRecord.Order.Id] = clOrdId;
                }
            }

            // Convert to API types
            var in_execType = FIXTypeConverter.ExecType.Convert(execType);
            // When the converter has no mapping, ExecType STOPPED is treated as a trade; any other
            // unmapped value rejects the report.
            if (in_execType == null)
            {
                if (execType == QuickFix.Fields.ExecType.STOPPED)
                    in_execType = ExecType.Trade;
                else
                {
                    EmitError(string.Format("ExecutionReport: Unknown ExecType - {0}", execType));
                    return null;
                }
            }
            var in_ordStatus = FIXTypeConverter.OrdStatus.Convert(ordStatus);
            if (in_ordStatus == null)
            {
                // OrdStatus STOPPED is mapped to Filled only together with ExecType TRADE or
                // STOPPED. In every other case it is rejected.
                if ((execType == QuickFix.Fields.ExecType.TRADE || execType == QuickFix.Fields.ExecType.STOPPED) &&
                    ordStatus == QuickFix.Fields.OrdStatus.STOPPED)
                    in_ordStatus = OrderStatus.Filled;
                else
                {
                    EmitError(string.Format("ExecutionReport: Unknown OrdStatus - {0}", ordStatus));
                    return null;
                }
            }
            // Unmapped Side or TimeInForce values also reject the whole report with an error.
            var in_side = FIXTypeConverter.Side.Convert(side);
            if (in_side == null)
            {
                EmitError(string.Format("ExecutionReport: Unknown Side - {0}", side));
                return null;
            }
            var in_timeInForce = FIXTypeConverter.TimeInForce.Convert(timeInForce);
            if (in_timeInForce == null)
            {
                EmitError(string.Format("ExecutionReport: Unknown TimeInForce - {0}", timeInForce));
                return null;
            }

            // OrderID, ExecID, OrderQty, LeavesQty and CumQty are required here. DateTime is the
            // framework clock at parse time, not a time taken from the message.
            var report = new ExecutionReport(orderRecord.Order)
            {
                ProviderOrderId = message.GetString(Tags.OrderID),
                ExecId = message.GetString(Tags.ExecID),
                ExecType = in_execType.Value,
                OrdStatus = in_ordStatus.Value,
                Side = in_side.Value,
                TimeInForce = in_timeInForce.Value,
                OrdQty = message.GetDecimal(Tags.OrderQty),
                LeavesQty = message.GetDecimal(Tags.LeavesQty),
                CumQty = message.GetDecimal(Tags.CumQty),
                DateTime = Framework.Clock.DateTime
            };

            // optional fields
            if (message.IsSetField(Tags.Price))
                report.Price = (double)message.GetDecimal(Tags.Price);
            if (message.IsSetField(Tags.LastQty))
                report.LastQty = message.GetDecimal(Tags.LastQty);
            if (message.IsSetField(Tags.LastPx))
                report.LastPx = (double)message.GetDecimal(Tags.LastPx);
            if (message.IsSetField(Tags.AvgPx))
                report.AvgPx = (double)message.GetDecimal(Tags.AvgPx);
            if (message.IsSetField(Tags.StopPx))
                report.StopPx = (double)message.GetDecimal(Tags.StopPx);

            DateTime expireTime;
            // ExpireDate must match yyyyMMdd exactly; otherwise it is skipped rather than failing
            // the report.
            if (message.IsSetField(Tags.ExpireDate) && DateTime.TryParseExact(message.GetString(Tags.ExpireDate), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out expireTime))
                report.ExpireTime = expireTime;

            if (message.IsSetField(Tags.Text))
                report.Text = message.GetString(Tags.Text);

            // Storing OrderID on the order lets GetExecutionRequest put it on later cancel and
            // replace requests.
            if (message.IsSetField(Tags.OrderID))
                report.Order.ProviderOrderId = message.GetString(Tags.OrderID);

            return report;
        }

        /// <summary>
        /// Levels whose size is not positive are set to 1, so they still count as book levels: for
        /// example, size 0 or -1 becomes 1.
        /// </summary>
        protected override Level2Snapshot ParseMarketDataSnapshotFullRefresh(Message message, MdRecord mdRecord)
        {
            Level2Snapshot parsed = base.ParseMarketDataSnapshotFullRefresh(message, mdRecord);
            foreach (var bid in parsed.Bids)
                if (!(bid.Size > 0))
                    bid.Size = 1;
            foreach (var ask in parsed.Asks)
                if (!(ask.Size > 0))
                    ask.Size = 1;

            return parsed;
        }

        protected override Level2Update ParseMarketDataIncrementalRefresh(Message message, MdRecord mdRecord)
        {
            // The tracker gathers all entries between BeginUpdate and EndUpdate, then exposes both
            // the resulting ticks and the Level2 update.
            var mdTracker = mdRecord.Tracker;
            mdTracker.BeginUpdate();

            // Tag 52 is SendingTime, so every entry in the message gets the header time.
            DateTime utcNow = message.Header.GetDateTime(52);

            var noMDEntries = (message.IsSetField(Tags.NoMDEntries) ? message.GetInt(Tags.NoMDEntries) : 0);
            for (int i = 1; i <= noMDEntries; i++)
            {
                var mdGroup = new QuickFix.FIX44.MarketDataIncrementalRefresh.NoMDEntriesGroup();
                message.GetGroup(i, mdGroup);

                var action = mdGroup.MDUpdateAction.Obj;
                var entryType = mdGroup.MDEntryType.Obj;

                // Missing fields default to position 1, price -1 and size -1. Size is truncated to
                // int and then raised to 1 if not positive: 2.5 becomes 2, while 0.5 becomes 0 and
                // then 1.
                int position = mdGroup.IsSetMDEntryPositionNo() ? mdGroup.MDEntryPositionNo.Obj : 1;
                double price = mdGroup.IsSetMDEntryPx() ? (double)mdGroup.MDEntryPx.Obj : -1;
                int size = mdGroup.IsSetMDEntrySize() ? (int)mdGroup.MDEntrySize.Obj : -1;

                mdTracker.Add(action, entryType, utcNow, price, size > 0 ? size : 1, position);
            }

            mdTracker.EndUpdate();

            // Ticks are emitted here, before the caller emits the Level2 update returned below.
            foreach (var tick in mdTracker.Ticks)
                EmitTick(mdRecord.Instrument, tick);

            return mdTracker.GetUpdate();
        }

        protected override Instrument[] ParseSecurityList(QuickFix.Message message)
        {
            var result = new List<Instrument>();

            // Each NoRelatedSym group becomes one instrument, in message order. A message without
            // the count tag yields an empty array.
            var noRelatedSym = (message.IsSetField(Tags.NoRelatedSym) ? message.GetInt(Tags.NoRelatedSym) : 0);
            for (int i = 1; i <= noRelatedSym; i++)
            {
                var relatedSymGroup = new QuickFix.FIX44.SecurityList.NoRelatedSymGroup();
                message.GetGroup(i, relatedSymGroup);

                var symbol = relatedSymGroup.Symbol.Obj;
                // The generated property getters throw when Symbol or ContractMultiplier is
                // absent, while an empty Currency just leaves CurrencyId unset.
                var contractMultiplier = relatedSymGroup.ContractMultiplier.Obj;
                var currency = relatedSymGroup.Currency.Obj;

                // Tag 9080 equal to "1" selects CurrencyPair; any other value gives Other, and a
                // group without the tag throws.
                var instType = relatedSymGroup.GetString(9080) == "1" ? InstrumentType.CurrencyPair : InstrumentType.Other;
                var instrument = new Instrument(instType, symbol, string.Empty, 148);
                if (!string.IsNullOrEmpty(currency))
                    instrument.CurrencyId = global::BrireTo.CurrencyId.GetId(currency);
                // The contract multiplier goes into the instrument field whose index is set on the
                // provider (field 0 for a provider without that setting, as FXCM2).
                instrument.Fields[(Provider as FXCMFIX)?.MultipierFieldNum ?? 0] = (double)contractMultiplier;
                // Registers the symbol under this provider's Id, so the instrument resolves back
                // to the provider's own symbol.
                instrument.AltId.Add(new AltId(Provider.Id, symbol, string.Empty));

                result.Add(instrument);
            }

            return result.ToArray();
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Set Account field
        /// </summary>
        /// <param name="message"></param>
        /// <param name="sessionInfo"></param>
        void SetExecutionMessagesData(Message message, FIXSessionInfo sessionInfo)
        {
            // Account is added only for broker session info with a non-empty Account; otherwise
            // the message is left as built.
            var brokerSessionInfo = sessionInfo as FXCMFIXSessionInfo;
            if (brokerSessionInfo == null)
                return;

            if (!string.IsNullOrEmpty(brokerSessionInfo.Account))
                message.SetField(new Account(brokerSessionInfo.Account));
        }
        #endregion
    }
}
