/*
 * Pairs an instrument's market-data subscription settings with the tracker that turns its incoming
 * entries into book objects, choosing the tracker from the update type.
 */
using QuickFix;
using QuickFix.FIX43;

namespace BrireTo.ID
{
    internal class MDRecord : BrireTo.Providers.MarketDataRecord
    {
        public MDRecord(Instrument instrument, string deliverToCompID, int marketDepth, int mdUpdateType)
            : base(instrument)
        {
            DeliverToCompID = deliverToCompID;
            MarketDepth = marketDepth;
            MDUpdateType = mdUpdateType;

            // An update type other than full (0) or incremental (1) matches no case and leaves
            // Tracker null, so callers must check it before use.
            switch (mdUpdateType)
            {
                case (int)BrireTo.ID.MDUpdateType.FullRefresh:
                    Tracker = new MDFullRefreshTracker();
                    break;
                case (int)BrireTo.ID.MDUpdateType.IncrementalRefresh:
                    Tracker = new MDIncrementalRefreshTracker();
                    break;
            }

            SnapshotStatus = SnapshotStatus.NotProcessed;
        }

        public string DeliverToCompID { get; private set; }

        public int MarketDepth { get; private set; }

        public int MDUpdateType { get; private set; }

        public MDTracker Tracker { get; private set; }

        public SnapshotStatus SnapshotStatus { get; set; }
    }
}
