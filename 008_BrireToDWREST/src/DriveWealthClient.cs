/*
 * Runs a session with a brokerage REST API and turns its replies into framework events for the
 * provider. Public calls update tracked state under one lock and pass requests to SendMessage,
 * which performs each on a pool task and puts the resulting response on a queue. The queue's
 * NewItem event hands every response to OnResponseReceived, which dispatches it by message type.
 * After login a timer polls on each tick the status of every order that has a broker id and quotes
 * for all subscribed symbols. Instruments carry the id "symbol|instrument id": quotes use the
 * symbol half, orders the instrument-id half. Logout or a failed session call clears all tracked
 * state.
 */
using BrireTo.DW.REST.API.Items;
using BrireTo.DW.REST.API.Requests;
using BrireTo.DW.REST.API.Responses;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Timers;
using BrireTo.DW.REST.Items;

namespace BrireTo.DW.REST
{
    internal class DriveWealthClient
    {
        private readonly DriveWealth _provider;

        /// <summary>
        /// Set by Connect and cleared by OnLoggedOut; Connect returns early while it is set, and
        /// SendMessage drops requests once it is null.
        /// </summary>
        private HttpClient _client;
        /// <summary>
        /// Sent with every request except session creation; null before login and after logout.
        /// </summary>
        private string _sessionKey;

        /// <summary>
        /// Accounts from the login reply; CreateOrder picks the one whose AccountNo matches the
        /// provider setting.
        /// </summary>
        private readonly HashSet<API.Items.Account> _accounts;
        /// <summary>
        /// Ids of instrument requests still open; a reply or a cancel removes its id, so each
        /// request ends only once.
        /// </summary>
        private readonly HashSet<string> _instrReqIds;
        /// <summary>
        /// Plain symbols (the text before any '|') whose quotes are polled and emitted.
        /// </summary>
        private readonly HashSet<string> _subscribedSymbols;
        /// <summary>
        /// Framework order id to order, held from the create request until a cancel, a reject or a
        /// final status.
        /// </summary>
        private readonly Dictionary<int, Order> _ordersDict;
        /// <summary>
        /// Framework order id to broker order id, filled by the create reply; only these orders are
        /// polled and can be cancelled.
        /// </summary>
        private readonly Dictionary<int, string> _ordersIdsDict;
        /// <summary>
        /// Broker order id to the last status report seen, used to skip repeated identical
        /// statuses.
        /// </summary>
        private readonly Dictionary<string, API.Items.Order> _apiOrdersDict;

        private readonly SyncQueue<IResponse> _responseQueue;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a pool thread and repeats by default; it is
        /// started at login and stopped at logout.
        /// </summary>
        private readonly Timer _updateTimer;

        /// <summary>
        /// Guards the HTTP client, the session key and every collection above.
        /// </summary>
        private readonly object _sync = new object();

        public DriveWealthClient(DriveWealth provider)
        {
            _provider = provider;

            _accounts = new HashSet<API.Items.Account>();
            _instrReqIds = new HashSet<string>();
            _subscribedSymbols = new HashSet<string>();
            _ordersDict = new Dictionary<int, Order>();
            _ordersIdsDict = new Dictionary<int, string>();
            _apiOrdersDict = new Dictionary<string, API.Items.Order>();

            _responseQueue = new SyncQueue<IResponse>();
            _responseQueue.NewItem += ResponseQueue_OnNewItem;

            _updateTimer = new Timer();
            _updateTimer.Elapsed += UpdateTimer_OnElapsed;
        }

        public void Connect(Uri host)
        {
            lock (_sync)
            {
                if (_client != null)
                {
                    return;
                }

                // Host already ends in '/' after the provider's settings check, so request paths
                // resolve beneath it.
                _client = new HttpClient { BaseAddress = host };

                var message = new CreateSessionRequest(_provider.LookupIpAddress)
                {
                    Username = _provider.Username,
                    Password = _provider.Password
                };

                // SendMessage only schedules the call, so the lock is not held while the login
                // request is in flight.
                SendMessage(message);
            }
        }

        public void Disconnect()
        {
            lock (_sync)
            {
                if (_client == null)
                {
                    return;
                }

                // Only the request is sent here; the client, key and tracking are torn down when
                // the cancel reply, or its error, reaches OnLoggedOut.
                var message = new CancelSessionRequest
                {
                    SessionKey = _sessionKey
                };

                SendMessage(message);
            }
        }

