// Part of the stream server stand-in (see Program.cs): the listener, logins, market data and orders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BrireTo;
using BrireTo.Users.Admin;

namespace StreamServer
{
    public class Server
    {
        private readonly Settings settings;
        private readonly List<Session> sessions = new List<Session>();
        private readonly Dictionary<string, ServerOrder> orders = new Dictionary<string, ServerOrder>();
        private readonly AdminHandler admin;
        private TcpListener listener;
        private volatile bool running;
        private int lastServerOrderId;
        private int lastMessageId;

        public Server(Settings settings)
        {
            this.settings = settings;
            Streamer = new AdminStreamerManager();
            Market = Market.Load(settings.InstrumentsFile);
            Users = StreamServer.Users.Load(settings.UsersFile);
            admin = new AdminHandler(this);
        }

        /// <summary>
        /// Serialises both kinds of session: the framework's events plus the admin commands and
        /// responses.
        /// </summary>
        public StreamerManager Streamer { get; }
        public Market Market { get; }
        public List<User> Users { get; }
        public Settings Settings => settings;

        /// <summary>
        /// The port listened on (the one chosen by the system when the setting is 0).
        /// </summary>
        public int Port { get; private set; }

        /// <summary>
        /// Cleared by the admin's DisconnectProvider: no quotes go out and new orders are rejected.
        /// </summary>
        public bool IsMarketOpen { get; set; } = true;

        /// <summary>
        /// Guards all state; every event is handled under it.
        /// </summary>
        public object Sync { get; } = new object();

        public List<Session> Sessions
        {
            get { lock (sessions) return sessions.ToList(); }
        }

        public IEnumerable<Session> StreamSessions => Sessions.Where(p => p.IsLoggedIn && !p.IsAdmin);

        public IEnumerable<ServerOrder> Orders => orders.Values;

