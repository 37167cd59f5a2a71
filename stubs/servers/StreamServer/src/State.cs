// Part of the stream server stand-in (see Program.cs): users, accounts, instruments and prices.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BrireTo;

namespace StreamServer
{
    public class Account
    {
        public string Name { get; set; }
        public string User { get; set; }
        public byte CurrencyId { get; set; }
        public decimal Cash { get; set; }
        public Dictionary<Instrument, decimal> Positions { get; } = new Dictionary<Instrument, decimal>();
        public List<BrireTo.Transactions.Transaction> Fills { get; } = new List<BrireTo.Transactions.Transaction>();
        public List<BrireTo.Transactions.AccountTransaction> Transactions { get; } = new List<BrireTo.Transactions.AccountTransaction>();
        public List<BrireTo.Portfolios.PortfolioPerformanceRecord> Performance { get; } = new List<BrireTo.Portfolios.PortfolioPerformanceRecord>();
        public string CurrencyName => BrireTo.CurrencyId.GetName(CurrencyId);
    }

    public class User
    {
        public string Name { get; set; }
        public string Password { get; set; }
        public bool IsAdmin { get; set; }
        public List<Account> Accounts { get; } = new List<Account>();
        /// <summary>
        /// The next order id this user's connections may use; handed out at login.
        /// </summary>
        public int NextOrderId { get; set; } = 1;
    }

    public class ServerOrder
    {
        public int Id { get; set; }
        public string ServerId { get; set; }
        public string ClOrderId { get; set; }
        public Session Session { get; set; }
        public Account Account { get; set; }
        public Instrument Instrument { get; set; }
        public OrderType Type { get; set; }
        public OrderSide Side { get; set; }
        public TimeInForce TimeInForce { get; set; }
        public decimal Qty { get; set; }
        public double Price { get; set; }
        public double StopPx { get; set; }
        public bool StopTriggered { get; set; }
        public OrderStatus Status { get; set; }
        public decimal CumQty { get; set; }
        public double AvgPx { get; set; }
        public DateTime DateTime { get; set; }

        /// <summary>The order as the last change reported it to the order windows.</summary>
        public BrireTo.StreamInfo.StreamOrderInfo Info { get; set; }
        public bool IsDone => Status == OrderStatus.Filled || Status == OrderStatus.Cancelled || Status == OrderStatus.Rejected;
    }

    /// <summary>
    /// Instruments with a price that moves by a seeded random walk on every step; the bid and ask
    /// sit one tick either side of the mid.
    /// </summary>
    public class Market
    {
        private readonly Random random = new Random(47);
        private readonly Dictionary<Instrument, double> mids = new Dictionary<Instrument, double>();

        public List<Instrument> Instruments { get; } = new List<Instrument>();
        public Dictionary<Instrument, double> LastTrades { get; } = new Dictionary<Instrument, double>();

        /// <summary>
        /// Lines "symbol type currency price ticksize exchange"; '#' starts a comment.
        /// </summary>
        public static Market Load(string file)
        {
            var market = new Market();
            foreach (var items in Lines(file))
            {
                var instrument = new Instrument((InstrumentType)Enum.Parse(typeof(InstrumentType), items[1], true), items[0])
                {
                    Id = market.Instruments.Count + 1,
                    CurrencyId = CurrencyId.GetId(items[2]),
                    TickSize = double.Parse(items[4], CultureInfo.InvariantCulture),
                    Exchange = items.Length > 5 ? items[5] : string.Empty,
                    Description = items[0],
                };
                instrument.PriceFormat = "F" + Math.Max(0, (int)Math.Ceiling(-Math.Log10(instrument.TickSize)));
                if (instrument.Type == InstrumentType.FX && items[0].Length == 6)
                {
                    instrument.CCY1 = CurrencyId.GetId(items[0].Substring(0, 3));
                    instrument.CCY2 = CurrencyId.GetId(items[0].Substring(3));
                }
                market.Instruments.Add(instrument);
                market.mids[instrument] = double.Parse(items[3], CultureInfo.InvariantCulture);
            }
            return market;
        }

        internal static IEnumerable<string[]> Lines(string file)
        {
            return File.ReadAllLines(Settings.Resolve(file))
                .Select(p => p.Trim())
                .Where(p => p.Length > 0 && !p.StartsWith("#"))
                .Select(p => p.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
        }

        public Instrument Get(string symbol)
        {
            return Instruments.FirstOrDefault(p => p.Symbol == symbol);
        }

        public double Mid(Instrument instrument) => Round(instrument, mids[instrument]);
        public double Bid(Instrument instrument) => Round(instrument, mids[instrument] - instrument.TickSize);
        public double Ask(Instrument instrument) => Round(instrument, mids[instrument] + instrument.TickSize);

        public double Last(Instrument instrument)
        {
            return LastTrades.TryGetValue(instrument, out double price) ? price : Mid(instrument);
        }

        /// <summary>
        /// Moves every price by up to 0.05% either way.
        /// </summary>
        public void Step()
        {
            foreach (var instrument in Instruments)
                mids[instrument] = Math.Max(instrument.TickSize * 2, mids[instrument] * (1 + (random.NextDouble() * 2 - 1) * 0.0005));
        }

        private static double Round(Instrument instrument, double price)
        {
            return Math.Round(Math.Round(price / instrument.TickSize) * instrument.TickSize, 10);
        }

        /// <summary>
        /// The price of one unit of a currency in another, from the FX pairs directly, inverted or
        /// through USD; null when no pair gives it.
        /// </summary>
        public decimal? Rate(int from, int to)
        {
            if (from == to)
                return 1;
            foreach (var instrument in Instruments.Where(p => p.Type == InstrumentType.FX))
            {
                if (instrument.CCY1 == from && instrument.CCY2 == to)
                    return (decimal)Mid(instrument);
                if (instrument.CCY1 == to && instrument.CCY2 == from)
                    return 1 / (decimal)Mid(instrument);
            }
            if (from != CurrencyId.USD && to != CurrencyId.USD)
            {
                var toUsd = Rate(from, CurrencyId.USD);
                var fromUsd = Rate(CurrencyId.USD, to);
                if (toUsd.HasValue && fromUsd.HasValue)
                    return toUsd * fromUsd;
            }
            return null;
        }

        /// <summary>
        /// Cash plus the positions at the mid, in the account's currency.
        /// </summary>
        public decimal Equity(Account account)
        {
            decimal equity = account.Cash;
            foreach (var position in account.Positions)
                equity += position.Value * (decimal)(Mid(position.Key) * position.Key.Factor) * (Rate(position.Key.CurrencyId, account.CurrencyId) ?? 0);
            return Math.Round(equity, 2);
        }
    }

    public static class Users
    {
        /// <summary>
        /// Lines "user password role accounts" with accounts "name:currency:cash,...".
        /// </summary>
        public static List<User> Load(string file)
        {
            var users = new List<User>();
            foreach (var items in Market.Lines(file))
            {
                var user = new User { Name = items[0], Password = items[1], IsAdmin = items[2] == "admin" };
                if (items.Length > 3)
                {
                    foreach (var item in items[3].Split(','))
                    {
                        var parts = item.Split(':');
                        user.Accounts.Add(new Account
                        {
                            Name = parts[0],
                            User = user.Name,
                            CurrencyId = CurrencyId.GetId(parts[1]),
                            Cash = decimal.Parse(parts[2], CultureInfo.InvariantCulture),
                        });
                    }
                }
                users.Add(user);
            }
            return users;
        }
    }
}
