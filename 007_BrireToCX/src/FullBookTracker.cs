/*
 * Keeps a full order book per side from buffered bid and offer entries and turns each batch into
 * book changes. Each side has two maps that must stay in step: entry key to price, and price to
 * size, sorted so the best price sits at index 0. EndUpdate applies entries in order and emits a
 * Level2 record with the affected position for each change. It also emits a fresh best Bid or Ask
 * whenever position 0 is touched and levels remain, and an MDTrackerError for each inconsistent
 * entry.
 */
using BrireTo.Providers;
using System;
using System.Collections.Generic;

namespace BrireTo.CX
{
    internal class FullBookTracker : MDTracker
    {
        /// <summary>
        /// Price to size per side; each price is held once, so two entries on one side may not
        /// share a price.
        /// </summary>
        private SortedList<Double, Int32> bidSizes;
        private SortedList<Double, Int32> askSizes;
        /// <summary>
        /// Entry key to the price it was added at; every price here is also a key in the matching
        /// size list.
        /// </summary>
        private Dictionary<String, Double> bidPrices;
        private Dictionary<String, Double> askPrices;

        public FullBookTracker()
            : base()
        {
            // Descending for bids and Ascending for asks puts the best price first, e.g. bids 1.12
            // and 1.10 are held as [1.12, 1.10].
            this.bidSizes = new SortedList<Double, Int32>(new PriceComparer(PriceSortOrder.Descending));
            this.askSizes = new SortedList<Double, Int32>(new PriceComparer(PriceSortOrder.Ascending));
            this.bidPrices = new Dictionary<String, Double>();
            this.askPrices = new Dictionary<String, Double>();
        }

        public override DataObject[] EndUpdate()
        {
            List<DataObject> objects = new List<DataObject>();
            List<Level2> l2 = new List<Level2>();
            foreach (Entry e in entries)
            {
                // The side, size list and key map are chosen per entry; entries that are neither
                // bid nor offer skip to the next one.
                Level2Side? side = null;
                SortedList<Double, Int32> sl = null;
                Dictionary<String, Double> pl = null;

                switch (e.Type)
                {
                    case Common.MDEntryType.Bid:
                        side = Level2Side.Bid;
                        sl = bidSizes;
                        pl = bidPrices;
                        break;
                    case Common.MDEntryType.Offer:
                        side = Level2Side.Ask;
                        sl = askSizes;
                        pl = askPrices;
                        break;
                    default:
                        continue;
                }

                switch (e.Action)
                {
                    case Common.MDUpdateAction.New:
                        // A New for a known key rewrites the size at the stored price and reports
                        // a Change at that position; a differing price only adds an error and does
                        // not move the level.
                        if (pl.ContainsKey(e.Key))
                        {

                            Double currentPrice = pl[e.Key];
                            if (Math.Abs(currentPrice - e.Price) > Double.Epsilon)
                                objects.Add(new MDTrackerError(String.Format("Entry({0}) price({1}) does not match position price({2})", e.Key, e.Price, currentPrice)));

                            Int32 pos = sl.IndexOfKey(currentPrice);
                            sl[currentPrice] = e.Size;
                            l2.Add(new Level2(DateTime.MinValue, 0, 0, e.Price, e.Size, side.Value, Level2UpdateAction.Change, pos));
                            if ((pos == 0) && (sl.Count > 0))
                                objects.Add(GetBidOrAsk(side.Value, sl));
                        }
                        else if (sl.ContainsKey(e.Price))
                            objects.Add(new MDTrackerError(String.Format("Entry({0}) price({1}) is already held by another entry", e.Key, e.Price)));
                        else
                        {
                            // A new key is rejected if its price already belongs to another key,
                            // else added to both maps. Example: bids [1.12, 1.10] and a new 1.13
                            // at index 0 give a Level2 New at position 0 and a Bid at 1.13.
                            pl.Add(e.Key, e.Price);
                            sl.Add(e.Price, e.Size);
                            Int32 pos = sl.IndexOfKey(e.Price);
                            l2.Add(new Level2(DateTime.MinValue, 0, 0, e.Price, e.Size, side.Value, Level2UpdateAction.New, pos));
                            if ((pos == 0) && (sl.Count > 0))
                                objects.Add(GetBidOrAsk(side.Value, sl));
                        }
                        break;
                    case Common.MDUpdateAction.Delete:
                        // The position is read before removal; if position 0 goes and levels
                        // remain, the next price becomes the new best.
                        if (pl.ContainsKey(e.Key))
                        {
                            Double currentPrice = pl[e.Key];
                            Int32 pos = sl.IndexOfKey(currentPrice);
                            sl.Remove(currentPrice);
                            pl.Remove(e.Key);
                            l2.Add(new Level2(DateTime.MinValue, 0, 0, e.Price, e.Size, side.Value, Level2UpdateAction.Remove, pos));
                            if ((pos == 0) && (sl.Count > 0))
                                objects.Add(GetBidOrAsk(side.Value, sl));
                        }
                        else
                            objects.Add(new MDTrackerError(String.Format("Entry({0}) not found", e.Key)));
                        break;
                    case Common.MDUpdateAction.Change:
                        break;
                }
            }


            // All Level2 changes of the batch go out as one Level2Update, placed after any errors
            // and best-price ticks.
            if (l2.Count > 0)
                objects.Add(new Level2Update(DateTime.MinValue, 0, 0, l2.ToArray()));

            return objects.ToArray();
        }

        public override Level2Snapshot GetSnapshot()
        {
            return new Level2Snapshot(DateTime.MinValue, 0, 0, GetEntries<Bid>(bidSizes), GetEntries<Ask>(askSizes));
        }

        private T[] GetEntries<T>(SortedList<Double, Int32> list)
            where T : Tick, new()
        {
            List<T> values = new List<T>();
            for (Int32 i = 0; i < list.Count; i++)
            {
                T tick = new T();
                tick.Price = list.Keys[i];
                tick.Size = list.Values[i];
                values.Add(tick);
            }
            return values.ToArray();
        }

        private Tick GetBidOrAsk(Level2Side side, SortedList<Double, Int32> list)
        {

            switch (side)
            {
                case Level2Side.Bid:
                    return new Bid(DateTime.MinValue, 0, 0, list.Keys[0], list.Values[0]);
                case Level2Side.Ask:
                    return new Ask(DateTime.MinValue, 0, 0, list.Keys[0], list.Values[0]);
                default:
                    throw new ArgumentException(String.Format("Unknown Level2Side - {0}", side));
            }
        }
    }
}