        public void InstrumentsRequest(InstrumentDefinitionRequest request)
        {
            lock (_sync)
            {
                IRequest message;
                // A filter symbol gives a search for that one symbol, otherwise all instruments in
                // any trade status are listed; the request id travels as ApiTag so OnInstruments
                // can match the reply.
                if (!string.IsNullOrEmpty(request.FilterSymbol))
                {
                    message = new SearchInstrumentsRequest { Symbols = { request.FilterSymbol }, ApiTag = request.Id};
                }
                else
                {
                    message = new ListAllInstrumentsRequest { TradeStatus = API.Enums.InstrumentTradeStatus.All, ApiTag = request.Id };
                }

                _instrReqIds.Add(request.Id);

                SendMessage(message);
            }
        }

        public void InstrumentRequestCancel(string requestId)
        {
            lock (_sync)
            {
                // Removing the id first makes any later reply for this request be dropped, so the
                // caller sees only this Cancelled end.
                _instrReqIds.Remove(requestId);

                var definition = new OnInstrumentDefinitionEnd(new InstrumentDefinitionEnd
                {
                    RequestId = requestId,
                    Result = RequestResult.Cancelled,
                    Text = @"Instruments request cancelled"
                });
                _provider.OnNewEvent(definition);
            }
        }

        public void Subscribe(string symbol)
        {
            lock (_sync)
            {
                // "XYZ|123" is stored as "XYZ", and a symbol without '|' as given; the set keeps
                // one entry however often a symbol is subscribed, so one Unsubscribe removes it.
                int index = symbol.IndexOf('|');
                if (index >= 0)
                {
                   symbol = symbol.Substring(0, index);
                }

                _subscribedSymbols.Add(symbol);
            }
        }

        public void Unsubscribe(string symbol)
        {
            lock (_sync)
            {
                int index = symbol.IndexOf('|');
                if (index >= 0)
                {
                    symbol = symbol.Substring(0, index);
                }

                _subscribedSymbols.Remove(symbol);
            }
        }

        public void ExecutionCommand(ExecutionCommand command)
        {
            lock (_sync)
            {
                switch (command.Type)
                {
                    case ExecutionCommandType.NewOrder:
                        CreateOrder(command);
                        break;
                    case ExecutionCommandType.CancelOrder:
                        CancelOrder(command);
                        break;
                    // Only new-order and cancel commands are handled; every other command type
                    // yields a provider error.
                    default:
                        EmitError(@"Command Type not supported");
                        break;
                }
            }
        }

        #region Working with Restful API

        private void CreateOrder(ExecutionCommand command)
        {
            // No account exists before login or after logout, so orders sent then are refused
            // here.
            API.Items.Account account = _accounts.FirstOrDefault(acc => acc.AccountNo == _provider.AccountNo);
            if (account == null)
            {
                EmitError(@"Account not found");
                return;
            }

            string instrId = command.Instrument.GetSymbol(_provider.Id);
            // Requires text after the bar: "XYZ|123" yields "123", while "XYZ" or "XYZ|" report an
            // error and nothing is tracked.
            int index = instrId.IndexOf('|');
            if (index < 0 || index == instrId.Length - 1)
            {
                EmitError(@"InstrumentId required");
                return;
            }
            instrId = instrId.Substring(index + 1, instrId.Length - index - 1);

            API.Enums.OrderType ordType;
            switch (command.OrdType)
            {
                case OrderType.Market:
                    ordType = API.Enums.OrderType.Market;
                    break;
                case OrderType.Stop:
                    ordType = API.Enums.OrderType.Stop;
                    break;
                case OrderType.Limit:
                    ordType = API.Enums.OrderType.Limit;
                    break;
                default:
                    EmitError(@"OrderType not supported");
                    return;
            }

            string side;
            switch (command.Side)
            {
                case OrderSide.Buy:
                    side = @"B";
                    break;
                case OrderSide.Sell:
                    side = @"S";
                    break;
                default:
                    EmitError(@"Side not supported");
                    return;
            }

            // Stored before sending so the create reply or its error can find the order by id;
            // Dictionary.Add throws if the same OrderId is already tracked.
            _ordersDict.Add(command.OrderId, command.Order);

            // ApiTag carries the framework order id so replies and errors can be matched back to
            // the order.
            var message = new CreateOrderRequest
            {
                ApiTag = command.OrderId,

                AccountId = account.AccountId,
                AccountNo = account.AccountNo,
                UserId = account.UserId,
                AccountType = account.AccountType,

                InstrumentId = instrId,

                OrdType = ordType,
                Side = side,
                OrderQty = command.Qty
            };

            // Stop orders send the stop price in Price and limit orders send LimitPrice; market
            // orders send neither.
            switch (command.OrdType)
            {
                case OrderType.Stop:
                    message.Price = command.StopPx;
                    break;
                case OrderType.Limit:
                    message.LimitPrice = command.Price;
                    break;
            }

            SendMessage(message);
        }

