// Stands in for the financial data service of provider 68 (010, BrireTo.FIN.FinancialsAPI): its
// "api/v3" GETs for quotes, daily and intraday bars, company profiles, news and press releases and
// the instrument lists, answered from prices on a random walk; a wrong apikey gets the service's
// error object.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ProviderServers
{
    public class FinancialsServer
    {
        public static readonly string[][] Instruments =
        {
            // symbol, name, exchange, currency, kind (the list endpoints it is in)
            new[] { "AAPL", "Apple Inc.", "NASDAQ", "USD", "stocks" },
            new[] { "MSFT", "Microsoft Corporation", "NASDAQ", "USD", "stocks" },
            new[] { "IBM", "International Business Machines", "NYSE", "USD", "stocks" },
            new[] { "SPY", "SPDR S&P 500 ETF Trust", "NYSE Arca", "USD", "etfs" },
            new[] { "EURUSD", "EUR/USD", "FOREX", "USD", "forex-currency-pairs" },
            new[] { "GBPUSD", "GBP/USD", "FOREX", "USD", "forex-currency-pairs" },
            new[] { "GCUSD", "Gold", "COMMODITY", "USD", "commodities" },
            new[] { "BTCUSD", "Bitcoin USD", "CRYPTO", "USD", "cryptocurrencies" },
            new[] { "^GSPC", "S&P 500", "INDEX", "USD", "indexes" },
        };

        private static readonly Dictionary<string, int> intervals = new Dictionary<string, int>
        {
            { "1min", 60 }, { "5min", 300 }, { "15min", 900 }, { "30min", 1800 }, { "1hour", 3600 }, { "4hour", 14400 },
        };

        private readonly Market market;
        private readonly HttpServer server;

        public FinancialsServer(int port, string apiKey, Market market)
        {
            ApiKey = apiKey;
            this.market = market;
            server = new HttpServer(port, Handle);
        }

        public string ApiKey { get; }
        public int Port => server.Port;
        public void Start() => server.Start();
        public void Stop() => server.Stop();

        private HttpResponse Handle(HttpRequest request)
        {
            if (request.Query["apikey"] != ApiKey)
                return HttpResponse.Json(new Dictionary<string, string> { { "Error Message", "Invalid API KEY. Please retry or visit our documentation to create one FREE." } });

            var path = request.Path.Split('/');
            if (path.Length < 3 || path[0] != "api" || path[1] != "v3")
                return NotFound();
            var urn = string.Join("/", path.Skip(2));
            var last = path[path.Length - 1];
            var now = DateTime.Now;

            if (urn.StartsWith("quote/"))
                return HttpResponse.Json(Symbols(last).Select(s => new { symbol = s, price = market.Next(s), timestamp = Market.UnixMilliseconds(DateTime.UtcNow) / 1000 }));

            if (urn.StartsWith("stock/full/real-time-price/"))
                return HttpResponse.Json(Symbols(last).Select(s =>
                {
                    var price = market.Next(s);
                    var ms = Market.UnixMilliseconds(DateTime.UtcNow);
                    return new { symbol = s, bidPrice = Math.Round(price - 0.01, 2), bidSize = 100, askPrice = Math.Round(price + 0.01, 2), askSize = 200, lastSalePrice = Math.Round(price, 2), lastSaleSize = 100, lastSaleTime = ms, lastUpdated = ms };
                }));

            if (urn.StartsWith("fx/"))
                return HttpResponse.Json(Symbols(last).Where(s => s.Length == 6).Select(s =>
                {
                    var price = market.Next(s);
                    return new { ticker = s.Substring(0, 3) + "/" + s.Substring(3), bid = Math.Round(price * 0.9999, 4), ask = Math.Round(price * 1.0001, 4), date = now };
                }));

            if (urn.StartsWith("historical-price-full/"))
            {
                var from = Date(request.Query["from"], now.Date.AddMonths(-1));
                var to = Date(request.Query["to"], now.Date);
                // Only Saturdays and Sundays are dropped, for every symbol alike. The answer
                // therefore has bars on exchange holidays and none on weekends, even for BTCUSD,
                // which trades all week on the real service.
                var bars = Market.Bars(last, from, to, 86400).Where(p => p.Time.DayOfWeek != DayOfWeek.Saturday && p.Time.DayOfWeek != DayOfWeek.Sunday);
                return HttpResponse.Json(new
                {
                    symbol = last,
                    historical = bars.Reverse().Select(p => new { date = p.Time.ToString("yyyy-MM-dd"), open = p.Open, high = p.High, low = p.Low, close = p.Close, volume = p.Volume }),
                });
            }

            if (urn.StartsWith("historical-chart/") && path.Length == 5 && intervals.TryGetValue(path[3], out var size))
            {
                // The service's intraday series: the last five days, each bar stamped with its end.
                var end = new DateTime(now.Ticks - now.Ticks % TimeSpan.FromSeconds(size).Ticks);
                var bars = Market.Bars(last, end.AddDays(-5), end.AddSeconds(-size), size);
                return HttpResponse.Json(bars.AsEnumerable().Reverse().Select(p => new { date = p.Time.AddSeconds(size).ToString("yyyy-MM-dd HH:mm:ss"), open = p.Open, high = p.High, low = p.Low, close = p.Close, volume = p.Volume }));
            }

            if (urn.StartsWith("profile/"))
            {
                var instrument = Find(last);
                // The profile has only five fields. A symbol missing from Instruments still gets
                // one entry, named after itself, on no exchange and in USD.
                return HttpResponse.Json(new[] { new { symbol = last, price = market.Last(last), companyName = instrument?[1] ?? last, exchange = instrument?[2] ?? "", currency = instrument?[3] ?? "USD" } });
            }

            // Key-executives and every etf- endpoint answer an empty list whatever the symbol.
            if (urn.StartsWith("key-executives/") || urn.StartsWith("etf-"))
                return HttpResponse.Json(new object[0]);

            if (urn == "stock_news")
            {
                var symbol = request.Query["tickers"] ?? "";
                // News items are generated from the daily bars, one per weekday, with a local
                // link. They are not real articles.
                return HttpResponse.Json(DailyMoves(symbol, now).Select(p => new { symbol, publishedDate = p.Time.AddHours(17).ToString("yyyy-MM-dd HH:mm:ss"), title = p.Title, text = p.Text, url = "http://127.0.0.1/news/" + symbol + "/" + p.Time.ToString("yyyyMMdd"), site = "stand-in" }));
            }

            if (urn.StartsWith("press-releases/"))
                return HttpResponse.Json(DailyMoves(last, now).Where(p => p.Time.Day == 1 || p.Time.DayOfWeek == DayOfWeek.Monday).Select(p => new { symbol = last, date = p.Time.AddHours(8).ToString("yyyy-MM-dd HH:mm:ss"), title = last + " weekly statement", text = p.Text }));

            if (urn == "stock/list" || urn == "etf/list")
                return HttpResponse.Json(Instruments.Where(p => p[4] == (urn == "stock/list" ? "stocks" : "etfs")).Select(p => new { symbol = p[0], name = p[1], exchange = p[2], price = market.Last(p[0]) }));

            if (urn.StartsWith("symbol/available-"))
            {
                var kind = urn.Substring("symbol/available-".Length);
                return HttpResponse.Json(Instruments.Where(p => p[4] == kind || kind == "stocks" && p[4] == "etfs").Select(p => new { symbol = p[0], name = p[1], currency = p[3], stockExchange = p[2], exchangeShortName = p[2] }));
            }

            return NotFound();
        }

        /// <summary>
        /// One news line per weekday of the last month, telling how the symbol's daily bar moved.
        /// </summary>
        private static IEnumerable<(DateTime Time, string Title, string Text)> DailyMoves(string symbol, DateTime now)
        {
            return Market.Bars(symbol, now.Date.AddMonths(-1), now.Date.AddDays(-1), 86400)
                .Where(p => p.Time.DayOfWeek != DayOfWeek.Saturday && p.Time.DayOfWeek != DayOfWeek.Sunday)
                .Select(p =>
                {
                    var change = (p.Close - p.Open) / p.Open * 100;
                    var title = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2:F2}% to {3:F2}", symbol, change >= 0 ? "rises" : "falls", Math.Abs(change), p.Close);
                    var text = string.Format(CultureInfo.InvariantCulture, "{0} opened at {1:F2}, traded between {2:F2} and {3:F2} and closed at {4:F2} on {5:yyyy-MM-dd}.", symbol, p.Open, p.Low, p.High, p.Close, p.Time);
                    return (p.Time, title, text);
                });
        }

        private static string[] Find(string symbol) => Instruments.FirstOrDefault(p => p[0] == symbol);

        private static string[] Symbols(string list) => list.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

        private static DateTime Date(string text, DateTime otherwise) =>
            DateTime.TryParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : otherwise;

        private static HttpResponse NotFound() => HttpResponse.Json(new Dictionary<string, string> { { "Error Message", "Unknown endpoint" } }, 404);
    }
}
