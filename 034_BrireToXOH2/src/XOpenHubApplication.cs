/*
 * Adapts a generic FIX 4.4 taker application to one venue's message conventions. Outgoing logons,
 * market data requests and order messages are reshaped before sending, and incoming execution
 * reports and full-refresh snapshots are checked and turned into framework objects. Order
 * quantities are divided by a per-instrument multiplier, read from the instrument field whose
 * number is the provider's QtyMultInstrFieldNum, and every parsed quantity is multiplied by that
 * same value. Every message built here is an XOpenHubMessage, which serializes a fixed set of
 * fields first.
 */
using System;
using BrireTo.FIXBaseProviders;
using BrireTo.FIXBaseProviders.Applications;
using BrireTo.FIXBaseProviders.Items;
using BrireTo.FIXBaseProviders.Process;
using BrireTo.FIXBaseProviders.Sessions;
using QuickFix;
using QuickFix.Fields;
using MarketDataSnapshotFullRefresh = QuickFix.FIX44.MarketDataSnapshotFullRefresh;
using MarketDataRequest = QuickFix.FIX44.MarketDataRequest;

namespace BrireTo.XOH2
{
    public class XOpenHubApplication : FixTakerApplication
    {
        #region QuickFix.Application

        /// <summary>
        /// Returns an XOpenHubMessage so the fixed field order applies, with BeginString taken from
        /// the provider and MsgType from the requested type.
        /// </summary>
        protected override Message GetMessage(string msgType)
        {
            var message = new XOpenHubMessage();
            message.Header.SetField(new BeginString(Provider.BeginString));
            message.Header.SetField(new MsgType(msgType));

            return message;
        }

        #endregion

        #region Baseclass event handlers

        protected override void OnOutLogon(Message message, IBaseSessionInfo sessionInfo)
        {
            // The base logon is built first, so the fields it adds can be adjusted below.
            base.OnOutLogon(message, sessionInfo);

            // A password is added only when the session info is an XOpenHubSessionInfo with a
            // non-empty Password; any other session type logs on without one.
            var info = sessionInfo as XOpenHubSessionInfo;
            if (!string.IsNullOrEmpty(info?.Password))
            {
                message.SetField(new Password(info.Password));
            }
            // Tag 789 is removed if the base logon set it, so the Logon goes out without that
            // field.
            if (message.IsSetField(789))
            {
                message.RemoveField(789);
            }
        }

        protected override string VerifyExecutionRequest(ExecutionCommand command)
        {
            // A rejected order type or time-in-force replaces the base result; when both are
            // rejected, the time-in-force message is returned because it is assigned last.
            var error = base.VerifyExecutionRequest(command);

            switch (command.OrdType)
            {
                case OrderType.Market:
                case OrderType.Limit:
                    break;
                default:
                    error = $"Unsupported OrderType - {command.OrdType}";
                    break;
            }

            switch (command.TimeInForce)
            {
                case TimeInForce.Day:
                case TimeInForce.ImmediateOrCancel:
                case TimeInForce.FillOrKill:
                    break;
                default:
                    error = $"Unsupported TimeInForce - {command.TimeInForce}";
                    break;
            }

            return error;
        }

        protected override ProviderError VerifyExecutionReport(Message message)
        {
            // Each failing check below overwrites the previous error, so only the last failure is
            // reported. A missing ClOrdID is looked up as the empty string, while QuickFix's
            // GetChar throws if ExecType, OrdStatus or Side is absent.
            var clOrdId = message.IsSetField(11) ? message.GetString(11) : string.Empty;
            var execType = message.GetChar(150);
            var ordStatus = message.GetChar(39);
            var side = message.GetChar(54);

            string error = null;
            // Orders is shared with other handlers, so the lookup runs under Sync.
            lock (Sync)
            {
                if (!Orders.ContainsKey(clOrdId))
                    error = "ExecutionReport: Unknown ClOrdID - " + clOrdId;
            }
            if (FixTypeConverter.ExecType.Convert(execType) == null)
            {
                error = $"ExecutionReport: Unknown ExecType - {execType}";
            }
            if (FixTypeConverter.OrdStatus.Convert(ordStatus) == null)
            {
                error = $"ExecutionReport: Unknown OrdStatus - {ordStatus}";
            }
            if (FixTypeConverter.Side.Convert(side) == null)
            {
                error = $"ExecutionReport: Unknown Side - {side}";
            }

            // Returns null when every check passed.
            return error == null ? null : new ProviderError(Framework.Clock.DateTime, ProviderErrorType.DataProvider, Provider.Id, error);
        }

