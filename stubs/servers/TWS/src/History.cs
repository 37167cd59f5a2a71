using System;
using System.Collections.Generic;
using System.Globalization;

namespace TwsServer
{
    /// <summary>
    /// Historical bars of a contract, computed for a request: the bars of the asked size that end
    /// by the end time and start within the duration, on a random walk seeded by the symbol and the
    /// start, so the same request gets the same bars. Regular trading hours are 09:30-16:00 on
    /// weekdays.
    /// </summary>
    public class History
    {
        public const int MaxBars = 5000;
        public const string TimeFormat = "yyyyMMdd  HH:mm:ss";

        private readonly Contract contract;
        private readonly int barSeconds;
        private readonly bool useRTH;

        public History(Contract contract, string end, string duration, string barSize, bool useRTH)
        {
            this.contract = contract;
            this.useRTH = useRTH;
            End = end == null ? DateTime.Now : DateTime.ParseExact(end.Substring(0, Math.Min(17, end.Length)), "yyyyMMdd HH:mm:ss", CultureInfo.InvariantCulture);
            var span = Parse(duration, out Error);
            barSeconds = Error == null ? (int)Parse(barSize, out Error).TotalSeconds : 0;
            if (Error == null && barSeconds <= 0)
                Error = "bar size " + barSize + " is not valid";
            Start = End - span;
        }

        public DateTime Start { get; }
        public DateTime End { get; }
        public string Error;

        /// <summary>
        /// "N S|D|W|M|Y" durations and "N secs|min(s)|hour(s)|day(s)" bar sizes.
        /// </summary>
        private static TimeSpan Parse(string text, out string error)
        {
            error = null;
            var parts = (text ?? string.Empty).Trim().ToUpperInvariant().Split(' ');
            if (parts.Length == 2 && int.TryParse(parts[0], out int n) && n > 0)
            {
                switch (parts[1].TrimEnd('S'))
                {
                    case "": case "SEC": return TimeSpan.FromSeconds(n);
                    case "MIN": return TimeSpan.FromMinutes(n);
                    case "HOUR": return TimeSpan.FromHours(n);
                    case "D": case "DAY": return TimeSpan.FromDays(n);
                    case "W": case "WEEK": return TimeSpan.FromDays(7 * n);
                    case "M": case "MONTH": return TimeSpan.FromDays(30 * n);
                    case "Y": case "YEAR": return TimeSpan.FromDays(365 * n);
                }
            }
            error = "'" + text + "' is not a valid duration or bar size";
            return TimeSpan.Zero;
        }

        private bool InSession(DateTime open)
        {
            if (open.DayOfWeek == DayOfWeek.Saturday || open.DayOfWeek == DayOfWeek.Sunday)
                return false;
            return barSeconds >= 86400 || open.TimeOfDay >= new TimeSpan(9, 30, 0) && open.TimeOfDay < new TimeSpan(16, 0, 0);
        }

        /// <summary>
        /// Each bar: date, open, high, low, close, volume, average price, has gaps, trade count; null
        /// when the span holds far more bars than one answer may.
        /// </summary>
        public List<object[]> Bars()
        {
            var bars = new List<object[]>();
            long size = TimeSpan.TicksPerSecond * barSeconds;
            if ((End - Start).Ticks / size > 10 * MaxBars)
                return null;
            var open = new DateTime(Start.Ticks / size * size);
            int seed = (int)(Start.Ticks / size);
            foreach (char ch in contract.Symbol)
                seed = seed * 31 + ch;
            var random = new Random(seed);
            double price = contract.Last;
            for (; open.AddSeconds(barSeconds) <= End; open = open.AddSeconds(barSeconds))
            {
                if (open < Start || (useRTH && !InSession(open)))
                    continue;
                double first = price;
                double close = contract.Round(first * (1 + (random.NextDouble() - 0.5) * 0.004));
                double high = contract.Round(Math.Max(first, close) * (1 + random.NextDouble() * 0.001));
                double low = contract.Round(Math.Min(first, close) * (1 - random.NextDouble() * 0.001));
                int volume = random.Next(1, 100) * 100;
                string date = open.ToString(barSeconds >= 86400 ? "yyyyMMdd" : TimeFormat, CultureInfo.InvariantCulture);
                bars.Add(new object[] { date, contract.Round(first), high, low, close, volume, contract.Round((high + low + close) / 3), "false", random.Next(1, 50) });
                price = close;
                if (bars.Count > MaxBars)
                    break;
            }
            return bars;
        }
    }
}
