/*
 * Adapts the generic FIX 4.3 taker application to one venue, using QuickFix messages. Every
 * outgoing message is built as an XOpenHubMessage so its body fields go out in a fixed order.
 * Order quantities are divided by a per-instrument multiplier on the way out, and quantities in
 * execution reports and book sizes are multiplied back on the way in. The multiplier comes from
 * the instrument field whose index the provider's QtyMultInstrFieldNum holds. Execution reports
 * are checked by VerifyExecutionReport before ParseExecutionReport turns them into ExecutionReport
 * objects.
 */
using BrireTo.FIXBaseProviders.Applications;
using BrireTo.FIXBaseProviders.Items;
using BrireTo.FIXBaseProviders.Process;
using BrireTo.FIXBaseProviders.Sessions;
using QuickFix;
using QuickFix.Fields;
using QuickFix.FIX43;
using System;
using System.Collections.Generic;
using Message = QuickFix.Message;
using MsgType = QuickFix.Fields.MsgType;

namespace BrireTo.XOH
{
    public class XOpenHubApplication : FixTakerApplication
    {
        /// <summary>
        /// Creating the venue message type here means every message from this factory uses the
        /// custom field order when serialized; BeginString comes from the provider, which sets
        /// "FIX.4.3".
        /// </summary>
        protected override Message GetMessage(string msgType)
        {
            Message message = new XOpenHubMessage();
            message.Header.SetField(new BeginString(Provider.BeginString));
            message.Header.SetField(new MsgType(msgType));
            return message;
        }

        protected override void OnOutLogon(Message message, IBaseSessionInfo sessionInfo)
        {
            // The base logon is built first, so the password and tag removal below act on its
            // result.
            base.OnOutLogon(message, sessionInfo);
            var info = sessionInfo as XOpenHubSessionInfo;
            // An empty password, which is the session default, leaves the logon without a Password
            // field.
            if (!string.IsNullOrEmpty(info?.Password))
            {
                message.SetField(new Password(info.Password));
            }

            // NextExpectedMsgSeqNum is taken out of the logon even if the base added it.
            if (message.IsSetField(Tags.NextExpectedMsgSeqNum))
            {
                message.RemoveField(Tags.NextExpectedMsgSeqNum);
            }
        }

        protected override string VerifyExecutionRequest(ExecutionCommand command)
        {
            var result = base.VerifyExecutionRequest(command);
            // Any order type other than Market replaces the base result with this rejection text,
            // even if the base check passed.
            if (command.OrdType != OrderType.Market)
            {
                result = $"Unsupported order type - {command.OrdType}";
            }

            return result;
        }

        protected override ProviderError VerifyExecutionReport(Message message)
        {
            // A missing ClOrdID becomes an empty string, which then fails the known-order lookup
            // below.
            var clOrdId = message.IsSetField(Tags.ClOrdID) ? message.GetString(Tags.ClOrdID) : string.Empty;
            var execType = message.GetChar(Tags.ExecType);
            var orderStatus = message.GetChar(Tags.OrdStatus);
            var side = message.GetChar(Tags.Side);
            string error = null;
            // Orders is read under Sync.
            lock (Sync)
            {
                if (!Orders.ContainsKey(clOrdId))
                {
                    error = "ExecutionReport: Unknown ClOrdID - " + clOrdId;
                }
            }

            // The checks run in sequence and each overwrites error, so when several fail, the Side
            // message wins over OrdStatus, ExecType and ClOrdID.
            if (FixTypeConverter.ExecType.Convert(execType) == null)
            {
                error = $"ExecutionReport: Unknown ExecType - {execType}";
            }

            if (FixTypeConverter.OrdStatus.Convert(orderStatus) == null)
            {
                error = $"ExecutionReport: Unknown OrdStatus - {orderStatus}";
            }

            if (FixTypeConverter.Side.Convert(side) == null)
            {
                error = $"ExecutionReport: Unknown Side - {side}";
            }

            return error == null
                ? null
                : new ProviderError(Framework.Clock.DateTime, ProviderErrorType.ApplicationError, ((Provider)Provider).Id, error);
        }

        protected override Message GetMarketDataRequest(MdRecord mdRecord)
        {
            var message = base.GetMarketDataRequest(mdRecord);
            // In FIX, depth 0 asks for the full book, delivered as full snapshots rather than
            // incremental updates.
            message.SetField(new MarketDepth(0));
            message.SetField(new MDUpdateType(MDUpdateType.FULL_REFRESH));
            // Delete Repeating Group - MDEntryTypes: best bid and ask only
            var repeatedCount = message.IsSetField(Tags.NoMDEntryTypes) ? message.GetInt(Tags.NoMDEntryTypes) : 0;
            // Groups are removed from the highest index down so the earlier indexes stay valid
            // while removing.
            for (var i = repeatedCount; i >= 1; i--)
            {
                message.RemoveGroup(i, Tags.NoMDEntryTypes);
            }

            // Only BID and OFFER entry types remain, added after the base groups are cleared.
            foreach (var type in new[] { MDEntryType.BID, MDEntryType.OFFER })
            {
                var group = new MarketDataRequest.NoMDEntryTypesGroup { MDEntryType = new MDEntryType(type) };
                message.AddGroup(group);
            }

            return message;
        }

