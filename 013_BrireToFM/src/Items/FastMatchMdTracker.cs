/*
 * Keeps a level-2 book for one instrument from snapshot and incremental entries. Bids and asks are
 * each indexed twice, by entry ID and by price. The ID maps define what appears in the book, while
 * the price maps let a new entry displace the one already at its level. Every process call
 * rebuilds a Level2Snapshot with bids sorted high to low and asks low to high, and keeps only that
 * call's trades. All state sits behind one lock, so Snapshot and Ticks read a consistent book.
 */
using BrireTo.FIXBaseProviders.Interfaces;
using BrireTo.FIXBaseProviders.Items;
using QuickFix.Fields;
using System.Collections.Generic;
using System;
using System.Linq;

namespace BrireTo.FM.Items
{
    class FastMatchMdTracker : IMdTracker
    {
        private readonly int _providerId;
        private readonly int _instrumentId;

        /// <summary>
        /// Per-side books keyed by entry ID; UpdateSnapshot reads only these two maps.
        /// </summary>
        private readonly Dictionary<string, FastMatchMdEntry> _bidsByIds;
        private readonly Dictionary<string, FastMatchMdEntry> _asksByIds;

        /// <summary>
        /// Price-to-entry indexes, consulted by ProcessUpdate to tell which ID currently holds a
        /// level.
        /// </summary>
        private readonly Dictionary<decimal, FastMatchMdEntry> _bidsByPrices;
        private readonly Dictionary<decimal, FastMatchMdEntry> _asksByPrices;

        /// <summary>
        /// Trades from the most recent process call only; each call clears the list first.
        /// </summary>
        private readonly List<Trade> _trades;

        private readonly object _sync = new object();
        private Level2Snapshot _snapshot;

        public int MarketDepth { get; set; }

        public Level2Snapshot Snapshot
        {
            get
            {
                lock (_sync)
                {
                    return _snapshot;
                }
            }
        }
        /// <summary>
        /// No incremental level-2 update is produced, so callers use the full Snapshot instead.
        /// </summary>
        public Level2Update Update => null;
        public Tick[] Ticks
        {
            get
            {
                lock (_sync)
                {
                    // The first bid and ask are the best prices because UpdateSnapshot sorts them.
                    // Before any process call the snapshot is null and the trade list is empty, so
                    // an empty array results.
                    var latestBid = _snapshot?.Bids.FirstOrDefault();
                    var latestAsk = _snapshot?.Asks.FirstOrDefault();

                    var list = new List<Tick>();

                    if (latestBid != null)
                    {
                        list.Add(latestBid);
                    }
                    if (latestAsk != null)
                    {
                        list.Add(latestAsk);
                    }

                    list.AddRange(_trades);

                    return list.ToArray();
                }

            }
        }


        public FastMatchMdTracker(int providerId, int instrumentId)
        {
            _providerId = providerId;
            _instrumentId = instrumentId;

            _bidsByIds = new Dictionary<string, FastMatchMdEntry>();
            _asksByIds = new Dictionary<string, FastMatchMdEntry>();
            _bidsByPrices = new Dictionary<decimal, FastMatchMdEntry>();
            _asksByPrices = new Dictionary<decimal, FastMatchMdEntry>();

            _trades = new List<Trade>();
        }

        public void ProcessSnapshot(DateTime time, MdEntry[] entries)
        {
            lock (_sync)
            {
                // A snapshot replaces the whole book and the trade list.
                _bidsByIds.Clear();
                _bidsByPrices.Clear();
                _asksByIds.Clear();
                _asksByPrices.Clear();

                _trades.Clear();

                // Entries that are not FastMatchMdEntry are skipped without error.
                foreach (var entry in entries.OfType<FastMatchMdEntry>().ToArray())
                {
                    var id = entry.Id;
                    var price = entry.Price;

                    switch (entry.Type)
                    {
                        case MDEntryType.BID:
                            // A repeated ID or price keeps the later entry in that map, so the
                            // maps can differ. For example, A at 1.10 followed by B at 1.10 leaves
                            // both in the ID map but only B by price.
                            _bidsByIds[id] = entry;
                            _bidsByPrices[price] = entry;
                            break;
                        case MDEntryType.OFFER:
                            _asksByIds[id] = entry;
                            _asksByPrices[price] = entry;
                            break;
                        case MDEntryType.TRADE:
                            // Trades take both the message time and the entry time, and the
                            // decimal price is converted to double.
                            _trades.Add(new Trade(time, entry.Time, _providerId, _instrumentId, (double)price, entry.Size));
                            break;
                    }
                }

                UpdateSnapshot(time);
            }
        }