        private void CancelOrder(ExecutionCommand command)
        {
            // Cancel works only after the create reply has stored the broker id, so an order whose
            // create is still in flight is reported as not found.
            if (!_ordersIdsDict.TryGetValue(command.OrderId, out string orderId)
                || string.IsNullOrEmpty(orderId))
            {
                EmitError(@"Order not found");
                return;
            }

            // The order stays tracked until OnOrderCancelled or a final status removes it.
            var message = new CancelOrderRequest
            {
                ApiTag = command.OrderId,

                OrderId = orderId
            };
            SendMessage(message);
        }

        private void OnResponseReceived(IResponse response)
        {
            // Any positive error code is routed to error handling whatever the message type, so
            // the typed handlers below see only successful replies.
            if (response.ApiError.Code > 0)
            {
                OnErrorReceived(response);
                return;
            }

            // Message types not listed are ignored.
            switch (response.Type)
            {
                case API.Enums.ApiMessageType.CreateSession:
                    OnLoggedIn((CreateSessionResponse)response);
                    break;
                case API.Enums.ApiMessageType.CancelSession:
                    OnLoggedOut(response);
                    break;
                case API.Enums.ApiMessageType.ListAllInstruments:
                case API.Enums.ApiMessageType.SearchInstruments:
                    OnInstruments(response);
                    break;
                case API.Enums.ApiMessageType.MarketData:
                    OnMarketData((MarketDataResponse)response);
                    break;
                case API.Enums.ApiMessageType.CreateOrder:
                    OnOrderCreated((CreateOrderResponse)response);
                    break;
                case API.Enums.ApiMessageType.CancelOrder:
                    OnOrderCancelled((CancelOrderResponse)response);
                    break;
                case API.Enums.ApiMessageType.OrderStatus:
                    OnOrderStatus((OrderStatusResponse)response);
                    break;
            }
        }

        private void OnErrorReceived(IResponse response)
        {
            // When the error is not an API Error object, nothing at all is reported.
            if (!(response.ApiError is API.Items.Error error))
            {
                return;
            }

            API.Enums.ApiMessageType reqType = response.Request.Type;
            // A failed login or logout still ends the session locally: client, key and all
            // tracking are cleared and the logged-out event is raised.
            if (reqType == API.Enums.ApiMessageType.CreateSession ||
                reqType == API.Enums.ApiMessageType.CancelSession)
            {
                OnLoggedOut(response);
            }

            // A failed create ends the order: it is no longer tracked and is reported as rejected.
            if (reqType == API.Enums.ApiMessageType.CreateOrder
                && response.Request.ApiTag is int reqId)
            {
                // Stays null when the order is not tracked, in which case no reject report is
                // sent.
                Order order;
                lock (_sync)
                {
                    if (_ordersDict.TryGetValue(reqId, out order))
                    {
                        _ordersDict.Remove(reqId);
                        _ordersIdsDict.Remove(reqId);
                    }
                }

                if (order != null)
                {
                    var execReport = new ExecutionReport(order)
                    {
                        DateTime = response.DateTime,
                        ExecType = ExecType.Rejected,
                        OrdStatus = OrderStatus.Rejected,
                        Text = error.Message
                    };
                    _provider.OnNewEvent(execReport);
                }
            }

            // Every error, order rejects included, also raises a provider error carrying the API
            // code and message.
            var providerError = new ProviderError(
                response.DateTime,
                ProviderErrorType.System,
                _provider.Id,
                0,
                error.Code,
                error.Message);
            _provider.OnNewEvent(providerError);
        }

