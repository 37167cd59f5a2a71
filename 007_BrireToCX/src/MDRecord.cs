/*
 * Holds one instrument's market data request settings and chooses the tracker that will interpret
 * its updates.
 */
using BrireTo.Providers;
using System;

namespace BrireTo.CX
{
    internal class MDRecord : MarketDataRecord
    {
        public MDRecord(Instrument instrument, MarketDepthMode? mode)
            : base(instrument)
        {
            // Without a depth mode only trades are requested, at depth 1, and handled by
            // TradeTracker; with a mode, bids and offers are requested and the mode picks depth 0
            // with FullBookTracker or depth 1 with TopOfBookTracker.
            if (mode == null)
            {
                MDEntryTypes = new Char[1] { Common.MDEntryType.Trade };
                MarketDepth = 1;
                Tracker = new TradeTracker();
            }
            else
            {
                MDEntryTypes = new Char[2] { Common.MDEntryType.Bid, Common.MDEntryType.Offer };
                switch (mode)
                {
                    case MarketDepthMode.FullBook:
                        MarketDepth = 0;
                        Tracker = new FullBookTracker();
                        break;
                    case MarketDepthMode.TopOfBook:
                        MarketDepth = 1;
                        Tracker = new TopOfBookTracker();
                        break;
                }
            }
            // Every new record starts with its snapshot not yet processed.
            this.SnapshotStatus = SnapshotStatus.NotProcessed;
        }

        public Char[] MDEntryTypes { get; private set; }
        public Int32 MarketDepth { get; private set; }
        public MDTracker Tracker { get; private set; }
        public SnapshotStatus SnapshotStatus { get; set; }
    }
}