        protected override Message GetExecutionRequest(ExecutionCommand command, string clOrdId, string origClOrdId = null)
        {
            var message = base.GetExecutionRequest(command, clOrdId, origClOrdId);
            var mult = ((XOpenHubProvider)Provider).QtyMultInstrFieldNum;
            // The multiplier is read from the instrument field numbered by QtyMultInstrFieldNum. A
            // value that is not a double, or is zero or negative, falls back to 1. For example,
            // Qty 200000 with multiplier 100000 sends OrderQty 2.
            var qtyMult = (decimal)(command.Instrument.Fields[mult] as double?).GetValueOrDefault();
            qtyMult = qtyMult > 0 ? qtyMult : 1;
            message.SetField(new OrderQty(command.Qty / qtyMult));
            // HandlInst '1' is the FIX value for automated execution with no broker intervention.
            message.SetField(new HandlInst('1'));
            return message;
        }

        protected override ExecutionReport ParseExecutionReport(Message message, Order order)
        {
            var execType = message.GetChar(Tags.ExecType);
            var orderStatus = message.GetChar(Tags.OrdStatus);
            var side = message.GetChar(Tags.Side);

            // An unknown ExecType, OrdStatus or Side makes the report unparsable, and null is
            // returned.
            var executionType = FixTypeConverter.ExecType.Convert(execType);
            if (executionType == null)
            {
                return null;
            }

            var orderStatusType = FixTypeConverter.OrdStatus.Convert(orderStatus);
            if (orderStatusType == null)
            {
                return null;
            }

            var sideType = FixTypeConverter.Side.Convert(side);
            if (sideType == null)
            {
                return null;
            }

            var mult = ((XOpenHubProvider)Provider).QtyMultInstrFieldNum;
            // This uses the same multiplier rule as GetExecutionRequest, so quantities return in
            // the caller's units. For example, CumQty 2 with multiplier 100000 gives 200000.
            var qtyMult = (decimal)(order.Instrument.Fields[mult] as double?).GetValueOrDefault();
            qtyMult = qtyMult > 0 ? qtyMult : 1;
            var executionReport = new ExecutionReport(order)
            {
                ClOrderId = message.GetString(Tags.ClOrdID),
                ProviderOrderId = message.GetString(Tags.OrderID),
                ExecId = message.GetString(Tags.ExecID),
                ExecType = executionType.Value,
                OrdStatus = orderStatusType.Value,
                Side = sideType.Value,
                OrdQty = message.GetDecimal(Tags.OrderQty) * qtyMult,
                LeavesQty = message.GetDecimal(Tags.LeavesQty) * qtyMult,
                CumQty = message.GetDecimal(Tags.CumQty) * qtyMult,
                DateTime = Framework.Clock.DateTime
            };
            // LastShares is FIX 4.3's last-fill quantity. It is set only when present, and scaled
            // like the other quantities.
            if (message.IsSetField(Tags.LastShares))
            {
                executionReport.LastQty = message.GetDecimal(Tags.LastShares) * qtyMult;
            }

            if (message.IsSetField(Tags.LastPx))
            {
                executionReport.LastPx = (double)message.GetDecimal(Tags.LastPx);
            }

            if (message.IsSetField(Tags.AvgPx))
            {
                executionReport.AvgPx = (double)message.GetDecimal(Tags.AvgPx);
            }

            if (message.IsSetField(Tags.Text))
            {
                executionReport.Text = message.GetString(Tags.Text);
            }

            return executionReport;
        }

        protected override void ParseMarketDataSnapshotFullRefresh(Message message, TakerMdRecord mdRecord)
        {
            var entries = new List<MdEntry>();
            var time = message.Header.GetDateTime(Tags.SendingTime);
            // With no NoMDEntries field, count is 0 and an empty snapshot is still processed.
            var count = message.IsSetField(Tags.NoMDEntries) ? message.GetInt(Tags.NoMDEntries) : 0;
            var mult = ((XOpenHubProvider)Provider).QtyMultInstrFieldNum;
            var qtyMult = (decimal)(mdRecord.Instrument.Fields[mult] as double?).GetValueOrDefault();
            qtyMult = qtyMult > 0 ? qtyMult : 1;
            for (var j = 1; j <= count; j++)
            {
                var group = new MarketDataSnapshotFullRefresh.NoMDEntriesGroup();
                message.GetGroup(j, group);
                var entryType = group.MDEntryType.Obj;
                // Absent fields get defaults: position 0, price -1 and size -1. Entry time falls
                // back to the header SendingTime.
                var pos = group.IsSetMDEntryPositionNo() ? group.MDEntryPositionNo.Obj : 0;
                var price = group.IsSetMDEntryPx() ? group.MDEntryPx.Obj : -1;
                var volume = group.IsSetMDEntrySize() ? group.MDEntrySize.Obj : -1;
                var entryTime = group.IsSetMDEntryTime() ? group.MDEntryTime.Obj : time;
                // The scaled size is truncated to a whole number. For example, 0.5 times 100000
                // gives 50000. An absent size of -1 is scaled as well.
                volume = (int)(volume * qtyMult);
                // Each entry is marked NEW because the tracker rebuilds the book from the whole
                // snapshot.
                var entry = new MdEntry(MDUpdateAction.NEW, entryType, entryTime, price, volume, pos);
                entries.Add(entry);
            }

            // All entries are handed to the tracker in one call, stamped with the message
            // SendingTime.
            mdRecord.Tracker.ProcessSnapshot(time, entries.ToArray());
        }
    }
}