        private void OnLoggedIn(CreateSessionResponse response)
        {
            lock (_sync)
            {
                // Stored first so that later requests carry the session header.
                _sessionKey = response.ApiObject.SessionKey;
                foreach (var account in response.ApiObject.Accounts)
                {
                    _accounts.Add(account);
                }

                // The timer starts before the account check; if the check fails, the logout reply
                // stops it again.
                _updateTimer.Interval = _provider.UpdateInterval;
                _updateTimer.Start();

                // Each account is printed on its own line; the "N" format shows cash with group
                // separators and two decimals, for example 1234.5 as 1,234.50 in an
                // invariant-style culture.
                Console.WriteLine(@"DriveWealth Accounts:"
                    + Environment.NewLine
                    + string.Join(Environment.NewLine,
                    response.ApiObject.Accounts.Select(
                        account => string.Format(
                            @"{0} - {1:N} {2} ({3})",
                            account.AccountNo,
                            account.Cash,
                            account.CurrencyId,
                            account.AccountType))));

                // With no matching account, Disconnect sends the session cancel (the lock is
                // re-entrant) and no logged-in event is raised, so the provider never reaches
                // Connected.
                if (_accounts.All(account => account.AccountNo != _provider.AccountNo))
                {
                    EmitError(@"Wrong AccountNo");
                    Disconnect();
                    return;
                }

                _provider.OnNewEvent(new OnLoggedIn(response.DateTime));
            }
        }

        private void OnLoggedOut(IResponse response)
        {
            lock (_sync)
            {
                // The field is cleared before disposing, so send tasks that start later find no
                // client and queue nothing, and a later Connect can create a fresh one.
                var oldClient = _client;
                _client = null;
                oldClient?.Dispose();

                _sessionKey = null;
                // Tracked orders are dropped without any final execution reports.
                _accounts.Clear();
                _instrReqIds.Clear();
                _subscribedSymbols.Clear();
                _ordersDict.Clear();
                _ordersIdsDict.Clear();
                _apiOrdersDict.Clear();

                _updateTimer.Stop();

                _provider.OnNewEvent(new OnLoggedOut(response.DateTime));
            }
        }

        private void OnInstruments(IResponse response)
        {
            // Replies whose ApiTag is not a non-empty string, or whose payload is not an
            // instrument array, are ignored and leave the request open.
            if (!(response.Request.ApiTag is string requestId)
                || string.IsNullOrEmpty(requestId)
                || !(response.ApiObject is API.Items.Instrument[] definitions))
            {
                return;
            }

            var instruments = new List<Instrument>();

            foreach (var instr in definitions)
            {
                InstrumentType instrType;

                // Only Equity and ETF instruments are kept; any other type is skipped.
                switch (instr.InstrumentTypeId)
                {
                    case API.Enums.InstrumentType.Equity:
                        instrType = InstrumentType.Equity;
                        break;
                    case API.Enums.InstrumentType.ETF:
                        instrType = InstrumentType.ETF;
                        break;
                    default:
                        continue;
                }

                // A missing currency maps to id 0.
                int currencyId = string.IsNullOrEmpty(instr.CurrencyId) ? 0 : CurrencyId.GetId(instr.CurrencyId);

                // Symbol "XYZ" with instrument id "123" gives "XYZ|123", which Subscribe and
                // CreateOrder later split at the bar.
                var altId = new AltId(_provider.Id, string.Join(@"|", instr.Symbol, instr.InstrumentId), instr.ExchangeId, currencyId);

                var instrument = new Instrument(instrType, instr.Symbol, instr.Name, currencyId)
                {
                    Exchange = instr.ExchangeId,
                };
                ((List<AltId>)instrument.AltId).Add(altId);
                instrument.Factor = instr.PipMultiplier;
                instrument.Description = instr.Description;
                instruments.Add(instrument);
            }

            // Checked after building the list: if the request was cancelled meanwhile, its id is
            // gone and the results are dropped, since the cancel already sent an end event.
            lock (_sync)
            {
                if (!_instrReqIds.Contains(requestId))
                {
                    return;
                }

                _instrReqIds.Remove(requestId);
            }

            // When nothing matched, only the end event is raised.
            if (instruments.Count > 0)
            {
                var definition = new InstrumentDefinition
                {
                    RequestId = requestId,
                    ProviderId = _provider.Id,
                    Instruments = instruments.ToArray(),
                    TotalNum = instruments.Count
                };
                _provider.OnNewEvent(new OnInstrumentDefinition(definition));
            }

            var definitionEnd = new InstrumentDefinitionEnd
            {
                RequestId = requestId,
                Result = RequestResult.Ok,
                Text = @"Instruments request completed"
            };
            _provider.OnNewEvent(new OnInstrumentDefinitionEnd(definitionEnd));
        }

