/*
 * Keeps a per-instrument order book and trade list built from buffered market data entries, and
 * turns them into ticks, full depth snapshots and incremental depth changes. MdRecord ties an
 * Instrument to its ContractData and creates an MdTracker scaled by the contract's price
 * multiplier. A caller starts a batch with BeginSnapshot or BeginUpdate, feeds entries through
 * Add, applies them with EndUpdate, and then reads Ticks, GetSnapshot or GetUpdate. The bid and
 * ask books persist between incremental batches, while the entry buffer and tick list are reset at
 * the start of each batch. GetUpdate diffs the books against the last snapshot taken and then
 * makes the current books the new baseline.
 */
using System;
using System.Collections.Generic;
using BrireTo.Providers;

namespace BrireTo.TT.FIX
{
    class MdRecord : MarketDataRecord
    {
        public readonly ContractData Contract;
        public readonly MdTracker Tracker;

        public MdRecord(Instrument instrument, ContractData contract) : base(instrument)
        {
            Contract = contract;
            // The multiplier is copied here, so changing PriceMultiplier on the contract later
            // does not rescale this tracker.
            Tracker = new MdTracker(contract.PriceMultiplier);
        }
    }

    class MdTracker
    {
        private readonly double _priceMultiplier;
        private readonly List<MdEntry> _entries;

        /// <summary>
        /// Price-to-size maps for each side; a Position in an entry refers to an index in these
        /// lists, in the order set by their comparer.
        /// </summary>
        private readonly SortedList<double, int> _bids;
        private readonly SortedList<double, int> _asks;

        /// <summary>
        /// The last snapshot handed out; it starts empty, so the first GetUpdate reports every
        /// level as New.
        /// </summary>
        private Level2Snapshot _snapshot;
        private readonly List<Tick> _ticks;

        /// <summary>
        /// Each read builds a new array from the current book, so repeated reads copy it again.
        /// </summary>
        public Bid[] Bids => GetEntries<Bid>(_bids);
        public Ask[] Asks => GetEntries<Ask>(_asks);
        public Tick[] Ticks => _ticks.ToArray();

        public MdTracker(double priceMultipier)
        {
            _priceMultiplier = priceMultipier;

            _entries = new List<MdEntry>();

            _bids = new SortedList<double, int>(new PriceComparer(PriceSortOrder.Descending));
            _asks = new SortedList<double, int>(new PriceComparer(PriceSortOrder.Ascending));

            _snapshot = new Level2Snapshot(DateTime.MinValue, 0, 0, new Bid[0], new Ask[0]);
            _ticks = new List<Tick>();
        }

        /// <summary>
        /// Only buffers the entry; the book changes when EndUpdate runs. Prices are scaled here, so
        /// a raw 1.5 with a multiplier of 100 is stored as 150.
        /// </summary>
        public void Add(char action, char type, DateTime time, int position, double price, int size)
        {
            _entries.Add(new MdEntry(action, type, time, position, price * _priceMultiplier, size));
        }

        /// <summary>
        /// Clears both books so that a full snapshot rebuilds them from scratch instead of merging
        /// with old levels.
        /// </summary>
        public void BeginSnapshot()
        {
            _bids.Clear();
            _asks.Clear();

            BeginUpdate();
        }

        /// <summary>
        /// Drops the ticks and buffered entries from the last batch but keeps the books, since
        /// incremental entries modify them.
        /// </summary>
        public void BeginUpdate()
        {
            _ticks.Clear();
            _entries.Clear();
        }

