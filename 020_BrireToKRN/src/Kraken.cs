/*
 * Connects the framework to a crypto exchange through a signed REST client and up to two web
 * sockets. The public socket carries the trade, spread and book channels. The private socket
 * carries order placement, cancellation, open orders and own trades. OnConnect first fetches a
 * socket token over signed HTTP POST when the private socket is enabled, then opens the sockets
 * through a SocketManager. Once all sockets are open, the market-data maps are reset, balances are
 * requested and the private channels are subscribed. Every incoming frame passes through
 * ProcessSocketMessage, which logs it and dispatches it to a typed OnMessage handler. Market-data
 * maps are guarded by mdSync and order maps by ordSync.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BrireTo.KRN.Design;
using BrireTo.Providers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace BrireTo.KRN
{
    /// <summary>
    /// Acts as data, execution and instrument provider at once; the regions below keep each role's
    /// state apart and share only the sockets, the token and the log.
    /// </summary>
    public class Kraken : Provider, IDataProvider, IProvider, IExecutionProvider, IInstrumentProvider
    {
        public Kraken(Framework framework) : base(framework)
        {
            id = 70;
            name = "Kraken";
            description = "Kraken WebSocket API";
            url = "https://www.kraken.com";
            // Logging is set up first so that the log queue and path exist before any later step
            // can write an entry.
            Init_Logging();
            Init_IProvider();
            Init_IDataProvider();
            Init_IExecutionProvider();
        }

        #region Dynamic properties
        /// <summary>
        /// HttpRequest joins this value and the endpoint path with a single "/", so it should have
        /// no trailing slash; with the default, "public/AssetPairs" becomes the default base
        /// followed by "/public/AssetPairs".
        /// </summary>
        [Category(CATEGORY_HTTP)]
        [DefaultValue(DEFAULT_HTTP_BASE_URL)]
        public string BaseUrl { get; set; } = DEFAULT_HTTP_BASE_URL;
        /// <summary>
        /// Sent as the API-Key header on every POST; OnConnect refuses to open the private socket
        /// when this or the secret is empty.
        /// </summary>
        [Category(CATEGORY_HTTP)]
        [PasswordPropertyText(true)]
        public string ApiKey { get; set; } = string.Empty;
        /// <summary>
        /// Must be Base64 text: GetSign decodes it with Convert.FromBase64String, and a
        /// FormatException from there reaches OnConnect's catch and leaves the provider
        /// disconnected.
        /// </summary>
        [Category(CATEGORY_HTTP)]
        [PasswordPropertyText(true)]
        public string ApiSecretKey { get; set; } = string.Empty;
        #endregion
        #region HTTP Client

        const string CATEGORY_HTTP = "Http";
        const string DEFAULT_HTTP_BASE_URL = "https://api.kraken.com/0";

        /// <summary>
        /// Performs one blocking HTTP call and returns the raw body. A POST gets a nonce body and
        /// signature headers. On a WebException the status is captured for the log and the
        /// exception is thrown on. The finally block logs the status and URI for every outcome, but
        /// logs the body only for non-POST calls. This keeps replies such as the socket token and
        /// balances out of the log.
        /// </summary>
        private string HttpRequest(string urn, string method)
        {
            var uri = new Uri($@"{BaseUrl}/{urn}");
            var http = HttpWebRequest.CreateHttp(uri);
            http.Method = method;
            http.Accept = "application/json";
            // Stays null when the call fails before any response exists, so the log line then
            // shows an empty status before the URI.
            HttpStatusCode? code = null;
            string content = null;
            try
            {
                if (http.Method == HttpMethod.Post.Method)
                {
                    http.ContentType = "application/x-www-form-urlencoded";
                    // Milliseconds since the Unix epoch, so successive POSTs carry growing nonces;
                    // for example, 1,700,000,000,000 ms gives the body "nonce=1700000000000".
                    var nonce = (long)(DateTime.UtcNow - UnixEpoch).TotalMilliseconds;
                    // The body is exactly the text that GetSign hashes, so the two must stay
                    // identical or the signature will not match.
                    var postData = $@"nonce={nonce}";
                    http.Headers.Add(@"API-Key", ApiKey);
                    // Headers are set before GetRequestStream is called, because HttpWebRequest
                    // does not allow header changes once the request stream has been obtained.
                    http.Headers.Add(@"API-Sign", GetSign(uri, nonce, postData));
                    using (var sw = new StreamWriter(http.GetRequestStream()))
                        sw.Write(postData);
                }
                var response = (HttpWebResponse)http.GetResponse();
                code = response.StatusCode;
                using (var sr = new StreamReader(response.GetResponseStream()))
                {
                    content = sr.ReadToEnd();
                    return content;
                }
            }
            catch(WebException ex)
            {
                code = (ex.Response as HttpWebResponse)?.StatusCode;
                // Rethrown after recording the status, so the caller's catch handles the failure
                // while the finally block still logs the status code.
                throw ex;
            }
            finally
            {
                WriteToLog(this, LogType.HTTP, $@"{(int?)code} {uri}");
                // POST bodies are skipped here for the reason given above; GET bodies, such as the
                // asset pair list, are logged in full.
                if (content != null && http.Method != HttpMethod.Post.Method)
                    WriteToLog(this, LogType.HTTP, content);
            }
        }
        /// <summary>
        /// Both wrappers deserialize with Newtonsoft defaults, so fields that are absent from the
        /// reply keep their default values instead of raising an error.
        /// </summary>
        private T HttpGet<T>(string urn) => DeserializeHttpResponse<T>(HttpRequest(urn, HttpMethod.Get.Method));
        private T HttpPost<T>(string urn) => DeserializeHttpResponse<T>(HttpRequest(urn, HttpMethod.Post.Method));
        private T DeserializeHttpResponse<T>(string json) => JsonConvert.DeserializeObject<T>(json);
        /// <summary>
        /// Builds the API-Sign value. It takes SHA-256 of nonce text plus body, prefixes the UTF-8
        /// bytes of the URI path, computes HMAC-SHA512 keyed with the decoded secret, and returns
        /// the result as Base64. For example, nonce 1234 on "private/Balance" hashes
        /// "1234nonce=1234", and the HMAC input is then the path "/0/private/Balance" followed by
        /// those 32 hash bytes.
        /// </summary>
        private string GetSign(Uri uri, long nonce, string postData)
        {
            byte[] hash;
            using (var sha256 = SHA256.Create())
                hash = sha256.ComputeHash(Encoding.UTF8.GetBytes($@"{nonce}{postData}"));

            // AbsolutePath includes the base URL's own path segment, so changing BaseUrl also
            // changes the bytes that are signed.
            var pathAsBytes = Encoding.UTF8.GetBytes(uri.AbsolutePath);
            var payload = new byte[pathAsBytes.Length + hash.Length];
            pathAsBytes.CopyTo(payload, 0);
            hash.CopyTo(payload, pathAsBytes.Length);

            using (var hmacsha512 = new HMACSHA512(Convert.FromBase64String(ApiSecretKey)))
            {
                return Convert.ToBase64String(hmacsha512.ComputeHash(payload));
            }
        }
        #endregion
        #region IDataProvider
        private const bool DEFAULT_TRADE = true;
        private const bool DEFAULT_SPREAD = true;

        /// <summary>
        /// mdSymbols maps an instrument to its exchange symbol, and mdRecords maps that symbol back
        /// to its record; entries are added and removed in pairs under mdSync so that each key in
        /// one map has its partner in the other.
        /// </summary>
        private Dictionary<Instrument, string> mdSymbols;
        private Dictionary<string, MarketDataRecord> mdRecords;
        private object mdSync;

        /// <summary>
        /// Read only when Subscribe creates a record; changing it later does not alter existing
        /// subscriptions, because Unsubscribe uses the flags stored in the record.
        /// </summary>
        [Category("Market Data (defaults)")]
        [DefaultValue(DEFAULT_TRADE)]
        public bool Trade { get; set; } = DEFAULT_TRADE;

        [Category("Market Data (defaults)")]
        [DefaultValue(DEFAULT_SPREAD)]
        public bool Spread { get; set; } = DEFAULT_SPREAD;

        /// <summary>
        /// Null means no book channel. Otherwise its integer value becomes the record's depth and
        /// the subscription depth. Incoming book frames are dispatched only for the "book-10" and
        /// "book-25" channel names.
        /// </summary>
        [Category("Market Data (defaults)")]
        public Depth? Book { get; set; } = null;

        private void Init_IDataProvider()
        {
            mdSymbols = new Dictionary<Instrument, string>();
            mdRecords = new Dictionary<string, MarketDataRecord>();
            mdSync = new object();
        }
        /// <summary>
        /// Runs on each AllOpen. The freshly opened sockets carry no channel subscriptions, so
        /// stale records are dropped and callers must subscribe again.
        /// </summary>
        private void Connected_IDataProvider()
        {
            lock (mdSync)
            {
                mdSymbols.Clear();
                mdRecords.Clear();
            }
        }
        /// <summary>
        /// Ignored when the public socket is not open, with no queuing. A second Subscribe for an
        /// instrument that already has a record does nothing. The record is created under the lock,
        /// but messages are sent after the lock is released.
        /// </summary>
        public override void Subscribe(Instrument instrument)
        {
            if (publicSocket?.IsOpen == true)
            {
                string symbol = instrument.GetSymbol(Id);
                MarketDataRecord record = null;
                var create = false;
                lock (mdSync)
                {
                    if (!mdSymbols.ContainsKey(instrument))
                    {
                        // For example, with Book set to 10, the record gets depth 10 and Level2
                        // true, and the book subscription below asks for depth 10.
                        record = new MarketDataRecord(instrument, Book == null ? default(int?) : (int)Book) { Trades = this.Trade, Quotes = this.Spread, Level2 = (Book != null) };
                        mdSymbols.Add(instrument, symbol);
                        mdRecords.Add(symbol, record);
                        create = true;
                    }
                }
                // Sending outside the lock keeps socket I/O from holding mdSync while incoming
                // handlers wait on it.
                if (create)
                {
                    if (record.Trades)
                        SendSocketMessage(publicSocket, new MsgSubscribe(symbol, new Subscription() { Name = "trade" }));
                    if (record.Quotes)
                        SendSocketMessage(publicSocket, new MsgSubscribe(symbol, new Subscription() { Name = "spread" }));
                    if (record.Level2)
                        SendSocketMessage(publicSocket, new MsgSubscribe(symbol, new Subscription() { Name = "book", Depth = record.Depth.Value }));
                }
            }
        }
        /// <summary>
        /// Sends an unsubscribe for exactly the channels flagged in the stored record, not the
        /// current property values. When the socket is closed, the record stays until the next
        /// AllOpen clears it.
        /// </summary>
        public override void Unsubscribe(Instrument instrument)
        {
            if (publicSocket?.IsOpen == true)
            {
                string symbol;
                MarketDataRecord record = null;
                var remove = false;
                lock (mdSync)
                {
                    if (mdSymbols.TryGetValue(instrument, out symbol))
                    {
                        record = mdRecords[symbol];
                        mdSymbols.Remove(instrument);
                        mdRecords.Remove(symbol);
                        remove = true;
                    }
                }
                if (remove)
                {
                    if (record.Trades)
                        SendSocketMessage(publicSocket, new MsgUnsubscribe(symbol, new Subscription() { Name = "trade" }));
                    if (record.Quotes)
                        SendSocketMessage(publicSocket, new MsgUnsubscribe(symbol, new Subscription() { Name = "spread" }));
                    if (record.Level2)
                        SendSocketMessage(publicSocket, new MsgUnsubscribe(symbol, new Subscription() { Name = "book", Depth = record.Depth.Value }));
                }
            }
        }
        /// <summary>
        /// "subscribed" and "unsubscribed" need no action, because the maps were already updated
        /// when the request was sent.
        /// </summary>
        private void OnSubscriptionStatus_Public(MsgSubscriptionStatus message)
        {
            switch (message.Status)
            {
                case "subscribed":
                case "unsubscribed":
                    break;
                case "error":
                    string symbol = message.Pair;
                    // An error without a pair cannot be tied to a record, so it is only reported.
                    if (symbol == null)
                    {
                        EmitError($@"Error: {message.ErrorMessage}");
                        break;
                    }
                    lock (mdSync)
                    {
                        MarketDataRecord record;
                        // The record is dropped for the whole pair, so a failure on one channel
                        // also stops dispatch of the pair's other channels. Dropping it also lets
                        // a later Subscribe for the instrument create a fresh record.
                        if (mdRecords.TryGetValue(symbol, out record))
                        {
                            mdSymbols.Remove(record.Instrument);
                            mdRecords.Remove(symbol);
                        }
                    }
                    EmitError($@"Subscription: {message.GetSubscription().Name} Error: {message.ErrorMessage}");
                    break;
                default:
                    EmitError($@"Unknown subscription status - {message.Status}");
                    break;
            }
        }
        /// <summary>
        /// Frames for pairs without a record are ignored, for example frames still arriving after
        /// Unsubscribe. Each trade is stamped with the framework clock as local time and with the
        /// exchange's own seconds converted to UTC.
        /// </summary>
        private void OnMessage(MsgTrade message)
        {
            MarketDataRecord record;
            bool found;
            lock (mdSync)
            {
                found = mdRecords.TryGetValue(message.Pair, out record);
            }
            if (found)
            {
                var local = framework.Clock.DateTime;
                var array = message.GetTrades();
                foreach(var item in array)
                {
                    // Side "b" maps to aggressor value 0; any other side string maps to 2.
                    var aggr = item.Side == "b" ? (sbyte)0 : (sbyte)2;
                    EmitData(new BrireTo.Trade(local, GetDateTimeFromSeconds(item.Time), Id, record.Instrument.Id, (double)item.Price, item.Volume, aggr));
                }
            }
        }
        /// <summary>
        /// Emits a Bid or Ask only when that side's price or size differs from the last values
        /// stored in the record. For example, after bid 100 at 1.5, a frame with the same bid and a
        /// new ask emits only an Ask.
        /// </summary>
        private void OnMessage(MsgSpread message)
        {
            MarketDataRecord record;
            bool found;
            lock (mdSync)
            {
                found = mdRecords.TryGetValue(message.Pair, out record);
            }
            if (found)
            {
                var item = message.GetSpread();
                var now = framework.Clock.DateTime;
                if (record.PrevBid != item.Bid || record.PrevBidVolume != item.BidVolume)
                {
                    record.PrevBid = item.Bid;
                    record.PrevBidVolume = item.BidVolume;
                    EmitData(new Bid(now, GetDateTimeFromSeconds(item.Timestamp), Id, record.Instrument.Id, (double)item.Bid, item.BidVolume));
                }
                if (record.PrevAsk != item.Ask || record.PrevAskVolume != item.AskVolume)
                {
                    record.PrevAsk = item.Ask;
                    record.PrevAskVolume = item.AskVolume;
                    EmitData(new Ask(now, GetDateTimeFromSeconds(item.Timestamp), Id, record.Instrument.Id, (double)item.Ask, item.AskVolume));
                }
            }
        }
        /// <summary>
        /// A frame that has both "bs" and "as" is a full snapshot: the record's sorted books are
        /// rebuilt and a Level2Snapshot is emitted. Incremental "b" and "a" entries in the same
        /// frame are then applied through Process, and a single Level2Update collects every change
        /// they cause.
        /// </summary>
        private void OnMessage(MsgBook message)
        {
            MarketDataRecord record;
            bool found;
            lock (mdSync)
            {
                found = mdRecords.TryGetValue(message.Pair, out record);
            }
            if (found)
            {
                var now = framework.Clock.DateTime;
                var bs = message.GetBS();
                var @as = message.GetAS();
                if (bs != null && @as != null)
                {
                    record.Bids.Clear();
                    record.Asks.Clear();
                    // The Select fills record.Bids as a side effect, so ToArray is needed to run
                    // it before the snapshot is emitted. SortedList.Add throws if a price repeats
                    // within the snapshot.
                    var bids = bs.Select(p => { record.Bids.Add(p.Price, p.Volume); return new Bid(now, GetDateTimeFromSeconds(p.Timestamp), Id, record.Instrument.Id, (double)p.Price, p.Volume); }).ToArray();
                    var asks = @as.Select(p => { record.Asks.Add(p.Price, p.Volume); return new Ask(now, GetDateTimeFromSeconds(p.Timestamp), Id, record.Instrument.Id, (double)p.Price, p.Volume); }).ToArray();
                    EmitData(new Level2Snapshot(now, Id, record.Instrument.Id, bids, asks));
                }
                var levels = new List<Level2>();
                // Applies one side's updates to the sorted book for that side, which is ordered by
                // ascending price, and appends a Level2 item for each change. The item's index is
                // the price's position in that list.
                void Process(BookEntry[] entries, SortedList<decimal, decimal> list, Level2Side side)
                {
                    if (entries != null)
                        Array.ForEach(entries, entry =>
                        {
                            var price = entry.Price;
                            var volume = entry.Volume;
                            if (list.ContainsKey(price))
                            {
                                var index = list.IndexOfKey(price);
                                // A volume of zero removes the level; the Delete item carries the
                                // stored volume, because the update itself holds zero.
                                if (volume == 0)
                                {
                                    levels.Add(new Level2(now, Id, record.Instrument.Id, (double)price, list.Values[index], side, Level2UpdateAction.Delete, index));
                                    list.RemoveAt(index);
                                }
                                else
                                {
                                    levels.Add(new Level2(now, Id, record.Instrument.Id, (double)price, volume, side, Level2UpdateAction.Change, index));
                                    // Updating through the indexer keeps the level's position, so
                                    // the Change item's index stays valid.
                                    list[price] = volume;
                                }
                            }
                            else
                            {
                                list.Add(price, volume);
                                // Inserting can push the book past its depth. For example, with
                                // depth 10 the list reaches 11 entries and index 10 is the last
                                // one. If that last entry is the price just inserted, it is
                                // removed and nothing is emitted for it.
                                if (list.Count > record.Depth.Value)
                                {
                                    var index = list.Count - 1;
                                    if (list.Keys[index] == price)
                                    {
                                        list.RemoveAt(index);
                                        return;
                                    }
                                    levels.Add(new Level2(now, Id, record.Instrument.Id, (double)list.Keys[index], list.Values[index], side, Level2UpdateAction.Delete, index - 1));
                                    list.RemoveAt(index);
                                }
                                // IndexOfKey is read after any eviction, so the New item gives the
                                // price's final position.
                                levels.Add(new Level2(now, Id, record.Instrument.Id, (double)price, volume, side, Level2UpdateAction.New, list.IndexOfKey(price)));
                            }
                        });
                }
                Process(message.GetB(), record.Bids, Level2Side.Bid);
                Process(message.GetA(), record.Asks, Level2Side.Offer);
                if (levels.Count > 0)
                    EmitData(new Level2Update(now, Id, record.Instrument.Id, levels.ToArray()));
            }
        }

        /// <summary>
        /// Seconds may be fractional; for example, 1.5 gives the epoch plus 1.5 seconds, in UTC.
        /// </summary>
        private DateTime GetDateTimeFromSeconds(decimal seconds) => UnixEpoch.AddSeconds((double)seconds);

        /// <summary>
        /// Shared by the request nonce and all exchange timestamps, so both are measured from the
        /// same UTC origin.
        /// </summary>
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        #endregion
        #region IExecutionProvider
        /// <summary>
        /// orderTrackers maps a TXID to its tracker, and orderTXIDs maps a framework order Id to
        /// its TXID. Both are filled and cleared in pairs under ordSync. The two pending maps hold
        /// commands by request id until the matching status reply arrives.
        /// </summary>
        private Dictionary<string, OrderTracker> orderTrackers;
        private Dictionary<int, string> orderTXIDs;
        private Dictionary<int, ExecutionCommand> pendingNewCommands;
        private Dictionary<int, ExecutionCommand> pendingCancelCommands;
        private object ordSync;
        /// <summary>
        /// Init_IExecutionProvider runs only from the constructor, so request ids and the order
        /// maps are not reset on reconnect; GetNextReqId hands out 1 first.
        /// </summary>
        private int nextReqId;

        private void Init_IExecutionProvider()
        {
            orderTrackers = new Dictionary<string, OrderTracker>();
            orderTXIDs = new Dictionary<int, string>();
            pendingNewCommands = new Dictionary<int, ExecutionCommand>();
            pendingCancelCommands = new Dictionary<int, ExecutionCommand>();
            ordSync = new object();
            nextReqId = 0;
        }
        /// <summary>
        /// Runs only when the private socket is open. The blocking balance call is moved to
        /// Task.Run so the socket state handler is not held up. Order is State, then one Cash
        /// record per asset, then the openOrders and ownTrades subscriptions. A balance failure is
        /// reported but does not stop the subscriptions. token holds a value here, because the
        /// private socket is created only after the token was obtained.
        /// </summary>
        private void Connected_IExecutionProvider()
        {
            if (privateSocket?.IsOpen == true)
            {
                Task.Run(() =>
                {
                    EmitAccountData(new AccountData(framework.Clock.DateTime, AccountDataType.State, string.Empty, Id, Id));
                    // Request all cash balances
                    try
                    {
                        var response = HttpPost<RspAccountBalance>("private/Balance");
                        if (response.error.Length == 0)
                        {
                            foreach (var item in response.result)
                            {
                                var data = new AccountData(framework.Clock.DateTime, AccountDataType.Cash, string.Empty, Id, Id);
                                // Each asset key is passed on exactly as the exchange returns it,
                                // with its balance as the value.
                                data.Fields.Add("AccountBalance", item.Key, item.Value);
                                EmitAccountData(data);
                            }
                        }
                        else
                            EmitError($@"AccountBalance: Error={string.Join(";", response.error)}");
                    }
                    catch (Exception ex)
                    {
                        EmitError(ex);
                    }
                    // Subscribe for orders updates
                    SendSocketMessage(privateSocket, new MsgSubscribe(new Subscription() { Name = "openOrders", Token = token.Value.token }));
                    // Subscribe for trade updates
                    SendSocketMessage(privateSocket, new MsgSubscribe(new Subscription() { Name = "ownTrades", Token = token.Value.token }));
                });
            }
        }

        private int GetNextReqId() => Interlocked.Increment(ref nextReqId);
        /// <summary>
        /// Only the three command types below are routed; a Reject is issued only when the private
        /// socket is not open.
        /// </summary>
        public override void Send(ExecutionCommand command)
        {
            if (privateSocket?.IsOpen == true)
            {
                switch (command.Type)
                {
                    case ExecutionCommandType.NewOrder:
                        SendExecutionCommand_Send(command);
                        break;
                    case ExecutionCommandType.CancelOrder:
                        SendExecutionCommand_Cancel(command);
                        break;
                    case ExecutionCommandType.ReplaceOrder:
                        SendExecutionCommand_Replace(command);
                        break;
                }
            }
            else
                Reject(command, "Private socket is not connected");
        }
        private void SendExecutionCommand_Send(ExecutionCommand command)
        {
            var msg = new AddOrder()
            {
                Token = token.Value.token,
                Pair = command.Instrument.GetSymbol(Id),
                Volume = command.Qty
            };
            // Order types other than Market and Limit are rejected before a request id is taken,
            // so nothing is left pending for them.
            switch (command.OrdType)
            {
                case OrderType.Market:
                    msg.OrderType = @"market";
                    break;
                case OrderType.Limit:
                    msg.OrderType = @"limit";
                    // The framework price is a double and is converted to decimal for the message;
                    // market orders leave Price unset.
                    msg.Price = (decimal)command.Price;
                    break;
                default:
                    Reject(command, $@"Unsupported OrdType - {command.OrdType}");
                    return;
            }
            switch (command.Side)
            {
                case OrderSide.Buy:
                    msg.Type = @"buy";
                    break;
                case OrderSide.Sell:
                    msg.Type = @"sell";
                    break;
            }
            // The command is stored under its ReqId before sending, so a reply that arrives at
            // once still finds it.
            msg.ReqId = GetNextReqId();
            lock (ordSync)
                pendingNewCommands.Add(msg.ReqId, command);
            SendSocketMessage(privateSocket, new MsgAddOrder(msg));
        }
        /// <summary>
        /// Works only for orders whose TXID is known, either from an "ok" add reply or from
        /// OnLinkActiveOrder.
        /// </summary>
        private void SendExecutionCommand_Cancel(ExecutionCommand command)
        {
            string txId;
            bool found;
            lock (ordSync)
                found = orderTXIDs.TryGetValue(command.OrderId, out txId);
            if (found)
            {
                var msg = new CancelOrder()
                {
                    ReqId = GetNextReqId(),
                    Token = token.Value.token,
                    TXID = txId
                };
                lock (ordSync) pendingCancelCommands.Add(msg.ReqId, command);
                SendSocketMessage(privateSocket, new MsgCancelOrder(msg));
            }
        }
        /// <summary>
        /// Replace is answered with an OrderReplaceReject that keeps the order's current status,
        /// for any order this provider has linked.
        /// </summary>
        private void SendExecutionCommand_Replace(ExecutionCommand command)
        {
            OrderTracker tracker = null;
            bool found;
            lock (ordSync)
            {
                found = orderTXIDs.TryGetValue(command.OrderId, out string txId);
                if (found)
                    tracker = orderTrackers[txId];
            }
            if (found)
            {
                var report = CreateExecutionReport(tracker, ExecType.OrderReplaceReject, tracker.Order.Status);
                report.Text = "Unsupported operation";
                EmitExecutionReport(report, true);
            }
        }
        private void OnSubscriptionStatus_Private(MsgSubscriptionStatus message)
        {
        }

        private void OnMessage(MsgAddOrderStatus message)
        {
            ExecutionCommand command;
            var found = false;
            lock (ordSync)
                if (found = pendingNewCommands.TryGetValue(message.ReqId, out command))
                    pendingNewCommands.Remove(message.ReqId);
            if (found)
            {
                OrderTracker tracker;
                switch (message.Status)
                {
                    case "ok":
                        // The tracker is keyed by the TXID the exchange assigned, which later
                        // cancels and own trades refer to.
                        tracker = new OrderTracker(command.Order, message.TXID);
                        lock (ordSync)
                        {
                            orderTrackers.Add(message.TXID, tracker);
                            orderTXIDs.Add(command.OrderId, message.TXID);
                        }
                        break;
                    case "error":
                        Reject(command, message.ErrorMessage);
                        return;
                    default:
                        // The command has already been removed from the pending map, so an unknown
                        // status leaves the order with no report.
                        EmitError($@"AddOrderStatus: Unknown Status - {message.Status}");
                        return;
                }
                EmitExecutionReport(tracker, ExecType.New, OrderStatus.New);
            }
            else
                EmitError($@"AddOrderStatus: Unknown ReqId - {message.ReqId}");
        }
        /// <summary>
        /// The order is unlinked only on an "ok" reply. After any other reply, fills for that TXID
        /// are still matched.
        /// </summary>
        private void OnMessage(MsgCancelOrderStatus message)
        {
            ExecutionCommand command;
            var found = false;
            // Unlike the add path, the lookup and the removal happen under two separate locks; the
            // removal below is repeated inside the second one.
            lock (ordSync)
                found = pendingCancelCommands.TryGetValue(message.ReqId, out command);
            if (found)
            {
                OrderTracker tracker;
                lock (ordSync)
                {
                    // The pending entry is removed whatever the outcome, so a late duplicate reply
                    // for the same ReqId is reported as unknown.
                    pendingCancelCommands.Remove(message.ReqId);
                    // A cancel reply arriving after the order was already removed by a full fill
                    // is ignored.
                    if (!orderTXIDs.TryGetValue(command.OrderId, out var txId) || !orderTrackers.TryGetValue(txId, out tracker))
                        return;
                    if (message.Status == "ok")
                    {
                        orderTXIDs.Remove(command.OrderId);
                        orderTrackers.Remove(txId);
                    }
                }
                // Statuses other than "ok" and "error" produce no report.
                switch (message.Status)
                {
                    case "ok":
                        EmitExecutionReport(tracker, ExecType.Canceled, OrderStatus.Cancelled);
                        break;
                    case "error":
                        EmitExecutionReport(tracker, ExecType.OrderCancelReject, tracker.Order.Status);
                        break;
                }
            }
            else
                EmitError($@"CancelOrderStatus: Unknown ReqId - {message.ReqId}");
        }
        /// <summary>
        /// Open-order updates become AccountData Order records; they are not matched to trackers
        /// and do not produce execution reports.
        /// </summary>
        private void OnMessage(MsgOpenOrders message)
        {
            Array.ForEach(message.GetOpenOrders(), EmitOpenOrder);
        }
        /// <summary>
        /// Builds one AccountData record per order and adds each field only when its value is
        /// present. Unknown status, side or type strings simply leave that field out.
        /// </summary>
        private void EmitOpenOrder(OpenOrder order)
        {
            var data = new AccountData(framework.Clock.DateTime, AccountDataType.Order, string.Empty, Id, Id);
            data.Fields.Add("Order.ID", order.TXID);
            OrderStatus? status = null;
            switch (order.Status)
            {
                case "pending":
                    status = OrderStatus.PendingNew;
                    break;
                case "open":
                    // For example, "open" with VolExec 0.5 gives PartiallyFilled. A null VolExec
                    // makes the lifted comparison false, so the result is New.
                    status = order.VolExec > 0 ? OrderStatus.PartiallyFilled : OrderStatus.New;
                    break;
                case "canceled":
                    status = OrderStatus.Cancelled;
                    break;
                case "closed":
                    status = OrderStatus.Filled;
                    break;
            }
            if (status != null)
                data.Fields.Add("Order.Status", status);
            if (order.Descr != null)
            {
                var descr = order.Descr.Value;
                data.Fields.Add("Symbol", descr.Pair);
                OrderSide? side = null;
                switch (descr.Type)
                {
                    case "buy":
                        side = OrderSide.Buy;
                        break;
                    case "sell":
                        side = OrderSide.Sell;
                        break;
                }
                if (side != null)
                    data.Fields.Add("Order.Side", side.Value);
                OrderType? orderType = null;
                switch (descr.OrderType)
                {
                    case "market":
                        orderType = OrderType.Market;
                        break;
                    case "limit":
                        orderType = OrderType.Limit;
                        break;
                }
                if (orderType != null)
                    data.Fields.Add("Order.Type", orderType.Value);
                if (descr.Price != null)
                    data.Fields.Add("Order.Price", descr.Price.Value);
                if (!string.IsNullOrEmpty(descr.Order))
                    data.Fields.Add("Order.Text", descr.Order);
            }
            if (order.Vol != null)
                data.Fields.Add("Order.Qty", order.Vol.Value);
            if (order.VolExec != null)
                data.Fields.Add("Order.CumQty", order.VolExec.Value);
            EmitAccountData(data);
        }
        private void OnMessage(MsgOwnTrades message)
        {
            // Trades whose TXID has no tracker are skipped, as are trades whose tracker.Add
            // returns false.
            Array.ForEach(message.GetOwnTrades(), trade =>
            {
                OrderTracker tracker;
                bool found;
                lock (ordSync)
                    found = orderTrackers.TryGetValue(trade.OrderTXID, out tracker);
                if (found && tracker.Add(trade))
                {
                    OrderStatus ordStatus;
                    if (tracker.LeavesQty > 0)
                        ordStatus = OrderStatus.PartiallyFilled;
                    else
                    {
                        // A fully filled order is unlinked from both maps, so later trades or
                        // cancel replies for its TXID find nothing.
                        ordStatus = OrderStatus.Filled;
                        lock (ordSync)
                        {
                            orderTrackers.Remove(tracker.TXID);
                            orderTXIDs.Remove(tracker.Order.Id);
                        }
                    }
                    var report = CreateExecutionReport(tracker, ExecType.Trade, ordStatus);
                    // LastPx and LastQty come from the tracker after Add, so they describe this
                    // trade, while the cumulative fields describe the whole order.
                    report.LastPx = (double)tracker.LastPx;
                    report.LastQty = tracker.LastQty;
                    EmitExecutionReport(report, true);
                }
            });
        }
        /// <summary>
        /// Copies the tracker's cumulative state into a new report, stamped with the framework
        /// clock. Decimal prices are converted to double for the report.
        /// </summary>
        private ExecutionReport CreateExecutionReport(OrderTracker tracker, ExecType execType, OrderStatus orderStatus)
        {
            var report = new ExecutionReport(tracker.Order);
            report.DateTime = framework.Clock.DateTime;
            report.ExecType = execType;
            report.OrdStatus = orderStatus;
            report.ProviderOrderId = tracker.TXID;
            report.AvgPx = (double)tracker.AvgPx;
            report.CumQty = tracker.CumQty;
            report.LeavesQty = tracker.LeavesQty;
            return report;
        }
        private void EmitExecutionReport(OrderTracker tracker, ExecType execType, OrderStatus orderStatus) => EmitExecutionReport(CreateExecutionReport(tracker, execType, orderStatus), true);
        /// <summary>
        /// Restores tracking for an order that is already live, using its ProviderOrderId as the
        /// TXID. Dictionary.Add throws if the order or TXID is already linked.
        /// </summary>
        protected override void OnLinkActiveOrder(Order order)
        {
            var txId = (string)order.ProviderOrderId;
            if (string.IsNullOrEmpty(txId))
                EmitError("Can't link an order without ProviderOrderId");
            else
            {
                lock (ordSync)
                {
                    orderTrackers.Add(txId, new OrderTracker(order, txId));
                    orderTXIDs.Add(order.Id, txId);
                }
            }
        }
        #endregion
        #region IInstrumentProvider
        /// <summary>
        /// Runs a blocking GET of all asset pairs and maps each pair to an Instrument. It then
        /// applies the request's filters and emits one definition holding every match, followed by
        /// an end message. Both an exchange error list and an exception end the request as Failed.
        /// </summary>
        public override void Send(InstrumentDefinitionRequest request)
        {
            try
            {
                // https://api.kraken.com/0/public/AssetPairs
                var response = HttpGet<RspAssetPairs>("public/AssetPairs");
                if (response.error.Length == 0)
                {
                    var instruments = response.result.Select(p =>
                      {
                          string ccyBase = "";
                          string ccyQuote = "";
                          // The wsname is split at its first "/"; when there is none, or it is the
                          // first character, both codes stay empty.
                          int n = p.Value.wsname.IndexOf("/");
                          if (n > 0)
                          {
                              ccyQuote = p.Value.wsname.Substring(n + 1);
                              ccyBase = p.Value.wsname.Substring(0, n);
                          }
                          // Prefixed fiat codes are reduced to their plain three-letter form, on
                          // whichever side they appear.
                          if (ccyQuote == "ZEUR") ccyQuote = "EUR";
                          if (ccyBase == "ZEUR") ccyBase = "EUR";
                          if (ccyQuote == "ZGBP") ccyQuote = "GBP";
                          if (ccyBase == "ZGBP") ccyBase = "GBP";
                          if (ccyQuote == "ZUSD") ccyQuote = "USD";
                          if (ccyBase == "ZUSD") ccyBase = "USD";
                          if (ccyQuote == "ZAUD") ccyQuote = "AUD";
                          if (ccyBase == "ZAUD") ccyBase = "AUD";
                          if (ccyQuote == "ZJPY") ccyQuote = "JPY";
                          if (ccyBase == "ZJPY") ccyBase = "JPY";
                          if (ccyQuote == "ZCHF") ccyQuote = "CHF";
                          if (ccyBase == "ZCHF") ccyBase = "CHF";
                          if (ccyQuote == "ZCAD") ccyQuote = "CAD";
                          if (ccyBase == "ZCAD") ccyBase = "CAD";
                          // For the quote side, several of these renames test the pair's quote
                          // field, while the base side tests the code taken from the wsname. For
                          // example, "XBT/USD" becomes base BTC and quote USD.
                          if (p.Value.quote == "1INCH") ccyQuote = "x1INCH";
                          if (ccyBase == "1INCH") ccyBase = "x1INCH";
                          if (p.Value.quote == "ETH2.S") ccyQuote = "ETH2";
                          if (ccyBase == "ETH2.S") ccyBase = "ETH2";
                          if (p.Value.quote == "XETC") ccyQuote = "ETC";
                          if (ccyBase == "XETC") ccyBase = "ETC";
                          if (p.Value.quote == "XETH") ccyQuote = "ETH";
                          if (ccyBase == "XETH") ccyBase = "ETH";
                          if (p.Value.quote == "XLTC") ccyQuote = "LTC";
                          if (ccyBase == "XLTC") ccyBase = "LTC";
                          if (p.Value.quote == "XXBT" || ccyQuote == "XBT") ccyQuote = "BTC";
                          if (ccyBase == "XXBT" || ccyBase == "XBT") ccyBase = "BTC";
                          if (p.Value.quote == "XXDG" || ccyQuote == "XDG") ccyQuote = "DOGE";
                          if (ccyBase == "XXDG" || ccyBase == "XDG") ccyBase = "DOGE";
                          if (p.Value.quote == "XXLM") ccyQuote = "XLM";
                          if (ccyBase == "XXLM") ccyBase = "XLM";
                          if (p.Value.quote == "XXMR") ccyQuote = "XMR";
                          if (ccyBase == "XXMR") ccyBase = "XMR";

                          // For example, BTC and USD give the symbol "BTCUSD".
                          var symbol = $@"{ccyBase}{ccyQuote}";
                          var type = InstrumentType.CurrencySpot;
                          // A pair is Forex only when neither code is crypto; one crypto side is
                          // enough to keep CurrencySpot.
                          if (!CurrencyId.IsCrypto(ccyBase) && !CurrencyId.IsCrypto(ccyQuote))
                              type = InstrumentType.CurrencyForex;
                          var instrument = new Instrument(type, symbol, string.Empty, 148)
                          {
                              PriceFormat = $@"F{p.Value.pair_decimals}",
                              TickSize = Convert.ToDouble($@"1E-0{p.Value.pair_decimals}"),
                              Exchange = @"Brireto",
                              CCY1 = CurrencyId.GetId(ccyBase),
                              CCY2 = CurrencyId.GetId(ccyQuote),
                              CurrencyId = CurrencyId.GetId(ccyQuote),
                              Description = $@"{ccyBase} vs {ccyQuote}"
                          };
                          // The wsname is kept as this provider's alternate symbol, while the
                          // joined symbol is stored under the second AltId.
                          instrument.AltId.Add(new AltId(Id, p.Value.wsname, @"Kraken", CurrencyId.GetId(ccyBase)));
                          instrument.AltId.Add(new AltId(47, symbol, @"Brireto", CurrencyId.GetId(ccyBase)));
                          return instrument;
                      }).Where(p =>
                        {
                            // Matches by prefix, ignoring case under the current culture; for
                            // example, the filter "btc" keeps "BTCUSD".
                            if (!string.IsNullOrEmpty(request.FilterSymbol) && !p.Symbol.StartsWith(request.FilterSymbol, StringComparison.CurrentCultureIgnoreCase))
                                return false;
                            if (request.FilterType != null)
                                if (p.Type != request.FilterType)
                                    return false;
                            return true;
                        }).ToArray();
                    EmitInstrumentDefinition(new InstrumentDefinition()
                    {
                        RequestId = request.Id,
                        ProviderId = Id,
                        Instruments = instruments,
                        TotalNum = instruments.Length
                    });
                    EmitInstrumentDefinitionEnd(request.Id, RequestResult.Succeeded, $@"{instruments.Length:n0} instrument(s) found");
                }
                else
                    EmitInstrumentDefinitionEnd(request.Id, RequestResult.Failed, string.Join(";", response.error));
            }
            catch (System.Exception ex)
            {
                EmitInstrumentDefinitionEnd(request.Id, RequestResult.Failed, ex.Message);
            }
        }
        void IInstrumentProvider.Cancel(string requestId) => EmitError("Operation is not supported");

        #endregion
        #region IProvider
        private void Init_IProvider()
        {
            publicSocket = null;
            privateSocket = null;
            token = null;
        }
        /// <summary>
        /// Acts only from Disconnected and needs at least one socket enabled. For the private
        /// socket, keys and a token must come first, and any failure returns to Disconnected before
        /// a socket is created. Status becomes Active only later, when the SocketManager reports
        /// AllOpen.
        /// </summary>
        protected override void OnConnect()
        {
            if (Status == ProviderStatus.Disconnected)
            {
                if (PublicSocketSettings.Enabled || PrivateSocketSettings.Enabled)
                {
                    Status = ProviderStatus.Connecting;
                    if (PrivateSocketSettings.Enabled)
                    {
                        if (string.IsNullOrEmpty(ApiKey) || string.IsNullOrEmpty(ApiSecretKey))
                        {
                            EmitError("ApiKey and/or ApiSecretKey are not set");
                            Status = ProviderStatus.Disconnected;
                            return;
                        }
                        try
                        {
                            var response = HttpPost<RspWebSocketsToken>("private/GetWebSocketsToken");
                            if (response.error.Length == 0)
                            {
                                token = response.result;
                            }
                            else
                            {
                                EmitError(string.Join(";", response.error));
                                Status = ProviderStatus.Disconnected;
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            EmitError(ex);
                            Status = ProviderStatus.Disconnected;
                            return;
                        }
                        // MaxRequestRate limits outgoing messages per one-second window; null
                        // means no valve. The public default is 30.
                        privateSocket = new KrakenWebSocket(SocketType.Private, SocketScheme, PrivateSocketSettings.EndPoint, PrivateSocketSettings.MaxRequestRate == null ? null : new SocketOutletValve(TimeSpan.FromSeconds(1), PrivateSocketSettings.MaxRequestRate.Value));
                    }
                    if (PublicSocketSettings.Enabled)
                    {
                        publicSocket = new KrakenWebSocket(SocketType.Public, SocketScheme, PublicSocketSettings.EndPoint, PublicSocketSettings.MaxRequestRate == null ? null : new SocketOutletValve(TimeSpan.FromSeconds(1), PublicSocketSettings.MaxRequestRate.Value));
                    }
                    // Disabled sockets are left null and filtered out, so the manager holds only
                    // the sockets that are being opened.
                    var sockets = new KrakenWebSocket[] { privateSocket, publicSocket }.Where(p => p != null).ToArray();

                    // Open all sockets asynchronously
                    socketManager = new SocketManager(sockets);
                    // Handlers are attached before OpenAll so that no early state change or
                    // message is missed.
                    socketManager.SocketSetStateChanged += SocketManager_SocketSetStateChanged;
                    socketManager.SocketError += SocketManager_SocketError;
                    socketManager.SocketInformation += SocketManager_SocketInformation;
                    socketManager.SocketMessage += SocketManager_SocketMessage;
                    socketManager.OpenAll();
                }
                else
                    EmitError("You should enable at least one socket");
            }
        }
        /// <summary>
        /// Acts only while Active or Connecting; the final Disconnected status and the cleanup
        /// happen when AllClosed arrives.
        /// </summary>
        protected override void OnDisconnect()
        {
            if (Status == ProviderStatus.Active || Status == ProviderStatus.Connecting)
            {
                Status = ProviderStatus.Disconnecting;
                // Closes all sockets
                socketManager.CloseAll();
            }
        }
        /// <summary>
        /// On AllOpen, the maps are reset and the private channels requested before Status turns
        /// Active. On AllClosed, every socket reference and the token are dropped, so the next
        /// OnConnect starts from scratch.
        /// </summary>
        private void SocketManager_SocketSetStateChanged(object sender, SocketSetStateEventArgs e)
        {
            switch (e.State)
            {
                case SocketSetState.AllOpen:
                    Connected_IDataProvider();
                    Connected_IExecutionProvider();
                    Status = ProviderStatus.Active;
                    break;
                case SocketSetState.AllClosed:
                    socketManager = null;
                    privateSocket = null;
                    publicSocket = null;
                    token = null;
                    Status = ProviderStatus.Disconnected;
                    break;
            }
        }
        private void SocketManager_SocketError(object sender, SocketErrorEventArgs e)
        {
            // Each socket error is both logged against its socket and raised to the framework.
            WriteToLog(e.Socket, LogType.ERROR, $@"{e.Exception}");
            EmitError(e.Exception);
        }
        private void SocketManager_SocketInformation(object sender, SocketInformationEventArgs e)
        {
            WriteToLog(e.Socket, LogType.INFO, e.Text);
        }
        /// <summary>
        /// Frames that no handler claims are reported with their full JSON text.
        /// </summary>
        private void SocketManager_SocketMessage(object sender, SocketMessageEventArgs e)
        {
            var socket = e.Socket;
            var json = e.Json;
            if (!ProcessSocketMessage(socket, json))
                EmitError($@"[{socket.SocketType}] Unhandled incoming message - {json}");
        }
        private void OnMessage(KrakenWebSocket socket, MsgSystemStatus message)
        {
            EmitMessage($@"[{socket.SocketType}] System status: status={message.Status} version={message.Version}");
        }
        /// <summary>
        /// Heartbeats need no action, but having a handler marks them as handled so they are not
        /// reported as unhandled.
        /// </summary>
        private void OnMessage(KrakenWebSocket socket, MsgHeartbeat message)
        {
        }
        /// <summary>
        /// Routes the status by socket, because only the public handler keeps subscription state.
        /// </summary>
        private void OnMessage(KrakenWebSocket socket, MsgSubscriptionStatus message)
        {
            switch (socket.SocketType)
            {
                case SocketType.Public:
                    OnSubscriptionStatus_Public(message);
                    break;
                case SocketType.Private:
                    OnSubscriptionStatus_Private(message);
                    break;
            }
        }
        #endregion
        #region Logging

        /// <summary>
        /// The public socket may log heartbeat, trade, spread and book frames, with only heartbeats
        /// on by default. The private socket may log only heartbeats, and none by default.
        /// </summary>
        private const IncomingMessageType DEFAULT_PUBLIC_LOG_MESSAGE_TYPE = IncomingMessageType.Heartbeat;
        private const IncomingMessageType ALLOWED_PUBLIC_LOG_MESSAGE_TYPE = IncomingMessageType.Heartbeat | IncomingMessageType.Trade | IncomingMessageType.Spread | IncomingMessageType.Book;
        private const IncomingMessageType DEFAULT_PRIVATE_LOG_MESSAGE_TYPE = IncomingMessageType.None;
        private const IncomingMessageType ALLOWED_PRIVATE_LOG_MESSAGE_TYPE = IncomingMessageType.Heartbeat;

        [Category("Logging")]
        [DisplayName("Enabled")]
        [DefaultValue(DEFAULT_LOGGING_ENABLED)]
        public bool LoggingEnabled { get; set; } = DEFAULT_LOGGING_ENABLED;

        [Category("Logging")]
        public string LogPath { get; set; }

        [Category("Logging")]
        [DisplayName("Public")]
        [DefaultValue(IncomingMessageType.Heartbeat)]
        [TypeConverter(typeof(IncomingMessageTypeTypeConverter))]
        [AllowedIncomingMessageType(ALLOWED_PUBLIC_LOG_MESSAGE_TYPE)]
        public IncomingMessageType PublicLogMessageType { get; set; } = DEFAULT_PUBLIC_LOG_MESSAGE_TYPE;

        [Category("Logging")]
        [DisplayName("Private")]
        [DefaultValue(IncomingMessageType.None)]
        [TypeConverter(typeof(IncomingMessageTypeTypeConverter))]
        [AllowedIncomingMessageType(ALLOWED_PRIVATE_LOG_MESSAGE_TYPE)]
        public IncomingMessageType PrivateLogMessageType { get; set; } = DEFAULT_PRIVATE_LOG_MESSAGE_TYPE;

        /// <summary>
        /// Sets the default log folder and a queue whose consumer is the LogEntry overload of
        /// WriteToLog; no file is opened until the first entry.
        /// </summary>
        private void Init_Logging()
        {
            LogPath = Installation.CommonAppDataFolders.Logs.FullName;
            logQueue = new SyncQueue_<LogEntry>(WriteToLog);
            logCurrentDate = null;
            logWriter = null;
        }

        private void WriteToLog(object logSource, LogType logType, string message) => WriteToLog(logSource, logType, null, message);
        /// <summary>
        /// Entries that pass the filters are timestamped in UTC at enqueue time, so file order and
        /// date follow enqueue order.
        /// </summary>
        private void WriteToLog(object logSource, LogType logType, IncomingMessageType? messageType, string message)
        {
            if (LoggingEnabled && IsMessageTypeAllowed(logSource, messageType))
            {
                var logEntry = new LogEntry(DateTime.UtcNow, GetLogSourceAsString(logSource), logType, message);
                logQueue.Enqueue(logEntry);
            }
        }
        /// <summary>
        /// Opens a new file whenever the UTC date of an entry changes, appending to any existing
        /// file named "{Name} yyyy-MM-dd.log". If the folder is missing, the date is still
        /// recorded, so entries are dropped until the date changes again.
        /// </summary>
        private void WriteToLog(LogEntry logEntry)
        {
            if (logCurrentDate == null || logCurrentDate != logEntry.Timestamp.Date)
            {
                logCurrentDate = logEntry.Timestamp.Date;
                logWriter?.Close();
                if (Directory.Exists(LogPath))
                    logWriter = new StreamWriter(Path.Combine(LogPath, $@"{Name} {logCurrentDate:yyyy-MM-dd}.log"), true) { AutoFlush = true };
                else
                    logWriter = null;
            }
            logWriter?.WriteLine($@"{logEntry.Timestamp:yyyy-MM-dd HH:mm:ss.fff} [{logEntry.LogSource}] [{logEntry.LogType}] {logEntry.Message}");
        }

        private const bool DEFAULT_LOGGING_ENABLED = true;

        /// <summary>
        /// Entries without a message type always pass. Socket entries whose type is outside that
        /// socket's allowed set also pass. Types inside the set pass only when selected. For
        /// example, a public Trade with only Heartbeat selected is dropped, while a public
        /// SubscriptionStatus, which is outside the set, passes.
        /// </summary>
        private bool IsMessageTypeAllowed(object logSource, IncomingMessageType? messageType)
        {
            if (messageType != null)
                switch (logSource)
                {
                    case KrakenWebSocket socket:
                        switch (socket.SocketType)
                        {
                            case SocketType.Public:
                                if ((ALLOWED_PUBLIC_LOG_MESSAGE_TYPE).HasFlag(messageType))
                                    return PublicLogMessageType.HasFlag(messageType);
                                break;
                            case SocketType.Private:
                                if ((ALLOWED_PRIVATE_LOG_MESSAGE_TYPE).HasFlag(messageType))
                                    return PrivateLogMessageType.HasFlag(messageType);
                                break;
                            default:
                                throw new ArgumentException($@"Unknown SocketType - {socket.SocketType}");
                        }
                        break;
                }
            return true;
        }
        /// <summary>
        /// Sockets are named by their type and this provider by a fixed name; any other source
        /// falls back to its ToString text.
        /// </summary>
        private string GetLogSourceAsString(object logSource)
        {
            switch (logSource)
            {
                case KrakenWebSocket socket: return $@"{socket.SocketType}";
                case Kraken _: return @"Kraken";
            }
            return $@"{logSource}";
        }
        #endregion
        #region Sockest
        /// <summary>
        /// Hidden from the property grid; these strings carry the nested socket settings as JSON
        /// for saving and loading.
        /// </summary>
        [Browsable(false)]
        public string PublicSocketSettingsStr { get => PublicSocketSettings.ToJson(); set => PublicSocketSettings.FromJson(value); }
        [Browsable(false)]
        public string PrivateSocketSettingsStr { get => PrivateSocketSettings.ToJson(); set => PrivateSocketSettings.FromJson(value); }

        const string CATEGORY_SOCKETS = "Sockets";
        /// <summary>
        /// Passed to every socket created in OnConnect together with each end point.
        /// </summary>
        const string DEFAULT_SOCKET_SCHEME = "wss";
        /// <summary>
        /// The scheme the socket end points are opened with; "ws" reaches a plain local server.
        /// </summary>
        [Category(CATEGORY_SOCKETS)]
        [DefaultValue(DEFAULT_SOCKET_SCHEME)]
        public string SocketScheme { get; set; } = DEFAULT_SOCKET_SCHEME;
        /// <summary>
        /// Enabled by default with a rate of 30 messages per second.
        /// </summary>
        [Category(CATEGORY_SOCKETS)]
        [DisplayName("Public")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public SocketSettings PublicSocketSettings { get; } = new SocketSettings()
        {
            Enabled = true,
            EndPoint = "ws.kraken.com",
            MaxRequestRate = 30
        };
        /// <summary>
        /// Disabled by default, because it needs ApiKey, ApiSecretKey and a socket token.
        /// </summary>
        [Category(CATEGORY_SOCKETS)]
        [DisplayName("Private")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public SocketSettings PrivateSocketSettings { get; } = new SocketSettings()
        {
            Enabled = false,
            EndPoint = "ws-auth.kraken.com"
        };
        private SocketManager socketManager;
        private KrakenWebSocket publicSocket;
        private KrakenWebSocket privateSocket;
        /// <summary>
        /// Obtained in OnConnect and cleared on AllClosed; private messages carry it, and
        /// SendSocketMessage masks it in the log.
        /// </summary>
        private WebSocketsToken? token;
        /// <summary>
        /// Object frames are dispatched on their event name, and array frames on their channel
        /// name. The frame is logged with its type before its handler runs, so the log line comes
        /// before any effects. A false return means no handler matched, and the caller reports the
        /// frame as unhandled.
        /// </summary>
        private bool ProcessSocketMessage(KrakenWebSocket socket, string json)
        {
            Action action = null;
            IncomingMessageType? messageType = null;
            JContainer message = JsonConvert.DeserializeObject<JContainer>(json);
            switch (message.Type)
            {
                case JTokenType.Object:
                    {
                        var item = ((IncomingMessage)message).To<MsgGeneral>();
                        switch (item.Event)
                        {
                            case @"systemStatus":
                                action = () => OnMessage(socket, item.To<MsgSystemStatus>());
                                messageType = IncomingMessageType.SystemStatus;
                                break;
                            case @"subscriptionStatus":
                                action = () => OnMessage(socket, item.To<MsgSubscriptionStatus>());
                                messageType = IncomingMessageType.SubscriptionStatus;
                                break;
                            case @"heartbeat":
                                action = () => OnMessage(socket, item.To<MsgHeartbeat>());
                                messageType = IncomingMessageType.Heartbeat;
                                break;
                            case @"addOrderStatus":
                                action = () => OnMessage(item.To<MsgAddOrderStatus>());
                                messageType = IncomingMessageType.AddOrderStatus;
                                break;
                            case @"cancelOrderStatus":
                                action = () => OnMessage(item.To<MsgCancelOrderStatus>());
                                messageType = IncomingMessageType.CancelOrderStatus;
                                break;
                        }
                    }
                    break;
                case JTokenType.Array:
                    {
                        var item = ((IncomingMessage)message).To<MsgArray>();
                        switch (item.ChannelName)
                        {
                            case @"trade":
                                action = () => OnMessage(item.To<MsgTrade>());
                                messageType = IncomingMessageType.Trade;
                                break;
                            case @"spread":
                                action = () => OnMessage(item.To<MsgSpread>());
                                messageType = IncomingMessageType.Spread;
                                break;
                            case @"book-10":
                            case @"book-25":
                                action = () => OnMessage(item.To<MsgBook>());
                                messageType = IncomingMessageType.Book;
                                break;
                            case @"openOrders":
                                action = () => OnMessage(item.To<MsgOpenOrders>());
                                messageType = IncomingMessageType.OpenOrders;
                                break;
                            case @"ownTrades":
                                action = () => OnMessage(item.To<MsgOwnTrades>());
                                messageType = IncomingMessageType.OwnTrades;
                                break;
                        }
                    }
                    break;
            }
            // Unmatched frames have a null type, and untyped entries always pass the filter, so
            // every unhandled frame is logged.
            WriteToLog(socket, LogType.IN, messageType, json);
            action?.Invoke();
            return action != null;
        }
        /// <summary>
        /// Serializes and logs the message before sending. Any occurrence of the current token in
        /// the logged text is replaced with "***", but the socket still receives the unmasked JSON.
        /// </summary>
        private void SendSocketMessage(KrakenWebSocket socket, OutgoingMessage message)
        {
            var json = JsonConvert.SerializeObject(message);
            var secret = token?.token;
            WriteToLog(socket, LogType.OUT, string.IsNullOrEmpty(secret) ? json : json.Replace(secret, "***"));
            socket.SendMessage(json);
        }
        /// <summary>
        /// Filled in Init_Logging; the writer and current date change only inside the queue
        /// consumer.
        /// </summary>
        private SyncQueue_<LogEntry> logQueue;
        private DateTime? logCurrentDate;
        private StreamWriter logWriter;
        #endregion
    }
}
