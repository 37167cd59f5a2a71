// Stands in for the indicators service of provider 67 (027, BrireTo.SI.StatisticalIndicatorAPI):
// its REST GETs for daily and intraday market bars, market snapshots, news and the instrument lists,
// and its stream (a WebSocket) that sends bid, ask and last price of each subscribed symbol on a
// random walk. Both take the user and password the provider sends ("Client user:password" header,
// "client=user:password" on the stream) and refuse others with 401.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ProviderServers
{
    /// <summary>
    /// Checks the Authorization header on every REST request, then answers with the first path test
    /// that matches, in the order written; a path that matches none, or an intraday request whose
    /// agr is not one of the eight listed sizes, falls through to the 404. Bars come from the
    /// static Market.Bars for the symbol in the last path segment, while snapshots and the stream
    /// take prices from the shared market instance. Each accepted stream gets a reader thread that
    /// adds or removes symbols in a set, and the calling thread loops while the socket is open,
    /// copying that set under its lock before each round of sends, so subscriptions can change
    /// between rounds.
    /// </summary>
    public class IndicatorsServer
    {
        private static readonly string[][] Markets =
        {
            // symbol, name, country, type
            new[] { "AAPL:US", "Apple", "United States", "stocks" },
            new[] { "MSFT:US", "Microsoft", "United States", "stocks" },
            new[] { "INDU:IND", "Dow Jones", "United States", "index" },
            new[] { "USGG10YR:IND", "US 10Y", "United States", "bond" },
            new[] { "UKX:IND", "FTSE 100", "United Kingdom", "index" },
        };

        private static readonly Dictionary<string, int> aggregations = new Dictionary<string, int>
        {
            { "1m", 60 }, { "5m", 300 }, { "10m", 600 }, { "15m", 900 }, { "30m", 1800 }, { "1h", 3600 }, { "2h", 7200 }, { "4h", 14400 },
        };

        private readonly Market market;
        private readonly HttpServer server;
        private readonly int streamIntervalMs;

        public IndicatorsServer(int port, string credentials, Market market, int streamIntervalMs = 1000)
        {
            Credentials = credentials;
            this.market = market;
            this.streamIntervalMs = streamIntervalMs;
            server = new HttpServer(port, Handle)
            {
                OnWebSocketRequest = request => request.Query["client"] == Credentials ? 101 : 401,
                OnWebSocketOpen = (request, socket) => Stream(socket),
            };
        }

        public string Credentials { get; }
        public int Port => server.Port;
        public void Start() => server.Start();
        public void Stop() => server.Stop();

        private HttpResponse Handle(HttpRequest request)
        {
            if (request.Header("Authorization") != "Client " + Credentials)
                return HttpResponse.Json(new { Message = "Unauthorized" }, 401);

            var path = request.Path.Split('/');
            var last = path[path.Length - 1];
            var now = DateTime.Now;

            if (request.Path.StartsWith("markets/historical/"))
            {
                var bars = Market.Bars(last, Date(request.Query["d1"], now.Date.AddMonths(-1)), Date(request.Query["d2"], now.Date), 86400);
                return HttpResponse.Json(bars.Select(p => new { Symbol = last, Date = p.Time.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), p.Open, p.High, p.Low, p.Close }));
            }

            if (request.Path.StartsWith("markets/intraday/") && aggregations.TryGetValue(request.Query["agr"] ?? "", out var size))
            {
                var bars = Market.Bars(last, Date(request.Query["d1"], now.Date), Date(request.Query["d2"], now), size).Where(p => p.Time <= now);
                return HttpResponse.Json(bars.Select(p => new { Symbol = last, Date = p.Time.ToString("s"), p.Open, p.High, p.Low, p.Close }));
            }

            if (request.Path.StartsWith("markets/symbol/"))
            {
                var info = Markets.FirstOrDefault(p => p[0] == last);
                var price = market.Last(last);
                var close = Market.Bars(last, now.Date.AddDays(-1), now.Date.AddDays(-1), 86400)[0].Close;
                return HttpResponse.Json(new[] { new { Symbol = last, Ticker = last.Split(':')[0], Name = info?[1] ?? last, Country = info?[2] ?? "", Type = info?[3] ?? "", Last = price, Close = close, DailyChange = Math.Round(price - close, 4), LastUpdate = now.ToString("s") } });
            }

            if (request.Path.StartsWith("news/country/"))
            {
                var bars = Market.Bars(last, now.Date.AddMonths(-1), now.Date.AddDays(-1), 86400);
                return HttpResponse.Json(bars.Select((p, i) => new
                {
                    id = last + "-" + i,
                    title = string.Format(CultureInfo.InvariantCulture, "{0} closes at {1:F2}", last, p.Close),
                    date = p.Time.AddHours(18).ToString("s"),
                    description = string.Format(CultureInfo.InvariantCulture, "{0} moved from {1:F2} to {2:F2}, between {3:F2} and {4:F2}.", last, p.Open, p.Close, p.Low, p.High),
                    country = last,
                    category = "Markets",
                    symbol = last,
                    url = "/" + last + "/news/" + i,
                }));
            }

            if (request.Path == "ratings")
                return HttpResponse.Json(Markets.Select(p => p[2]).Distinct().Select(p => new { Country = p }));

            if (request.Path.StartsWith("markets/country/"))
                return HttpResponse.Json(Markets.Where(p => request.Query["page"] == "0" && p[2].Equals(last, StringComparison.OrdinalIgnoreCase)).Select(p => new { Symbol = p[0], Name = p[1], Country = p[2], Type = p[3] }));

            if (request.Path == "markets/currency")
            {
                var cross = request.Query["cross"];
                if (cross == null)
                    return HttpResponse.Json(new[] { "EUR", "GBP" }.Select(p => new { Ticker = p, Name = p }));
                return HttpResponse.Json(new[] { "USD", "JPY" }.Select(p => new { Symbol = cross + p + ":CUR", Name = cross + p, decimals = 4 }));
            }

            if (request.Path == "markets/commodities")
                return HttpResponse.Json(new[] { new { Symbol = "CL1:COM", Ticker = "CL1", Name = "Crude Oil", decimals = 2 } });

            return HttpResponse.Json(new { Message = "Not found" }, 404);
        }

        /// <summary>
        /// Sends each subscribed symbol's prices every interval, and a keepalive every ten.
        /// </summary>
        private void Stream(WebSocketConnection socket)
        {
            var symbols = new HashSet<string>();
            new Thread(() =>
            {
                try
                {
                    for (string text; (text = socket.Receive()) != null;)
                    {
                        var message = JObject.Parse(text);
                        lock (symbols)
                        {
                            if ((string)message["topic"] == "subscribe")
                                symbols.Add((string)message["to"]);
                            else if ((string)message["topic"] == "unsubscribe")
                                symbols.Remove((string)message["to"]);
                        }
                    }
                }
                catch (Exception) { socket.Close(); }
            }) { IsBackground = true }.Start();

            for (var beat = 1; socket.IsOpen; beat++)
            {
                Thread.Sleep(streamIntervalMs);
                string[] subscribed;
                lock (symbols)
                    subscribed = symbols.ToArray();
                foreach (var symbol in subscribed)
                {
                    var price = market.Next(symbol);
                    socket.Send(JsonConvert.SerializeObject(new { s = symbol, bid = Math.Round(price * 0.9995, 4), ask = Math.Round(price * 1.0005, 4), price, dt = Market.UnixMilliseconds(DateTime.UtcNow), topic = symbol }));
                }
                if (beat % 10 == 0)
                    socket.Send("{\"topic\":\"keepalive\"}");
            }
        }

        private static DateTime Date(string text, DateTime otherwise) =>
            DateTime.TryParseExact(text, new[] { "yyyy-MM-dd", "yyyy-MM-dd HH:mm" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : otherwise;
    }
}
