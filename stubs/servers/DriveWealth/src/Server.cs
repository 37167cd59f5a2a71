// Part of the DriveWealth stand-in (see Program.cs): the listener, the REST routes and the state
// (users and their accounts, sessions, instruments and their prices, orders), under one lock.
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

namespace DriveWealthServer
{
    public class User
    {
        public string Username;
        public string Password;
        public string UserId;
        public string AccountId;
        public string AccountNo;
        public decimal Cash;
    }

    public class Stock
    {
        public string Symbol;
        public string InstrumentId;
        public int Type;
        public string Exchange;
        public string Name;
        public decimal Bid;
        /// <summary>
        /// The ask is always the bid plus a fixed 0.02, so every instrument here has the same
        /// two-cent spread. The live DriveWealth service instead gives quotes that come from the
        /// market.
        /// </summary>
        public decimal Ask => Bid + 0.02m;
    }

    public class ServerOrder
    {
        public string OrderId;
        public string OrderNo;
        public User User;
        public Stock Stock;
        public int OrdType;
        public string Side;
        public decimal Qty;
        public decimal LimitPrice;
        public decimal StopPrice;
        public int Status;
        public decimal CumQty;
        public decimal LastPx;
        public decimal LastQty;
        public string RejectReason;
        public string ExecutedWhen;
    }

    public class Server
    {
        // execType and ordStatus values: new, filled, cancelled, rejected
        private const int New = 0, Fill = 2, Canceled = 4, Rejected = 8;
        private const int Market = 1, Limit = 2, StopOrder = 3;
        private readonly Settings settings;
        private readonly Dictionary<string, User> sessions = new Dictionary<string, User>();
        private readonly Dictionary<string, ServerOrder> orders = new Dictionary<string, ServerOrder>();
        private readonly Random random = new Random();
        private readonly object sync = new object();
        private HttpListener listener;
        private volatile bool running;

        public Server(Settings settings)
        {
            this.settings = settings;
            Users = Lines(settings.UsersFile).Select(p => new User
            {
                Username = p[0],
                Password = p[1],
                AccountNo = p[2],
                Cash = decimal.Parse(p[3], CultureInfo.InvariantCulture),
                UserId = Guid.NewGuid().ToString(),
                AccountId = Guid.NewGuid().ToString(),
            }).ToList();
            Stocks = Lines(settings.InstrumentsFile).Select(p => new Stock
            {
                Symbol = p[0],
                InstrumentId = p[1],
                Type = int.Parse(p[2]),
                Exchange = p[3],
                Bid = decimal.Parse(p[4], CultureInfo.InvariantCulture),
                Name = string.Join(" ", p.Skip(5)),
            }).ToList();
        }

        private static IEnumerable<string[]> Lines(string file)
        {
            var path = Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), file);
            return File.ReadAllLines(path).Where(p => p.Trim().Length > 0 && !p.StartsWith("#"))
                .Select(p => p.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
        }

        public List<User> Users { get; }
        public List<Stock> Stocks { get; }
        public string BaseAddress { get; private set; }

        /// <summary>
        /// Port 0 takes a free one.
        /// </summary>
        public void Start()
        {
            var port = settings.Port;
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            BaseAddress = $"http://127.0.0.1:{port}/v1/";
            listener = new HttpListener();
            listener.Prefixes.Add(BaseAddress);
            listener.Start();
            running = true;
            new Thread(AcceptLoop) { IsBackground = true, Name = "DriveWealth accept" }.Start();
            new Thread(QuoteLoop) { IsBackground = true, Name = "DriveWealth quotes" }.Start();
        }

        public void Stop()
        {
            running = false;
            listener?.Close();
        }

