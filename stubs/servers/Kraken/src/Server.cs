// Part of the Kraken stand-in (see Program.cs): the listener, the REST methods and the state (pairs,
// accounts and their balances, socket tokens, orders), all kept under one lock.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace KrakenServer
{
    public class Account
    {
        public string Key;
        public byte[] Secret;
        public long LastNonce;
        public Dictionary<string, decimal> Balances = new Dictionary<string, decimal>();
        public List<Dictionary<string, object>> Trades = new List<Dictionary<string, object>>();
    }

    public class ServerOrder
    {
        public string TxId;
        public Account Account;
        public Pair Pair;
        public string Type;
        public string OrderType;
        public decimal? Price;
        public decimal Volume;
        public decimal VolumeExecuted;
        public string Status;

        public string Description => $"{Type} {Volume.ToString("F8", CultureInfo.InvariantCulture)} {Pair.WsName} @ {(Price == null ? "market" : "limit " + Pair.Format(Price.Value))}";
    }

    public class Server
    {
        private readonly Settings settings;
        private readonly Dictionary<string, Account> tokens = new Dictionary<string, Account>();
        private readonly List<Client> clients = new List<Client>();
        private TcpListener listener;
        private volatile bool running;
        private int lastId;

        public Server(Settings settings)
        {
            this.settings = settings;
            Pairs = File.ReadAllLines(Settings.Resolve(settings.PairsFile))
                .Where(p => p.Trim().Length > 0 && !p.StartsWith("#"))
                .Select(p => p.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                .Select(p => new Pair(p[0], p[1], p[2], p[3], int.Parse(p[4]), decimal.Parse(p[5], CultureInfo.InvariantCulture), Random))
                .ToList();
            Accounts = File.ReadAllLines(Settings.Resolve(settings.KeysFile))
                .Where(p => p.Trim().Length > 0 && !p.StartsWith("#"))
                .Select(p => p.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                .Select(p => new Account
                {
                    Key = p[0],
                    Secret = Convert.FromBase64String(p[1]),
                    Balances = p.Skip(2).Select(b => b.Split('=')).ToDictionary(b => b[0], b => decimal.Parse(b[1], CultureInfo.InvariantCulture))
                })
                .ToList();
        }

        public List<Pair> Pairs { get; }
        public List<Account> Accounts { get; }
        public Dictionary<string, ServerOrder> Orders { get; } = new Dictionary<string, ServerOrder>();
        public Random Random { get; } = new Random();
        public object Sync { get; } = new object();
        public int Port { get; private set; }

        public void Start()
        {
            listener = new TcpListener(IPAddress.Loopback, settings.Port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            running = true;
            new Thread(AcceptLoop) { IsBackground = true, Name = "Kraken accept" }.Start();
            new Thread(QuoteLoop) { IsBackground = true, Name = "Kraken quotes" }.Start();
        }

        public void Stop()
        {
            running = false;
            listener?.Stop();
            lock (Sync)
                foreach (var client in clients.ToList())
                    client.Connection.Close();
        }

        public string NextId(string prefix) => $"{prefix}{Interlocked.Increment(ref lastId):D6}-{Random.Next(0x10000, 0xFFFFF):X5}";

        public Account GetAccount(string token)
        {
            return token != null && tokens.TryGetValue(token, out var account) ? account : null;
        }

        public IEnumerable<Client> ClientsOf(Account account) => clients.Where(p => p.Account == account);

        private void AcceptLoop()
        {
            while (running)
            {
                TcpClient tcp;
                try { tcp = listener.AcceptTcpClient(); }
                catch (Exception) { break; }
                new Thread(() => Serve(tcp)) { IsBackground = true, Name = "Kraken connection" }.Start();
            }
        }

        private void Serve(TcpClient tcp)
        {
            var connection = new Connection(tcp);
            try
            {
                var request = connection.ReadRequest();
                if (request == null)
                    return;
                if (string.Equals(request.Header("Upgrade"), "websocket", StringComparison.OrdinalIgnoreCase))
                {
                    connection.AcceptWebSocket(request);
                    var client = new Client(this, connection);
                    lock (Sync) clients.Add(client);
                    try { client.Run(); }
                    finally { lock (Sync) clients.Remove(client); }
                }
                else
                {
                    string json;
                    lock (Sync) json = JsonConvert.SerializeObject(Rest(request));
                    connection.WriteResponse(200, "OK", json);
                }
            }
            catch (Exception) { }
            finally { connection.Close(); }
        }

        private static object Error(string error) => new { error = new[] { error } };

        private object Rest(HttpRequest request)
        {
            var path = request.Path.Split('?')[0];
            // The query string was cut off above, so a pair filter that Kraken's AssetPairs
            // accepts is ignored, and every pair is listed with only these five fields.
            if (path == "/0/public/AssetPairs" && request.Method == "GET")
                return new
                {
                    error = new string[0],
                    result = Pairs.ToDictionary(p => p.Name, p => new { altname = p.WsName.Replace("/", ""), wsname = p.WsName, @base = p.Base, quote = p.Quote, pair_decimals = p.Decimals })
                };
            if (!path.StartsWith("/0/private/") || request.Method != "POST")
                return Error("EGeneral:Unknown method");
            var account = Accounts.FirstOrDefault(p => p.Key == request.Header("API-Key"));
            if (account == null)
                return Error("EAPI:Invalid key");
            var form = request.Body.Split('&').Select(p => p.Split('=')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => Uri.UnescapeDataString(p[1]));
            if (!form.TryGetValue("nonce", out var nonceText) || !long.TryParse(nonceText, out long nonce))
                return Error("EAPI:Invalid nonce");
            if (request.Header("API-Sign") != Sign(account.Secret, path, nonceText + request.Body))
                return Error("EAPI:Invalid signature");
            // Each signed call must carry a larger nonce than the last one of its key.
            if (nonce <= account.LastNonce)
                return Error("EAPI:Invalid nonce");
            account.LastNonce = nonce;
            // Only GetWebSocketsToken and Balance are answered here. Every other private path,
            // including Kraken's order methods such as AddOrder, gets EGeneral:Unknown method.
            switch (path)
            {
                case "/0/private/GetWebSocketsToken":
                    var token = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
                    // Tokens are never removed or timed out here, whatever the expires value of
                    // 900 says, so a token keeps working for the life of the process. Kraken lets
                    // an unused token lapse after that time.
                    tokens[token] = account;
                    return new { error = new string[0], result = new { token, expires = 900 } };
                case "/0/private/Balance":
                    return new { error = new string[0], result = account.Balances.ToDictionary(p => p.Key, p => p.Value.ToString("F8", CultureInfo.InvariantCulture)) };
            }
            return Error("EGeneral:Unknown method");
        }

        /// <summary>
        /// HMAC-SHA512, keyed with the secret, of the path followed by SHA-256 of nonce and body.
        /// </summary>
        private static string Sign(byte[] secret, string path, string nonceAndBody)
        {
            byte[] hash;
            using (var sha256 = SHA256.Create())
                hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(nonceAndBody));
            var payload = Encoding.UTF8.GetBytes(path).Concat(hash).ToArray();
            using (var hmac = new HMACSHA512(secret))
                return Convert.ToBase64String(hmac.ComputeHash(payload));
        }

        private void QuoteLoop()
        {
            while (running)
            {
                Thread.Sleep(settings.QuoteIntervalMs);
                lock (Sync)
                {
                    foreach (var pair in Pairs)
                    {
                        pair.Walk();
                        foreach (var client in clients)
                            client.SendMarketData(pair);
                        foreach (var order in Orders.Values.Where(p => p.Pair == pair && p.Status == "open").ToList())
                            TryFill(order);
                    }
                    foreach (var client in clients)
                        client.SendHeartbeatIfIdle();
                }
            }
        }

        /// <summary>
        /// A market order fills at once at the touch; a limit order once the touch reaches its
        /// price, at its price. Balances move by the fill; a fill the balance cannot pay cancels
        /// the order.
        /// </summary>
        public void TryFill(ServerOrder order)
        {
            var buy = order.Type == "buy";
            var touch = buy ? order.Pair.Ask : order.Pair.Bid;
            // A fill always takes the whole remaining volume in one trade, at the order's own
            // limit price or at the touch, with no book depth. That means there are never partial
            // fills.
            if (order.Price != null && (buy ? touch > order.Price.Value : touch < order.Price.Value))
                return;
            var price = order.Price ?? touch;
            var qty = order.Volume - order.VolumeExecuted;
            var balances = order.Account.Balances;
            decimal Balance(string asset) => balances.TryGetValue(asset, out var value) ? value : 0;
            // Funds are checked only when the fill happens, so an order the account cannot pay is
            // first accepted and later canceled. Kraken checks funds when the order is placed and
            // rejects it there.
            if (buy ? Balance(order.Pair.Quote) < qty * price : Balance(order.Pair.Base) < qty)
            {
                order.Status = "canceled";
                foreach (var client in ClientsOf(order.Account))
                    client.SendOpenOrder(order, "Insufficient funds");
                return;
            }
            balances[order.Pair.Base] = Balance(order.Pair.Base) + (buy ? qty : -qty);
            balances[order.Pair.Quote] = Balance(order.Pair.Quote) + (buy ? -qty * price : qty * price);
            order.VolumeExecuted += qty;
            order.Status = "closed";
            var trade = new Dictionary<string, object>
            {
                [NextId("T")] = new Dictionary<string, object>
                {
                    ["ordertxid"] = order.TxId,
                    ["pair"] = order.Pair.WsName,
                    ["time"] = Pair.Now(),
                    ["type"] = order.Type,
                    ["ordertype"] = order.OrderType,
                    ["price"] = order.Pair.Format(price),
                    ["vol"] = qty.ToString("F8", CultureInfo.InvariantCulture),
                }
            };
            order.Account.Trades.Add(trade);
            foreach (var client in ClientsOf(order.Account))
            {
                client.SendOwnTrades(new[] { trade });
                client.SendOpenOrder(order, null);
            }
        }
    }
}
