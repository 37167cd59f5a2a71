using BrireTo.Providers;
using System;
using System.Collections.Generic;

namespace BrireTo.ID
{
    /// <summary>
    /// Keeps a live book across updates, with items mapping each entry ID to its price level on one
    /// side.
    /// </summary>
    internal class MDIncrementalRefreshTracker : MDTracker
    {
        private Dictionary<string, OrderBookItem> items;

        private SortedList<double, int> bids;
        private SortedList<double, int> asks;

        private List<MDEntry> entries;

        public MDIncrementalRefreshTracker()
        {
            items = new Dictionary<string, OrderBookItem>();
            // Index 0 of each list is the top of the book: the highest bid and the lowest ask.
            bids = new SortedList<double, int>(new PriceComparer(PriceSortOrder.Descending));
            asks = new SortedList<double, int>(new PriceComparer(PriceSortOrder.Ascending));
            entries = new List<MDEntry>();
        }

        public override void BeginUpdate()
        {
            // clear out the updates
            entries.Clear();
        }

        public override void Add(string mdEntryID, char? mdEntryType, char mdUpdateAction, double? mdEntryPx, int? mdEntrySize)
        {
            entries.Add(new MDEntry(mdEntryID, mdEntryType, mdUpdateAction, mdEntryPx, mdEntrySize));
        }

        /// <summary>
        /// Gives the current state of both sides without applying any pending entries.
        /// </summary>
        public override Level2Snapshot GetSnapshot()
        {
            return new Level2Snapshot(
                DateTime.MinValue,  // SendingTime
                0,
                0,
                GetEntries<Bid>(bids),
                GetEntries<Ask>(asks));
        }

