using BrireTo.Providers;
using System;
using System.Collections.Generic;

namespace BrireTo.ID
{
    /// <summary>
    /// Rebuilds the whole book from scratch on every update, keeping only the last best bid and ask
    /// between updates.
    /// </summary>
    internal class MDFullRefreshTracker : MDTracker
    {
        private List<MDEntry> entries;

        private Bid bid;
        private Ask ask;

        public MDFullRefreshTracker()
        {
            entries = new List<MDEntry>();
            bid = new Bid();
            ask = new Ask();
        }

        public override void BeginUpdate()
        {
            // clear out the entries
            entries.Clear();
        }

        public override void Add(char mdEntryType, double mdEntryPx, int mdEntrySize, string quoteCondition)
        {
            entries.Add(new MDEntry(mdEntryType, mdEntryPx, mdEntrySize, quoteCondition));
        }

        public override DataObject[] EndUpdate()
        {
            var objects = new List<DataObject>();

            // Bids sort highest first and asks lowest first, so index 0 is always the best price
            // on each side.
            var bids = new SortedList<double, int>(new PriceComparer(PriceSortOrder.Descending));
            var asks = new SortedList<double, int>(new PriceComparer(PriceSortOrder.Ascending));

            foreach (var entry in entries)
            {
                var price = entry.Price.Value;
                var size = entry.Size.Value;

                // Zero prices or sizes and condition B quotes never enter the book.
                if (price == 0 || size == 0 || entry.Condition == "B")
                {
                    // skip this entry because it doesn't have a valid price or size or carries condition B
                    continue;
                }

                switch (entry.Type.Value)
                {
                    case '0': // BID
                        // Entries at the same price on one side in one refresh are summed into one level.
                        AddSize(bids, price, size);
                        break;
                    case '1': // OFFER
                        AddSize(asks, price, size);
                        break;
                    default:
                        objects.Add(new MDTrackerError(string.Format("Unsupported MDEntryType: {0}", entry)));
                        break;
                }
            }

            // The snapshot is always added, even when no entries survive the filter, and it comes
            // before the best bid and ask.
            objects.Add(new Level2Snapshot(
                DateTime.MinValue,  // SendingTime
                0,
                0,
                GetEntries<Bid>(bids),
                GetEntries<Ask>(asks)));

            // try get the best BID
            TryGetBidOrAsk<Bid>(objects, bids, bid);

            // try get the best ASK
            TryGetBidOrAsk<Ask>(objects, asks, ask);

            // return the results
            return objects.ToArray();
        }

        private static void AddSize(SortedList<double, int> list, double price, int size)
        {
            int existing;
            list.TryGetValue(price, out existing);
            list[price] = existing + size;
        }

        /// <summary>
        /// Emits a best-price tick whenever its side is non-empty, even if the price and size match
        /// the previous update.
        /// </summary>
        private void TryGetBidOrAsk<T>(List<DataObject> objects, SortedList<double, int> list, T prev)
            where T : Tick, new()
        {
            if (list.Count > 0)
            {
                // get the top item in the list to see if the price has changed
                double price = list.Keys[0];
                int size = list.Values[0];

                if (price != prev.Price || size != prev.Size)
                {
                    // it's different, record the new price
                    prev.Price = price;
                    prev.Size = size;
                }

                // The entries reaching here were already filtered for zero, so this check only
                // guards the stored state.
                if (prev.Price != 0 && prev.Size != 0)
                {
                    // it's not a zero quote
                    T entry = new T() { Price = prev.Price, Size = prev.Size };
                    objects.Add(entry);
                }
            }
        }
    }
}
