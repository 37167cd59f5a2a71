/*
 * Speaks a binary event protocol over one TCP socket: ConnectAsync opens the socket, sends a login
 * event and starts a long-running reader loop, while the public Send methods and subscription
 * calls serialize single events onto the same stream. The reader reads batches of events, rewrites
 * incoming identifiers back to local ones and raises matching .NET events on its own thread.
 * Subscriptions are kept in two dictionaries under one lock so a tick's request id can be turned
 * into the subscribed instrument's id. Order ids pass through OrderIdMap in both directions.
 * Status moves Disconnected, Connecting, Connected on the login reply, then Disconnecting and
 * Disconnected when the reader loop exits.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BrireTo.ST
{
    /// <summary>
    /// BrireTos API client for streaming quotes and trading.
    /// </summary>
    public class BriretoStreamClient
    {
        /// <summary>
        /// Serializes outgoing events and deserializes incoming ones; shared by SendEventAsync and
        /// the reader loop.
        /// </summary>
        private StreamerManager streamerManager;

        /// <summary>
        /// Last request id handed out; SubscribeAsync pre-increments it under subscriptionsSync, so
        /// the first subscription gets 1, and a login reply does not reset it.
        /// </summary>
        private volatile int nextRequestId;
        /// <summary>
        /// Keyed by request id, which incoming ticks and last prices carry in their InstrumentId
        /// field.
        /// </summary>
        private Dictionary<int, Subscription> subscriptionsById;
        /// <summary>
        /// Keyed by instrument so a repeated SubscribeAsync for the same instrument is a no-op.
        /// </summary>
        private Dictionary<Instrument, Subscription> subscriptionsByInstrument;
        /// <summary>
        /// Guards both subscription dictionaries together so they always hold the same set of
        /// subscriptions.
        /// </summary>
        private object subscriptionsSync;

        /// <summary>
        /// Created in ConnectAsync; every send and the reader loop use its stream, so nothing can
        /// be sent before ConnectAsync has run.
        /// </summary>
        private System.Net.Sockets.TcpClient tcpClient;

        /// <summary>
        /// Translates local order ids to the remote ids sent on the wire and back again for
        /// execution reports.
        /// </summary>
        private OrderIdMap orderIdMap;

        public BriretoStreamClient()
        {
            streamerManager = new StreamerManager(true);

            nextRequestId = 0;


            subscriptionsById = new Dictionary<int, Subscription>();
            subscriptionsByInstrument = new Dictionary<Instrument, Subscription>();
            subscriptionsSync = new object();

            orderIdMap = new OrderIdMap();

            Status = ProviderStatus.Disconnected;
        }


        public string Account { get; private set; }
        public string[] Accounts { get; private set; }


        public ProviderStatus Status { get; private set; }

        /// <summary>
        /// Raises StatusChanged only on an actual change, so setting Connected twice fires once;
        /// changes made by the reader loop raise it on that background thread.
        /// </summary>
        private void SetStatus(ProviderStatus status)
        {
            if (Status != status)
            {
                Status = status;
                OnStatusChanged();
            }
        }

        public event EventHandler StatusChanged;

        private void OnStatusChanged()
        {
            StatusChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler<DataEventArgs<Exception>> Error;

        private void OnError(Exception exception)
        {   
            Error?.Invoke(this, new DataEventArgs<Exception>(exception));
        }

        public event EventHandler<DataEventArgs<Event>> UnknownEvent;

        private void OnUnknownEvent(Event @event)
        { 
            UnknownEvent?.Invoke(this, new DataEventArgs<Event>(@event));
        }

        public event EventHandler ForcedLogout;

        private void OnForcedLogout()
        {
            ForcedLogout?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler<TickEventArgs> Tick;

        private void OnTick(Tick tick)
        {
            this.Tick?.Invoke(this, new TickEventArgs(tick));
        }

        public event EventHandler<BrireTo.LastPrices.LastPriceEventArgs> LastPrice;

        private void OnLastPrice(BrireTo.LastPrices.LastPrice lastPrice)
        {
            LastPrice?.Invoke(this, new BrireTo.LastPrices.LastPriceEventArgs(lastPrice));
        }

        public event AccountDataEventHandler AccountData;

        private void OnAccountData(BrireTo.Accounts.AccountData data)
        {
            AccountData?.Invoke(this, new AccountDataEventArgs(data));
        }

        public event TransactionListEventHandler TransactionList;

        private void OnTransactionList(BrireTo.Transactions.Transaction[] transactions)
        {
            TransactionList?.Invoke(this, new TransactionListEventArgs(transactions));
        }

        public event AccountTransactionListEventHandler AccountTransactionList;

        private void OnAccountTransactionList(BrireTo.Transactions.AccountTransaction[] accountTransactions)
        {
            AccountTransactionList?.Invoke(this, new AccountTransactionListEventArgs(accountTransactions));
        }

        public event PortfolioPerformanceRecordListEventHandler PortfolioPerformanceRecordList;

        private void OnPortfolioPerformanceRecordList(BrireTo.Portfolios.PortfolioPerformanceRecord[] records)
        {
            PortfolioPerformanceRecordList?.Invoke(this, new PortfolioPerformanceRecordListEventArgs(records));
        }

        public event PortfolioStatisticsResultListEventHandler PortfolioStatisticsResultList;

        private void OnPortfolioStatisticsResultList(BrireTo.Portfolios.PortfolioStatisticsResult[] results)
        {
            PortfolioStatisticsResultList?.Invoke(this, new PortfolioStatisticsResultListEventArgs(results));
        }


        public event EventHandler<ExecutionReportEventArgs> ExecutionReport;

        private void OnExecutionReport(ExecutionReport report)
        {
            ExecutionReport?.Invoke(this, new ExecutionReportEventArgs(report));
        }

        /// <summary>
        /// Returns silently unless the status is Disconnected, so a second call while Connecting or
        /// Connected does nothing. On return the status is still Connecting; it becomes Connected
        /// only when the reader loop receives the login reply.
        /// </summary>
        public async Task ConnectAsync(string host, int port, string product, string username, string password, string account)
        {
            
            if (Status == ProviderStatus.Disconnected)
            {
                SetStatus(ProviderStatus.Connecting);
                try
                {
                    // NoDelay turns off Nagle batching so small events go out as soon as they are
                    // written.
                    tcpClient = new System.Net.Sockets.TcpClient() { NoDelay = true };
                    await tcpClient.ConnectAsync(host, port);
                    // A null account is sent as an empty string.
                    OnLogin e = new OnLogin(DateTime.Now)
                    {
                        ProductName = product,
                        UserName = username,
                        Password = password,
                        Account = account ?? string.Empty,
                    };
                    await SendEventAsync(e);

                    // The reader is started only after the login event is written, and the task is
                    // not awaited, so this method returns without waiting for the login reply.
                    Task.Factory.StartNew(ProcessIncomingMessages, TaskCreationOptions.LongRunning);

                }
                catch (Exception ex)
                {
                    // Any failure in connecting or sending the login closes the socket and returns
                    // the status to Disconnected before the exception is rethrown to the caller.
                    if (tcpClient.Connected)
                    {
                        tcpClient.Close();
                    }
                    SetStatus(ProviderStatus.Disconnected);
                    throw ex;
                }
            }

        }

        /// <summary>
        /// Only acts when Connected; it sends a logout and leaves the status at Disconnecting, and
        /// Disconnected is set by the reader loop once the server's logged-out event ends it.
        /// </summary>
        public async Task DisconnectAsync(string reason = "")
        {

            if (Status == ProviderStatus.Connected)
            {
                SetStatus(ProviderStatus.Disconnecting);
                OnLogout e = new OnLogout(DateTime.Now) { Reason = reason };
                await SendEventAsync(e);
                //NOTE: status will be updated when processing msgLoggedOut event
            }
        }


        /// <summary>
        /// The subscription is registered under the lock, but the send happens after it because
        /// await cannot appear inside a lock body; subscriptions registered before the login reply
        /// arrives are wiped when it does.
        /// </summary>
        public async Task SubscribeAsync(Instrument instrument)
        {
            Subscription subscription = null;

            lock(subscriptionsSync)
            {
                if (!subscriptionsByInstrument.ContainsKey(instrument))
                {
                    int requestId = ++nextRequestId;
                    subscription = new Subscription
                    {
                        RequestId = requestId,
                        Instrument = instrument,
                        Symbol = instrument.Symbol,
                    };
                    subscriptionsById.Add(requestId, subscription);
                    subscriptionsByInstrument.Add(instrument, subscription);
                }
            }
            
            // Null here means the instrument was already subscribed, so nothing is sent.
            if (subscription != null)
            {
                await SendEventAsync(new OnSubscribe(subscription));
            }
        }

        /// <summary>
        /// The local entries are removed before the unsubscribe is sent, so ticks for it that are
        /// still in flight find no subscription and are dropped by the reader loop.
        /// </summary>
        public async Task UnsubscribeAsync(Instrument instrument)
        {
            bool isSubscribed;
            Subscription subscription;
            lock (subscriptionsSync)
            {
                isSubscribed = subscriptionsByInstrument.TryGetValue(instrument, out subscription);
                if (isSubscribed)
                {
                    subscriptionsById.Remove(subscription.RequestId);
                    subscriptionsByInstrument.Remove(instrument);
                }
            }

            if (isSubscribed)
            {
                await SendEventAsync(new OnUnsubscribe(subscription));
            }
        }


        /// <summary>
        /// The OrderId is replaced on a new ExecutionCommand built from the caller's one rather
        /// than on the caller's object; command types other than the three handled are ignored.
        /// </summary>
        public async Task SendExecutionCommandAsync(ExecutionCommand command)
        {
            switch(command.Type)
            {
                case ExecutionCommandType.OrderSend:
                    //change order id to a remote one and send command
                    {
                        // Each send takes a fresh remote id from orderIdMap, tied to the local id
                        // so later cancels, modifies and execution reports can be matched.
                        var c = new ExecutionCommand(command)
                        {
                            OrderId = orderIdMap.GetNextRemoteId(command.OrderId),
                        };
                        await SendEventAsync(c);
                    }
                    break;
                case ExecutionCommandType.OrderCancel:
                case ExecutionCommandType.OrderModify:
                    //check index for remote order id and send command with remote id
                    if (orderIdMap.TryGetRemoteId(command.OrderId, out int remoteId))
                    {
                        var c = new ExecutionCommand(command)
                        {
                            OrderId = remoteId,
                        };
                        await SendEventAsync(c);
                    }
                    break;
            }            
        }


        /// <summary>
        /// Each Command_ request fills numbered argument slots through its indexer; here slot 0 is
        /// the start and slot 1 the end of the range.
        /// </summary>
        public async Task SendRequestAccountTransactionsAsync(DateTime dt1, DateTime dt2)
        {
            var e = new Command_(43) { [0] = dt1, [1] = dt2};
            await SendEventAsync(e);
        }

        public async Task SendRequestTransactionsAsync(DateTime dt1, DateTime dt2)
        {
            var e = new Command_(42) { [0] = dt1, [1] = dt2 };
            await SendEventAsync(e);
        }

        public async Task SendRequestPortfolioPerformanceAsync(DateTime dt1, DateTime dt2)
        {
            var e = new Command_(45) { [0] = dt1, [1] = dt2 };
            await SendEventAsync(e);
        }
        public async Task SendRequestStatisticsAsync()
        {
            var e = new Command_(44);
            await SendEventAsync(e);
        }


        public async Task SendCancelOrderAsync(int orderId, string text = null)
        {
            // Unlike SendExecutionCommandAsync, this and SendReplaceOrderAsync put orderId into
            // slot 0 as given, without translation through orderIdMap.
            var e = new Command_(24) { [0] = orderId, [1] = text };
            await SendEventAsync(e);
        }

        public async Task SendCancelOrdersAsync(Instrument instrument = null, string text = null)
        {
            // With no instrument, slot 0 carries null.
            var e = new Command_(47) { [0] = instrument?.Symbol, [1] = text };
            await SendEventAsync(e);
        }

        public async Task SendReplaceOrderAsync(int orderId, double? price = null, double? stopPx = null, double? qty = null, string text = null)
        {
            // Optional values left as null are still sent, as null in their slot, so the slot
            // positions stay fixed.
            var e = new Command_(25) { [0] = orderId, [1] = price, [2] = stopPx, [3] = qty, [4] = text };
            await SendEventAsync(e);
        }

        /*
         * Helper methods
         */

        private async Task SendEventAsync(Event @event)
        {
            // The event is serialized into memory first so it reaches the socket in a single
            // WriteAsync.
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(memoryStream))
            {
                streamerManager.Serialize(writer, @event);
            }

            // Disposing the BinaryWriter also closes the MemoryStream, but ToArray still returns
            // the written bytes from a closed MemoryStream, so this order works.
            byte[] bytes = memoryStream.ToArray();
            await tcpClient.GetStream().WriteAsync(bytes, 0, bytes.Length);
        }


        /// <summary>
        /// Runs on its own long-running task for the life of the connection; any exception,
        /// including the stream ending, is reported through Error and then the finally block closes
        /// the socket and sets Disconnected.
        /// </summary>
        private void ProcessIncomingMessages()
        {
            try
            {
                System.IO.BinaryReader reader = new System.IO.BinaryReader(tcpClient.GetStream());
                bool connected = true;

                while (connected)
                {
                    // Each read starts with an Int32 count (little-endian, as BinaryReader reads
                    // it) followed by that many serialized events.
                    int eventsCount = reader.ReadInt32();
                    for (int i = 0; i < eventsCount; i++)
                    {
                        // Events are dispatched by TypeId; any id without a case here is passed to
                        // UnknownEvent.
                        Event @event = (Event)streamerManager.Deserialize(reader);
                        switch (@event.TypeId)
                        {
                            case 189:
                                //do nothing
                                break;
                            case 186:
                                {
                                    // The login reply clears all subscriptions, so callers must
                                    // subscribe again after each connect.
                                    var msg = (OnLoggedIn)@event;
                                    lock(subscriptionsSync)
                                    {
                                        subscriptionsById.Clear();
                                        subscriptionsByInstrument.Clear();
                                    }

                                    // Slot 10 optionally carries the next remote order id; when it
                                    // is absent the map keeps its current counter.
                                    int? nextRemoteId = (int?)msg[10];
                                    if (nextRemoteId.HasValue)
                                    {
                                        orderIdMap.SetNextRemoteId(nextRemoteId.Value);
                                    }
                                    Account = msg[11] as string ?? string.Empty;
                                    // Slot 12 is an object array cast element by element to
                                    // string; if it is missing, Accounts becomes an empty array
                                    // rather than null.
                                    Accounts = (msg[12] as object[])?.Cast<string>().ToArray() ?? new string[] { };
                                    SetStatus(ProviderStatus.Connected);
                                }
                                break;
                            case 187:
                                // Clearing connected ends the outer loop only after the remaining
                                // events in this batch are processed.
                                connected = false;
                                if (Status == ProviderStatus.Disconnecting)
                                {
                                    //do nothing
                                }
                                else
                                {
                                    //NOTE: forced logout?
                                    OnForcedLogout();
                                }
                                break;
                            case 2:
                            case 3:
                            case 4:
                                {
                                    var msg = (Tick)@event;
                                    bool hasSubscription;
                                    lock(subscriptionsSync)
                                    {
                                        // The tick's InstrumentId holds the subscription's request
                                        // id; it is replaced with the local instrument's Id before
                                        // the tick is raised, so a tick for request id 3 reaches
                                        // handlers with the Id of the instrument subscribed under
                                        // 3.
                                        hasSubscription = subscriptionsById.TryGetValue(msg.InstrumentId, out Subscription subscription);
                                        if (hasSubscription)
                                        {
                                            msg.InstrumentId = subscription.Instrument.Id;
                                        }
                                    }

                                    // Ticks whose request id has no subscription, such as after an
                                    // unsubscribe, are dropped.
                                    if (hasSubscription)
                                    {
                                        OnTick(msg);
                                    }
                                }
                                break;

                            // Last prices follow the same request id to instrument id rewrite and
                            // drop rule as ticks.
                            case 217:
                                {
                                    var msg = (BrireTo.LastPrices.LastPrice)@event;
                                    bool hasSubscription;
                                    lock (subscriptionsSync)
                                    {
                                        hasSubscription = subscriptionsById.TryGetValue(msg.InstrumentId, out Subscription subscription);
                                        if (hasSubscription)
                                        {
                                            msg.InstrumentId = subscription.Instrument.Id;
                                        }
                                    }

                                    if (hasSubscription)
                                    {
                                        OnLastPrice(msg);
                                    }
                                }
                                break;
                            case 142:
                                {
                                    var msg = (BrireTo.Accounts.AccountData)@event;
                                    OnAccountData(msg);
                                }
                                break;
                            case 13:
                                {
                                    var msg = (ExecutionReport)@event;
                                    // The report carries the remote id; it is raised with the
                                    // matching local id on a new ExecutionReport, and reports for
                                    // remote ids with no local mapping are dropped.
                                    if (orderIdMap.TryGetLocalId(msg.OrderId, out int localId))
                                    {
                                        var report = new ExecutionReport(msg)
                                        {
                                            OrderId = localId,
                                        };
                                        OnExecutionReport(report);
                                    }                                   
                                }
                                break;
                            case 55:
                                {
                                    var msg = (Response_)@event;
                                    // Response lists share one layout: slot 0 holds the count and
                                    // the items follow from slot 1, so a count of 2 reads slots 1
                                    // and 2; a count of 0 raises the event with an empty array.
                                    // Response types without a case are ignored without raising
                                    // UnknownEvent.
                                    switch(msg.Type)
                                    {
                                        case 16:
                                            {
                                                int count = (int)msg[0];
                                                var transactions = new BrireTo.Transactions.Transaction[count];
                                                for (int j = 0; j < count; j++)
                                                {
                                                    transactions[j] = (BrireTo.Transactions.Transaction)msg[j + 1];
                                                }
                                                OnTransactionList(transactions);
                                            }
                                            break;
                                        case 17:
                                            {
                                                int count = (int)msg[0];
                                                var accountTransactions = new BrireTo.Transactions.AccountTransaction[count];
                                                for (int j = 0; j < count; j++)
                                                {
                                                    accountTransactions[j] = (BrireTo.Transactions.AccountTransaction)msg[j + 1];
                                                }
                                                OnAccountTransactionList(accountTransactions);
                                            }
                                            break;
                                        case 19:
                                            {
                                                int count = (int)msg[0];
                                                var records = new BrireTo.Portfolios.PortfolioPerformanceRecord[count];
                                                for (int j = 0; j < count; j++)
                                                {
                                                    records[j] = (BrireTo.Portfolios.PortfolioPerformanceRecord)msg[j + 1];
                                                }
                                                OnPortfolioPerformanceRecordList(records);
                                            }
                                            break;
                                        case 18:
                                            {
                                                int count = (int)msg[0];
                                                var records = new BrireTo.Portfolios.PortfolioStatisticsResult[count];
                                                for (int j = 0; j < count; j++)
                                                {
                                                    records[j] = (BrireTo.Portfolios.PortfolioStatisticsResult)msg[j + 1];
                                                }
                                                OnPortfolioStatisticsResultList(records);
                                            }
                                            break;

                                    }

                                }
                                break;

                            default:
                                OnUnknownEvent(@event);
                                break;

                        }

                    }

                }

            }
            catch (Exception ex)
            {
                OnError(ex);
            }
            finally
            {
                // Runs whether the loop ended by a logged-out event or an exception, so the status
                // always ends at Disconnected and a later ConnectAsync can proceed.
                if (tcpClient.Connected)
                {
                    tcpClient.Close();
                }
                SetStatus(ProviderStatus.Disconnected);
            }

        }

    }
}
