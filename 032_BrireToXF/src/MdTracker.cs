/*
 * Maintains a per-instrument order book from queued market-data entries and turns it into ticks,
 * full snapshots or incremental updates. Callers start a batch with BeginSnapshot, which also
 * empties the book, or with BeginUpdate; they queue entries with Add, then call EndUpdate to apply
 * them. Bids and asks are stored by zero-based position and merged by price when read. GetUpdate
 * compares the current levels with the last snapshot taken by GetSnapshot or GetUpdate, then makes
 * the current levels the new baseline.
 */
namespace BrireTo.XF
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal class MdTracker
    {
        /// <summary>
        /// Entries queued since the last Begin call; they change the book only when EndUpdate runs.
        /// </summary>
        private readonly List<MdEntry> _entries;
        /// <summary>
        /// Position-keyed price and size levels; the lowest key is treated as the top of the book.
        /// </summary>
        private readonly Dictionary<int, Tuple<double, int>> _bids;
        private readonly Dictionary<int, Tuple<double, int>> _asks;
        /// <summary>
        /// Baseline for GetUpdate; it starts empty, so the first update reports every level as New.
        /// </summary>
        private Level2Snapshot _snapshot;
        /// <summary>
        /// Output of the last EndUpdate, in the order top bid, top ask, then trades.
        /// </summary>
        private readonly List<Tick> _ticks;

        /// <summary>
        /// Rebuilt from the dictionary on every read, so each access allocates a new array.
        /// </summary>
        public Bid[] Bids => GetEntries<Bid>(_bids);

        public Ask[] Asks => GetEntries<Ask>(_asks);

        public Tick[] Ticks => _ticks.ToArray();

        public MdTracker()
        {
            _entries = new List<MdEntry>();
            _bids = new Dictionary<int, Tuple<double, int>>();
            _asks = new Dictionary<int, Tuple<double, int>>();
            _snapshot = new Level2Snapshot(DateTime.MinValue, 0, 0, new Bid[0], new Ask[0]);
            _ticks = new List<Tick>();
        }

        public void Add(char action, char type, DateTime time, int position, double price, int size)
        {
            _entries.Add(new MdEntry(action, type, time, position, price, size));
        }

        public void BeginSnapshot()
        {
            _bids.Clear();
            _asks.Clear();
            BeginUpdate();
        }

        public void BeginUpdate()
        {
            _ticks.Clear();
            _entries.Clear();
        }

        /// <summary>
        /// Applies queued entries in arrival order: type '0' edits bids, '1' edits asks, '2'
        /// becomes a trade and 'J' empties both sides. Entries after a 'J' in the same batch
        /// therefore rebuild the book from scratch. Other types are ignored.
        /// </summary>
        public void EndUpdate()
        {
            var newTrades = new List<Trade>();

            foreach (var entry in _entries)
            {
                switch (entry.Type)
                {
                    case '0':
                        ProcessEntry(entry, _bids);
                        break;
                    case '1':
                        ProcessEntry(entry, _asks);
                        break;
                    case '2':
                        newTrades.Add(new Trade(DateTime.MinValue, entry.Time, 0, 0, entry.Price, entry.Size));
                        break;
                    case 'J':
                        _bids.Clear();
                        _asks.Clear();
                        break;
                }
            }

            // The top tick is the level at the lowest position, taken before price merging, so it
            // carries only that one level's size.
            if (_bids.Count > 0)
            {
                var min = _bids.Keys.Min();
                _ticks.Add(new Bid(DateTime.MinValue, 0, 0, _bids[min].Item1, _bids[min].Item2));
            }

            if (_asks.Count > 0)
            {
                var min = _asks.Keys.Min();
                _ticks.Add(new Ask(DateTime.MinValue, 0, 0, _asks[min].Item1, _asks[min].Item2));
            }

            // Trades are appended after the quotes, wherever they sat in the batch.
            _ticks.AddRange(newTrades);
        }

        /// <summary>
        /// Action '0' or '1' stores the level at the one-based position minus one and overwrites
        /// any level already there; positions of 0 or below are skipped. Action '2' removes the
        /// key, which does nothing if the key is absent. Other actions are ignored.
        /// </summary>
        private void ProcessEntry(MdEntry entry, Dictionary<int, Tuple<double, int>> dict)
        {
            var position = entry.Position - 1;
            var price = entry.Price;
            var size = entry.Size;

            switch (entry.Action)
            {
                case '0':
                case '1':
                {
                    if (position >= 0)
                    {
                        if (entry.Type == '0' || entry.Type == '1')
                        {
                            dict[position] = Tuple.Create(price, size);
                        }
                    }
                    break;
                }
                case '2':
                    dict.Remove(position);
                    break;
            }
        }

        /// <summary>
        /// Replaces the GetUpdate baseline with the current merged book.
        /// </summary>
        public Level2Snapshot GetSnapshot()
        {
            _snapshot = new Level2Snapshot(DateTime.MinValue, 0, 0, Bids, Asks);
            return _snapshot;
        }

        /// <summary>
        /// Compares the current merged levels with the baseline by index, per side. If the baseline
        /// side is empty, every level is New. Otherwise an extra index is New, a missing index is
        /// Remove, and any change of price or size is Change. For example, baseline bids 10.5/150
        /// and 10.4/20 against current bids 10.5/100 give Change at 0 and Remove at 1.
        /// </summary>
        public Level2Update GetUpdate()
        {
            var items = new List<Level2>();
            var removes = new List<Level2>();
            var bids = Bids;
            var asks = Asks;

            if (_snapshot.Bids.Length < 1)
            {
                for (var i = 0; i < bids.Length; i++)
                {
                    var item = bids[i];
                    items.Add(new Level2(DateTime.MinValue, 0, 0, item.Price, item.Size, Level2Side.Bid, Level2UpdateAction.New, i));
                }
            }
            else
            {
                var last = _snapshot.Bids;
                for (int count = Math.Max(last.Length, bids.Length), i = 0; i < count; i++)
                {
                    if (i >= last.Length)
                    {
                        items.Add(new Level2(DateTime.MinValue, 0, 0, bids[i].Price, bids[i].Size, Level2Side.Bid, Level2UpdateAction.New, i));
                    }
                    else if (i >= bids.Length)
                    {
                        removes.Add(new Level2(DateTime.MinValue, 0, 0, last[i].Price, last[i].Size, Level2Side.Bid, Level2UpdateAction.Remove, i));
                    }
                    else
                    {
                        var laste = last[i];
                        var item = bids[i];
                        if (Math.Abs(laste.Price - item.Price) > double.Epsilon || laste.Size != item.Size)
                        {
                            items.Add(new Level2(DateTime.MinValue, 0, 0, item.Price, item.Size, Level2Side.Bid, Level2UpdateAction.Change, i));
                        }
                    }
                }
            }

            if (_snapshot.Asks.Length < 1)
            {
                for (var i = 0; i < asks.Length; i++)
                {
                    var item = asks[i];
                    items.Add(new Level2(DateTime.MinValue, 0, 0, item.Price, item.Size, Level2Side.Ask, Level2UpdateAction.New, i));
                }
            }
            else
            {
                var last = _snapshot.Asks;
                for (int count = Math.Max(last.Length, asks.Length), i = 0; i < count; i++)
                {
                    if (i >= last.Length)
                    {
                        items.Add(new Level2(DateTime.MinValue, 0, 0, asks[i].Price, asks[i].Size, Level2Side.Ask, Level2UpdateAction.New, i));
                    }
                    else if (i >= asks.Length)
                    {
                        removes.Add(new Level2(DateTime.MinValue, 0, 0, last[i].Price, last[i].Size, Level2Side.Ask, Level2UpdateAction.Remove, i));
                    }
                    else
                    {
                        var laste = last[i];
                        var item = asks[i];
                        if (Math.Abs(laste.Price - item.Price) > double.Epsilon || laste.Size != item.Size)
                        {
                            items.Add(new Level2(DateTime.MinValue, 0, 0, item.Price, item.Size, Level2Side.Ask, Level2UpdateAction.Change, i));
                        }
                    }
                }
            }

            // Removals go last and in reverse order, so ask removals come before bid removals and,
            // within each side, higher indexes come first.
            removes.Reverse();
            items.AddRange(removes);

            // Makes the current book the baseline for the next comparison.
            GetSnapshot();

            return new Level2Update(DateTime.MinValue, 0, 0, items.ToArray());
        }

        /// <summary>
        /// Walks levels in position order and merges equal prices by summing their sizes; GroupBy
        /// keeps first-seen order. For example, 0:10.5/100, 1:10.5/50 and 2:10.4/20 yield 10.5/150
        /// then 10.4/20.
        /// </summary>
        private T[] GetEntries<T>(Dictionary<int, Tuple<double, int>> dict) where T : Tick, new()
        {
            var items = new List<T>();
            foreach (var group in dict.OrderBy(pair => pair.Key).Select(pair => pair.Value).GroupBy(tuple => tuple.Item1))
            {
                var item = new T
                {
                    Price = group.Key,
                    Size = group.Sum(tuple => tuple.Item2)
                };
                items.Add(item);
            }

            return items.ToArray();
        }
    }
}
