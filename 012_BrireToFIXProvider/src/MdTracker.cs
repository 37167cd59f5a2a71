/*
 * Keeps a price-keyed order book for one instrument and turns FIX market-data entries into ticks
 * and level-2 messages. Callers start a batch with BeginSnapshot, which clears the book, or
 * BeginUpdate, which keeps it. They buffer entries with Add and apply them in EndUpdate, which
 * then fills Ticks with the best bid, the best ask and any trades. GetSnapshot and GetUpdate read
 * the book, and both store a new baseline snapshot that the next GetUpdate is compared against.
 */
using BrireTo.Providers;
using QuickFix.Fields;
using System;
using System.Collections.Generic;

namespace BrireTo.FIXProvider
{
    public class MdTracker
    {
        /// <summary>
        /// Entries buffered since the last BeginUpdate; nothing touches the book until EndUpdate.
        /// </summary>
        private readonly List<MdEntry> _entries;

        /// <summary>
        /// Price to size per level; the bid comparer is built for descending order, so index 0
        /// holds the highest bid, while asks ascend.
        /// </summary>
        private readonly SortedList<double, int> _bids;
        private readonly SortedList<double, int> _asks;

        /// <summary>
        /// Baseline for GetUpdate; it starts empty, so the first GetUpdate reports every level as
        /// an Insert.
        /// </summary>
        private Level2Snapshot _snapshot;

        private readonly List<Tick> _ticks;

        /// <summary>
        /// Each read builds a fresh array from the current book.
        /// </summary>
        public Bid[] Bids
        {
            get
            {
                return GetEntries<Bid>(_bids);
            }
        }

        public Ask[] Asks
        {
            get
            {
                return GetEntries<Ask>(_asks);
            }
        }

        public Tick[] Ticks
        {
            get
            {
                return _ticks.ToArray();
            }
        }

        public MdTracker()
        {
            _entries = new List<MdEntry>();

            _bids = new SortedList<double, int>(new PriceComparer(PriceSortOrder.Descending));
            _asks = new SortedList<double, int>(new PriceComparer(PriceSortOrder.Ascending));

            _snapshot = new Level2Snapshot(DateTime.MinValue, 0, 0, new Bid[0], new Ask[0]);

            _ticks = new List<Tick>();
        }

        public void Add(char action, char type, DateTime time, double price, int size, int position)
        {
            _entries.Add(new MdEntry(action, type, time, price, size, position));
        }

        /// <summary>
        /// Clearing both sides first means the batch replaces the book instead of adjusting it.
        /// </summary>
        public void BeginSnapshot()
        {
            _bids.Clear();
            _asks.Clear();

            BeginUpdate();
        }

        /// <summary>
        /// The book is kept, so the buffered entries are applied as increments on top of it.
        /// </summary>
        public void BeginUpdate()
        {
            _ticks.Clear();
            _entries.Clear();
        }

