// Part of the stand-ins in this folder: prices for any symbol asked for, on a random walk that
// starts at a level taken from the symbol's name, and bars made from such a walk.
using System;
using System.Collections.Generic;

namespace ProviderServers
{
    public class Bar
    {
        public DateTime Time;
        public double Open, High, Low, Close;
        public long Volume;
    }

    public class Market
    {
        private readonly Dictionary<string, double> prices = new Dictionary<string, double>();
        private readonly Random random = new Random();

        /// <summary>
        /// The level a symbol starts at: 20 to 220, the same for the same name.
        /// </summary>
        public static double BasePrice(string symbol)
        {
            var hash = 17;
            foreach (var c in symbol.ToUpperInvariant())
                hash = unchecked(hash * 31 + c);
            return 20 + (hash & 0x7FFFFFFF) % 20000 / 100.0;
        }

        /// <summary>
        /// The symbol's price after one more step of its walk (at most 0.2% either way).
        /// </summary>
        public double Next(string symbol)
        {
            lock (prices)
            {
                if (!prices.TryGetValue(symbol, out var price))
                    price = BasePrice(symbol);
                price = Math.Round(price * (1 + (random.NextDouble() - 0.5) * 0.004), 4);
                prices[symbol] = price;
                return price;
            }
        }

        /// <summary>
        /// The symbol's last price, without a step.
        /// </summary>
        public double Last(string symbol)
        {
            lock (prices)
                return prices.TryGetValue(symbol, out var price) ? price : BasePrice(symbol);
        }

        /// <summary>
        /// Bars of size seconds from 'from' to 'to' (each starting in the range), on a walk from the
        /// symbol's base level; the same request gives the same bars.
        /// </summary>
        public static List<Bar> Bars(string symbol, DateTime from, DateTime to, int size)
        {
            var bars = new List<Bar>();
            var walk = new Random(symbol.GetHashCode() ^ from.GetHashCode() ^ size);
            var price = BasePrice(symbol);
            for (var time = from; time <= to && bars.Count < 100000; time = time.AddSeconds(size))
            {
                var bar = new Bar { Time = time, Open = price, High = price, Low = price };
                for (var i = 0; i < 4; i++)
                {
                    price = Math.Round(price * (1 + (walk.NextDouble() - 0.5) * 0.01), 4);
                    bar.High = Math.Max(bar.High, price);
                    bar.Low = Math.Min(bar.Low, price);
                }
                bar.Close = price;
                bar.Volume = 100 * walk.Next(10, 1000);
                bars.Add(bar);
            }
            return bars;
        }

        public static long UnixMilliseconds(DateTime utc) => (long)(utc - new DateTime(1970, 1, 1)).TotalMilliseconds;
    }
}