        private void OnMarketData(MarketDataResponse response)
        {
            foreach (var message in response.ApiObject)
            {
                // Each line is "symbol,bid,ask": "XYZ,10.5,10.6" gives bid 10.5 and ask 10.6;
                // lines with fewer than three fields are skipped and extra fields are ignored.
                string[] parts = message.Split(',');
                if (parts?.Length < 3)
                {
                    continue;
                }

                string symbol = parts[0];
                string bidStr = parts[1];
                string askStr = parts[2];

                lock (_sync)
                {
                    // Quotes for symbols not subscribed are skipped; continue leaves the lock
                    // before the next line.
                    if (!_subscribedSymbols.Contains(symbol))
                    {
                        continue;
                    }
                }

                // Looked up by the plain symbol; a missing instrument or an unparsable price skips
                // the line.
                Instrument instrument = Framework.Current.InstrumentManager.GetBySymbol(symbol);

                if (instrument != null
                    && double.TryParse(bidStr, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double bidPrice)
                    && double.TryParse(askStr, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double askPrice))

                {
                    // Size is fixed at 1, and both sides take the reply's time.
                    var bid = new Bid(response.DateTime, _provider.Id, instrument.Id, bidPrice, 1);
                    var ask = new Ask(response.DateTime, _provider.Id, instrument.Id, askPrice, 1);
                    var quote = new Quote(bid, ask);

                    // Bid and ask are raised first, then the quote built from the same pair.
                    _provider.OnNewEvent(bid);
                    _provider.OnNewEvent(ask);
                    _provider.OnNewEvent(quote);
                }
            }
        }

        public void OnOrderCreated(CreateOrderResponse response)
        {
            API.Items.ExecutionReport report = response.ApiObject;

            Order order;
            lock (_sync)
            {
                // Only replies for tracked orders are handled; ApiTag holds the framework order id
                // set in CreateOrder.
                if (!(response.Request.ApiTag is int reqId)
                    || !_ordersDict.TryGetValue(reqId, out order))
                {
                    return;
                }

                // From here the order is polled and can be cancelled, even if its time in force
                // below is unsupported and no New report is sent.
                _ordersIdsDict[reqId] = report.OrderId;
            }

            TimeInForce timeInForce;
            switch (report.TimeInForce)
            {
                case API.Enums.OrderTimeInForce.Day:
                    timeInForce = TimeInForce.Day;
                    break;
                case API.Enums.OrderTimeInForce.GTC:
                    timeInForce = TimeInForce.GTC;
                    break;
                default:
                    EmitError(@"TimeInForce not supported");
                    return;
            }

            // An unparsable or missing expiry leaves DateTime.MinValue.
            DateTime.TryParse(report.ExpireTimestamp, out DateTime expireTime);

            var execReport = new ExecutionReport(order)
            {
                DateTime = response.DateTime,
                ExecId = report.ExecId,
                CumQty = report.CumQty,
                LeavesQty = report.LeavesQty,
                ExecType = ExecType.New,
                OrdStatus = OrderStatus.New,
                Price = report.LimitPrice,
                TimeInForce = timeInForce,
                ExpireTime = expireTime,
                Text = report.StatusPath
            };
            _provider.OnNewEvent(execReport);
        }

        public void OnOrderCancelled(CancelOrderResponse response)
        {
            Order order;
            lock (_sync)
            {
                if (!(response.Request.ApiTag is int reqId)
                    || !_ordersDict.TryGetValue(reqId, out order))
                {
                    return;
                }

                // Removing both entries stops the timer from polling this order.
                _ordersDict.Remove(reqId);
                _ordersIdsDict.Remove(reqId);
            }

            var execReport = new ExecutionReport(order)
            {
                DateTime = response.DateTime,
                ExecType = ExecType.Cancelled,
                OrdStatus = OrderStatus.Cancelled
            };
            _provider.OnNewEvent(execReport);
        }