        protected override Message GetMarketDataRequest(MdRecord mdRecord)
        {
            // MarketDepth 0 asks for the full book and MDUpdateType 0 for full refreshes, which
            // matches the snapshot-only parsing further down.
            var message = base.GetMarketDataRequest(mdRecord);

            // MarketDepth
            message.SetField(new MarketDepth(0));

            // MDUpdateType
            message.SetField(new MDUpdateType(0));


            // Entry-type groups already added by the base are removed from the highest index down.
            // Exactly bid ('0') and offer ('1') are then added, so the request always carries
            // those two types and no duplicates.
            var curRepeat = message.IsSetField(267) ? message.GetInt(267) : 0;
            for (var i = curRepeat; i >= 1; i--)
            {
                message.RemoveGroup(i, 267);
            }

            foreach (var type in new [] {'0', '1'})
            {
                var group = new MarketDataRequest.NoMDEntryTypesGroup { MDEntryType = new MDEntryType(type) };
                message.AddGroup(group);
            }

            message.RemoveField(266);


            return message;
        }
        protected override Message GetExecutionRequest(ExecutionCommand command, string clOrdId, string origClOrdId = null)
        {
            var message = base.GetExecutionRequest(command, clOrdId, origClOrdId);

            
            // A missing or non-double field value gives a multiplier of 1, and zero or negative
            // values also fall back to 1. For example, Qty 250000 with a multiplier of 100000
            // sends OrderQty 2.5.
            var qmf = ((XOpenHubProvider2)Provider).QtyMultInstrFieldNum;
            var price = (decimal)(command.Instrument.Fields[qmf] as double? ?? 1);
            price = price > 0 ? price : 1;

            message.SetField(new OrderQty(command.Qty / price));
            
            // HandlInst 1 is set on every order, and Currency and ExecInst are always removed.
            message.SetField(new HandlInst('1'));
            message.RemoveField(Tags.Currency);
            message.RemoveField(Tags.ExecInst);

            // Cancel and replace reshaping happens only for limit orders; a market-order command
            // keeps the base message apart from the edits above.
            switch (command.OrdType)
            {
                case OrderType.Market:
                    break;

                case OrderType.Limit:

                    // for cancels and replaces
                    if (command.Type == ExecutionCommandType.CancelOrder)
                    {
                        // A cancel identifies the order by the provider OrderID, read by casting
                        // the command to ExecutionMessage. It strips the order details, including
                        // OrigClOrdID and the HandlInst set above.
                        message.SetField(new OrderID(((ExecutionMessage)command).ProviderOrderId));

                        message.RemoveField(Tags.HandlInst);
                        message.RemoveField(Tags.OrderQty);
                        message.RemoveField(Tags.OrdType);
                        message.RemoveField(Tags.OrigClOrdID);
                        message.RemoveField(Tags.Price);
                        message.RemoveField(Tags.Side);
                        message.RemoveField(Tags.Symbol);
                        message.RemoveField(Tags.TimeInForce);
                    }

                    else if (command.Type == ExecutionCommandType.ChangeOrder)
                    {
                        // A replace also identifies the order by OrderID and keeps OrdType, Price
                        // and TimeInForce. Quantity, side, symbol, OrigClOrdID and HandlInst are
                        // removed.
                        message.SetField(new OrderID(((ExecutionMessage)command).ProviderOrderId));

                        message.RemoveField(Tags.HandlInst);
                        message.RemoveField(Tags.OrderQty);
                        message.RemoveField(Tags.OrigClOrdID);
                        message.RemoveField(Tags.Side);
                        message.RemoveField(Tags.Symbol);
                    }

                    break;
            }

            return message;
        }


