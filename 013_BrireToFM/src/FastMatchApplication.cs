/*
 * Adapts the shared FIX taker application to this venue's FIX 4.2 dialect. It swaps in
 * FastMatchMdRecord so market data flows into a FastMatchMdTracker. It adds a sequence reset and
 * an optional password to outgoing logons, and answers definition requests with a currency
 * security list. Snapshot and incremental refresh messages are unpacked into FastMatchMdEntry
 * arrays and handed to the record's tracker. For an incremental refresh, the tracker's ticks and
 * level-2 snapshot become the returned events. Execution requests are limited to market, limit and
 * stop orders.
 */
using BrireTo.FIXBaseProviders.Applications;
using QuickFix;
using QuickFix.Fields;
using QuickFix.FIX42;
using QuickFix.Fields.Converters;
using BrireTo.FM.Items;
using System.Collections.Generic;
using BrireTo.FIXBaseProviders.Sessions;
using BrireTo.FIXBaseProviders.Items;
using Message = QuickFix.Message;

namespace BrireTo.FM
{
    public class FastMatchApplication : FixTakerApplication
    {
        protected override TakerMdRecord GetMdRecord(Instrument instrument, SessionID sessionId)
        {
            // The base builds the record first; its id, depth and update settings are then copied
            // into a FastMatchMdRecord, whose constructor installs a FastMatchMdTracker.
            TakerMdRecord rec = base.GetMdRecord(instrument, sessionId);
            return new FastMatchMdRecord(rec.Id, Provider.Id, instrument)
            {
                MarketDepth = rec.MarketDepth,
                MarketDataUpdate = rec.MarketDataUpdate
            };
        }

        protected override void OnOutLogon(Message message, IBaseSessionInfo sessionInfo)
        {
            var info = sessionInfo as FastMatchSessionInfo;

            // Every logon asks the counterparty to reset sequence numbers, so both sides restart
            // from 1.
            message.SetField(new ResetSeqNumFlag(true));

            // A password is sent only when the session info is a FastMatchSessionInfo with a
            // non-empty password; other session types log on without one.
            if (!string.IsNullOrEmpty(info?.Password))
            {
                message.SetField(new Password(info.Password));
            }
        }

        public override void SecurityDefinitionRequest(InstrumentDefinitionRequest request, SessionID sessionId)
        {
            // Definition requests go through the security list request path rather than a security
            // definition message.
            SecurityListRequest(request, sessionId);
        }

        protected override Event[] OnMarketDataIncrementalRefresh(Message message, SessionID sessionId)
        {
            // Tag 262 is MDReqID, the key of MdRecords, so each update reaches the subscription
            // that requested it; a missing ID becomes an empty key.
            var info = Parse(message, 262);
            var reqId = info[262] ?? string.Empty;

            TakerMdRecord mdRecord;
            lock (Sync)
            {
                MdRecords.TryGetValue(reqId, out mdRecord);
            }

            if (mdRecord == null)
            {
                // Updates for an unknown request ID return null rather than an empty array.
                return null;
            }

            ParseMarketDataIncrementalRefresh(message, mdRecord);

            // Events are the tracker's best bid, best ask and this message's trades, followed by
            // the full level-2 snapshot.
            var events = new List<Event>();
            events.AddRange(mdRecord.Tracker.Ticks);
            events.Add(mdRecord.Tracker.Snapshot);
            return events.ToArray();
        }

        protected override string VerifyExecutionRequest(ExecutionCommand command)
        {
            // Base verification runs first. Market, limit and stop keep its result, while any
            // other order type replaces it with an unsupported-type message.
            var error = base.VerifyExecutionRequest(command);

            switch (command.OrdType)
            {
                case OrderType.Market:
                case OrderType.Limit:
                case OrderType.Stop:
                    break;
                default:
                    error = $"Unsupported order type - {command.OrdType}";
                    break;
            }

            return error;
        }

        protected override Message GetSecurityListRequest(InstrumentDefinitionRequest request)
        {
            var message = base.GetSecurityListRequest(request);
            // Type 0, the fixed symbol NA and product CURRENCY are layered on top of whatever the
            // base request already holds.
            message.SetField(new SecurityListRequestType(0));
            message.SetField(new Symbol("NA"));
            message.SetField(new Product(Product.CURRENCY));
            return message;
        }

        protected override void ParseMarketDataSnapshotFullRefresh(Message message, TakerMdRecord mdRecord)
        {
            var entries = new List<MdEntry>();

            // The header SendingTime stamps every entry and the resulting snapshot; no per-entry
            // time is read.
            var time = message.Header.GetDateTime(Tags.SendingTime);

            // An absent NoMDEntries count means zero entries, so the tracker ends up cleared to an
            // empty book.
            var noMdEntries = message.IsSetField(Tags.NoMDEntries) ? message.GetInt(Tags.NoMDEntries) : 0;
            for (int i = 1; i <= noMdEntries; i++)
            {
                var mdEntry = new MarketDataSnapshotFullRefresh.NoMDEntriesGroup();
                message.GetGroup(i, mdEntry);

                var type = mdEntry.MDEntryType.Obj;
                var id = mdEntry.IsSetMDEntryID() ? mdEntry.GetString(Tags.MDEntryID) : null;
                // A missing price or size becomes -1 and is passed on to the tracker as is.
                var price = mdEntry.IsSetMDEntryPx() ? mdEntry.MDEntryPx.Obj : -1;
                var qty =
 mdEntry.IsSetMDEntrySize() ? mdEntry.MDEntrySize.Obj : -1;

                // Snapshot entries carry no update action, so each is marked NEW.
                entries.Add(new FastMatchMdEntry(MDUpdateAction.NEW, type, id, time, price, qty));
            }

            mdRecord.Tracker.ProcessSnapshot(time, entries.ToArray());
        }

        protected override void ParseMarketDataIncrementalRefresh(Message message, TakerMdRecord mdRecord)
        {
            var entries = new List<MdEntry>();

            var time = message.Header.GetDateTime(Tags.SendingTime);

            var noMdEntries = message.IsSetField(Tags.NoMDEntries) ? message.GetInt(Tags.NoMDEntries) : 0;
            for (int i = 1; i <= noMdEntries; i++)
            {
                var mdEntry = new MarketDataIncrementalRefresh.NoMDEntriesGroup();
                message.GetGroup(i, mdEntry);

                // Unlike the snapshot, each entry's update action and entry ID are read directly,
                // and the tracker uses both to add or delete levels.
                var action = mdEntry.MDUpdateAction.Obj;
                var type = mdEntry.MDEntryType.Obj;
                var id = mdEntry.MDEntryID.Obj;
                var price = mdEntry.IsSetMDEntryPx() ? mdEntry.MDEntryPx.Obj : -1;
                var qty =
 mdEntry.IsSetMDEntrySize() ? mdEntry.MDEntrySize.Obj : -1;

                entries.Add(new FastMatchMdEntry(action, type, id, time, price, qty));
            }

            // ProcessUpdate applies the entries on top of the current book instead of clearing it.
            mdRecord.Tracker.ProcessUpdate(time, entries.ToArray());
        }
    }
}