        public void OnOrderStatus(OrderStatusResponse response)
        {
            if (!(response.Request.ApiTag is int reqId)
                || !(response.ApiObject is API.Items.Order report))
            {
                return;
            }

            Order order;
            lock (_sync)
            {
                // Status replies arriving after the order has been finished or cancelled find no
                // entry and are ignored.
                if (!_ordersDict.TryGetValue(reqId, out order)
                    || !_ordersIdsDict.ContainsKey(reqId))
                {
                    return;
                }

                // A final fill, cancel or reject stops tracking, so the timer no longer polls the
                // order; because the stored report is removed first, a final status is never
                // skipped as a repeat.
                if (report.ExecType == API.Enums.OrderExecutionType.Fill ||
                    report.ExecType == API.Enums.OrderExecutionType.Cancelled ||
                    report.ExecType == API.Enums.OrderExecutionType.Rejected)
                {
                    _ordersDict.Remove(reqId);
                    _ordersIdsDict.Remove(reqId);
                    _apiOrdersDict.Remove(report.OrderId);
                }

                _apiOrdersDict.TryGetValue(report.OrderId, out var prevReport);
                _apiOrdersDict[report.OrderId] = report;

                // Two polls that both show New with LeavesQty 100 emit only the first; a fill that
                // brings LeavesQty to 60 is emitted. The stored report is replaced even when
                // skipped.
                if (prevReport != null
                    && prevReport.ExecType == report.ExecType
                    && prevReport.OrdStatus == report.OrdStatus
                    && prevReport.LeavesQty == report.LeavesQty)
                {
                    return;
                }
            }

            ExecType execType;
            switch (report.ExecType)
            {
                case API.Enums.OrderExecutionType.New:
                    execType = ExecType.New;
                    break;
                case API.Enums.OrderExecutionType.PartialFill:
                // Partial and full fills both become trade executions; OrdStatus below tells them
                // apart.
                case API.Enums.OrderExecutionType.Fill:
                    execType = ExecType.Trade;
                    break;
                case API.Enums.OrderExecutionType.Cancelled:
                    execType = ExecType.Cancelled;
                    break;
                case API.Enums.OrderExecutionType.Rejected:
                    execType = ExecType.Rejected;
                    break;
                default:
                    EmitError(@"ExecType not supported");
                    return;
            }

            OrderStatus ordStatus;
            switch (report.OrdStatus)
            {
                case API.Enums.OrderStatus.New:
                    ordStatus = OrderStatus.New;
                    break;
                case API.Enums.OrderStatus.PartialFill:
                    ordStatus = OrderStatus.PartiallyFilled;
                    break;
                case API.Enums.OrderStatus.Fill:
                    ordStatus = OrderStatus.Filled;
                    break;
                case API.Enums.OrderStatus.Canceled:
                    ordStatus = OrderStatus.Cancelled;
                    break;
                case API.Enums.OrderStatus.Rejected:
                    ordStatus = OrderStatus.Rejected;
                    break;
                default:
                    EmitError(@"OrdStatus not supported");
                    return;
            }

            TimeInForce timeInForce;
            switch (report.TimeInForce)
            {
                case API.Enums.OrderTimeInForce.Day:
                    timeInForce = TimeInForce.Day;
                    break;
                case API.Enums.OrderTimeInForce.GTC:
                    timeInForce = TimeInForce.GTC;
                    break;
                default:
                    EmitError(@"TimeInForce not supported");
                    return;
            }

            // An unparsable execution time leaves DateTime.MinValue.
            DateTime.TryParse(report.ExecutedWhen, out DateTime transactTime);

            var execReport = new ExecutionReport(order)
            {
                DateTime = response.DateTime,
                CumQty = report.CumQty,
                LeavesQty = report.LeavesQty,
                ExecType = execType,
                OrdStatus = ordStatus,
                Price = report.LimitPrice,
                TimeInForce = timeInForce,
                LastPx = report.LastPx,
                LastQty = report.LastQty,
                OrdQty = report.OrderQty,
                StopPx = report.StopPrice,
                Text = report.OrdRejReason,
                TransactTime = transactTime
            };
            _provider.OnNewEvent(execReport);
        }