        /// <summary>
        /// Entries are applied in arrival order, so an EMPTY_BOOK entry wipes only what came before
        /// it and later entries rebuild the book.
        /// </summary>
        public void EndUpdate()
        {
            var trades = new List<Trade>();

            foreach (var entry in _entries)
            {
                switch (entry.Type)
                {
                    case MDEntryType.BID:
                        ProcessEntry(entry, _bids);
                        break;
                    case MDEntryType.OFFER:
                        ProcessEntry(entry, _asks);
                        break;
                    // Trades are held back and appended after the top-of-book ticks, giving Ticks
                    // the order best bid, best ask, then trades.
                    case MDEntryType.TRADE:
                        trades.Add(new Trade(DateTime.MinValue, entry.Time, 0, 0, entry.Price, entry.Size));
                        break;
                    case MDEntryType.EMPTY_BOOK:
                        _bids.Clear();
                        _asks.Clear();
                        break;
                }
            }

            // An empty side adds no tick, so Ticks can hold anywhere from zero levels up to both
            // sides plus the trades.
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
        /// Applies one entry to one side. Position is 1-based, and a position of 0 or the default
        /// -1 gives a negative index, so the level is set or removed by price alone.
        /// </summary>
        private void ProcessEntry(MdEntry entry, SortedList<double, int> list)
        {
            var price = entry.Price;
            var size = entry.Size;
            var index = entry.Position - 1;

            switch (entry.Action)
            {
                case MDUpdateAction.NEW:
                case MDUpdateAction.CHANGE:
                    // NEW and CHANGE entries with a negative price or negative size are ignored; a
                    // zero size still sets the level.
                    if (!(price < 0) && size >= 0)
                    {
                        // The SortedList indexer replaces the size for an existing price or
                        // inserts a new level.
                        if (index < 0)
                        {
                            list[price] = size;
                        }
                        else
                        {
                            switch (entry.Type)
                            {
                                case MDEntryType.BID:
                                    // When a CHANGE names a position whose current price differs,
                                    // that old level is dropped, and the new price is written at
                                    // its sorted place below.
                                    if (entry.Action == MDUpdateAction.CHANGE && list.Count > index)
                                    {
                                        if (Math.Abs(list.Keys[index] - price) > double.Epsilon)
                                        {
                                            list.RemoveAt(index);
                                        }
                                    }

                                    // Drops better bids sitting at the stated position so the new
                                    // price lands there. Example: bids 10, 9, 8 with a NEW 9.5 at
                                    // position 1 remove 10, leaving 9.5, 9, 8.
                                    while (list.Count > index && list.Keys[index] > price)
                                    {
                                        list.RemoveAt(index);
                                    }

                                    list[price] = size;
                                    break;
                                case MDEntryType.OFFER:
                                    if (entry.Action == MDUpdateAction.CHANGE && list.Count > index)
                                    {
                                        if (Math.Abs(list.Keys[index] - price) > double.Epsilon)
                                        {
                                            list.RemoveAt(index);
                                        }
                                    }

                                    // Mirror of the bid case for ascending asks: lower asks at the
                                    // stated position are dropped.
                                    while (list.Count > index && list.Keys[index] < price)
                                    {
                                        list.RemoveAt(index);
                                    }

                                    list[price] = size;
                                    break;
                            }
                        }
                    }
                    break;
                // A positive price deletes that exact level, which is a no-op if the price is
                // absent. Otherwise the position is used, and only when it is in range.
                case MDUpdateAction.DELETE:
                    if (price > 0)
                    {
                        list.Remove(price);
                    }
                    else if (index >= 0 && index < list.Count)
                    {
                        list.RemoveAt(index);
                    }
                    break;
            }
        }

        /// <summary>
        /// Besides returning the book, this resets the baseline that GetUpdate diffs against.
        /// </summary>
        public Level2Snapshot GetSnapshot()
        {
            _snapshot = new Level2Snapshot(DateTime.MinValue, 0, 0, Bids, Asks);
            return _snapshot;
        }

        /// <summary>
        /// Diffs the current book against the last snapshot, level by level by index, then makes
        /// the current book the new baseline.
        /// </summary>
        public Level2Update GetUpdate()
        {
            var changes = new List<Level2>();
            var deletes = new List<Level2>();

            var newBids = Bids;
            var newAsks = Asks;

            // With no old bids there is nothing to compare, so every current level becomes an
            // Insert at its index.
            if (_snapshot.Bids.Length < 1)
            {
                for (var i = 0; i < newBids.Length; ++i)
                {
                    var tick = newBids[i];
                    changes.Add(new Level2(DateTime.MinValue, 0, 0, tick.Price, tick.Size, Level2Side.Bid, Level2UpdateAction.Insert, i));
                }
            }
            else
            {
                var oldBids = _snapshot.Bids;
                // The loop runs over the longer side: indices past the old book are Inserts,
                // indices past the new book are Deletes, and shared indices emit a Change only if
                // price or size differs.
                var size = Math.Max(oldBids.Length, newBids.Length);

                for (var i = 0; i < size; ++i)
                {
                    if (i >= oldBids.Length)
                    {
                        changes.Add(new Level2(DateTime.MinValue, 0, 0, newBids[i].Price, newBids[i].Size, Level2Side.Bid, Level2UpdateAction.Insert, i));
                        continue;
                    }

                    if (i >= newBids.Length)
                    {
                        deletes.Add(new Level2(DateTime.MinValue, 0, 0, oldBids[i].Price, oldBids[i].Size, Level2Side.Bid, Level2UpdateAction.Delete, i));
                        continue;
                    }

                    var oldBid = oldBids[i];
                    var newBid = newBids[i];

                    // A price shift of any size beyond double.Epsilon, or any size difference,
                    // counts as a change.
                    if (Math.Abs(oldBid.Price - newBid.Price) > double.Epsilon || oldBid.Size != newBid.Size)
                    {
                        changes.Add(new Level2(DateTime.MinValue, 0, 0, newBid.Price, newBid.Size, Level2Side.Bid, Level2UpdateAction.Change, i));
                    }
                }
            }

            if (_snapshot.Asks.Length < 1)
            {
                for (var i = 0; i < newAsks.Length; ++i)
                {
                    var tick = newAsks[i];
                    changes.Add(new Level2(DateTime.MinValue, 0, 0, tick.Price, tick.Size, Level2Side.Ask, Level2UpdateAction.Insert, i));
                }
            }
            else
            {
                var oldAsks = _snapshot.Asks;
                var size = Math.Max(oldAsks.Length, newAsks.Length);

                for (var i = 0; i < size; ++i)
                {
                    if (i >= oldAsks.Length)
                    {
                        changes.Add(new Level2(DateTime.MinValue, 0, 0, newAsks[i].Price, newAsks[i].Size, Level2Side.Ask, Level2UpdateAction.Insert, i));
                        continue;
                    }

                    if (i >= newAsks.Length)
                    {
                        deletes.Add(new Level2(DateTime.MinValue, 0, 0, oldAsks[i].Price, oldAsks[i].Size, Level2Side.Ask, Level2UpdateAction.Delete, i));
                        continue;
                    }

                    var oldAsk = oldAsks[i];
                    var newAsk = newAsks[i];

                    if (Math.Abs(oldAsk.Price - newAsk.Price) > double.Epsilon || oldAsk.Size != newAsk.Size)
                    {
                        changes.Add(new Level2(DateTime.MinValue, 0, 0, newAsk.Price, newAsk.Size, Level2Side.Ask, Level2UpdateAction.Change, i));
                    }
                }
            }

            // Deletes go last and in reverse, so higher indices are removed first and lower ones
            // stay valid. Example: three old bids and one new bid give deletes at index 1 and 2,
            // emitted as 2 then 1.
            deletes.Reverse();
            changes.AddRange(deletes);

            // Calling this stores the current book, so two GetUpdate calls with no batch between
            // them return no changes the second time.
            GetSnapshot();

            return new Level2Update(DateTime.MinValue, 0, 0, changes.ToArray());
        }

        /// <summary>
        /// Builds one T per level in the list's sorted order, copying only Price and Size, so each
        /// call returns new objects.
        /// </summary>
        private T[] GetEntries<T>(SortedList<double, int> list)
            where T : Tick, new()
        {
            var entries = new List<T>();

            for (var i = 0; i < list.Count; ++i)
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
