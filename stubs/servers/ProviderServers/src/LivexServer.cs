// Stands in for the wine exchange of provider 76 (021, BrireTo.LVX.Livex): its REST service
// (heartbeat, FX rates, best bid and offer of each LWIN and their changes since a time, limit
// orders added and deleted, account status, positions) and its order push service, a TCP port that
// sends each fill as a frame (int32 length, int64 DateTime.ToBinary, string instance, string json)
// and reads the client's int64 heartbeats. Bids and offers move on a random walk; a resting order
// fills when the other side reaches its limit. Requests need the key and secret it was given.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ProviderServers
{
    /// <summary>
    /// Guards the book, the change list, the orders and the balance with one lock, sync, which the
    /// walk thread started by Start takes to re-price every LWIN and then run Match, and which
    /// Handle takes for each request it routes by method and path. Walk replaces both sides of an
    /// LWIN and appends two change records, keeping the newest 5000 for ChangesSince to filter by
    /// priceDate and page through. Match compares each resting order with the opposite side,
    /// converted at the currency's offer rate for buys or bid rate for sells, and fills up to that
    /// side's quantity. It moves the balance back at the same rate and sends the trade to every
    /// push client. AcceptPush adds push clients, which are dropped when their reader thread sees
    /// the connection end or when a write to them fails.
    /// </summary>
    public class LivexServer
    {
        /// <summary>
        /// The LWINs of the exchange (wines and vintages) and the level their prices start at.
        /// </summary>
        public static readonly string[] LWINs = { "10038092015", "10079402016", "10116232010", "10126532018", "11019142019" };

        private static readonly Dictionary<string, (decimal Bid, decimal Offer)> rates = new Dictionary<string, (decimal, decimal)>
        {
            { "GBP", (1m, 1m) }, { "EUR", (1.16m, 1.18m) }, { "USD", (1.26m, 1.28m) },
        };

        private class Side
        {
            public decimal Price, Quantity;
            public long Date;
        }

        private class Order
        {
            public Guid Guid;
            public string Lwin, Currency, Type;
            public decimal Price, Quantity;
        }

        private readonly object sync = new object();
        private readonly Market market;
        private readonly HttpServer server;
        private readonly TcpListener push;
        private readonly Dictionary<string, (Side Bid, Side Offer)> book = new Dictionary<string, (Side, Side)>();
        private readonly List<JObject> changes = new List<JObject>();
        private readonly List<Order> orders = new List<Order>();
        private readonly List<Stream> pushClients = new List<Stream>();
        private readonly Random random = new Random();
        private readonly int walkIntervalMs;
        private decimal balance = 100000m;
        private int tradeId;
        private volatile bool running;

        public LivexServer(int port, int pushPort, string key, string secret, Market market, int walkIntervalMs = 2000)
        {
            Key = key;
            Secret = secret;
            this.market = market;
            this.walkIntervalMs = walkIntervalMs;
            server = new HttpServer(port, Handle);
            push = new TcpListener(IPAddress.Loopback, pushPort);
            foreach (var lwin in LWINs)
                Walk(lwin);
        }

        public string Key { get; }
        public string Secret { get; }
        public int Port => server.Port;
        public int PushPort => ((IPEndPoint)push.LocalEndpoint).Port;

        /// <summary>
        /// How many clients the push service has.
        /// </summary>
        public int PushClients
        {
            get { lock (pushClients) return pushClients.Count; }
        }

        public void Start()
        {
            running = true;
            server.Start();
            push.Start();
            new Thread(AcceptPush) { IsBackground = true }.Start();
            new Thread(() =>
            {
                while (running)
                {
                    Thread.Sleep(walkIntervalMs);
                    lock (sync)
                    {
                        foreach (var lwin in LWINs)
                            Walk(lwin);
                        Match();
                    }
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            running = false;
            server.Stop();
            push.Stop();
            lock (pushClients)
                pushClients.ForEach(p => p.Close());
        }

        /// <summary>
        /// A new best bid and offer for the LWIN, each recorded as a change.
        /// </summary>
        private void Walk(string lwin)
        {
            var mid = (decimal)market.Next(lwin) * 10;
            var date = Market.UnixMilliseconds(DateTime.UtcNow);
            var bid = new Side { Price = Math.Round(mid * 0.98m, 2), Quantity = random.Next(1, 20), Date = date };
            var offer = new Side { Price = Math.Round(mid * 1.02m, 2), Quantity = random.Next(1, 20), Date = date };
            book[lwin] = (bid, offer);
            changes.Add(Change("bidBecameBest", "bid", lwin, bid));
            changes.Add(Change("offerBecameBest", "offer", lwin, offer));
            if (changes.Count > 5000)
                changes.RemoveRange(0, changes.Count - 5000);
        }

        private static JObject Change(string type, string priceType, string lwin, Side side) =>
            JObject.FromObject(new { changeType = type, priceType, orderDetails = new { lwin, price = side.Price, quantity = side.Quantity, priceDate = side.Date } });

        /// <summary>
        /// Fills what of each resting order the other side's best price and quantity allow, and
        /// pushes the trades.
        /// </summary>
        private void Match()
        {
            foreach (var order in orders.ToArray())
            {
                var (bid, offer) = book[order.Lwin];
                var rate = rates[order.Currency];
                var buy = order.Type == "B";
                var side = buy ? offer : bid;
                var price = Math.Round(side.Price * (buy ? rate.Offer : rate.Bid), 2);
                if (buy ? price > order.Price : price < order.Price)
                    continue;
                var quantity = Math.Min(order.Quantity, side.Quantity);
                order.Quantity -= quantity;
                if (order.Quantity == 0)
                    orders.Remove(order);
                balance += (buy ? -1 : 1) * quantity * price / (buy ? rate.Offer : rate.Bid);
                var trade = new
                {
                    trade = new
                    {
                        order_guid = order.Guid,
                        trade_id = "T" + ++tradeId,
                        qty = quantity,
                        trade_date = DateTime.UtcNow,
                        lwin = order.Lwin,
                        currency = order.Currency,
                        unit_price = price,
                        trade_commission_value = 0m,
                        trade_settlement_value = quantity * price,
                    },
                };
                Push(JsonConvert.SerializeObject(trade));
            }
        }

        private void Push(string json)
        {
            var frame = new MemoryStream();
            using (var writer = new BinaryWriter(frame, Encoding.UTF8, true))
            {
                writer.Write(DateTime.UtcNow.ToBinary());
                writer.Write("stand-in");
                writer.Write(json);
            }
            var bytes = frame.ToArray();
            var message = BitConverter.GetBytes(bytes.Length).Concat(bytes).ToArray();
            lock (pushClients)
            {
                foreach (var client in pushClients.ToArray())
                {
                    try { client.Write(message, 0, message.Length); }
                    catch (IOException) { pushClients.Remove(client); }
                }
            }
        }

        private void AcceptPush()
        {
            while (running)
            {
                TcpClient client;
                try { client = push.AcceptTcpClient(); }
                catch (SocketException) { return; }
                catch (ObjectDisposedException) { return; }
                var stream = client.GetStream();
                lock (pushClients)
                    pushClients.Add(stream);
                // The client's heartbeats (and its start time, when it sends one) are read and
                // let go; the connection ends when it closes.
                new Thread(() =>
                {
                    var buffer = new byte[8];
                    try
                    {
                        while (stream.Read(buffer, 0, 8) > 0) { }
                    }
                    catch (IOException) { }
                    lock (pushClients)
                        pushClients.Remove(stream);
                    client.Close();
                }) { IsBackground = true }.Start();
            }
        }

        private HttpResponse Handle(HttpRequest request)
        {
            if (request.Header("CLIENT_KEY") != Key || request.Header("CLIENT_SECRET") != Secret)
                return Envelope(401, "Unauthorized", "V001", "Invalid client key or secret.");
            var body = string.IsNullOrEmpty(request.Body) ? new JObject() : JObject.Parse(request.Body);
            lock (sync)
            {
                switch (request.Method + " " + request.Path)
                {
                    case "GET exchange/heartbeat":
                        return Ok(new JObject());
                    case "GET data/v1/forexSpread":
                        return Ok(new JObject { ["currencies"] = JArray.FromObject(rates.Select(p => new { currency = p.Key, lastUpdateTime = Market.UnixMilliseconds(DateTime.UtcNow), bidRate = p.Value.Bid, offerRate = p.Value.Offer })) });
                    case "POST exchange/v1/bidOffer":
                        return Ok(new JObject
                        {
                            ["bidOfferResponse"] = JArray.FromObject(new[] { new { market = book.Select(p => new { lwin = p.Key, depth = new { bids = new { bid = new[] { Price("bid", p.Value.Bid) } }, offers = new { offer = new[] { Price("offer", p.Value.Offer) } } } }) } }),
                            ["pageInfo"] = JObject.FromObject(new { totalResults = book.Count, limit = book.Count, offset = 1 }),
                        });
                    case "POST exchange/v1/bidOfferChangeSince":
                        return ChangesSince(request, body);
                    case "GET accounts/v2/accountStatus":
                        return Ok(new JObject { ["accountStatus"] = AccountStatus() });
                    case "POST exchange/v2/myPositions":
                        return Ok(new JObject { ["myPositions"] = JArray.FromObject(orders.GroupBy(p => p.Lwin).Select(g => new { status = g.Select(p => new { lwin = p.Lwin, price = p.Price, quantity = p.Quantity, orderGuid = p.Guid, orderType = p.Type == "B" ? "Bid" : "Offer", orderStatus = "Live" }) })) });
                    case "POST exchange/v7/orders":
                        return AddOrder((JObject)body["orders"]?[0]);
                    case "DELETE exchange/v7/orders":
                        return DeleteOrders(body["orders"]?[0]?["orderGUID"]?.ToObject<Guid[]>() ?? new Guid[0]);
                }
            }
            return Envelope(404, "Not Found", "V404", "Unknown resource " + request.Method + " " + request.Path);
        }

        private static object Price(string type, Side side) => new { priceType = type, price = side.Price, quantity = side.Quantity, priceDate = side.Date };

        private HttpResponse ChangesSince(HttpRequest request, JObject body)
        {
            var since = DateTime.ParseExact((string)body["bidOfferChangeSince"]?["changeSince"] ?? "2000-01-01 00:00", "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
            var sinceMs = Market.UnixMilliseconds(since);
            var all = changes.Where(p => (long)p["orderDetails"]["priceDate"] >= sinceMs).ToList();
            var limit = int.TryParse(request.Query["limit"], out var l) && l > 0 ? l : 250;
            var page = int.TryParse(request.Query["offset"], out var o) && o > 0 ? o : 1;
            return Ok(new JObject
            {
                ["bidOfferChangeSince"] = new JArray(all.Skip((page - 1) * limit).Take(limit)),
                ["pageInfo"] = JObject.FromObject(new { totalResults = all.Count, limit, offset = page }),
            });
        }

        private JObject AccountStatus()
        {
            var committed = orders.Where(p => p.Type == "B").Sum(p => p.Price * p.Quantity / rates[p.Currency].Offer);
            return JObject.FromObject(new
            {
                currency = "GBP",
                currentBalance = Math.Round(balance, 2),
                netAmountDue = 0m,
                accountStatus = "Active",
                tradingPrivilege = "Full",
                releaseAllowed = true,
                marginDeposit = 0m,
                availableBuyingHeadroom = Math.Round(balance - committed, 2),
                availableBuyingLimit = Math.Round(balance, 2),
                availableSellingHeadroom = Math.Round(balance, 2),
                availableSellingLimit = Math.Round(balance, 2),
            });
        }

        private HttpResponse AddOrder(JObject add)
        {
            var lwin = (string)add?["lwin"];
            var currency = (string)add?["currency"] ?? "";
            var type = (string)add?["orderType"];
            var price = (decimal?)add?["price"] ?? 0;
            var quantity = (decimal?)add?["quantity"] ?? 0;
            string error = null;
            if (lwin == null || !book.ContainsKey(lwin))
                error = "Unknown LWIN " + lwin;
            else if (!rates.ContainsKey(currency))
                error = "Unsupported currency " + currency;
            else if (type != "B" && type != "O")
                error = "Unknown order type " + type;
            else if (price <= 0 || quantity <= 0)
                error = "Price and quantity must be positive";
            if (error != null)
                return Envelope(422, "Unprocessable Entity", "V030", "Request failed validation.", new JObject { ["orders"] = new JObject { ["order"] = new JArray(new JObject { ["errors"] = new JObject { ["error"] = new JArray(new JObject { ["code"] = "V030", ["message"] = error }) } }) } });
            var order = new Order { Guid = Guid.NewGuid(), Lwin = lwin, Currency = currency, Type = type, Price = price, Quantity = quantity };
            orders.Add(order);
            return Ok(new JObject { ["orders"] = new JObject { ["order"] = new JArray(JObject.FromObject(new { merchantRef = "", orderGUID = order.Guid, orderPlaceDate = Market.UnixMilliseconds(DateTime.UtcNow) })) } });
        }

        private HttpResponse DeleteOrders(Guid[] guids)
        {
            var unknown = guids.Where(g => orders.All(p => p.Guid != g)).ToArray();
            if (guids.Length == 0 || unknown.Length > 0)
                return Envelope(422, "Unprocessable Entity", "V031", "Request failed validation.", new JObject { ["orders"] = new JObject { ["order"] = new JArray(new JObject { ["errors"] = new JObject { ["error"] = new JArray(new JObject { ["code"] = "V031", ["message"] = "Unknown order " + string.Join(",", unknown) }) } }) } });
            orders.RemoveAll(p => guids.Contains(p.Guid));
            return Ok(new JObject { ["orders"] = new JObject { ["order"] = new JArray(guids.Select(g => JObject.FromObject(new { orderGUID = g }))) } });
        }

        private static HttpResponse Ok(JObject content) => Envelope(200, "OK", "R001", "Request completed successfully.", content);

        private static HttpResponse Envelope(int code, string status, string internalCode, string message, JObject content = null)
        {
            var envelope = new JObject
            {
                ["status"] = status,
                ["httpCode"] = code,
                ["message"] = message,
                ["internalErrorCode"] = internalCode,
                ["apiInfo"] = JObject.FromObject(new { version = "7.0", timestamp = Market.UnixMilliseconds(DateTime.UtcNow), provider = "stand-in" }),
            };
            if (content != null)
                envelope.Merge(content);
            // The status is in the envelope; the HTTP answer is 200, so the client reads it.
            return new HttpResponse { Body = envelope.ToString(Formatting.None) };
        }
    }
}