        private void AcceptLoop()
        {
            while (running)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { break; }
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        private class Reply
        {
            public int Code = 200;
            public string Body = "{}";
            public string ContentType = "application/json";
        }

        private static Reply Error(int code, string message) => new Reply { Code = code, Body = JsonConvert.SerializeObject(new { code, message }) };

        private static Reply Json(object value) => new Reply { Body = JsonConvert.SerializeObject(value) };

        private void Serve(HttpListenerContext context)
        {
            Reply reply;
            try
            {
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                // Empty segments are dropped: Mono's HttpClient joins base address and path with "//".
                var path = context.Request.Url.AbsolutePath.Substring("/v1/".Length).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                lock (sync)
                    reply = Route(context.Request.HttpMethod, path, context.Request.QueryString, context.Request.Headers["x-mysolomeo-session-key"], body);
            }
            catch (Exception e)
            {
                reply = Error(500, e.Message);
            }
            var bytes = Encoding.UTF8.GetBytes(reply.Body);
            context.Response.StatusCode = reply.Code;
            context.Response.ContentType = reply.ContentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private Reply Route(string method, string[] path, System.Collections.Specialized.NameValueCollection query, string sessionKey, string body)
        {
            if (path[0] == "userSessions" && method == "POST")
                return Login(JObject.Parse(body));
            if (path[0] == "userSessions" && method == "DELETE" && path.Length == 2)
            {
                sessions.Remove(path[1]);
                return new Reply();
            }
            if (sessionKey == null || !sessions.TryGetValue(sessionKey, out var user))
                return Error(401, "Invalid session key");
            switch (path[0])
            {
                case "instruments" when method == "GET":
                    var symbols = (query["symbols"] ?? query["symbol"])?.Split(',');
                    return Json(Stocks.Where(p => symbols == null || symbols.Contains(p.Symbol, StringComparer.OrdinalIgnoreCase)).Select(Instrument));
                case "quotes" when method == "GET":
                    return Quotes((query["symbols"] ?? string.Empty).Split(','));
                case "orders" when method == "POST":
                    return CreateOrder(user, JObject.Parse(body));
                case "orders" when path.Length == 2 && orders.TryGetValue(path[1], out var order) && order.User == user:
                    if (method == "GET")
                        return Json(Status(order));
                    if (method != "DELETE")
                        break;
                    if (order.Status != New)
                        return Error(400, "Order " + order.OrderNo + " is not open");
                    order.Status = Canceled;
                    return new Reply();
                case "orders" when path.Length == 2:
                    return Error(404, "Order not found");
            }
            return Error(404, "Unknown request " + method + " " + string.Join("/", path));
        }

        private Reply Login(JObject request)
        {
            var user = Users.FirstOrDefault(p => p.Username == (string)request["username"] && p.Password == (string)request["password"]);
            if (user == null)
                return Error(401, "Invalid username or password");
            var key = user.UserId + "." + Guid.NewGuid().ToString("N");
            sessions[key] = user;
            return Json(new
            {
                sessionKey = key,
                userID = user.UserId,
                loginState = 1,
                appTypeID = (int?)request["appTypeID"] ?? 0,
                ipAddress = (string)request["ipAddress"],
                accounts = new[]
                {
                    new { accountID = user.AccountId, accountNo = user.AccountNo, userID = user.UserId, accountType = 2, cash = user.Cash, currencyID = "USD", status = 2 }
                },
            });
        }

        private static object Instrument(Stock stock) => new
        {
            instrumentID = stock.InstrumentId,
            symbol = stock.Symbol,
            name = stock.Name,
            description = stock.Name,
            currencyID = "USD",
            exchangeID = stock.Exchange,
            instrumentTypeID = stock.Type,
            tradeStatus = 1,
            pipMultiplier = 1,
            rateBid = stock.Bid,
            rateAsk = stock.Ask,
        };

        /// <summary>
        /// Plain text: ten header fields (the time first), then "SYMBOL,bid,ask" for each symbol
        /// known, all separated by '|'.
        /// </summary>
        private Reply Quotes(string[] symbols)
        {
            var known = Stocks.Where(p => symbols.Contains(p.Symbol)).ToList();
            var header = new[] { DateTime.UtcNow.ToString("o"), "quotes", known.Count.ToString(), "symbol", "bid", "ask", "USD", "delay=0", "source=stand-in", "v1" };
            var rows = known.Select(p => string.Join(",", p.Symbol, p.Bid.ToString(CultureInfo.InvariantCulture), p.Ask.ToString(CultureInfo.InvariantCulture)));
            return new Reply { Body = string.Join("|", header.Concat(rows)), ContentType = "text/plain" };
        }

        private Reply CreateOrder(User user, JObject request)
        {
            var stock = Stocks.FirstOrDefault(p => p.InstrumentId == (string)request["instrumentID"]);
            var ordType = (int?)request["ordType"] ?? 0;
            var side = (string)request["side"];
            var qty = (decimal?)request["orderQty"] ?? 0;
            var limit = (decimal?)request["limitPrice"] ?? 0;
            var stop = (decimal?)request["price"] ?? 0;
            if ((string)request["accountNo"] != user.AccountNo)
                return Error(403, "Account " + (string)request["accountNo"] + " is not the session's");
            if (stock == null)
                return Error(400, "Unknown instrument " + (string)request["instrumentID"]);
            if (side != "B" && side != "S")
                return Error(400, "Invalid side " + side);
            if (ordType < Market || ordType > StopOrder)
                return Error(400, "Invalid order type " + ordType);
            if (qty <= 0)
                return Error(400, "Invalid quantity");
            if (ordType == Limit && limit <= 0 || ordType == StopOrder && stop <= 0)
                return Error(400, "Invalid price");
            var order = new ServerOrder
            {
                OrderId = Guid.NewGuid().ToString(),
                OrderNo = "DWSO" + (orders.Count + 1).ToString("D6"),
                User = user,
                Stock = stock,
                OrdType = ordType,
                Side = side,
                Qty = qty,
                LimitPrice = ordType == Limit ? limit : 0,
                StopPrice = ordType == StopOrder ? stop : 0,
                Status = New,
            };
            orders.Add(order.OrderId, order);
            var report = new
            {
                orderID = order.OrderId,
                execID = Guid.NewGuid().ToString(),
                orderNo = order.OrderNo,
                instrumentID = stock.InstrumentId,
                execType = New,
                ordStatus = New,
                ordType,
                side,
                cumQty = 0,
                leavesQty = qty,
                limitPrice = order.LimitPrice,
                timeInForce = 0,
                statusPath = "orders/" + order.OrderId,
            };
            TryFill(order);
            return Json(report);
        }

        private static object Status(ServerOrder order) => new
        {
            orderID = order.OrderId,
            orderNo = order.OrderNo,
            accountNo = order.User.AccountNo,
            instrumentID = order.Stock.InstrumentId,
            execType = order.Status,
            ordStatus = order.Status,
            ordType = order.OrdType,
            side = order.Side,
            orderQty = order.Qty,
            cumQty = order.CumQty,
            leavesQty = order.Status == New ? order.Qty - order.CumQty : 0,
            lastPx = order.LastPx,
            lastQty = order.LastQty,
            limitPrice = order.LimitPrice,
            stopPrice = order.StopPrice,
            timeInForce = 0,
            ordRejReason = order.RejectReason,
            executedWhen = order.ExecutedWhen,
            rateBid = order.Stock.Bid,
            rateAsk = order.Stock.Ask,
        };

        /// <summary>
        /// A market order fills at the touch; a limit order once the touch reaches its limit, at
        /// the limit; a stop order once the touch reaches its stop, at the touch. A buy the
        /// account's cash cannot pay is rejected.
        /// </summary>
        private void TryFill(ServerOrder order)
        {
            var buy = order.Side == "B";
            var touch = buy ? order.Stock.Ask : order.Stock.Bid;
            decimal price;
            switch (order.OrdType)
            {
                case Limit:
                    if (buy ? touch > order.LimitPrice : touch < order.LimitPrice)
                        return;
                    price = order.LimitPrice;
                    break;
                case StopOrder:
                    if (buy ? touch < order.StopPrice : touch > order.StopPrice)
                        return;
                    price = touch;
                    break;
                default:
                    price = touch;
                    break;
            }
            var amount = order.Qty * price;
            if (buy && order.User.Cash < amount)
            {
                order.Status = Rejected;
                order.RejectReason = "Insufficient funds";
                return;
            }
            order.User.Cash += buy ? -amount : amount;
            order.Status = Fill;
            order.CumQty = order.LastQty = order.Qty;
            order.LastPx = price;
            order.ExecutedWhen = DateTime.UtcNow.ToString("o");
        }

        private void QuoteLoop()
        {
            while (running)
            {
                Thread.Sleep(settings.QuoteIntervalMs);
                lock (sync)
                {
                    foreach (var stock in Stocks)
                        stock.Bid = Math.Max(0.01m, stock.Bid + (random.Next(3) - 1) * 0.01m * Math.Max(1, Math.Round(stock.Bid / 100)));
                    foreach (var order in orders.Values.Where(p => p.Status == New).ToList())
                        TryFill(order);
                }
            }
        }
    }
}