        protected override ExecutionReport ParseExecutionReport(Message message, Order order)
        {
            // Returns null if ExecType, OrdStatus or Side has no framework equivalent, the same
            // cases VerifyExecutionReport reports as errors.
            var execType = message.GetChar(Tags.ExecType);
            var ordStatus = message.GetChar(Tags.OrdStatus);
            var side = message.GetChar(Tags.Side);

            var type = FixTypeConverter.ExecType.Convert(execType);
            if (type == null) return null;

            var status = FixTypeConverter.OrdStatus.Convert(ordStatus);
            if (status == null) return null;

            var orderSide = FixTypeConverter.Side.Convert(side);
            if (orderSide == null) return null;

            var qmf = ((XOpenHubProvider2)Provider).QtyMultInstrFieldNum;
            // Quantities are scaled back with the same multiplier used when sending. For example,
            // OrderQty 2.5 with a multiplier of 100000 becomes 250000. Prices are not scaled.
            var price = (decimal)(order.Instrument.Fields[qmf] as double? ?? 1);
            price = price > 0 ? price : 1;
            // ClOrdID, OrderID, ExecID and tags 38, 151 and 14 are read without presence checks.
            // The report time comes from the framework clock, not from the message.
            var report = new ExecutionReport(order)
            {
                ClOrderId = message.GetString(Tags.ClOrdID),
                ProviderOrderId = message.GetString(Tags.OrderID),
                ExecId = message.GetString(Tags.ExecID),
                ExecType = type.Value,
                OrdStatus = status.Value,
                Side = orderSide.Value,

                OrdQty = message.GetDecimal(38) * price,
                LeavesQty = message.GetDecimal(151) * price,
                CumQty = message.GetDecimal(14) * price,
                DateTime = Framework.Clock.DateTime
            };

            if (message.IsSetField(Tags.LastQty))
            {
                report.LastQty = message.GetDecimal(Tags.LastQty) * price;
            }
            if (message.IsSetField(Tags.LastPx))
            {
                report.LastPx = (double)message.GetDecimal(Tags.LastPx);
            }
            if (message.IsSetField(Tags.AvgPx))
            {
                report.AvgPx = (double)message.GetDecimal(Tags.AvgPx);
                // For expired orders the average price is stored as the report price, but a Price
                // field in the message overrides it below.
                if (report.ExecType == ExecType.ExpiredExecType)
                {
                    report.Price = (double)message.GetDecimal(Tags.AvgPx);
                }
            }
            if (message.IsSetField(Tags.Text))
            {
                report.Text = message.GetString(Tags.Text);
            }
            
            if (message.IsSetField(Tags.Price))
            {
                report.Price = (double)message.GetDecimal(Tags.Price);
            }

            return report;
        }

        protected override void ParseMarketDataSnapshotFullRefresh(Message message, TakerMdRecord mdRecord)
        {
            // Builds one MdEntry per repeating group and passes the whole array to the tracker as
            // one snapshot, stamped with the header SendingTime.
            var entries = new System.Collections.Generic.List<MdEntry>();
            var originTime = message.Header.GetDateTime(Tags.SendingTime);

            var count = message.IsSetField(268) ? message.GetInt(268) : 0;

            var qmf = ((XOpenHubProvider2)Provider).QtyMultInstrFieldNum;
            var qtyMult = (decimal)(mdRecord.Instrument.Fields[qmf] as double? ?? 1);

            qtyMult = qtyMult > 0 ? qtyMult : 1;
            for (var i = 1; i <= count; i++)
            {
                var group = new MarketDataSnapshotFullRefresh.NoMDEntriesGroup();
                message.GetGroup(i, group);

                var entryType = group.MDEntryType.Obj;
                // Missing fields take defaults: position 0, price and size -1, and the SendingTime
                // as the entry time.
                var position = group.IsSetMDEntryPositionNo() ? group.MDEntryPositionNo.Obj : 0;
                var price = group.IsSetMDEntryPx() ? group.MDEntryPx.Obj : -1;
                var size = group.IsSetMDEntrySize() ? group.MDEntrySize.Obj : -1;
                var time = group.IsSetMDEntryTime() ? group.MDEntryTime.Obj : originTime;

                // The int cast truncates the scaled size; for example, 0.0153 × 1000 = 15.3
                // becomes 15.
                size = (int)(size * qtyMult);

                // The first argument is '0' for every entry in the snapshot.
                entries.Add(new MdEntry('0', entryType, time, price, size, position));
            }

            mdRecord.Tracker.ProcessSnapshot(originTime, entries.ToArray());
        }
        #endregion
    }

    /// <summary>
    /// Serializes tags 262, 263, 264, 265, 146 and 267 first, in that order, whatever order a
    /// caller passes.
    /// </summary>
    internal class XOpenHubMessage : Message
    {
        #region Private fields

        private readonly int[] _fieldsOrder = { 262, 263, 264, 265, 146, 267 };
        #endregion

        #region CalculateString override

        public override string CalculateString()
        {
            return base.CalculateString(new System.Text.StringBuilder(), _fieldsOrder);
        }

        public override string CalculateString(System.Text.StringBuilder sb, int[] preFields)
        {
            // The caller's preFields are ignored, so QuickFix's own serialization path also uses
            // _fieldsOrder.
            return base.CalculateString(sb, _fieldsOrder);
        }
        #endregion
    }
}