        /// <summary>
        /// Applies buffered entries in arrival order, so a 'J' entry clears levels added earlier in
        /// the same batch, while later entries rebuild the book.
        /// </summary>
        public void EndUpdate()
        {
            var trades = new List<Trade>();

            foreach (var entry in _entries)
            {
                switch (entry.Type)
                {
                    // Bid side
                    case '0':
                        ProcessEntry(entry, _bids);
                        break;

                    // Offer side
                    case '1':
                        ProcessEntry(entry, _asks);
                        break;

                    // Trades
                    case '2':
                        // Trades don't touch the book; they are collected here and added after the
                        // top-of-book ticks.
                        trades.Add(new Trade(DateTime.MinValue, entry.Time, 0, 0, entry.Price, entry.Size));

                        break;

                    // Day book reset
                    // ReSharper disable InconsistentNaming
                    case 'J':
                        _bids.Clear();
                        _asks.Clear();
                        break;
                        // ReSharper restore InconsistentNaming
                }
            }

            // Only the first level of each side becomes a tick, and an empty side adds none.
            if (_bids.Count > 0)
            {
                _ticks.Add(new Bid(DateTime.MinValue, 0, 0, _bids.Keys[0], _bids.Values[0]));
            }

            if (_asks.Count > 0)
            {
                _ticks.Add(new Ask(DateTime.MinValue, 0, 0, _asks.Keys[0], _asks.Values[0]));
            }

            _ticks.AddRange(trades);
        }

        /// <summary>
        /// Actions '0' and '1' both upsert, and a non-negative Position also removes levels at that
        /// index that sort ahead of the new price. Entries with a negative price or size are
        /// ignored.
        /// </summary>
        private void ProcessEntry(MdEntry entry, SortedList<double, int> list)
        {
            var price = entry.Price;
            var amount = entry.Size;

            switch (entry.Action)
            {
                case '0': // New
                case '1': // Change
                    if (price >= 0 && amount >= 0)
                    {
                        // A negative Position means no index was given, so the level is placed by
                        // price alone.
                        if (entry.Position < 0)
                            list[price] = amount;
                        else
                        {
                            switch (entry.Type)
                            {
                                case '0':
                                    // Example, with bids held highest first: for a book of 101,
                                    // 100, 99 and a new 99.5 at position 1, the loop removes 100
                                    // (greater than 99.5), stops at 99 and then inserts 99.5,
                                    // giving 101, 99.5, 99.
                                    while (list.Count > entry.Position && list.Keys[entry.Position] > price)
                                        list.RemoveAt(entry.Position);
                                    break;

                                case '1':
                                    // Same pruning for asks with the comparison reversed: levels
                                    // at the index whose price is below the new one are removed.
                                    while (list.Count > entry.Position && list.Keys[entry.Position] < price)
                                        list.RemoveAt(entry.Position);
                                    break;
                            }

                            // Indexer assignment replaces the size if the price already exists and
                            // inserts a new level otherwise.
                            list[price] = amount;
                        }
                    }

                    break;

                case '2': // Delete
                    // A positive price deletes by price, and a price not in the list leaves it
                    // unchanged; a zero or negative price falls back to deleting by index.
                    if (price > 0)
                        list.Remove(price);
                    else
                    {
                        if (entry.Position >= 0)
                            list.RemoveAt(entry.Position);
                    }

                    break;
            }
        }

        /// <summary>
        /// Stores the new snapshot as the baseline that the next GetUpdate compares against.
        /// </summary>
        public Level2Snapshot GetSnapshot()
        {
            _snapshot = new Level2Snapshot(DateTime.MinValue, 0, 0, Bids, Asks);

            return _snapshot;
        }

