/*
 * Connects the trading framework to a blpapi session and serves three roles over it: streaming
 * market data, order execution through the order service, and intraday historical bars and ticks.
 * OnConnect starts the session asynchronously, and each event then arrives in ProcessEvent.
 * ProcessEvent logs the event and routes each message by its message type to a handler from the
 * handlers table. Requests and subscriptions take correlation IDs from one shared counter. Each
 * role keeps its own lookup tables keyed by those IDs, each guarded by its own lock object, so
 * that replies can be matched back to the instrument, order or historical request that caused
 * them. Log entries pass through a queue into one file per day.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Threading;
using BrireTo.Providers;
using BrireTo.BBG.API.Design;
using Newtonsoft.Json;

namespace BrireTo.BBG.API
{
    // inside the namespace, so that blpapi's Event and Subscription win over the framework's
    using Bloomberglp.Blpapi;
    using Event = Bloomberglp.Blpapi.Event;
    // the framework names the data type of a historical data request HistoricalDataType
    using MarketDataType = BrireTo.HistoricalDataType;

    /// <summary>
    /// Status moves from Disconnected to Connecting in OnConnect and to Connected in
    /// ProcessSessionStarted. OnDisconnect sets Disconnecting, and Status returns to Disconnected
    /// when the session terminates or fails to start.
    /// </summary>
    public class Bloomberg : Provider, IDataProvider, IProvider, IExecutionProvider, IHistoricalDataProvider
    {
        // default (uninitialized) values
        private long nextCorrelationID;
        /// <summary>
        /// Counter for the suffix of order reference IDs. Like nextCorrelationID it starts at 0 and
        /// is raised with Interlocked, so the first value handed out is 1.
        /// </summary>
        private int nextOrdRefID;
        /// <summary>
        /// Maps a message type to its handler. Init_Handlers fills it before Init_Logging, which
        /// takes the LogMessages keys from it. ProcessEvent does not read the bool that each
        /// handler returns.
        /// </summary>
        private Dictionary<Name, Func<Event, Message, bool>> handlers;

        #region IDataProvider objects
        /// <summary>
        /// Market data record per subscription correlation ID, used to find the instrument of each
        /// incoming MarketDataEvents message.
        /// </summary>
        private Dictionary<CorrelationID, MarketDataRecord> mdRecords;
        /// <summary>
        /// Reverse map from an instrument to its subscription correlation ID, kept in step with
        /// mdRecords. It stops Subscribe from sending a second subscription for the same instrument
        /// and gives Unsubscribe the ID to cancel.
        /// </summary>
        private Dictionary<Instrument, CorrelationID> mdSubscriptionIDs;
        /// <summary>
        /// Lock for mdRecords and mdSubscriptionIDs, which are changed both by framework calls and
        /// by session message handlers.
        /// </summary>
        private object mdSync;
        #endregion

        #region IExecutionProvider objects - constants
        // settings (defaults) category
        [Category("Execution (defaults)")]
        [DisplayName("UAT")]
        [DefaultValue(DEFAULT_IS_UAT)]
        public bool IsUAT { get; set; } = DEFAULT_IS_UAT;

        /// <summary>
        /// Default UAT flag; when it is true, OrderServiceName picks the beta order service.
        /// </summary>
        private const bool DEFAULT_IS_UAT = true;

        private const string ASSET_CLASS_EQTY = "EQTY";
        private const string ASSET_CLASS_FUT = "FUT";
        private const string ASSET_CLASS_OPT = "OPT";

        /// <summary>
        /// Hand instruction choices offered for every asset class; the first entry becomes the
        /// selected default in Init_IExecutionProvider.
        /// </summary>
        private static readonly string[] HAND_INSTRUCTIONS = new[] { "ANY", "AUTO", "DOT", "MAN" };
        #endregion

        #region IExecutionProvider objects
        /// <summary>
        /// Orders sent but not yet reported WORKING. They are matched by correlation ID, by
        /// OrdRefID, and later by Sequence once the order stream supplies it.
        /// </summary>
        private OrderRecordSet pendingNewOrders;
        /// <summary>
        /// Orders reported WORKING. Fills and cancels are looked up here, and an order leaves this
        /// set once it is fully filled or canceled.
        /// </summary>
        private OrderRecordSet workingOrders;
        /// <summary>
        /// Cancel requests in flight, one record each with its own correlation ID. A record is
        /// removed when the cancel response or an error arrives.
        /// </summary>
        private OrderRecordSet pendingCancelOrders;
        /// <summary>
        /// Lock shared by the three order sets.
        /// </summary>
        private object ordSync;
        /// <summary>
        /// Asset class for each broker-list request in flight, keyed by the request's correlation
        /// ID; this dictionary is locked on itself.
        /// </summary>
        private Dictionary<CorrelationID, string> brokerRequests;
        #endregion

        #region IHistoricalDataProvider objects
        /// <summary>
        /// Historical request per blpapi correlation ID. An entry stays until the final RESPONSE
        /// event for it is handled.
        /// </summary>
        private Dictionary<CorrelationID, HistoricalDataSingleInstrumentRequest> hdRequests;
        private object hdSync;
        #endregion

        // settings category
        private const string CATEGORY_SETTINGS = "Settings";

        // remote server defaults
        private const string DEFAULT_SERVER_HOST = "localhost";
        private const int DEFAULT_SERVER_PORT = 8194;

        // remote (default) server address
        [Category(CATEGORY_SETTINGS)]
        public string ServerHost { get; private set; } = DEFAULT_SERVER_HOST;

        [Category(CATEGORY_SETTINGS)]
        public int ServerPort { get; private set; } = DEFAULT_SERVER_PORT;

        /// <summary>
        /// Current blpapi session. It is null before OnConnect and again after termination or a
        /// failed start, which is why most callers reach it through ?..
        /// </summary>
        private Session session;

        #region Logging
        // logging category
        private const bool DEFAULT_LOGGING_ENABLED = true;

        // logging settings
        [Category("Logging")]
        public string LogPath { get; set; }

        /// <summary>
        /// Master switch, checked before anything is queued. The per-event and per-message switches
        /// in LogEvents and LogMessages apply after it.
        /// </summary>
        [Category("Logging")]
        [DisplayName("Enabled")]
        [DefaultValue(DEFAULT_LOGGING_ENABLED)]
        public bool LoggingEnabled { get; set; } = DEFAULT_LOGGING_ENABLED;

        /// <summary>
        /// Per event type logging switch; every blpapi event type starts enabled.
        /// </summary>
        [Category("Logging")]
        [TypeConverter(typeof(BoolValueDictionaryConverter<Event.EventType>))]
        public BoolValueDictionary<Event.EventType> LogEvents { get; private set; }

        /// <summary>
        /// JSON form of LogEvents, hidden from the property grid, for storing and restoring the
        /// setting as text.
        /// </summary>
        [Browsable(false)]
        public string LogEventsStr
        {
            get => LogEvents.ToJson();
            set => LogEvents.FromJson(value);
        }

        /// <summary>
        /// Per message type logging switch. Its keys are the handled message types and all start
        /// enabled; message types missing from it are still logged.
        /// </summary>
        [Category("Logging")]
        [TypeConverter(typeof(BoolValueDictionaryConverter<Name>))]
        public BoolValueDictionary<Name> LogMessages { get; private set; }

        /// <summary>
        /// JSON form of LogMessages. Its keys are blpapi Name values, so reading back uses
        /// NameTypeConverter to turn the stored strings into Names.
        /// </summary>
        [Browsable(false)]
        public string LogMessagesStr
        {
            get => LogMessages.ToJson();
            set => LogMessages.FromJson(value, typeof(NameTypeConverter));
        }

        /// <summary>
        /// Queue between WriteToLog(LogType, object), which enqueues entries, and
        /// WriteToLog(LogEntry), which the queue is given as its consumer and which writes the
        /// file.
        /// </summary>
        private SyncQueue_<LogEntry> logQueue;
        /// <summary>
        /// Date of the open log file. An entry with a different date closes this file and opens the
        /// file for the new date.
        /// </summary>
        private DateTime? logCurrentDate;
        /// <summary>
        /// Writer for the open log file, or null while the LogPath folder does not exist.
        /// </summary>
        private StreamWriter logWriter;
        #endregion

        /// <summary>
        /// Chosen from IsUAT on each read. ProcessServiceOpened compares against it, so changing
        /// IsUAT while connected changes which opened service counts as the order service.
        /// </summary>
        private string OrderServiceName
        {
            get
            {
                if (IsUAT)
                    return SERVICE_NAME_EMAPISVC_BETA;
                else
                    return SERVICE_NAME_EMAPISVC;
            }
        }

        /// <summary>
        /// Per message type predicates; a message whose predicate returns true is left out of the
        /// log.
        /// </summary>
        private Dictionary<Name, Func<Message, bool>> logMessageFilters;

        // Bloomberg service names
        private const string SERVICE_NAME_MKTDATA = "//blp/mktdata";
        /// <summary>
        /// Service used for the intraday bar and tick requests.
        /// </summary>
        private const string SERVICE_NAME_REFDATA = "//blp/refdata";
        private const string SERVICE_NAME_EMAPISVC = "//blp/emapisvc";
        private const string SERVICE_NAME_EMAPISVC_BETA = "//blp/emapisvc_beta";

        /// <summary>
        /// The call order matters: Init_Handlers must run before Init_Logging, because Init_Logging
        /// builds LogMessages from the handler keys.
        /// </summary>
        public Bloomberg(Framework framework) : base(framework)
        {
            id = 74;
            name = "Bloomberg API";
            description = "Bloomberg API";
            url = "https://www.bloomberg.com";

            // init default (uninitialized) values
            nextCorrelationID = 0;
            nextOrdRefID = 0;
            Init_Handlers();

            // init logging
            Init_Logging();

            Init_IDataProvider();
            Init_IExecutionProvider();
            Init_IHistoricalDataProvider();
        }

        /// <summary>
        /// Every request and subscription takes its ID here. Because the counter is shared, IDs are
        /// unique across market data, orders and historical data; the first call gives 1 and the
        /// next gives 2.
        /// </summary>
        private CorrelationID GetNextCollerationID() => new CorrelationID(Interlocked.Increment(ref nextCorrelationID));

        /// <summary>
        /// Order reference made of local day, hour, minute and second plus a counter. For example,
        /// on day 5 at 14:03:07 with the third order it gives 05140307_3; the counter keeps two
        /// orders sent in the same second apart.
        /// </summary>
        private string GetNextOrdRefID() => $"{DateTime.Now:ddHHmmss}_{Interlocked.Increment(ref nextOrdRefID)}";

        /// <summary>
        /// A null reason gives code -1 and empty text. A prefix is joined with one space, so prefix
        /// "[svc] service open failure." and description "timeout" give "[svc] service open
        /// failure. timeout".
        /// </summary>
        private void EmitError(Reason reason, string descriptionPrefix = null)
        {
            string description = reason?.Description ?? string.Empty;
            if (descriptionPrefix != null)
                description = descriptionPrefix + " " + description;
            EmitError(-1, reason?.ErrorCode ?? -1, description);
        }

        #region Handling events
        /// <summary>
        /// Only message types listed here are processed; any other type reaching ProcessEvent is
        /// reported as an unhandled message error.
        /// </summary>
        private void Init_Handlers()
        {
            handlers = new Dictionary<Name, Func<Event, Message, bool>>
            {
                { Names.SessionConnectionUp, ProcessSessionConnectionUp },
                { Names.SessionConnectionDown, ProcessSessionConnectionDown },
                { Names.SessionStartupFailure, ProcessSessionStartupFailure },
                { Names.SessionStarted, ProcessSessionStarted },
                { Names.SessionTerminated, ProcessSessionTerminated },

                { Names.ServiceOpenFailure, ProcessServiceOpenFailure },
                { Names.ServiceOpened, ProcessServiceOpened },

                { Names.SubscriptionFailure, ProcessSubscriptionFailure },
                { Names.SubscriptionStarted, ProcessSubscriptionStarted },
                { Names.SubscriptionStreamsActivated, ProcessSubscriptionStreamsActivated },
                { Names.SubscriptionTerminated, ProcessSubscriptionTerminated },

                { NamesEx.MarketDataEvents.NAME, ProcessMarketDataEvents },
                { NamesEx.ErrorInfo.NAME, ProcessErrorInfo },
                { NamesEx.GetBrokersWithAssetClass.NAME, ProcessGetBrokersWithAssetClass },
                { NamesEx.CreateOrderAndRouteExResponse.NAME, ProcessCreateOrderAndRouteEx },
                { NamesEx.CancelRouteResponse.NAME, ProcessCancelRoute },
                { NamesEx.OrderRouteFields.NAME, ProcessOrderRouteFields },

                // historical data
                { NamesEx.IntradayBarResponse.NAME, ProcessIntradayBarResponse },
                { NamesEx.IntradayTickResponse.NAME, ProcessIntradayTickResponse }
            };
        }

        /// <summary>
        /// Session callback for every event. It logs the event, then logs and dispatches each
        /// message in turn according to its message type.
        /// </summary>
        private void ProcessEvent(Event @event, Session session)
        {
            WriteToLog(@event);
            foreach (var message in @event)
            {
                WriteToLog(message);
                // https://bloomberg.github.io/blpapi-cpp/namespaceBloomberg_1_1BLPAPI.html
                // https://bloomberg.github.io/blpapi-cpp/namespaceNames.html
                if (handlers.TryGetValue(message.MessageType, out var handler))
                    handler(@event, message);
                else
                    EmitError($"Unhandled message - {message.MessageType}");
            }
        }
        #endregion

        #region Handle IDataProvider interface
        /// <summary>
        /// Creates the market data tables; Connected_IDataProvider empties them again on each
        /// session start.
        /// </summary>
        private void Init_IDataProvider()
        {
            mdRecords = new Dictionary<CorrelationID, MarketDataRecord>();
            mdSubscriptionIDs = new Dictionary<Instrument, CorrelationID>();
            mdSync = new object();
        }

        /// <summary>
        /// Drops all subscription records when a session starts. Subscribe calls made afterwards
        /// then send fresh subscriptions instead of being skipped as duplicates.
        /// </summary>
        private void Connected_IDataProvider()
        {
            lock (mdSync)
            {
                mdRecords.Clear();
                mdSubscriptionIDs.Clear();
            }
        }

        /// <summary>
        /// Registers the instrument under a new correlation ID and asks for last trade, bid and
        /// ask; a repeat call for a registered instrument does nothing. The subscription is sent
        /// after mdSync is released, so the session call is not made while holding the lock.
        /// </summary>
        public override void Subscribe(Instrument instrument)
        {
            Subscription subscription = null;
            bool process = false;
            lock (mdSync)
            {
                if (!mdSubscriptionIDs.ContainsKey(instrument))
                {
                    var cid = GetNextCollerationID();
                    mdRecords.Add(cid, new MarketDataRecord(instrument));
                    mdSubscriptionIDs.Add(instrument, cid);

                    // The topic is the instrument's symbol for this provider Id, and cid ties
                    // every update back to the record added above.
                    subscription = new Subscription(instrument.GetSymbol(Id),
                        new List<string>
                        {
                            $"{NamesEx.MarketDataEvents.LastTrade}",
                            $"{NamesEx.MarketDataEvents.Bid}",
                            $"{NamesEx.MarketDataEvents.Ask}",
                        },
                        cid
                    );

                    process = true;
                }
            }

            if (process)
                SessionSubscribe(subscription);
        }

        /// <summary>
        /// Only cancels the subscription. The records stay until a SubscriptionTerminated or
        /// SubscriptionFailure message removes them through RemoveDataSubscription. Instruments
        /// that were never subscribed are ignored.
        /// </summary>
        public override void Unsubscribe(Instrument instrument)
        {
            CorrelationID cid = null;
            bool process;
            lock (mdSync)
                process = mdSubscriptionIDs.TryGetValue(instrument, out cid);

            if (process)
                SessionCancel(cid);
        }

        /// <summary>
        /// Failure and termination both drop the subscription records, so the instrument can be
        /// subscribed again.
        /// </summary>
        private bool ProcessSubscriptionFailure(Event @event, Message message) { RemoveDataSubscription(message); return true; }

        /// <summary>
        /// Start and activation need no action; price updates arrive as MarketDataEvents messages.
        /// </summary>
        private bool ProcessSubscriptionStarted(Event @event, Message message) => true;

        private bool ProcessSubscriptionStreamsActivated(Event @event, Message message) => true;

        private bool ProcessSubscriptionTerminated(Event @event, Message message) { RemoveDataSubscription(message); return true; }

        /// <summary>
        /// Turns a market data update into ticks for the record found by correlation ID. Updates
        /// for unknown IDs, such as those arriving after removal, are dropped.
        /// </summary>
        private bool ProcessMarketDataEvents(Event @event, Message message)
        {
            MarketDataRecord record;
            bool process;
            lock (mdSync)
                process = mdRecords.TryGetValue(message.CorrelationID, out record);

            if (process)
            {
                Tick[] ticks = null;
                // The case key joins event type and subtype with a dash. A quote update of subtype
                // BID gives QUOTE-BID and yields one Bid tick, an initial paint yields trade, bid
                // and ask together, and any other pair yields no ticks.
                switch (message.GetStringValue(NamesEx.MarketDataEvents.MktDataEventType) + "-" + message.GetStringValue(NamesEx.MarketDataEvents.MktDataEventSubType))
                {
                    case "SUMMARY-INITPAINT":
                        ticks = new Tick[] { ExtractTrade(message), ExtractBid(message), ExtractAsk(message) };
                        break;
                    case "TRADE-NEW":
                        ticks = new Tick[] { ExtractTrade(message) };
                        break;
                    case "QUOTE-BID":
                        ticks = new Tick[] { ExtractBid(message) };
                        break;
                    case "QUOTE-ASK":
                        ticks = new Tick[] { ExtractAsk(message) };
                        break;
                }
                // ExtractTick returns null for a tick with no price or no size, and each null is
                // skipped on its own, so an initial paint may emit fewer than three ticks.
                if (ticks != null && ticks.Length > 0)
                    Array.ForEach(ticks, tick =>
                    {
                        if (tick == null) return;
                        // The tick time is the framework clock at receipt; the exchange stamp,
                        // when present, is kept in ExchangeDateTime.
                        tick.DateTime = framework.Clock.DateTime;
                        tick.ProviderId = Id;
                        tick.InstrumentId = record.Instrument.Id;
                        EmitData(tick);
                    });
            }
            return true;
        }

        /// <summary>
        /// Removes both map entries for the message's correlation ID. Only when a record was
        /// removed does it emit an error, and only if the reason carries an error code above zero;
        /// a termination with no code or code 0 stays silent.
        /// </summary>
        private void RemoveDataSubscription(Message message)
        {
            bool process;
            lock (mdSync)
            {
                process = mdRecords.Remove(message.CorrelationID, out var record);
                if (process)
                    mdSubscriptionIDs.Remove(record.Instrument);
            }

            if (process)
            {
                var reason = message.GetReason();
                if (reason != null && reason.ErrorCode.HasValue)
                    if (reason.ErrorCode.Value > 0)
                        EmitError(reason);
            }
        }

        /// <summary>
        /// Trades pass no time field, so their ExchangeDateTime is DateTime.MinValue.
        /// </summary>
        private Trade ExtractTrade(Message message) => ExtractTick<Trade>(message, NamesEx.MarketDataEvents.LastTrade, NamesEx.MarketDataEvents.SizeLastTrade);
        private Bid ExtractBid(Message message) => ExtractTick<Bid>(message, NamesEx.MarketDataEvents.Bid, NamesEx.MarketDataEvents.BidSize, NamesEx.MarketDataEvents.BidUpdateStampRt);
        private Ask ExtractAsk(Message message) => ExtractTick<Ask>(message, NamesEx.MarketDataEvents.Ask, NamesEx.MarketDataEvents.AskSize, NamesEx.MarketDataEvents.AskUpdateStampRt);

        /// <summary>
        /// Reads price, size and an optional time by field name. It returns null when price or size
        /// is absent, and DateTime.MinValue stands in for a missing time.
        /// </summary>
        private T ExtractTick<T>(Message message, Name priceName, Name sizeName, Name timeName = null) where T: Tick, new()
        {
            var price = message.GetDoubleValue(priceName);
            var size = message.GetInt64Value(sizeName);
            var extTime = timeName == null ? null : message.GetDateTimeValue(timeName);

            return price.HasValue && size.HasValue ? new T
            {
                Price = price.Value,
                Size = size.Value,
                ExchangeDateTime = extTime ?? DateTime.MinValue
            } : null;
        }
        #endregion

        #region Handle IExecutionProvider interface
        // Execution settings
        [Category("Execution (defaults)")]
        [TypeConverter(typeof(StringListTableConverter))]
        public StringListTable Brokers { get; private set; }

        /// <summary>
        /// JSON form of Brokers for storing settings. ProcessGetBrokersWithAssetClass replaces the
        /// lists whenever a broker reply arrives.
        /// </summary>
        [Browsable(false)]
        public string BrokersStr
        {
            get => Brokers.ToJson();
            set => Brokers.FromJson(value);
        }

        /// <summary>
        /// Hand instruction choice per asset class, with each list set to HAND_INSTRUCTIONS.
        /// </summary>
        [Category("Execution (defaults)")]
        [TypeConverter(typeof(StringListTableConverter))]
        public StringListTable HandInstructions { get; private set; }

        [Browsable(false)]
        public string HandInstructionsStr
        {
            get => HandInstructions.ToJson();
            set => HandInstructions.FromJson(value);
        }

        /// <summary>
        /// Creates the order sets and two tables, one for brokers and one for hand instructions,
        /// each keyed by the asset classes EQTY, FUT and OPT. Broker lists are filled from the
        /// service once the order service opens.
        /// </summary>
        private void Init_IExecutionProvider()
        {
            pendingNewOrders = new OrderRecordSet();
            workingOrders = new OrderRecordSet();
            pendingCancelOrders = new OrderRecordSet();
            ordSync = new object();
            brokerRequests = new Dictionary<CorrelationID, string>();
            Brokers = new StringListTable(ASSET_CLASS_EQTY, ASSET_CLASS_FUT, ASSET_CLASS_OPT);
            HandInstructions = new StringListTable(ASSET_CLASS_EQTY, ASSET_CLASS_FUT, ASSET_CLASS_OPT);
            // Every asset class gets the same HAND_INSTRUCTIONS array, with ANY selected.
            foreach (var stringList in HandInstructions.Values)
            {
                stringList.List = HAND_INSTRUCTIONS;
                stringList.Selected = HAND_INSTRUCTIONS[0];   // "ANY"
            }
        }

        /// <summary>
        /// Runs when the order service opens. It resets account data, subscribes to the order and
        /// route streams, and requests the broker list for each asset class. Order updates then
        /// arrive as OrderRouteFields messages and broker lists as GetBrokersWithAssetClass
        /// replies.
        /// </summary>
        private void ServiceOpened_IExecutionProvider()
        {
            var service = session?.GetService(OrderServiceName);

            EmitAccountDataReset();

            // Fields shared by both streams: the subtype tells orders from routes, the event
            // status gives the kind of update, and the sequence is the order's key.
            string[] fieldNames = new[]
            {
                $"{NamesEx.OrderRouteFields.MsgSubType}",
                $"{NamesEx.OrderRouteFields.EventStatus}",
                $"{NamesEx.OrderRouteFields.Sequence}"
            };

            var orderFieldNames = new List<string>(fieldNames)
            {
                $"{NamesEx.OrderRouteFields.Side}",
                $"{NamesEx.OrderRouteFields.Amount}",
                $"{NamesEx.OrderRouteFields.Filled}",
                $"{NamesEx.OrderRouteFields.Working}",
                $"{NamesEx.OrderRouteFields.Ticker}",
                $"{NamesEx.OrderRouteFields.Status}",
                $"{NamesEx.OrderRouteFields.LimitPrice}",
                $"{NamesEx.OrderRouteFields.StopPrice}",
                $"{NamesEx.OrderRouteFields.OrdRefID}",
                $"{NamesEx.OrderRouteFields.OrderType}",
            };

            var routeFieldNames = new List<string>(fieldNames)
            {
                $"{NamesEx.OrderRouteFields.LastPrice}",
                $"{NamesEx.OrderRouteFields.LastShares}",
                $"{NamesEx.OrderRouteFields.FillID}",
            };

            // The topic is the service name, then /order, then ?fields= with the field names
            // joined by commas; the route topic below has the same shape.
            var subscription = new Subscription($"{OrderServiceName}/order?fields={string.Join(',', orderFieldNames)}");
            SessionSubscribe(subscription);

            subscription = new Subscription($"{OrderServiceName}/route?fields={string.Join(',', routeFieldNames)}");
            SessionSubscribe(subscription);

            // One request per asset class. The class is stored under the request's correlation ID
            // before sending, so the reply can be filed under that class.
            Array.ForEach(Brokers.Keys.ToArray(), @class =>
            {
                var request = service.CreateRequest($"{NamesEx.GetBrokersWithAssetClass.NAME}");
                request.Set(NamesEx.GetBrokersWithAssetClass.AssetClass, @class);
                var cid = GetNextCollerationID();
                lock (brokerRequests)
                    brokerRequests.Add(cid, @class);
                SessionSendRequest(request, cid);
            });
        }

        /// <summary>
        /// Entry point for order commands. Without an opened order service every command is
        /// rejected; Replace is rejected in all cases, and other command types are ignored.
        /// </summary>
        public override void Send(ExecutionCommand command)
        {
            var service = session?.GetService(OrderServiceName);
            if (service == null)
            {
                Reject(command, "Service is not opened");
                return;
            }

            switch (command.Type)
            {
                case ExecutionCommandType.Send:
                    ExecutionCommand_Send(command, service);
                    break;

                case ExecutionCommandType.Cancel:
                    ExecutionCommand_Cancel(command, service);
                    break;

                case ExecutionCommandType.Replace:
                    Reject(command, "Operation is not supported");
                    break;
            }
        }

        /// <summary>
        /// Builds and sends a CreateOrderAndRouteEx request. Only Buy or Sell, Market or Limit, and
        /// Day time in force are accepted; anything else rejects the command before the record is
        /// stored.
        /// </summary>
        private void ExecutionCommand_Send(ExecutionCommand command, Service service)
        {
            // The new record gets a fresh correlation ID for matching the response and a fresh
            // OrdRefID that the order stream echoes back.
            var record = new OrderRecord(command.Order, GetNextCollerationID(), GetNextOrdRefID());
            Request request;
            try
            {
                request = service.CreateRequest($"{NamesEx.CreateOrderAndRouteExRequest.NAME}");

                request.Set(NamesEx.CreateOrderAndRouteExRequest.OrderRefID, record.OrdRefID);
                request.Set(NamesEx.CreateOrderAndRouteExRequest.Ticker, command.Instrument.GetSymbol(Id));
                switch (command.Side)
                {
                    case OrderSide.Buy:
                        request.Set(NamesEx.CreateOrderAndRouteExRequest.Side, NamesEx.CreateOrderAndRouteExRequest.Side_Buy);
                        break;
                    case OrderSide.Sell:
                        request.Set(NamesEx.CreateOrderAndRouteExRequest.Side, NamesEx.CreateOrderAndRouteExRequest.Side_Sell);
                        break;
                    default:
                        Reject(command, $"Unsupported OrderSide - {command.Side}");
                        return;
                }
                switch (command.OrdType)
                {
                    case OrderType.Market:
                        request.Set(NamesEx.CreateOrderAndRouteExRequest.OrderType, NamesEx.CreateOrderAndRouteExRequest.OrderType_Market);
                        break;
                    case OrderType.Limit:
                        request.Set(NamesEx.CreateOrderAndRouteExRequest.OrderType, NamesEx.CreateOrderAndRouteExRequest.OrderType_Limit);
                        request.Set(NamesEx.CreateOrderAndRouteExRequest.LimitPrice, command.Price);
                        break;
                    default:
                        Reject(command, $"Unsupported OrdType - {command.OrdType}");
                        return;
                }
                // The quantity is cast to int, so a fractional quantity such as 10.7 is sent as
                // 10.
                request.Set(NamesEx.CreateOrderAndRouteExRequest.Amount, (int)command.Qty);
                if (command.TimeInForce == TimeInForce.Day)
                    request.Set(NamesEx.CreateOrderAndRouteExRequest.Tif, NamesEx.CreateOrderAndRouteExRequest.Tif_Day);
                else
                {
                    Reject(command, $"Unsupported TimeInForce - {command.TimeInForce}");
                    return;
                }

                // Instrument types other than stock, ETF, future and option get no broker and no
                // hand instruction on the request.
                if (TryGetBroker(command.Instrument, out var broker))
                    request.Set(NamesEx.CreateOrderAndRouteExRequest.Broker, broker);
                if (TryGetHandInstructions(command.Instrument, out var handInstructions))
                    request.Set(NamesEx.CreateOrderAndRouteExRequest.HandInstruction, handInstructions);

                // Strategy parameters carry the no-strategy name.
                request.GetElement(NamesEx.CreateOrderAndRouteExRequest.StrategyParams.NAME).SetElement(NamesEx.CreateOrderAndRouteExRequest.StrategyParams.StrategyName, $"{NamesEx.CreateOrderAndRouteExRequest.StrategyParams.StrategyName_None}");

                // Stored before sending, so a response or error that arrives right after
                // SendRequest finds the record.
                lock (ordSync) pendingNewOrders.Add(record);

                SessionSendRequest(request, record.CorrelationID);
            }
            catch (Exception ex)
            {
                // A failure while building or sending takes the record back out and rejects the
                // command with the exception text.
                lock (ordSync) pendingNewOrders.Remove(record);
                Reject(command, ex.Message);
            }
        }

        /// <summary>
        /// Cancels a working order by sending CancelRoute for its route; the order stays in
        /// workingOrders until the cancel response arrives. An order not found among working
        /// orders, including one still pending, is rejected.
        /// </summary>
        private void ExecutionCommand_Cancel(ExecutionCommand command, Service service)
        {
            OrderRecord record;
            bool process;
            lock (ordSync)
                process = workingOrders.TryGetByOrderId(command.Order.Id, out record);
            if (process)
            {
                // A separate record with its own correlation ID but the same OrdRefID, Sequence
                // and RouteID. Replies to the cancel match this record and leave the working
                // record untouched.
                var pendingRecord = new OrderRecord(record.Order, GetNextCollerationID(), record.OrdRefID)
                {
                    Sequence = record.Sequence,
                    RouteID = record.RouteID
                };
                try
                {
                    var request = service.CreateRequest($"{NamesEx.CancelRouteRequest.NAME}");

                    var route = request.GetElement($"{NamesEx.CancelRouteRequest.Routes.NAME}").AppendElement();
                    // Sequence and RouteID are set only when known: RouteID comes from the
                    // CreateOrderAndRouteEx response and Sequence from the order stream.
                    if (pendingRecord.Sequence.HasValue)
                        route.GetElement($"{NamesEx.CancelRouteRequest.Routes.Sequence}").SetValue(pendingRecord.Sequence.Value);
                    if (pendingRecord.RouteID.HasValue)
                        route.GetElement($"{NamesEx.CancelRouteRequest.Routes.RouteID}").SetValue(pendingRecord.RouteID.Value);

                    lock (ordSync) pendingCancelOrders.Add(pendingRecord);

                    SessionSendRequest(request, pendingRecord.CorrelationID);
                }
                catch (Exception ex)
                {
                    lock (ordSync) pendingCancelOrders.Remove(pendingRecord);
                    Reject(command, ex.Message);
                }
            }
            else
                Reject(command, "Cannot find order");
        }

        /// <summary>
        /// Replaces the broker list of the asset class stored for this correlation ID; replies with
        /// an unknown ID are dropped.
        /// </summary>
        private bool ProcessGetBrokersWithAssetClass(Event @event, Message message)
        {
            bool process;
            string @class;
            lock (brokerRequests)
                process = brokerRequests.Remove(message.CorrelationID, out @class);
            if (process)
                Brokers[@class].List = message.GetBrokers();
            return true;
        }

        /// <summary>
        /// Handles an error reply to an order request. The matching pending new record, or else the
        /// pending cancel record, is removed, and the order's last command is rejected with the
        /// error code and text. Errors for other IDs are ignored.
        /// </summary>
        private bool ProcessErrorInfo(Event @event, Message message)
        {
            OrderRecord record;
            bool process;
            lock (ordSync)
            {
                process = pendingNewOrders.TryGetByCorrelationID(message.CorrelationID, out record);
                if (process)
                    pendingNewOrders.Remove(record);
                else
                {
                    process = pendingCancelOrders.TryGetByCorrelationID(message.CorrelationID, out record);
                    if (process)
                        pendingCancelOrders.Remove(record);
                }
            }
            if (process)
            {
                var errorInfo = message.GetErrorInfo();
                Reject(record.Order.Commands[^1], $"CODE={errorInfo.Code} MESSAGE={errorInfo.Message}");
            }
            return true;
        }

        /// <summary>
        /// Stores the route ID from the create response on the record, whether it is still pending
        /// or already working.
        /// </summary>
        private bool ProcessCreateOrderAndRouteEx(Event @event, Message message)
        {
            var response = message.GetCreateOrderAndRouteExResponse();
            lock (ordSync)
            {
                if (pendingNewOrders.TryGetByCorrelationID(message.CorrelationID, out var record) ||
                    workingOrders.TryGetByCorrelationID(message.CorrelationID, out record))
                    record.RouteID = response.RouteID;
            }
            return true;
        }

        /// <summary>
        /// Cancel response: drops the pending cancel record, removes the working order and reports
        /// it canceled with the response text. If the order is no longer working, for example
        /// because it filled in the meantime, nothing is reported.
        /// </summary>
        private bool ProcessCancelRoute(Event @event, Message message)
        {
            var response = message.GetCancelRouteResponse();
            OrderRecord record = null;
            bool process;
            lock (ordSync)
            {
                process = pendingCancelOrders.TryGetByCorrelationID(message.CorrelationID, out var pendingRecord);
                if (process)
                {
                    pendingCancelOrders.Remove(pendingRecord);
                    process = workingOrders.TryGetByOrderId(pendingRecord.Order.Id, out record);
                    if (process)
                        workingOrders.Remove(record);
                }
            }
            if (process)
            {
                var execRep = CreateExecutionReport(record, ExecType.Canceled, OrderStatus.Canceled, response.Message);
                EmitExecutionReport(execRep);
            }
            return true;
        }

        /// <summary>
        /// Order and route stream updates. Heartbeats are skipped, and the rest go to the order
        /// handler or the route handler according to subtype.
        /// </summary>
        private bool ProcessOrderRouteFields(Event @event, Message message)
        {
            var fields = message.GetOrderRouteFields();
            if (fields.EventStatus != Constants.EventStatus.HB_MESSAGE)
            {
                switch (fields.MsgSubType)
                {
                    case Constants.MsgSubType.Order:
                        ProcessOrderRouteFieldsOrder(fields);
                        break;
                    case Constants.MsgSubType.Route:
                        ProcessOrderRouteFieldsRoute(fields);
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Moves a new order through its states. NEW on a new order route stores the sequence on
        /// the record found by OrdRefID, WORKING on an update moves the record found by sequence to
        /// workingOrders, and ASSIGN rejects the order. Every message that reaches this method is
        /// also passed on as account data.
        /// </summary>
        private void ProcessOrderRouteFieldsOrder(OrderRouteFields fields)
        {
            OrderRecord record;
            bool process;
            switch (fields.EventStatus)
            {
                case Constants.EventStatus.NEW_ORDER_ROUTE:       // 6
                    if (fields.Status == Constants.Status.NEW)
                    {
                        lock (ordSync)
                            if (pendingNewOrders.TryGetByOrdRefID(fields.OrdRefID, out record))
                            {
                                // Sequence is changed between Remove and Add, so the set holds the
                                // record only with its updated sequence.
                                pendingNewOrders.Remove(record);
                                record.Sequence = fields.Sequence;
                                pendingNewOrders.Add(record);
                            }
                    }
                    break;
                case Constants.EventStatus.UPD_ORDER_ROUTE:       // 7
                    switch (fields.Status)
                    {
                        case Constants.Status.WORKING:
                            lock (ordSync)
                            {
                                // WORKING is matched by sequence, so it must follow the NEW
                                // message that stored the sequence; if the sequence is not found,
                                // nothing happens.
                                process = pendingNewOrders.TryGetBySequence(fields.Sequence.Value, out record);
                                if (process)
                                {
                                    pendingNewOrders.Remove(record);
                                    workingOrders.Add(record);
                                }
                            }
                            if (process)
                            {
                                var execRep = CreateExecutionReport(record, ExecType.New, OrderStatus.New, string.Empty);
                                EmitExecutionReport(execRep);
                                // Route updates that arrived while the order was still pending are
                                // replayed now, so their fills are reported after the New report.
                                record.MissingRouteMessages.ForEach(p => ProcessOrderRouteFieldsRoute(p));
                            }
                            break;
                        // ASSIGN is treated as a rejection of the order's first command, with no
                        // text.
                        case Constants.Status.ASSIGN:
                            lock (ordSync)
                            {
                                process = pendingNewOrders.TryGetByOrdRefID(fields.OrdRefID, out record);
                                if (process)
                                    pendingNewOrders.Remove(record);
                            }
                            if (process)
                                Reject(record.Order.Commands[0], string.Empty);
                            break;
                    }
                    break;
            }
            EmitAccountData(fields);
        }

        /// <summary>
        /// Route update carrying a fill. For a working order the fill is added and reported; for an
        /// order still pending, the message is kept in MissingRouteMessages and replayed when the
        /// order turns WORKING. Other event statuses are ignored.
        /// </summary>
        private void ProcessOrderRouteFieldsRoute(OrderRouteFields fields)
        {
            if (fields.EventStatus == Constants.EventStatus.UPD_ORDER_ROUTE)
            {
                OrderRecord record;
                bool process;
                lock (ordSync)
                {
                    process = workingOrders.TryGetBySequence(fields.Sequence.Value, out record);
                    if (!process && pendingNewOrders.TryGetBySequence(fields.Sequence.Value, out record))
                        record.MissingRouteMessages.Add(fields);
                }
                if (process)
                {
                    double lastPx = fields.LastPrice ?? 0;
                    int lastShares = fields.LastShares ?? 0;
                    // A missing price or share count counts as 0, and a report is emitted only
                    // when AddFill accepts the fill.
                    if (record.AddFill(fields.FillID.Value, lastPx, lastShares))
                    {
                        var execType = ExecType.Trade;
                        OrderStatus ordStatus;
                        // LeavesQty above zero gives PartiallyFilled. Zero or less gives Filled
                        // and removes the order from workingOrders, so later route updates for it
                        // find nothing.
                        if (record.LeavesQty > 0)
                            ordStatus = OrderStatus.PartiallyFilled;
                        else
                        {
                            ordStatus = OrderStatus.Filled;
                            lock (ordSync) workingOrders.Remove(record);
                        }
                        var execRep = CreateExecutionReport(record, execType, ordStatus, string.Empty);
                        execRep.LastPx = lastPx;
                        execRep.LastQty = lastShares;
                        EmitExecutionReport(execRep);
                    }
                }
            }
        }

        /// <summary>
        /// Tells the framework to clear this provider's account data; this is sent each time the
        /// order service opens.
        /// </summary>
        private void EmitAccountDataReset()
        {
            var data = new AccountData(framework.Clock.DateTime, AccountDataType.Reset, string.Empty, Id, Id);
            EmitAccountData(data);
        }

        /// <summary>
        /// Publishes an order stream update as a field list, with the order's sequence as Order.ID.
        /// Messages without a positive sequence are skipped, and empty or missing fields are left
        /// out.
        /// </summary>
        private void EmitAccountData(OrderRouteFields fields)
        {
            if (fields.Sequence.HasValue && fields.Sequence.Value > 0)
            {
                var data = new AccountData(framework.Clock.DateTime, AccountDataType.FieldList, string.Empty, Id, Id);
                data.Fields.Add("Order.ID", fields.Sequence.Value);
                if (!String.IsNullOrEmpty(fields.Ticker))
                    data.Fields.Add("Symbol", fields.Ticker);
                if (!String.IsNullOrEmpty(fields.Side))
                    data.Fields.Add("Order.Side", fields.Side);
                if (!String.IsNullOrEmpty(fields.OrderType))
                    data.Fields.Add("Order.Type", fields.OrderType);
                if (fields.Amount.HasValue)
                    data.Fields.Add("Order.Qty", fields.Amount.Value);
                if (fields.LimitPrice.HasValue)
                    data.Fields.Add("Order.Price", fields.LimitPrice.Value);
                if (fields.StopPrice.HasValue)
                    data.Fields.Add("Order.StopPx", fields.StopPrice.Value);
                if (fields.Filled.HasValue)
                    data.Fields.Add("Order.CumQty", fields.Filled.Value);
                if (fields.Working.HasValue)
                    data.Fields.Add("Order.LeavesQty", fields.Working.Value);
                if (!String.IsNullOrEmpty(fields.Status))
                    data.Fields.Add("Order.Status", fields.Status);
                EmitAccountData(data);
            }
        }

        /// <summary>
        /// Log filter that returns true for heartbeat messages, so they stay out of the log.
        /// </summary>
        private bool FilterMessageOrderRouteFields(Message message) => message.GetInt32Value(NamesEx.OrderRouteFields.EventStatus) == Constants.EventStatus.HB_MESSAGE;

        /// <summary>
        /// Builds a report from the record's running totals; quantities are converted to decimal
        /// and a null text becomes empty.
        /// </summary>
        private ExecutionReport CreateExecutionReport(OrderRecord record, ExecType execType, OrderStatus ordStatus, string text)
        {
            ExecutionReport execRep = new ExecutionReport(record.Order);
            execRep.DateTime = framework.Clock.DateTime;
            execRep.ExecType = execType;
            execRep.OrdStatus = ordStatus;
            execRep.AvgPx = record.AvgPx;
            execRep.CumQty = (decimal)record.CumQty;
            execRep.LeavesQty = (decimal)record.LeavesQty;
            execRep.Text = text ?? "";
            return execRep;
        }

        /// <summary>
        /// Picks the selected broker for the instrument's asset class: stocks and ETFs use EQTY,
        /// futures FUT and options OPT. Other types return false.
        /// </summary>
        private bool TryGetBroker(Instrument instrument, out string broker)
        {
            broker = null;
            switch (instrument.Type)
            {
                case InstrumentType.CommonStock:
                case InstrumentType.ETF:
                    broker = Brokers[ASSET_CLASS_EQTY].Selected;
                    return true;
                case InstrumentType.Future:
                    broker = Brokers[ASSET_CLASS_FUT].Selected;
                    return true;
                case InstrumentType.Option:
                    broker = Brokers[ASSET_CLASS_OPT].Selected;
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Same mapping as TryGetBroker, applied to the hand instruction table.
        /// </summary>
        private bool TryGetHandInstructions(Instrument instrument, out string handInstructions)
        {
            handInstructions = null;
            switch (instrument.Type)
            {
                case InstrumentType.CommonStock:
                case InstrumentType.ETF:
                    handInstructions = HandInstructions[ASSET_CLASS_EQTY].Selected;
                    return true;
                case InstrumentType.Future:
                    handInstructions = HandInstructions[ASSET_CLASS_FUT].Selected;
                    return true;
                case InstrumentType.Option:
                    handInstructions = HandInstructions[ASSET_CLASS_OPT].Selected;
                    return true;
            }
            return false;
        }
        #endregion

        #region Handle IHistoricalDataProvider interface
        private void Init_IHistoricalDataProvider()
        {
            hdRequests = new Dictionary<CorrelationID, HistoricalDataSingleInstrumentRequest>();
            hdSync = new object();
        }

        /// <summary>
        /// Sends one intraday request to the reference data service for each framework request: bar
        /// requests for 1-minute time bars, tick requests for trades or for bid and ask quotes. An
        /// unopened service, an unsupported type or a failure ends the request at once as
        /// InvalidRequest.
        /// </summary>
        protected override void Send(HistoricalDataSingleInstrumentRequest request)
        {
            var service = session?.GetService(SERVICE_NAME_REFDATA);
            if (service == null)
                EmitHistoricalDataEnd(request.RequestId, RequestResult.InvalidRequest, "Service is not open");
            else
            {
                var cid = GetNextCollerationID();

                try
                {
                    Request blpRequest;
                    switch (request.DataType)
                    {
                        case MarketDataType.Bar:
                            if (request.BarType != BarType.Time1Min)
                            {
                                EmitHistoricalDataEnd(request.RequestId, RequestResult.InvalidRequest, $"Unsupported BarType - {request.BarType}");
                                return;
                            }
                            blpRequest = service.CreateRequest($"{NamesEx.IntradayDataRequest.Bar.NAME}");
                            // BarSize is in seconds and the interval in minutes, so a BarSize of
                            // 300 gives an interval of 5.
                            blpRequest.Set(NamesEx.IntradayDataRequest.Bar.Interval, (int)(request.BarSize.GetValueOrDefault() / 60));
                            break;
                        case MarketDataType.Trade:
                            blpRequest = service.CreateRequest($"{NamesEx.IntradayDataRequest.Tick.NAME}");
                            // Tick requests list the event types wanted; quote requests ask for
                            // both bids and asks.
                            blpRequest.Append(NamesEx.IntradayDataRequest.Tick.EventTypes, NamesEx.IntradayDataRequest.Tick.EventTypes_Trade);
                            break;
                        case MarketDataType.Quote:
                            blpRequest = service.CreateRequest($"{NamesEx.IntradayDataRequest.Tick.NAME}");
                            blpRequest.Append(NamesEx.IntradayDataRequest.Tick.EventTypes, NamesEx.IntradayDataRequest.Tick.EventTypes_Bid);
                            blpRequest.Append(NamesEx.IntradayDataRequest.Tick.EventTypes, NamesEx.IntradayDataRequest.Tick.EventTypes_Ask);
                            break;
                        default:
                            EmitHistoricalDataEnd(request.RequestId, RequestResult.InvalidRequest, $"Unsupported DataType - {request.DataType}");
                            return;
                    }

                    blpRequest.Set(NamesEx.IntradayDataRequest.Security, request.Instrument.GetSymbol(Id));
                    blpRequest.Set(NamesEx.IntradayDataRequest.StartDateTime, new Bloomberglp.Blpapi.Datetime(request.DateTime1));
                    blpRequest.Set(NamesEx.IntradayDataRequest.EndDateTime, new Bloomberglp.Blpapi.Datetime(request.DateTime2));

                    // Registered before sending so the first response finds it; the catch removes
                    // it again if sending throws.
                    lock (hdSync)
                        hdRequests.Add(cid, request);

                    SessionSendRequest(blpRequest, cid);
                }
                catch (Exception ex)
                {
                    lock (hdSync)
                        hdRequests.Remove(cid);
                    EmitHistoricalDataEnd(request.RequestId, RequestResult.InvalidRequest, ex.Message);
                }
            }
        }

        /// <summary>
        /// Bar and tick responses share one handler, and the request's data type decides how the
        /// response is read.
        /// </summary>
        private bool ProcessIntradayBarResponse(Event @event, Message message)
        {
            ProcessIntradayDataResponse(@event, message);
            return true;
        }

        private bool ProcessIntradayTickResponse(Event @event, Message message)
        {
            ProcessIntradayDataResponse(@event, message);
            return true;
        }

        /// <summary>
        /// Turns each response message into one HistoricalData chunk. Partial responses keep the
        /// request registered; the final RESPONSE event removes it and ends the request as
        /// Successful. A response error ends the request as ServerError.
        /// </summary>
        private void ProcessIntradayDataResponse(Event @event, Message message)
        {
            HistoricalDataSingleInstrumentRequest request;
            bool process;
            lock (hdSync)
            {
                process = hdRequests.TryGetValue(message.CorrelationID, out request);
                if (process && @event.Type == Event.EventType.RESPONSE)
                    hdRequests.Remove(message.CorrelationID);
            }
            if (process)
            {
                var responseError = message.GetResponseError();
                if (responseError == null)
                {
                    DataObject[] data = null;
                    HistoricalData hd;
                    switch (request.DataType)
                    {
                        case MarketDataType.Bar:
                            // Each bar ends BarSize/60 minutes after its start time, so a BarSize
                            // of 300 and a bar starting at 10:00 give an end of 10:05.
                            data = message.GetIntradayBarResponse().Data.Select(p => (DataObject)new Bar(p.Time, p.Time.AddMinutes(request.BarSize.Value / 60), Id, request.Instrument.Id, request.BarType.Value, request.BarSize.Value, p.Open, p.High, p.Low, p.Close, p.Volume, 0)).ToArray();
                            break;
                        case MarketDataType.Trade:
                        case MarketDataType.Quote:
                            // Each tick item becomes a Trade, Bid or Ask according to its type
                            // string and is stamped with the item's own time.
                            data = message.GetIntradayTickResponse().Data.Select(p =>
                            {
                                Tick tick = null;
                                switch (p.Type)
                                {
                                    case "TRADE":
                                        tick = new Trade();
                                        break;
                                    case "BID":
                                        tick = new Bid();
                                        break;
                                    case "ASK":
                                        tick = new Ask();
                                        break;
                                }
                                tick.DateTime = p.Time;
                                tick.ProviderId = Id;
                                tick.InstrumentId = request.Instrument.Id;
                                tick.Price = p.Value;
                                tick.Size = (decimal)p.Size;
                                return tick;
                            }).ToArray();
                            break;
                    }
                    // Empty chunks are not emitted, but a final response still sends the end.
                    if (data != null && data.Length > 0)
                    {
                        hd = new HistoricalData();
                        hd.RequestId = request.RequestId;
                        hd.DateTime = framework.Clock.DateTime;
                        hd.Instrument = request.Instrument;
                        hd.Objects = data;
                        hd.TotalNum = -1;
                        EmitHistoricalData(hd);
                    }
                    if (@event.Type == Event.EventType.RESPONSE)
                        EmitHistoricalDataEnd(request.RequestId, RequestResult.Successful, string.Empty);
                }
                else
                    EmitHistoricalDataEnd(request.RequestId, RequestResult.ServerError, $"code={responseError.Code} message={responseError.Message}");
            }
        }
        #endregion

        /// <summary>
        /// Starts a session only from Disconnected. StartAsync returns at once, and the outcome
        /// arrives later as SessionStarted or SessionStartupFailure.
        /// </summary>
        protected override void OnConnect()
        {
            if (Status == ProviderStatus.Disconnected)
            {
                Status = ProviderStatus.Connecting;

                WriteToLog($"Creating session to server on {ServerHost}:{ServerPort} ...");

                var sessionOptions = new SessionOptions {ServerHost = DEFAULT_SERVER_HOST, ServerPort = DEFAULT_SERVER_PORT};
                session = new Session(sessionOptions, new Bloomberglp.Blpapi.EventHandler(ProcessEvent));

                WriteToLog("Starting session...");
                session.StartAsync();
            }
        }

        /// <summary>
        /// Asks the session to stop without waiting; Status becomes Disconnected when
        /// SessionTerminated arrives.
        /// </summary>
        protected override void OnDisconnect()
        {
            if (Status == ProviderStatus.Connecting || Status == ProviderStatus.Connected)
            {
                Status = ProviderStatus.Disconnecting;

                session?.Stop(Session.StopOption.ASYNC);
            }
        }

        /// <summary>
        /// Connection up and down need no action; Status follows session start and termination
        /// instead.
        /// </summary>
        private bool ProcessSessionConnectionUp(Event @event, Message message) => true;

        private bool ProcessSessionConnectionDown(Event @event, Message message) => true;

        /// <summary>
        /// On a failed start the error is reported and the session dropped, so OnConnect can try
        /// again.
        /// </summary>
        private bool ProcessSessionStartupFailure(Event @event, Message message)
        {
            var reason = message.GetReason();
            EmitError(reason);

            session = null;
            Status = ProviderStatus.Disconnected;

            return true;
        }

        /// <summary>
        /// Once the session runs, the services are opened asynchronously and the market data
        /// records cleared before Status turns Connected. If this throws, the session is stopped
        /// and its termination resets the status.
        /// </summary>
        private bool ProcessSessionStarted(Event @event, Message message)
        {
            try
            {
                OpenServices();

                Connected_IDataProvider();

                Status = ProviderStatus.Connected;
            }
            catch (Exception ex)
            {
                WriteToLog(ex);
                EmitError(ex);

                session.Stop(Session.StopOption.ASYNC);
            }
            return true;
        }

        /// <summary>
        /// Clears the session so the ?. guards skip further calls, and lets a new OnConnect start
        /// over.
        /// </summary>
        private bool ProcessSessionTerminated(Event @event, Message message)
        {
            session = null;
            Status = ProviderStatus.Disconnected;

            return true;
        }

        /// <summary>
        /// Every request is logged with its correlation ID before it goes out.
        /// </summary>
        private void SessionSendRequest(Request request, CorrelationID correlationID)
        {
            WriteToLog(request, correlationID);
            session.SendRequest(request, correlationID);
        }

        private void SessionSubscribe(Subscription subscription)
        {
            WriteToLog(subscription);
            // Without a session (a window restored at start subscribes before the connect) nothing
            // goes out; connecting clears the record, so a later Subscribe is sent.
            session?.Subscribe(new List<Subscription> { subscription });
        }

        /// <summary>
        /// Cancels the subscription or request with this correlation ID. The cancel is logged first
        /// and skipped when there is no session.
        /// </summary>
        private void SessionCancel(CorrelationID correlationID)
        {
            WriteToLog(LogType.CANCEL, correlationID);
            session?.Cancel(correlationID);
        }

        #region Logging
        /// <summary>
        /// Sets the default log folder and the queue, and turns on logging for all event types and
        /// all handled message types. The heartbeat filter is the only message filter.
        /// </summary>
        private void Init_Logging()
        {
            LogPath = Installation.CommonAppDataFolders.Logs.FullName;

            logQueue = new SyncQueue_<LogEntry>(p => WriteToLog(p));

            logCurrentDate = null;
            logWriter = null;

            LogEvents = Enum.GetValues(typeof(Event.EventType)).Cast<Event.EventType>().ToBoolValueDictionary(p => p, p => true);
            LogMessages = handlers.Keys.ToBoolValueDictionary(p => p, p => true);

            logMessageFilters = new Dictionary<Name, Func<Message, bool>>
            {
                { NamesEx.OrderRouteFields.NAME, FilterMessageOrderRouteFields },
            };
        }

        /// <summary>
        /// Queues only while LoggingEnabled is set. The timestamp is taken here, at the call, not
        /// when the entry is written.
        /// </summary>
        private void WriteToLog(LogType logType, object data)
        {
            if (LoggingEnabled)
                logQueue.Enqueue(new LogEntry(DateTime.Now, logType, data));
        }

        /// <summary>
        /// Queue consumer. It opens a new file, in append mode, when the entry's date differs from
        /// the open file's; the file is named after the provider Name and the date as yyyy-MM-dd.
        /// If LogPath is missing, the writer stays null and entries are dropped until the next date
        /// change.
        /// </summary>
        private void WriteToLog(LogEntry entry)
        {
            if (logCurrentDate == null || logCurrentDate != entry.Timestamp.Date)
            {
                logCurrentDate = entry.Timestamp.Date;
                logWriter?.Close();
                logWriter = !Directory.Exists(LogPath) ? null : new StreamWriter(Path.Combine(LogPath, $"{Name} {logCurrentDate:yyyy-MM-dd}.log"), true)
                {
                    AutoFlush = true
                };
            }

            // Line format: the timestamp to milliseconds, the log type in brackets, then the
            // data's text.
            logWriter?.WriteLine($"{entry.Timestamp:yyyy-MM-dd HH:mm:ss.fff} [{entry.LogType}] {entry.Data}");
        }

        private void WriteToLog(string text) => WriteToLog(LogType.INFO, text);
        private void WriteToLog(Exception exception) => WriteToLog(LogType.ERROR, $"{exception}");
        /// <summary>
        /// Logs the event type only when LogEvents lists it as enabled; event types missing from
        /// LogEvents are not logged.
        /// </summary>
        private void WriteToLog(Event @event)
        {
            if (LogEvents.TryGetValue(@event.Type, out bool enabled) && enabled)
                WriteToLog(LogType.EVENT, @event.Type);
        }
        /// <summary>
        /// Logs a message when its type is enabled or not listed in LogMessages, unless a filter
        /// for that type returns true.
        /// </summary>
        private void WriteToLog(Message message)
        {
            if (!LogMessages.TryGetValue(message.MessageType, out bool enabled) || enabled)
                if (!(logMessageFilters.TryGetValue(message.MessageType, out var filter) && filter(message)))
                    WriteToLog(LogType.MESSAGE, message);
        }
        private void WriteToLog(Request request, CorrelationID correlationID) => WriteToLog(LogType.REQUEST, $"{correlationID}{Environment.NewLine}{request}");
        private void WriteToLog(Subscription subscription) => WriteToLog(LogType.SUBSCRIPTION, $"{subscription}");
        private void WriteToLog(LogType logType, CorrelationID correlationID) => WriteToLog(logType, $"{correlationID}");

        #endregion

        #region Service & message processing
        /// <summary>
        /// Opens market data, reference data and the order service without waiting; each result
        /// arrives as ServiceOpened or ServiceOpenFailure.
        /// </summary>
        private void OpenServices()
        {
            var services = new[] { SERVICE_NAME_MKTDATA, SERVICE_NAME_REFDATA, OrderServiceName };
            Array.ForEach(services, serviceName => session.OpenServiceAsync(serviceName));
        }

        /// <summary>
        /// Reports which service failed, together with the reason's code and text.
        /// </summary>
        private bool ProcessServiceOpenFailure(Event @event, Message message)
        {
            var serviceName = message.GetElementAsString(NamesEx.ServiceName);
            var reason = message.GetReason();
            EmitError(reason, $"[{serviceName}] service open failure.");
            return true;
        }

        private bool ProcessServiceOpened(Event @event, Message message)
        {
            var serviceName = message.GetElementAsString(NamesEx.ServiceName);
            EmitMessage($"[{serviceName}] service opened");
            // Only the order service needs setup after opening; the other services are used when
            // requests or subscriptions are made.
            if (serviceName == OrderServiceName)
                ServiceOpened_IExecutionProvider();
            return true;
        }
        #endregion

        /// <summary>
        /// Codes compared against OrderRouteFields values: subtype letters, event status numbers
        /// and order status strings.
        /// </summary>
        private static class Constants
        {
            public static class MsgSubType
            {
                public const string Order = "O";
                public const string Route = "R";
            }

            public static class EventStatus
            {
                public const int HB_MESSAGE = 1;
                public const int INIT_PAINT = 4;
                public const int NEW_ORDER_ROUTE = 6;
                public const int UPD_ORDER_ROUTE = 7;
                public const int DELETION_MESSAGE = 8;
                public const int INIT_PAINT_END = 11;
            }

            public static class Status
            {
                public const string ASSIGN = "ASSIGN";
                public const string NEW = "NEW";
                public const string WORKING = "WORKING";
            }
        }
    }
}