        public void Start()
        {
            listener = new TcpListener(IPAddress.Loopback, settings.Port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            running = true;
            new Thread(AcceptLoop) { IsBackground = true, Name = "StreamServer accept" }.Start();
            new Thread(QuoteLoop) { IsBackground = true, Name = "StreamServer quotes" }.Start();
        }

        public void Stop()
        {
            running = false;
            listener?.Stop();
            foreach (var session in Sessions)
                session.Close();
        }

        private void AcceptLoop()
        {
            while (running)
            {
                try
                {
                    var client = listener.AcceptTcpClient();
                    client.NoDelay = true;
                    // A client that stops reading is dropped rather than stalling everyone.
                    client.SendTimeout = 5000;
                    var session = new Session(this, client);
                    lock (sessions)
                        sessions.Add(session);
                    new Thread(session.Run) { IsBackground = true, Name = "StreamServer session " + session.Id }.Start();
                }
                catch (Exception e)
                {
                    if (running)
                        Console.WriteLine("Accept failed: " + e.Message);
                }
            }
        }

        internal void Remove(Session session)
        {
            lock (sessions)
                sessions.Remove(session);
        }

        /// <summary>
        /// Every interval the prices move; each stream session gets one frame with a bid and an
        /// ask per subscription, then the working orders are matched against the new prices.
        /// </summary>
        private void QuoteLoop()
        {
            while (running)
            {
                Thread.Sleep(settings.QuoteIntervalMs);
                lock (Sync)
                {
                    if (!IsMarketOpen)
                        continue;
                    Market.Step();
                    foreach (var session in StreamSessions)
                    {
                        var quotes = session.Subscriptions.Values.Where(p => p.Instrument != null).SelectMany(Quote).ToArray();
                        if (quotes.Length > 0)
                            session.Send(quotes);
                    }
                    foreach (var order in orders.Values.Where(p => !p.IsDone).ToList())
                        Match(order, false);
                }
            }
        }

        /// <summary>
        /// On the wire a tick's InstrumentId is the request id of the subscription it answers.
        /// </summary>
        private Event[] Quote(Subscription subscription)
        {
            var now = DateTime.Now;
            return new Event[]
            {
                new Bid(now, 0, subscription.RequestId, Market.Bid(subscription.Instrument), 100),
                new Ask(now, 0, subscription.RequestId, Market.Ask(subscription.Instrument), 100),
            };
        }

        public void OnEvent(Session session, Event e)
        {
            lock (Sync)
            {
                if (!session.IsLoggedIn)
                {
                    if (e is OnLogin login)
                        Login(session, login);
                    else
                        session.Close();
                }
                else if (session.IsAdmin)
                    admin.OnEvent(session, e);
                else
                    OnStreamEvent(session, e);
            }
        }

        private void Login(Session session, OnLogin login)
        {
            session.IsAdmin = string.IsNullOrEmpty(login.ProductName);
            var user = Users.FirstOrDefault(p => p.Name == login.UserName);
            if (user == null || user.Password != login.Password)
            {
                session.Logout("Invalid username or password");
                return;
            }
            if (session.IsAdmin)
            {
                if (!user.IsAdmin)
                {
                    session.Logout("User " + user.Name + " is not an administrator");
                    return;
                }
                session.User = user;
                session.LoginTime = DateTime.Now;
                session.Send(new OnLoggedIn());
                return;
            }

            // An empty account logs in to the user's first account.
            var account = string.IsNullOrEmpty(login.Account) ? user.Accounts.FirstOrDefault() : user.Accounts.FirstOrDefault(p => p.Name == login.Account);
            if (account == null)
            {
                session.Logout(string.IsNullOrEmpty(login.Account) ? "User " + user.Name + " has no account" : "Unknown account " + login.Account);
                return;
            }
            session.User = user;
            session.Account = account;
            session.ProductName = login.ProductName;
            session.LoginTime = DateTime.Now;
            var loggedIn = new OnLoggedIn();
            loggedIn[10] = user.NextOrderId;
            loggedIn[11] = account.Name;
            loggedIn[12] = user.Accounts.Select(p => (object)p.Name).ToArray();
            session.Send(loggedIn, AccountData(account));
        }

        private void OnStreamEvent(Session session, Event e)
        {
            switch (e)
            {
                case OnLogout logout:
                    session.Logout("Logged out");
                    break;
                case OnSubscribe subscribe:
                    Subscribe(session, subscribe.Subscription);
                    break;
                case OnUnsubscribe unsubscribe:
                    var s = unsubscribe.Subscription;
                    // The provider unsubscribes by symbol and route, the client by request id.
                    foreach (var subscription in session.Subscriptions.Values.Where(p => s.RequestId != 0 ? p.RequestId == s.RequestId
                        : p.Symbol == s.Symbol && p.ProviderId == s.ProviderId && p.RouteId == s.RouteId).ToList())
                        session.Subscriptions.Remove(subscription.RequestId);
                    break;
                case ExecutionCommand command:
                    switch (command.Type)
                    {
                        case ExecutionCommandType.Send:
                            NewOrder(session, command);
                            break;
                        case ExecutionCommandType.Cancel:
                            Cancel(session, command.OrderId, command.Text);
                            break;
                        case ExecutionCommandType.Replace:
                            Replace(session, command.OrderId, command.Price, command.StopPx, command.Qty, command.Text);
                            break;
                    }
                    break;
                case Command_ command:
                    OnCommand(session, command);
                    break;
                case OnHeartbeat heartbeat:
                    break;
                default:
                    session.Send(Error("Unsupported event " + e));
                    break;
            }
        }

        /// <summary>
        /// A subscription without a symbol only keeps its route ids and gets no data.
        /// </summary>
        private void Subscribe(Session session, Subscription subscription)
        {
            if (!string.IsNullOrEmpty(subscription.Symbol))
            {
                subscription.Instrument = Market.Get(subscription.Symbol);
                if (subscription.Instrument == null)
                {
                    session.Send(new ProviderError(DateTime.Now, ProviderErrorType.Subscription, 0, subscription.RequestId, 0, "Unknown symbol " + subscription.Symbol));
                    return;
                }
            }
            session.Subscriptions[subscription.RequestId] = subscription;
            if (subscription.Instrument == null)
                return;
            var instrument = subscription.Instrument;
            var lastPrice = new BrireTo.LastPrices.LastPrice
            {
                DateTime = DateTime.Now,
                InstrumentId = subscription.RequestId,
                Bid = Market.Bid(instrument),
                Ask = Market.Ask(instrument),
                Trade = Market.Last(instrument),
            };
            session.Send(new Event[] { lastPrice }.Concat(Quote(subscription)).ToArray());
        }

        private void OnCommand(Session session, Command_ command)
        {
            var account = session.Account;
            var from = command[0] as DateTime? ?? DateTime.MinValue;
            var to = command[1] as DateTime? ?? DateTime.MaxValue;
            switch (command.Type)
            {
                case 1:
                    session.Send(List(1, Market.Instruments));
                    break;
                case 24:
                    Cancel(session, (int)command[0], command[1] as string);
                    break;
                case 25:
                    Replace(session, (int)command[0], command[1] as double?, command[2] as double?, (decimal?)(command[3] as double?), command[4] as string);
                    break;
                case 47:
                    // Cancels the session's working orders, of one symbol when slot 0 names one.
                    var symbol = command[0] as string;
                    foreach (var order in orders.Values.Where(p => p.Session == session && !p.IsDone && (symbol == null || p.Instrument.Symbol == symbol)).ToList())
                        Cancel(session, order.Id, command[1] as string);
                    break;
                case 48:
                    // The account's orders: the working ones (slot 2 true) or those placed in the range.
                    bool working = command[2] as bool? == true;
                    session.Send(List(20, orders.Values.Where(p => p.Account == account && (working ? !p.IsDone : p.DateTime >= from && p.DateTime <= to)).Select(p => p.Info)));
                    break;
                case 49:
                    // Slot 0 true ends the subscription.
                    session.OrderInfoSubscribed = command[0] as bool? != true;
                    break;
                case 42:
                    session.Send(List(16, account.Fills.Where(p => p.DateTime >= from && p.DateTime <= to)));
                    break;
                case 43:
                    session.Send(List(17, account.Transactions.Where(p => p.DateTime >= from && p.DateTime <= to)));
                    break;
                case 44:
                    session.Send(List(18, account.Positions.Select(p => Statistics(account, p.Key, p.Value))));
                    break;
                case 45:
                    session.Send(List(19, account.Performance.Where(p => p.DateTime >= from && p.DateTime <= to)));
                    break;
                default:
                    session.Send(Error("Unknown command " + command.Type));
                    break;
            }
        }

        private BrireTo.Portfolios.PortfolioStatisticsResult Statistics(Account account, Instrument instrument, decimal qty)
        {
            double value = (double)qty * Market.Mid(instrument) * instrument.Factor * (double)(Market.Rate(instrument.CurrencyId, account.CurrencyId) ?? 1);
            return new BrireTo.Portfolios.PortfolioStatisticsResult
            {
                Type = (int)instrument.Type,
                Name = instrument.Symbol,
                TotalValue = Math.Abs(value),
                LongValue = Math.Max(value, 0),
                ShortValue = Math.Max(-value, 0),
            };
        }

        /// <summary>
        /// List responses hold the item count in slot 0 and the items in slots 1..count.
        /// </summary>
        private static Response_ List<T>(int type, IEnumerable<T> items)
        {
            var response = new Response_(type);
            var array = items.ToArray();
            response[0] = array.Length;
            for (int i = 0; i < array.Length; i++)
                response[i + 1] = array[i];
            return response;
        }

        private static ProviderError Error(string text)
        {
            return new ProviderError(DateTime.Now, ProviderErrorType.Error, 0, text);
        }

        public BrireTo.Accounts.AccountData AccountData(Account account)
        {
            var data = new BrireTo.Accounts.AccountData { DateTime = DateTime.Now, Account = account.Name };
            data.Values["Currency"] = account.CurrencyName;
            data.Values["Cash"] = account.Cash;
            data.Values["Equity"] = Market.Equity(account);
            foreach (var position in account.Positions)
                data.Values["Position." + position.Key.Symbol] = position.Value;
            return data;
        }

        /// <summary>
        /// Sends the account's values to every stream session logged in to it.
        /// </summary>
        public void PublishAccount(Account account)
        {
            foreach (var session in StreamSessions.Where(p => p.Account == account))
                session.Send(AccountData(account));
        }

        public Account FindAccount(string name)
        {
            return Users.SelectMany(p => p.Accounts).FirstOrDefault(p => p.Name == name);
        }

        #region Orders

        private static string Key(Session session, int orderId) => session.Id + ":" + orderId;

        private void NewOrder(Session session, ExecutionCommand command)
        {
            var instrument = Market.Get(command.Symbol);
            string error = null;
            if (!IsMarketOpen)
                error = "Market is closed";
            else if (instrument == null)
                error = "Unknown symbol " + command.Symbol;
            else if (command.Qty <= 0)
                error = "Invalid quantity " + command.Qty;
            else if ((command.OrdType == OrderType.Limit || command.OrdType == OrderType.StopLimit) && command.Price <= 0)
                error = "Invalid price " + command.Price;
            else if ((command.OrdType == OrderType.Stop || command.OrdType == OrderType.StopLimit) && command.StopPx <= 0)
                error = "Invalid stop price " + command.StopPx;
            else if (command.OrdType != OrderType.Market && command.OrdType != OrderType.Limit && command.OrdType != OrderType.Stop && command.OrdType != OrderType.StopLimit)
                error = "Unsupported order type " + command.OrdType;
            else if (orders.ContainsKey(Key(session, command.OrderId)))
                error = "Duplicate order id " + command.OrderId;
            if (error != null)
            {
                var report = new ExecutionReport
                {
                    DateTime = DateTime.Now, OrderId = command.OrderId, ClOrderId = command.ClOrderId, Symbol = command.Symbol,
                    Account = session.Account.Name, ExecType = ExecType.Rejected, OrdStatus = OrderStatus.Rejected,
                    OrdType = command.OrdType, Side = command.Side, OrdQty = command.Qty, Price = command.Price, StopPx = command.StopPx, Text = error,
                };
                session.Send(report);
                return;
            }

            // The command may name another account of the user; otherwise the session's is used.
            var order = new ServerOrder
            {
                Id = command.OrderId,
                ServerId = "S" + (++lastServerOrderId),
                ClOrderId = command.ClOrderId,
                Session = session,
                Account = session.User.Accounts.FirstOrDefault(p => p.Name == command.Account) ?? session.Account,
                Instrument = instrument,
                Type = command.OrdType,
                Side = command.Side,
                TimeInForce = command.TimeInForce,
                Qty = command.Qty,
                Price = command.Price,
                StopPx = command.StopPx,
                Status = OrderStatus.New,
                DateTime = DateTime.Now,
            };
            orders[Key(session, order.Id)] = order;
            session.User.NextOrderId = Math.Max(session.User.NextOrderId, order.Id + 1);
            Report(order, ExecType.New, null);
            Match(order, true);
        }

        /// <summary>
        /// Fills the whole order when the market reaches it: market orders at once, limits when the
        /// other side is at or through the limit, stops once the market touches the stop. An IOC or
        /// FOK order that does not fill on arrival is cancelled.
        /// </summary>
        private void Match(ServerOrder order, bool isNew)
        {
            var instrument = order.Instrument;
            double bid = Market.Bid(instrument);
            double ask = Market.Ask(instrument);
            bool buy = order.Side == OrderSide.Buy;
            bool fill;
            if ((order.Type == OrderType.Stop || order.Type == OrderType.StopLimit) && !order.StopTriggered)
                order.StopTriggered = buy ? ask >= order.StopPx : bid <= order.StopPx;
            if (order.Type == OrderType.Market)
                fill = true;
            else if (order.Type == OrderType.Stop)
                fill = order.StopTriggered;
            else
                fill = (order.Type == OrderType.Limit || order.StopTriggered) && (buy ? ask <= order.Price : bid >= order.Price);

            if (fill)
                Fill(order, buy ? ask : bid);
            else if (isNew && (order.TimeInForce == TimeInForce.IOC || order.TimeInForce == TimeInForce.FOK))
            {
                order.Status = OrderStatus.Cancelled;
                Report(order, ExecType.Cancelled, "Not filled at once");
            }
        }

        private void Fill(ServerOrder order, double price)
        {
            var account = order.Account;
            var instrument = order.Instrument;
            decimal sign = order.Side == OrderSide.Buy ? 1 : -1;
            account.Positions.TryGetValue(instrument, out decimal position);
            position += sign * order.Qty;
            if (position == 0)
                account.Positions.Remove(instrument);
            else
                account.Positions[instrument] = position;
            account.Cash -= Math.Round(sign * order.Qty * (decimal)(price * instrument.Factor) * (Market.Rate(instrument.CurrencyId, account.CurrencyId) ?? 1), 2);
            account.Fills.Add(new BrireTo.Transactions.Transaction
            {
                DateTime = DateTime.Now, OrderId = order.Id, Symbol = instrument.Symbol, Side = order.Side, Qty = order.Qty, Price = price, Text = order.ServerId,
            });
            Market.LastTrades[instrument] = price;
            RecordPerformance(account);

            order.Status = OrderStatus.Filled;
            order.CumQty = order.Qty;
            order.AvgPx = price;
            var report = Report(order, ExecType.Trade, null, false);
            report.LastQty = order.Qty;
            report.LastPx = price;
            report.ExecId = order.ServerId + "-1";
            order.Session.Send(report);
            PublishOrder(order, report);
            PublishAccount(account);

            foreach (var session in StreamSessions)
            {
                var trades = session.Subscriptions.Values.Where(p => p.Instrument == instrument)
                    .Select(p => (Event)new Trade(DateTime.Now, 0, p.RequestId, price, order.Qty)).ToArray();
                if (trades.Length > 0)
                    session.Send(trades);
            }
        }

        public void RecordPerformance(Account account)
        {
            double equity = (double)Market.Equity(account);
            double peak = account.Performance.Select(p => p.Equity).DefaultIfEmpty(equity).Max();
            account.Performance.Add(new BrireTo.Portfolios.PortfolioPerformanceRecord
            {
                DateTime = DateTime.Now,
                Equity = equity,
                Drawdown = peak > equity ? (peak - equity) / peak : 0,
            });
        }

        private void Cancel(Session session, int orderId, string text)
        {
            orders.TryGetValue(Key(session, orderId), out ServerOrder order);
            if (order == null || order.IsDone)
            {
                RejectChange(session, order, orderId, ExecType.CancelReject, order == null ? "Unknown order " + orderId : "Order " + orderId + " is " + order.Status);
                return;
            }
            order.Status = OrderStatus.Cancelled;
            Report(order, ExecType.Cancelled, text);
        }

        private void Replace(Session session, int orderId, double? price, double? stopPx, decimal? qty, string text)
        {
            orders.TryGetValue(Key(session, orderId), out ServerOrder order);
            if (order == null || order.IsDone || (qty.HasValue && qty.Value <= 0))
            {
                RejectChange(session, order, orderId, ExecType.ReplaceReject,
                    order == null ? "Unknown order " + orderId : order.IsDone ? "Order " + orderId + " is " + order.Status : "Invalid quantity " + qty);
                return;
            }
            // Zero or missing values keep the order's own.
            if (price.GetValueOrDefault() != 0)
                order.Price = price.Value;
            if (stopPx.GetValueOrDefault() != 0)
                order.StopPx = stopPx.Value;
            if (qty.HasValue)
                order.Qty = qty.Value;
            Report(order, ExecType.Replaced, text);
            Match(order, false);
        }

        private void RejectChange(Session session, ServerOrder order, int orderId, ExecType execType, string text)
        {
            if (order != null)
            {
                var report = Report(order, execType, text, false);
                session.Send(report);
                return;
            }
            session.Send(new ExecutionReport
            {
                DateTime = DateTime.Now, OrderId = orderId, Account = session.Account.Name, ExecType = execType, OrdStatus = OrderStatus.Rejected, Text = text,
            });
        }

        private ExecutionReport Report(ServerOrder order, ExecType execType, string text, bool send = true)
        {
            var report = new ExecutionReport
            {
                DateTime = DateTime.Now,
                OrderId = order.Id,
                ClOrderId = order.ClOrderId,
                ProviderOrderId = order.ServerId,
                Account = order.Account.Name,
                InstrumentId = order.Instrument.Id,
                Symbol = order.Instrument.Symbol,
                CurrencyId = order.Instrument.CurrencyId,
                ExecType = execType,
                OrdStatus = order.Status,
                OrdType = order.Type,
                Side = order.Side,
                TimeInForce = order.TimeInForce,
                OrdQty = order.Qty,
                CumQty = order.CumQty,
                LeavesQty = order.IsDone ? 0 : order.Qty - order.CumQty,
                AvgPx = order.AvgPx,
                Price = order.Price,
                StopPx = order.StopPx,
                Text = text,
            };
            if (send)
            {
                order.Session.Send(report);
                PublishOrder(order, report);
            }
            return report;
        }

        /// <summary>
        /// Keeps the order's info and sends it to the user's sessions that subscribed to their
        /// orders (response 21; response 20 lists them on request).
        /// </summary>
        private void PublishOrder(ServerOrder order, ExecutionReport report)
        {
            order.Info = new BrireTo.StreamInfo.StreamOrderInfo
            {
                OrderId = order.Id,
                AccountName = order.Account.Name,
                ClientId = order.Session.Id,
                ClientName = order.Session.User.Name,
                Symbol = order.Instrument.Symbol,
                PriceFormat = order.Instrument.PriceFormat,
                OrderSide = order.Side,
                OrderType = order.Type,
                OrderQty = order.Qty,
                OrderPrice = order.Price,
                OrderStopPrice = order.StopPx,
                OrderStatus = order.Status,
                OrderCumQty = order.CumQty,
                OrderLeavesQty = report.LeavesQty,
                AvgPx = order.AvgPx,
                DateTime = report.DateTime,
                Text = report.Text,
                MessageId = ++lastMessageId,
                Message = report,
            };
            foreach (var session in StreamSessions.Where(p => p.OrderInfoSubscribed && p.User == order.Session.User))
                session.Send(List(21, new[] { order.Info }));
        }

        #endregion
    }
}
