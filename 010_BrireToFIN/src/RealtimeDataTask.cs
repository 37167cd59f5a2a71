/*
 * Realtime tasks keep a set of subscribed instruments, each paired one-to-one with a provider
 * symbol and a RealtimeDataRecord of its last values. Callers add or remove instruments and read
 * the symbols to build a request at RequestUrn. They then pass the deserialized ResponseType array
 * to GetTicks, which compares each item with its record and returns ticks only for values that
 * changed. Every read and write of the two dictionaries happens under the Sync lock, so
 * subscription changes and tick parsing on different threads never see the maps half-updated.
 * RealtimeDataTaskItem pairs a task with its own cancellation source.
 */
using BrireTo.Providers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireTo.FIN
{
    internal abstract class RealtimeDataTask
    {
        protected RealtimeDataTask()
        {
            Records = new Dictionary<string, RealtimeDataRecord>();
            Symbols = new Dictionary<Instrument, string>();
            Sync = new object();
        }

        /// <summary>
        /// Records is keyed by symbol and Symbols by instrument. Add and Remove change both
        /// together, so each symbol belongs to exactly one instrument.
        /// </summary>
        protected Dictionary<string, RealtimeDataRecord> Records { get; private set; }
        protected Dictionary<Instrument, string> Symbols { get; private set; }
        protected object Sync { get; private set; }

        public bool IsEmpty
        {
            get
            {
                lock (Sync)
                {
                    return Symbols.Count == 0 && Records.Count == 0;
                }
            }
        }

        /// <summary>
        /// Returns an array copied under the lock, which the caller can enumerate while Add or
        /// Remove change the dictionaries.
        /// </summary>
        public string[] GetSymbols()
        {
            lock (Sync)
            {
                return Records.Keys.ToArray();
            }
        }

        public Instrument[] GetInstruments()
        {
            lock (Sync)
            {
                return Symbols.Keys.ToArray();
            }
        }

        public bool Add(Instrument instrument, string symbol)
        {
            lock (Sync)
            {
                // The task rejects an instrument already subscribed, and also a symbol already
                // held by another instrument. It then returns false and leaves both maps
                // unchanged.
                if (!Symbols.ContainsKey(instrument) && !Records.ContainsKey(symbol))
                {
                    Symbols.Add(instrument, symbol);
                    Records.Add(symbol, new RealtimeDataRecord(instrument));
                    return true;
                }
            }
            return false;
        }

        public bool Remove(Instrument instrument)
        {
            lock (Sync)
            {
                string symbol;
                // Short-circuits: an unknown instrument returns false at once. Otherwise the entry
                // is removed from both maps, and the record goes with it.
                return Symbols.TryGetValue(instrument, out symbol) && Symbols.Remove(instrument) && Records.Remove(symbol);
            }
        }

        public abstract string Name { get; }
        public abstract string APIVersion { get; }
        public abstract string RequestUrn { get; }
        public abstract Type ResponseType { get; }

        /// <summary>
        /// Elements of the array must be of ResponseType's element type, because each override
        /// casts every item.
        /// </summary>
        public abstract Tick[] GetTicks(Array array);
    }

    internal class RealtimeDataTaskItem
    {
        public RealtimeDataTaskItem(RealtimeDataTask task)
        {
            Task = task;
            CancellationTokenSource = new System.Threading.CancellationTokenSource();
        }

        public RealtimeDataTask Task { get; private set; }
        public System.Threading.CancellationTokenSource CancellationTokenSource { get; private set; }
    }

    internal class FXTask : RealtimeDataTask
    {
        public override string Name => "FX";
        public override string APIVersion => "v3";
        public override string RequestUrn => "fx";
        public override Type ResponseType => typeof(RspFXPrice[]);

        /// <summary>
        /// Subscribed pairs are stored without a slash. A response ticker such as "EUR/USD" becomes
        /// "EURUSD" to find its record; items with a null ticker are skipped.
        /// </summary>
        public override Tick[] GetTicks(Array array)
        {
            var ticks = new List<Tick>();
            lock (Sync)
            {
                foreach (var item in array)
                {
                    var pfx = (RspFXPrice)item;
                    if (pfx.ticker != null)
                    {
                        var key = pfx.ticker.Replace("/", String.Empty);
                        RealtimeDataRecord record;
                        if (Records.TryGetValue(key, out record))
                        {
                            // A missing date falls back to DateTime.MinValue instead of failing.
                            var date = pfx.date ?? DateTime.MinValue;
                            if (pfx.bid != null)
                            {
                                double price = (double)pfx.bid;
                                // A Bid tick is emitted only when the price changes, with size 0.
                                // The first quote is compared against the initial 0.
                                if (record.BidPrice != price)
                                {
                                    record.BidPrice = price;
                                    ticks.Add(new Bid(DateTime.MinValue, date, 0, record.Instrument.Id, price, 0));
                                }
                            }
                            if (pfx.ask != null)
                            {
                                double price = (double)pfx.ask;
                                if (record.AskPrice != price)
                                {
                                    record.AskPrice = price;
                                    ticks.Add(new Ask(DateTime.MinValue, date, 0, record.Instrument.Id, price, 0));
                                }
                            }
                        }
                    }
                }
            }
            return ticks.ToArray();
        }
    }

    internal class QuoteTask : RealtimeDataTask
    {
        public override string Name => "Quote";
        public override string APIVersion => "v3";
        public override string RequestUrn => "quote";
        public override Type ResponseType => typeof(RspQuotePrice[]);

        public override Tick[] GetTicks(Array array)
        {
            var ticks = new List<Tick>();
            lock (Sync)
            {
                // does not provide volume information
                foreach (var item in array)
                {
                    var pfx = (RspQuotePrice)item;
                    RealtimeDataRecord record;
                    if (Records.TryGetValue(pfx.symbol, out record))
                    {
                        // The timestamp counts seconds since the Unix epoch: 90 gives 1:30 past
                        // the epoch, and a missing value gives the epoch itself.
                        var date = new DateTime(1970, 1, 1).AddSeconds((double)(pfx.timestamp ?? 0.0M));
                        if (pfx.price != null)
                        {
                            var price = (double)pfx.price;
                            // The quote's single price is stored as BidPrice and published as a
                            // Bid tick with size 0.
                            if (record.BidPrice != price)
                            {
                                record.BidPrice = price;
                                ticks.Add(new Bid(DateTime.MinValue, date, 0, record.Instrument.Id, price, 0));
                            }
                        }
                    }
                }
            }
            return ticks.ToArray();
        }
    }

    internal class StockTask : RealtimeDataTask
    {
        public override string Name => "Stock";
        public override string APIVersion => "v3";
        public override string RequestUrn => "stock/full/real-time-price";
        public override Type ResponseType => typeof(RspStockPrice[]);

        public override Tick[] GetTicks(Array array)
        {
            var ticks = new List<Tick>();
            lock (Sync)
            {
                foreach (var item in array)
                {
                    var pfx = (RspStockPrice)item;
                    RealtimeDataRecord record;
                    if (Records.TryGetValue(pfx.symbol, out record))
                    {
                        // Both times count milliseconds since the Unix epoch. lastUpdated stamps
                        // the quotes and lastSaleTime stamps the trade.
                        var lastUpdated = new DateTime(1970, 1, 1).AddMilliseconds((double)pfx.lastUpdated);
                        var lastSaleTime = new DateTime(1970, 1, 1).AddMilliseconds((double)pfx.lastSaleTime);
                        // A Trade tick is emitted only for a strictly later sale, so polling the
                        // same sale again adds no duplicate.
                        if (lastSaleTime > record.LastSaleTime)
                        {
                            record.LastSaleTime = lastSaleTime;
                            ticks.Add(new Trade(DateTime.MinValue, lastSaleTime, 0, record.Instrument.Id, (double)pfx.lastSalePrice, (int)pfx.lastSaleSize));
                        }
                        var bidPrice = (double)pfx.bidPrice;
                        var bidSize = (int)pfx.bidSize;
                        // A change in either price or size emits a new Bid tick; the same rule
                        // applies to the ask below.
                        if (record.BidPrice != bidPrice || record.BidSize != bidSize)
                        {
                            record.BidPrice = bidPrice;
                            record.BidSize = bidSize;
                            ticks.Add(new Bid(DateTime.MinValue, lastUpdated, 0, record.Instrument.Id, bidPrice, bidSize));
                        }
                        var askPrice = (double)pfx.askPrice;
                        var askSize = (int)pfx.askSize;
                        if (record.AskPrice != askPrice || record.AskSize != askSize)
                        {
                            record.AskPrice = askPrice;
                            record.AskSize = askSize;
                            ticks.Add(new Ask(DateTime.MinValue, lastUpdated, 0, record.Instrument.Id, askPrice, askSize));
                        }
                    }
                }
            }
            return ticks.ToArray();
        }
    }
}
