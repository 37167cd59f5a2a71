// Part of the Kraken stand-in (see Program.cs): one WebSocket client, its public channels (trade,
// spread, book-10/25) and private ones (openOrders, ownTrades), and the orders it sends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace KrakenServer
{
    public class Client
    {
        private class Channel
        {
            public int Id;
            public Pair Pair;
            public string Name;
            public int Depth;
            public Dictionary<decimal, decimal> SentBids = new Dictionary<decimal, decimal>();
            public Dictionary<decimal, decimal> SentAsks = new Dictionary<decimal, decimal>();
        }

        private static int lastChannelId;
        private readonly Server server;
        private readonly List<Channel> channels = new List<Channel>();
        private bool openOrders;
        private bool ownTrades;
        private int sequence;
        private bool sentSinceTick;

        public Client(Server server, Connection connection)
        {
            this.server = server;
            Connection = connection;
        }

        public Connection Connection { get; }

        /// <summary>
        /// The account of the token its last private subscription carried.
        /// </summary>
        public Account Account { get; private set; }

        /// <summary>
        /// One Client serves public feeds (trade, spread, book) and private ones (openOrders,
        /// ownTrades, addOrder, cancelOrder) on the same socket, whereas Kraken's WebSocket API v1
        /// serves private feeds and trading only on its separate authenticated endpoint.
        /// </summary>
        public void Run()
        {
            Send(new { connectionID = GetHashCode(), @event = "systemStatus", status = "online", version = "1.9.0" });
            string text;
            while ((text = Connection.ReadMessage()) != null)
            {
                lock (server.Sync)
                {
                    JObject message;
                    try { message = JObject.Parse(text); }
                    catch (JsonException) { Send(new { @event = "error", errorMessage = "Malformed request" }); continue; }
                    Handle(message);
                }
            }
        }

        private void Handle(JObject message)
        {
            switch ((string)message["event"])
            {
                case "subscribe":
                case "unsubscribe":
                    Subscribe(message, (string)message["event"] == "subscribe");
                    break;
                case "addOrder":
                    AddOrder(message);
                    break;
                case "cancelOrder":
                    CancelOrder(message);
                    break;
                case "ping":
                    Send(new { @event = "pong", reqid = (int?)message["reqid"] });
                    break;
                default:
                    Send(new { @event = "error", errorMessage = "Unsupported event" });
                    break;
            }
        }

        private void SendStatus(string pair, string name, int? depth, string channelName, int? channelId, string status, string error)
        {
            var subscription = new Dictionary<string, object> { ["name"] = name };
            if (depth != null)
                subscription["depth"] = depth;
            var reply = new Dictionary<string, object> { ["event"] = "subscriptionStatus", ["status"] = status, ["subscription"] = subscription };
            if (channelId != null)
                reply["channelID"] = channelId;
            if (channelName != null)
                reply["channelName"] = channelName;
            if (pair != null)
                reply["pair"] = pair;
            if (error != null)
                reply["errorMessage"] = error;
            Send(reply);
        }

        private void Subscribe(JObject message, bool subscribe)
        {
            var subscription = message["subscription"] as JObject;
            var name = (string)subscription?["name"];
            if (name == "openOrders" || name == "ownTrades")
            {
                var account = server.GetAccount((string)subscription["token"]);
                if (account == null)
                {
                    SendStatus(null, name, null, name, null, "error", "EGeneral:Invalid arguments:token");
                    return;
                }
                Account = account;
                SendStatus(null, name, null, name, null, subscribe ? "subscribed" : "unsubscribed", null);
                if (name == "openOrders" && (openOrders = subscribe))
                    foreach (var order in server.Orders.Values.Where(p => p.Account == account && p.Status == "open"))
                        SendOpenOrder(order, null);
                if (name == "ownTrades" && (ownTrades = subscribe))
                    SendOwnTrades(account.Trades.Skip(Math.Max(0, account.Trades.Count - 50)));
                return;
            }
            int? depth = name == "book" ? (int?)subscription["depth"] ?? 10 : null;
            var channelName = name == "book" ? "book-" + depth : name;
            foreach (var wsName in (message["pair"] as JArray)?.Select(p => (string)p) ?? new string[] { null })
            {
                var pair = server.Pairs.FirstOrDefault(p => p.WsName == wsName);
                var channel = channels.FirstOrDefault(p => p.Pair == pair && p.Name == channelName);
                string error = null;
                if (pair == null)
                    error = $"Currency pair not supported {wsName}";
                else if (name != "trade" && name != "spread" && name != "book")
                    error = "Subscription name invalid";
                else if (depth != null && depth != 10 && depth != 25)
                    error = "Subscription depth not supported";
                else if (subscribe && channel != null)
                    error = "Already subscribed";
                else if (!subscribe && channel == null)
                    error = "Subscription Not Found";
                if (error != null)
                {
                    SendStatus(wsName, name, depth, null, null, "error", error);
                    continue;
                }
                if (!subscribe)
                {
                    channels.Remove(channel);
                    SendStatus(wsName, name, depth, channelName, channel.Id, "unsubscribed", null);
                    continue;
                }
                channel = new Channel { Id = Interlocked.Increment(ref lastChannelId), Pair = pair, Name = channelName, Depth = depth ?? 0 };
                channels.Add(channel);
                SendStatus(wsName, name, depth, channelName, channel.Id, "subscribed", null);
                if (name != "trade")
                    SendMarketData(channel, false);
            }
        }

        public void SendMarketData(Pair pair)
        {
            foreach (var channel in channels.Where(p => p.Pair == pair))
                SendMarketData(channel, true);
        }

        private void SendMarketData(Channel channel, bool tick)
        {
            var pair = channel.Pair;
            var now = Pair.Now();
            string Volume(decimal volume) => volume.ToString("F8", CultureInfo.InvariantCulture);
            switch (channel.Name)
            {
                case "trade":
                    var price = pair.LastBuy ? pair.Ask : pair.Bid;
                    // Each tick reports exactly one trade, always marked as a limit order ("l")
                    // with an empty misc field, whereas Kraken reports market orders as "m" and
                    // can batch several trades in one message.
                    Send(new object[] { channel.Id, new[] { new[] { pair.Format(price), Volume(pair.LastVolume), now, pair.LastBuy ? "b" : "s", "l", "" } }, channel.Name, pair.WsName });
                    break;
                case "spread":
                    Send(new object[] { channel.Id, new[] { pair.Format(pair.Bid), pair.Format(pair.Ask), now, Volume(pair.Bids[pair.Bid]), Volume(pair.Asks[pair.Ask]) }, channel.Name, pair.WsName });
                    break;
                default:
                    // The first message is a snapshot ("as", "bs"); later ones send the levels
                    // the client holds that went (volume 0) before the new and changed ones.
                    string[][] Changes(bool bids, Dictionary<decimal, decimal> sent)
                    {
                        var top = pair.Top(bids, channel.Depth).ToDictionary(p => p.Key, p => p.Value);
                        var changes = sent.Keys.Where(p => !top.ContainsKey(p)).Select(p => new[] { pair.Format(p), Volume(0), now })
                            .Concat(top.Where(p => !sent.TryGetValue(p.Key, out var v) || v != p.Value).Select(p => new[] { pair.Format(p.Key), Volume(p.Value), now }))
                            .ToArray();
                        sent.Clear();
                        foreach (var level in top)
                            sent[level.Key] = level.Value;
                        return changes;
                    }
                    var a = Changes(false, channel.SentAsks);
                    var b = Changes(true, channel.SentBids);
                    var book = new Dictionary<string, object>();
                    if (a.Length > 0)
                        book[tick ? "a" : "as"] = a;
                    if (b.Length > 0)
                        book[tick ? "b" : "bs"] = b;
                    if (book.Count > 0)
                        Send(new object[] { channel.Id, book, channel.Name, pair.WsName });
                    break;
            }
        }

        public void SendHeartbeatIfIdle()
        {
            if (!sentSinceTick)
                Send(new { @event = "heartbeat" });
            sentSinceTick = false;
        }

        private void AddOrder(JObject message)
        {
            var reqid = (int?)message["reqid"];
            var account = server.GetAccount((string)message["token"]);
            var pair = server.Pairs.FirstOrDefault(p => p.WsName == (string)message["pair"]);
            var type = (string)message["type"];
            var orderType = (string)message["ordertype"];
            decimal.TryParse((string)message["volume"], NumberStyles.Float, CultureInfo.InvariantCulture, out decimal volume);
            decimal.TryParse((string)message["price"], NumberStyles.Float, CultureInfo.InvariantCulture, out decimal price);
            string error = null;
            if (account == null)
                error = "EGeneral:Invalid arguments:token";
            else if (pair == null)
                error = "EQuery:Unknown asset pair";
            else if (type != "buy" && type != "sell")
                error = "EGeneral:Invalid arguments:type";
            else if (orderType != "market" && orderType != "limit")
                error = "EGeneral:Invalid arguments:ordertype";
            else if (volume <= 0)
                error = "EGeneral:Invalid arguments:volume";
            else if (orderType == "limit" && price <= 0)
                error = "EGeneral:Invalid arguments:price";
            else if (type == "buy"
                ? (account.Balances.TryGetValue(pair.Quote, out var cash) ? cash : 0) < volume * (orderType == "limit" ? price : pair.Ask)
                : (account.Balances.TryGetValue(pair.Base, out var held) ? held : 0) < volume)
                error = "EOrder:Insufficient funds";
            if (error != null)
            {
                Send(new { @event = "addOrderStatus", status = "error", errorMessage = error, reqid });
                return;
            }
            var order = new ServerOrder
            {
                TxId = server.NextId("O"),
                Account = account,
                Pair = pair,
                Type = type,
                OrderType = orderType,
                Price = orderType == "limit" ? price : (decimal?)null,
                Volume = volume,
                Status = "open",
            };
            server.Orders.Add(order.TxId, order);
            Send(new { @event = "addOrderStatus", status = "ok", txid = order.TxId, descr = order.Description, reqid });
            foreach (var client in server.ClientsOf(account))
                client.SendOpenOrder(order, null);
            server.TryFill(order);
        }

        private void CancelOrder(JObject message)
        {
            var reqid = (int?)message["reqid"];
            var account = server.GetAccount((string)message["token"]);
            var orders = (message["txid"] as JArray)?.Select(p => server.Orders.TryGetValue((string)p, out var order) ? order : null).ToList();
            string error = null;
            if (account == null)
                error = "EGeneral:Invalid arguments:token";
            else if (orders == null || orders.Count == 0 || orders.Any(p => p == null || p.Account != account))
                error = "EOrder:Unknown order";
            else if (orders.Any(p => p.Status != "open"))
                error = "EOrder:Order not open";
            if (error != null)
            {
                Send(new { @event = "cancelOrderStatus", status = "error", errorMessage = error, reqid });
                return;
            }
            foreach (var order in orders)
                order.Status = "canceled";
            Send(new { @event = "cancelOrderStatus", status = "ok", reqid });
            foreach (var order in orders)
                foreach (var client in server.ClientsOf(account))
                    client.SendOpenOrder(order, "User requested");
        }

        public void SendOpenOrder(ServerOrder order, string reason)
        {
            if (!openOrders || order.Account != Account)
                return;
            var entry = new Dictionary<string, object>
            {
                ["status"] = order.Status,
                ["vol"] = order.Volume.ToString("F8", CultureInfo.InvariantCulture),
                ["vol_exec"] = order.VolumeExecuted.ToString("F8", CultureInfo.InvariantCulture),
                ["descr"] = new Dictionary<string, object>
                {
                    ["pair"] = order.Pair.WsName,
                    ["type"] = order.Type,
                    ["ordertype"] = order.OrderType,
                    ["price"] = order.Pair.Format(order.Price ?? 0),
                    ["order"] = order.Description,
                },
            };
            if (reason != null)
                entry["cancel_reason"] = reason;
            var orders = new Dictionary<string, object> { [order.TxId] = entry };
            // Every openOrders message repeats the whole entry (status, volumes, description),
            // whereas Kraken's updates after the first snapshot carry only the fields that
            // changed.
            Send(new object[] { new[] { orders }, "openOrders", new { sequence = ++sequence } });
        }

        public void SendOwnTrades(IEnumerable<Dictionary<string, object>> trades)
        {
            if (ownTrades)
                Send(new object[] { trades.ToArray(), "ownTrades", new { sequence = ++sequence } });
        }

        private void Send(object message)
        {
            sentSinceTick = true;
            try { Connection.Send(JsonConvert.SerializeObject(message)); }
            catch (Exception) { Connection.Close(); }
        }
    }
}
