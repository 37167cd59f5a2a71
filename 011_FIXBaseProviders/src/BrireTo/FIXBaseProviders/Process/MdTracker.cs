/*
 * Maintains one instrument's order book and its latest trades, built from FIX market data entries,
 * with every read and write under one lock. ProcessSnapshot replaces the book with the bids and
 * offers in the entries. ProcessUpdate turns entries into level-2 new, change, delete or
 * delete-through items and applies them. Both clear the trade list first, so Ticks returns the top
 * bid and ask followed by trades from the most recent call only. The stored snapshot is refreshed
 * by each Snapshot read and by ProcessUpdate, and the Update getter passes it by reference to the
 * book's GetUpdate.
 */
using System;
using System.Collections.Generic;
using BrireTo.FIXBaseProviders.Interfaces;
using BrireTo.FIXBaseProviders.Items;
using QuickFix.Fields;

namespace BrireTo.FIXBaseProviders.Process
{
	/// <summary>
	/// Tracks a price book
	/// </summary>
	public class MdTracker: IMdTracker
	{
		private readonly object _sync = new object();

		public int MarketDepth { get; set; }

		private readonly int _providerId;
		private readonly int _instrumentId;
		private readonly OrderBook _orderBook;
		private readonly List<Trade> _trades;
		private Level2Snapshot _snapshot;

		public Level2Snapshot Snapshot
		{
			get
			{
				lock (_sync)
				{
					_snapshot = _orderBook.GetSnapshot(MarketDepth);
					return _snapshot;
				}
			}
		}

		public Level2Update Update
		{
			get
			{
				lock (_sync)
				{
					// If no snapshot has been taken yet, one is taken now, so GetUpdate never gets
					// a null reference.
					if (_snapshot == null)
						_snapshot = _orderBook.GetSnapshot(MarketDepth);
					return _orderBook.GetUpdate(MarketDepth, ref _snapshot);
				}
			}
		}

		public Tick[] Ticks
		{
			get
			{
				lock (_sync)
				{
					var items = new List<Tick>();
					// When the book returns no quote, only the trades are returned.
					var quote = _orderBook.GetQuote(0);
					if (quote != null)
					{
						items.Add(quote.Bid);
						items.Add(quote.Ask);
					}
					items.AddRange(_trades);
					return items.ToArray();
				}
			}
		}

		public MdTracker(int providerId, int instrumentId)
		{
			_providerId = providerId;
			_instrumentId = instrumentId;
			_orderBook = new OrderBook(providerId, instrumentId);
			_trades = new List<Trade>();
        }

		public void ProcessSnapshot(DateTime time, MdEntry[] entries)
		{
			lock (_sync)
			{
				_trades.Clear();
				var bids = new List<Bid>();
				var asks = new List<Ask>();
				foreach (var entry in entries)
                {
					switch (entry.Type)
                    {
						case MDEntryType.BID:
							// Prices are narrowed from decimal to double for the book; sizes stay
							// decimal.
							bids.Add(new Bid(entry.Time, _providerId, _instrumentId, (double)entry.Price, entry.Size));
							break;
						case MDEntryType.OFFER:
							asks.Add(new Ask(entry.Time, _providerId, _instrumentId, (double)entry.Price, entry.Size));
							break;
						case MDEntryType.TRADE:
							// Each trade carries both the message time and its own entry time.
							_trades.Add(new Trade(time, entry.Time, _providerId, _instrumentId, (double)entry.Price, entry.Size));
							break;
					}
				}
				// The snapshot is stamped with the call's time, while each level keeps its entry
				// time.
				var snapshot = new Level2Snapshot(time, _providerId, _instrumentId, bids.ToArray(), asks.ToArray());
				_orderBook.Set(snapshot);
			}
		}

		public void ProcessUpdate(DateTime time, MdEntry[] entries)
		{
			lock (_sync)
			{
				_trades.Clear();
				var items = new List<Level2>();
				foreach (var entry in entries)
                {
                    switch (entry.Type)
                    {
                        case MDEntryType.BID:
                        case MDEntryType.OFFER:
                        {
                            // '0' is the FIX value for a bid entry type, so offers map to Ask.
                            var side = entry.Type == '0' ? Level2Side.Bid : Level2Side.Ask;

                            Level2UpdateAction action;
                            switch (entry.Action)
                            {
                                case MDUpdateAction.NEW:
                                    action = Level2UpdateAction.New;
                                    break;
                                case MDUpdateAction.CHANGE:
                                    action = Level2UpdateAction.Change;
                                    break;
                                case MDUpdateAction.DELETE:
                                    action = Level2UpdateAction.Delete;
                                    break;
                                // An unknown update action skips the entry, because continue moves
                                // on to the next foreach item rather than past the switch.
                                default:
                                    continue;
                            }
                            items.Add(new Level2(entry.Time, _providerId, _instrumentId, (double) entry.Price, entry.Size,
                                side, action, entry.Position));
                            break;
                        }
                        case MDEntryType.TRADE:
                            _trades.Add(new Trade(time, entry.Time, _providerId, _instrumentId, (double) entry.Price, entry.Size));
                            break;
                        // An empty-book entry becomes delete-through items on both sides, using
                        // the entry's own price, size and position.
                        case MDEntryType.EMPTY_BOOK:
						{
							items.Add(new Level2(entry.Time, _providerId, _instrumentId, (double) entry.Price, entry.Size, Level2Side.Bid, Level2UpdateAction.DeleteThru, entry.Position));
							items.Add(new Level2(entry.Time, _providerId, _instrumentId, (double) entry.Price, entry.Size, Level2Side.Ask, Level2UpdateAction.DeleteThru, entry.Position));
							break;
						}
                    }
                }
                var update = new Level2Update(time, _providerId, _instrumentId, items.ToArray());
				// The stored snapshot is refreshed before the update is applied, so the Update
				// getter later hands GetUpdate the book as it stood before these entries.
				_snapshot = _orderBook.GetSnapshot(MarketDepth);
                _orderBook.Set(update);
            }
        }

        public void ProcessQuote(DateTime time, MqEntry[] entries)
		{

		}
	}
}
