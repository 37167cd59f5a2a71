/*
 * Rebuilds market data for one symbol from one full-refresh snapshot at a time. BeginUpdate drops
 * the previous snapshot's trades and book, Add accumulates each entry, and EndUpdate returns the
 * trades, the best bid and best ask only when price or size changed since the last emitted one,
 * and a full level-2 snapshot. The three calls must run in that order for each snapshot; only
 * prevBid and prevAsk carry over between snapshots.
 */
using BrireTo.Providers;
using QuickFix.Fields;
using QuickFix.FIX42;
using System;
using System.Collections.Generic;

namespace BrireTo.HS
{
    class MDTracker
    {
        private List<Trade> trades;
        private SortedList<double, int> bids;
        private SortedList<double, int> asks;

        /// <summary>
        /// Last emitted top of book, compared with each new snapshot to suppress repeats.
        /// </summary>
        private Bid prevBid;
        private Ask prevAsk;

        public MDTracker()
        {
            this.trades = new List<Trade>();
            // Bids sort descending and asks ascending, so index 0 of each is the best price.
            this.bids = new SortedList<double, int>(new PriceComparer(BrireTo.Providers.PriceSortOrder.DescendingPrice));
            this.asks = new SortedList<double, int>(new PriceComparer(BrireTo.Providers.PriceSortOrder.AscendingPrice));

            this.prevBid = new Bid();
            this.prevAsk = new Ask();
        }

        public void BeginUpdate()
        {
            this.trades.Clear();

            this.bids.Clear();
            this.asks.Clear();
        }

        /// <summary>
        /// Entry types other than trade, bid and offer are ignored.
        /// </summary>
        public void Add(char type, double price, int size, sbyte direction)
        {
            QuickFix.Fields.MDEntryType t = new MDEntryType(type);
            switch (t.Obj)
            {
                case MDEntryType.TRADE:
                    this.trades.Add(new Trade(DateTime.MinValue, 0, 0, price, size, direction));
                    break;
                case MDEntryType.BID:
                    // Entries at one price level in a snapshot are summed into a single level.
                    int bidSize;
                    this.bids.TryGetValue(price, out bidSize);
                    this.bids[price] = bidSize + size;
                    break;
                case MDEntryType.OFFER:
                    int askSize;
                    // A missing price reads as 0 from TryGetValue, so the first entry stores its
                    // own size; e.g. offers of 1M and 2M at one price give 3M.
                    this.asks.TryGetValue(price, out askSize);
                    this.asks[price] = askSize + size;
                    break;
            }
        }

        public IEnumerable<DataObject> EndUpdate()
        {
            List<DataObject> result = new List<DataObject>();
            result.AddRange(this.trades);

            Bid[] bidArray = new Bid[this.bids.Count];
            for (int i = 0; i < this.bids.Count; i++)
                bidArray[i] = new Bid(DateTime.MinValue, 0, 0, this.bids.Keys[i], this.bids.Values[i]);

            if (bidArray.Length > 0)
            {
                Bid bid = new Bid(bidArray[0]);
                // E.g. a best bid of 1.2 x 1M in two snapshots in a row is emitted only the first
                // time; an empty side emits nothing and keeps its previous value.
                if (this.prevBid.Price != bid.Price || this.prevBid.Size != bid.Size)
                {
                    this.prevBid = bid;
                    result.Add(new Bid(bid));
                }
            }

            Ask[] askArray = new Ask[this.asks.Count];
            for (int i = 0; i < this.asks.Count; i++)
                askArray[i] = new Ask(DateTime.MinValue, 0, 0, this.asks.Keys[i], this.asks.Values[i]);

            if (askArray.Length > 0)
            {
                Ask ask = new Ask(askArray[0]);
                if (this.prevAsk.Price != ask.Price || this.prevAsk.Size != ask.Size)
                {
                    this.prevAsk = ask;
                    result.Add(new Ask(ask));
                }
            }

            // The snapshot is added every time, even with empty sides.
            result.Add(new Level2Snapshot(DateTime.MinValue, 0, 0, bidArray, askArray));

            return result;
        }
    }
}