        /// <summary>
        /// Compares each side index by index with the last snapshot: extra current levels are New,
        /// missing ones are Delete, and levels whose price or size differ are Change. Example:
        /// previous bids 100x5, 99x3, 98x1 and current bids 100x5, 99x4 give Change 99x4 at index 1
        /// and Delete 98x1 at index 2.
        /// </summary>
        public Level2Update GetUpdate()
        {
            var updates = new List<Level2>();
            var deletes = new List<Level2>();

            // Read once, because each property access rebuilds its array.
            var bids = Bids;
            var asks = Asks;

            // With no previous bids, every current level is sent as New with its index.
            if (_snapshot.Bids.Length < 1)
            {
                for (var i = 0; i < bids.Length; i++)
                {
                    var bid = bids[i];

                    updates.Add(new Level2(DateTime.MinValue, 0, 0, bid.Price, bid.Size, Level2Side.Bid,
                        Level2UpdateAction.New, i));
                }
            }
            else
            {
                var prices = _snapshot.Bids;
                var count = Math.Max(prices.Length, bids.Length);

                for (var i = 0; i < count; i++)
                {
                    if (i >= prices.Length)
                    {
                        updates.Add(new Level2(DateTime.MinValue, 0, 0, bids[i].Price, bids[i].Size, Level2Side.Bid,
                            Level2UpdateAction.New, i));
                    }
                    else if (i >= bids.Length)
                    {
                        deletes.Add(new Level2(DateTime.MinValue, 0, 0, prices[i].Price, prices[i].Size, Level2Side.Bid,
                            Level2UpdateAction.Delete, i));
                    }
                    else
                    {
                        var previous = prices[i];
                        var current = bids[i];

                        // Any nonzero price difference counts, since double.Epsilon is the
                        // smallest positive double.
                        if (Math.Abs(previous.Price - current.Price) > double.Epsilon ||
                            previous.Size != current.Size)
                        {
                            updates.Add(new Level2(DateTime.MinValue, 0, 0, current.Price, current.Size, Level2Side.Bid,
                                Level2UpdateAction.Change, i));
                        }
                    }
                }
            }

            if (_snapshot.Asks.Length < 1)
            {
                for (var i = 0; i < asks.Length; i++)
                {
                    var ask = asks[i];

                    updates.Add(new Level2(DateTime.MinValue, 0, 0, ask.Price, ask.Size, Level2Side.Offer,
                        Level2UpdateAction.New, i));
                }
            }
            else
            {
                var prices = _snapshot.Asks;
                var count = Math.Max(prices.Length, asks.Length);

                for (var i = 0; i < count; i++)
                {
                    if (i >= prices.Length)
                    {
                        updates.Add(new Level2(DateTime.MinValue, 0, 0, asks[i].Price, asks[i].Size, Level2Side.Offer,
                            Level2UpdateAction.New, i));
                    }
                    else if (i >= asks.Length)
                    {
                        deletes.Add(new Level2(DateTime.MinValue, 0, 0, prices[i].Price, prices[i].Size,
                            Level2Side.Offer, Level2UpdateAction.Delete, i));
                    }
                    else
                    {
                        var previous = prices[i];
                        var current = asks[i];

                        if (Math.Abs(previous.Price - current.Price) > double.Epsilon ||
                            previous.Size != current.Size)
                        {
                            updates.Add(new Level2(DateTime.MinValue, 0, 0, current.Price, current.Size, Level2Side.Offer,
                                Level2UpdateAction.Change, i));
                        }
                    }
                }
            }

            // Reversing puts asks before bids and each side's deletes highest index first, so
            // applying one delete doesn't shift the index of a later delete on the same side.
            deletes.Reverse();
            updates.AddRange(deletes);

            // Refreshes the baseline so the next update reports only changes made after this call.
            GetSnapshot();

            return new Level2Update(DateTime.MinValue, 0, 0, updates.ToArray());
        }

        /// <summary>
        /// Copies the list in comparer order into new T instances, setting only Price and Size; T
        /// needs a parameterless constructor.
        /// </summary>
        private T[] GetEntries<T>(SortedList<double, int> list) where T : Tick, new()
        {
            var entries = new List<T>();

            for (var i = 0; i < list.Count; i++)
            {
                var entry = new T
                            {
                                Price = list.Keys[i],
                                Size = list.Values[i]
                            };

                entries.Add(entry);
            }

            return entries.ToArray();
        }
    }
}
