// Part of the Kraken stand-in (see Program.cs): one asset pair, its price on a random walk and its
// book (25 levels a side on a fixed price grid).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace KrakenServer
{
    public class Pair
    {
        public const int BookLevels = 25;
        private readonly Random random;
        private decimal mid;

        public Pair(string name, string wsName, string @base, string quote, int decimals, decimal mid, Random random)
        {
            Name = name;
            WsName = wsName;
            Base = @base;
            Quote = quote;
            Decimals = decimals;
            this.mid = mid;
            this.random = random;
            // The grid step is about two basis points of the starting price, at least one tick.
            Step = Math.Max(Math.Round(mid * 0.0002m, decimals), 1m / (decimal)Math.Pow(10, decimals));
            Walk();
        }

        public string Name { get; }
        public string WsName { get; }
        public string Base { get; }
        public string Quote { get; }
        public int Decimals { get; }
        public decimal Step { get; }
        public decimal Bid { get; private set; }
        public decimal Ask { get; private set; }
        public SortedDictionary<decimal, decimal> Bids { get; private set; } = new SortedDictionary<decimal, decimal>();
        public SortedDictionary<decimal, decimal> Asks { get; private set; } = new SortedDictionary<decimal, decimal>();
        public decimal LastVolume { get; private set; }
        public bool LastBuy { get; private set; }

        /// <summary>
        /// Moves the price by a normal step of about five basis points; the touch is the grid
        /// level below the price and the one above. Book levels kept across a move keep their
        /// volume, a few of them change, new ones get a random one.
        /// </summary>
        public void Walk()
        {
            double u1 = 1 - random.NextDouble(), u2 = random.NextDouble();
            var normal = Math.Sqrt(-2 * Math.Log(u1)) * Math.Cos(2 * Math.PI * u2);
            mid = Math.Max(Step * 2, mid * (1 + (decimal)(normal * 0.0005)));
            Bid = Math.Floor(mid / Step) * Step;
            Ask = Bid + Step;
            Bids = Levels(Bids, Bid, -Step);
            Asks = Levels(Asks, Ask, Step);
            LastVolume = Volume();
            LastBuy = random.Next(2) == 0;
        }

        private SortedDictionary<decimal, decimal> Levels(SortedDictionary<decimal, decimal> old, decimal touch, decimal step)
        {
            var levels = new SortedDictionary<decimal, decimal>();
            for (int i = 0; i < BookLevels; i++)
            {
                var price = touch + i * step;
                levels[price] = old.TryGetValue(price, out var volume) && random.Next(5) > 0 ? volume : Volume();
            }
            return levels;
        }

        private decimal Volume() => Math.Round((decimal)random.NextDouble() * 5 + 0.01m, 8);

        public string Format(decimal price) => price.ToString("F" + Decimals, CultureInfo.InvariantCulture);

        public static string Now() => ((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds).ToString("F6", CultureInfo.InvariantCulture);

        /// <summary>
        /// The best levels of one side, best first.
        /// </summary>
        public IEnumerable<KeyValuePair<decimal, decimal>> Top(bool bids, int depth) => (bids ? Bids.Reverse() : Asks).Take(depth);
    }
}