        private void FillRequest(IRequest request)
        {
            // Quotes travel as plain text, parsed line by line in OnMarketData; every other
            // message uses JSON.
            if (request.Type == API.Enums.ApiMessageType.MarketData)
            {
                request.Headers.Add(System.Net.HttpRequestHeader.Accept, @"text/plain");
                request.ContentHeaders.Add(System.Net.HttpRequestHeader.ContentType, @"text/plain");
            }
            else
            {
                request.Headers.Add(System.Net.HttpRequestHeader.Accept, @"application/json");
                request.ContentHeaders.Add(System.Net.HttpRequestHeader.ContentType, @"application/json");
            }

            if (request.Type != API.Enums.ApiMessageType.CreateSession)
            {
                // Sent with an empty value when no session key is held.
                request.Headers.Add(@"x-mysolomeo-session-key", _sessionKey ?? string.Empty);
            }
        }

        private void EmitError(string error)
        {
            // Uses local time, unlike replies, which carry the response time.
            var providerError = new ProviderError(
                DateTime.Now,
                ProviderErrorType.System,
                _provider.Id,
                error);
            _provider.OnNewEvent(providerError);
        }
        #endregion

        #region Working with HTTP/HTTPS
        private void SendMessage(IRequest request)
        {
            // Fire and forget: the caller returns at once, and replies may reach the queue in any
            // order.
            System.Threading.Tasks.Task.Run(
                () =>
                {
                    // Runs on the pool thread and reads the session key as it is at that moment.
                    FillRequest(request);

                    string content = null;
                    try
                    {
                        var httpRequest = new HttpRequestMessage(request.Method, request.Path);

                        foreach (string key in request.Headers.AllKeys)
                        {
                            httpRequest.Headers.TryAddWithoutValidation(key, request.Headers[key]);
                        }

                        // Only POST and PUT carry a body; reading Content serializes the request
                        // at this point.
                        if (new[] { HttpMethod.Post, HttpMethod.Put }.Contains(request.Method))
                        {
                            httpRequest.Content = new ByteArrayContent(request.Content);
                            foreach (string key in request.ContentHeaders.AllKeys)
                            {
                                httpRequest.Content.Headers.TryAddWithoutValidation(key, request.ContentHeaders[key]);
                            }
                        }

                        // Blocks inside the pool task; a null client means the session is closed,
                        // and nothing is queued.
                        var httpResponse = _client?.SendAsync(httpRequest).Result;
                        if (httpResponse == null)
                        {
                            return;
                        }

                        // The body is read before the status check, so failed replies keep their
                        // body for GetResponse; if an exception comes before any body is read, its
                        // message becomes the content.
                        content = httpResponse.Content.ReadAsStringAsync().Result;

                        httpResponse.EnsureSuccessStatusCode();
                    }
                    catch (Exception e)
                    {
                        content = content ?? e.Message;
                    }

                    // A response is queued for every send that reached an HTTP client, successful
                    // or not.
                    var response = request.GetResponse(content);
                    _responseQueue.Enqueue(response);
                });
        }

        private void ResponseQueue_OnNewItem(object sender, IResponse response)
        {
            OnResponseReceived(response);
        }

        private void UpdateTimer_OnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            // Sync orders
            Dictionary<int, string> ordersDict;
            lock (_sync)
            {
                // Copied under the lock so replies that change the dictionary do not disturb the
                // loop; the sends happen outside the lock.
                ordersDict = new Dictionary<int, string>(_ordersIdsDict);
            }

            foreach (var pair in ordersDict)
            {
                // One status request per tracked order per tick, tagged with the framework order
                // id so OnOrderStatus can match it.
                var message = new OrderStatusRequest
                {
                    ApiTag = pair.Key,
                    OrderId = pair.Value
                };
                SendMessage(message);
            }

            string[] symbols;
            lock (_sync)
            {
                symbols = _subscribedSymbols.ToArray();
            }

            // No quote request is sent while nothing is subscribed.
            if (symbols.Length == 0)
            {
                return;
            }

            // A single request asks for quotes on all subscribed symbols.
            var request = new MarketDataRequest
            {
                Symbols = symbols
            };
            SendMessage(request);
        }
        #endregion
    }
}