        public override DataObject[] EndUpdate()
        {
            var objects = new List<DataObject>();
            var level2s = new List<Level2>();

            foreach (var entry in entries)
            {
                switch (entry.Action)
                {
                    case '0': // NEW
                        // Entry ID, price and size are read with Value below, so a NEW entry
                        // without them throws.
                        if (items.TryGetValue(entry.ID, out OrderBookItem item))
                        {
                            // normally NEW would be for missing records
                            // but in an update would mean that the entry already exists
                            // so if the price matches then simply update
                            if (entry.Price == item.Price)
                            {
                                // so update the entry quantity
                                item.List[entry.Price.Value] = entry.Size.Value;

                                // we want to know if this instruction would have changed the top of the book
                                int index = item.List.IndexOfKey(entry.Price.Value);

                                level2s.Add(new Level2(
                                    DateTime.MinValue,  // SendingTime
                                    0,
                                    0,
                                    entry.Price.Value,  // Price
                                    item.List[entry.Price.Value],       // Size
                                    item.Side,          // Side,
                                    Level2UpdateAction.Change,  // Action,
                                    index));            // Index

                                // if the update was against the top of the book then send a BID/ASK update message
                                if (index == 0)
                                {
                                    objects.Add(GetBidOrAsk(item.Side, item.List));
                                }
                            }
                            else if (item.List.ContainsKey(entry.Price.Value))
                            {
                                objects.Add(new MDTrackerError(string.Format("Entry({0}) price({1}) is already held by another entry", entry.ID, entry.Price)));
                            }
                            else
                            {
                                // otherwise it is really an update, so first remove it
                                int index = item.List.IndexOfKey(item.Price);

                                level2s.Add(new Level2(
                                    DateTime.MinValue,  // SendingTime
                                    0,
                                    0,
                                    item.Price,     // Price
                                    item.List[item.Price],   // Size
                                    item.Side,      // Side
                                    Level2UpdateAction.Delete,  // Action
                                    index));        // Position
                                item.List.Remove(item.Price);

                                // if the Index was zero then we need to callback
                                if (index == 0 && item.List.Count > 0)
                                {
                                    objects.Add(GetBidOrAsk(item.Side, item.List));
                                }

                                // then add it again
                                item.List.Add(entry.Price.Value, entry.Size.Value);

                                // we can then record the new price, we don't really need to, but we will anyway
                                // just to keep the two things aligned
                                item.Price = entry.Price.Value;

                                // then get the new index
                                index = item.List.IndexOfKey(entry.Price.Value);

                                level2s.Add(new Level2(
                                    DateTime.MinValue,  // SendingTime
                                    0,
                                    0,
                                    entry.Price.Value,  // Price
                                    entry.Size.Value,   // Size
                                    item.Side,      // Side
                                    Level2UpdateAction.New, // Action
                                    index));        // Position

                                // if the Index was zero then we need to callback
                                if (index == 0)
                                {
                                    objects.Add(GetBidOrAsk(item.Side, item.List));
                                }
                            }
                        }
                        else
                        {
                            SortedList<double, int> list;

                            // otherwise, add it
                            switch (entry.Type)
                            {
                                case '0':  // BID
                                    list = bids;
                                    item = new OrderBookItem(list, Level2Side.Bid, entry.Price.Value);
                                    break;
                                case '1':  // ASK
                                    list = asks;
                                    item = new OrderBookItem(list, Level2Side.Ask, entry.Price.Value);
                                    break;
                                default:
                                    item = null;

                                    // we don't support anything else
                                    objects.Add(new MDTrackerError(string.Format("Unsupported MDEntryType: {0}", entry)));
                                    break;
                            }

                            if (item != null && item.List.ContainsKey(entry.Price.Value))
                            {
                                objects.Add(new MDTrackerError(string.Format("Entry({0}) price({1}) is already held by another entry", entry.ID, entry.Price)));
                            }
                            else if (item != null)
                            {
                                // we are all set, so add it to our master list
                                items.Add(entry.ID, item);

                                // and add it to our list
                                item.List.Add(entry.Price.Value, entry.Size.Value);

                                // get the index
                                var index = item.List.IndexOfKey(entry.Price.Value);

                                level2s.Add(new Level2(
                                    DateTime.MinValue,  // SendingTime
                                    0,
                                    0,
                                    entry.Price.Value,  // Price
                                    entry.Size.Value,   // Size
                                    item.Side,      // Side
                                    Level2UpdateAction.New, // Action
                                    index));        // Position

                                // if the Index was zero then we need to callback
                                if (index == 0)
                                {
                                    objects.Add(GetBidOrAsk(item.Side, item.List));
                                }
                            }
                        }
                        break;

                    case '2': // DELETE
                        {
                            // A DELETE for an unknown ID throws KeyNotFoundException and stops the
                            // rest of this update.
                            item = items[entry.ID];
                            var index = item.List.IndexOfKey(item.Price);
                            level2s.Add(new Level2(
                                DateTime.MinValue,  // SendingTime
                                0,
                                0,
                                item.Price,     // Price
                                item.List[item.Price],   // Size
                                item.Side,      // Side
                                Level2UpdateAction.Delete,  // Action
                                index));        // Position
                            item.List.Remove(item.Price);
                            // The ID is dropped so a later NEW with the same ID is treated as a
                            // fresh level.
                            items.Remove(entry.ID);

                            // if the Index was zero then we need to callback
                            if (index == 0 && item.List.Count > 0)
                            {
                                objects.Add(GetBidOrAsk(item.Side, item.List));
                            }
                        }
                        break;

                    default:
                        objects.Add(new MDTrackerError(string.Format("Unsupported MDUpdateAction: {0}", entry)));
                        break;
                }
            }

            // All level changes in one update go out together as a single Level2Update, after any
            // ticks.
            if (level2s.Count > 0)
            {
                objects.Add(new Level2Update(
                    DateTime.MinValue,  // SendingTime
                    0,
                    0,
                    level2s.ToArray()));
            }

            return objects.ToArray();
        }

        /// <summary>
        /// The caller must make sure the list is non-empty, because index 0 is read without a
        /// check.
        /// </summary>
        private Tick GetBidOrAsk(Level2Side side, SortedList<double, int> list)
        {
            switch (side)
            {
                case Level2Side.Bid:
                    return new Bid(
                        DateTime.MinValue,  // SendingTime
                        0,
                        0,
                        list.Keys[0],       // Price
                        list.Values[0]);    // Size

                case Level2Side.Ask:
                    return new Ask(
                        DateTime.MinValue,  // SendingTime
                        0,
                        0,
                        list.Keys[0],       // Price
                        list.Values[0]);    // Size

                default:
                    throw new ArgumentException($"Unknown {nameof(Level2Side)} - {side}");
            }
        }
    }
}