        public void ProcessUpdate(DateTime time, MdEntry[] entries)
        {
            lock (_sync)
            {
                // Trades are per message, so earlier ones are dropped even when this update
                // carries none.
                _trades.Clear();

                foreach (var entry in entries.OfType<FastMatchMdEntry>().ToArray())
                {
                    Dictionary<string, FastMatchMdEntry> byIds;
                    Dictionary<decimal, FastMatchMdEntry> byPrices;

                    switch (entry.Type)
                    {
                        case MDEntryType.BID:
                            byIds = _bidsByIds;
                            byPrices = _bidsByPrices;
                            break;
                        case MDEntryType.OFFER:
                            byIds = _asksByIds;
                            byPrices = _asksByPrices;
                            break;
                        case MDEntryType.TRADE:
                            _trades.Add(new Trade(time, entry.Time, _providerId, _instrumentId, (double)entry.Price, entry.Size));
                            continue;
                        default:
                            // Entry types other than bid, offer and trade are ignored.
                            continue;
                    }

                    var id = entry.Id;
                    var price = entry.Price;
                    switch (entry.Action)
                    {
                        case MDUpdateAction.NEW:
                            byIds[id] = entry;
                            // A new entry at an occupied price evicts the old entry's ID, so each
                            // level shows one quantity. For example, B at 1.10 after A at 1.10
                            // leaves only B. An ID that no longer maps to the old entry is kept.
                            if (byPrices.TryGetValue(price, out var prevId)
                                && byIds.TryGetValue(prevId.Id, out var liveEntry)
                                && ReferenceEquals(liveEntry, prevId))
                            {
                                byIds.Remove(prevId.Id);
                            }
                            byPrices[price] = entry;
                            break;
                        case MDUpdateAction.DELETE:

                            // A delete works by ID. The price slot is cleared only while it still
                            // names this ID, so if B replaced A at 1.10, deleting A leaves B
                            // indexed there. Any other action, such as CHANGE, alters nothing.
                            byIds.Remove(id);

                            if (byPrices.TryGetValue(price, out var prevVal))
                            {
                                if (string.Equals(prevVal.Id, id))
                                {
                                    byPrices.Remove(price);
                                }
                            }

                            break;
                    }
                }

                UpdateSnapshot(time);
            }
        }

        /// <summary>
        /// Quote entries are ignored by this tracker.
        /// </summary>
        public void ProcessQuote(DateTime time, MqEntry[] entries)
        {
        }

        /// <summary>
        /// Callers must already hold _sync. Every level is stamped with the passed time, and two
        /// IDs at the same price appear as two separate levels.
        /// </summary>
        private void UpdateSnapshot(DateTime time)
        {
            var bids = _bidsByIds.Values.Select(entry =>
                    new Bid(time, _providerId, _instrumentId, (double)entry.Price, entry.Size))
                .OrderByDescending(bid => bid.Price)
                .ToArray();
            var asks = _asksByIds.Values.Select(entry =>
                    new Ask(time, _providerId, _instrumentId, (double)entry.Price, entry.Size))
                .OrderBy(bid => bid.Price)
                .ToArray();

            // New arrays and a new snapshot are built on each call, so a Snapshot read earlier
            // keeps its own arrays.
            _snapshot = new Level2Snapshot(time, _providerId, _instrumentId, bids, asks);
        }


    }
}
