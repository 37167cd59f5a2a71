/*
 * Connects a trading framework to a statistical-indicator web service over two channels: a
 * throttled REST client that pulls instrument lists and historical data, and a WebSocket that
 * streams live prices. Connecting opens the socket and starts a background receive thread.
 * Subscribe and Unsubscribe keep two symbol maps in step under one lock and send topic messages,
 * and the receive thread turns each price change into Trade, Bid or Ask events. Historical and
 * instrument requests walk a fixed sequence of REST calls, emit results in batches, and poll a set
 * of cancelled request ids between steps. REST calls and socket frames can be written to a daily
 * log file, filtered by log type.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BrireTo.SI.Design;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.WebSockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace BrireTo.SI
{
    /// <summary>
    /// Provider subclass for live data, historical data and instrument lookup; its state is set up
    /// by the four Init_ methods called from the constructor, so a new field that needs a starting
    /// value belongs in one of them.
    /// </summary>
    public class StatisticalIndicatorAPI : Provider, IDataProvider, IProvider, IHistoricalDataProvider, IInstrumentProvider
    {
        #region URL parameters

        /// <summary>
        /// Sent both in the REST Authorization header and in the WebSocket query string;
        /// Init_IProvider sets it from DEFAULT_USERNAME, and the DefaultValue attribute lets a
        /// property grid show a changed value and reset it.
        /// </summary>
        [Category("Authentication")]
        [DefaultValue(DEFAULT_USERNAME)]
        public string Username { get; set; }

        /// <summary>
        /// Goes to the same two places as Username; PasswordPropertyText only masks the value in a
        /// property grid.
        /// </summary>
        [Category("Authentication")]
        [DefaultValue(DEFAULT_PASSWORD)]
        [PasswordPropertyText(true)]
        public string Password { get; set; }

        /// <summary>
        /// Every REST path is appended directly to this base, so it must end with a slash:
        /// "country/XX" becomes RestURL followed by "country/XX".
        /// </summary>
        private const string DEFAULT_REST_URL = "https://api.tradingeconomics.com/";
        /// <summary>
        /// SocketConnect appends the client credentials as a query string, so this address should
        /// carry no query of its own.
        /// </summary>
        private const string DEFAULT_STREAM_URL = "wss://stream.tradingeconomics.com/";

        [Category("Http")]
        [DefaultValue(DEFAULT_REST_URL)]
        public string RestURL { get; set; } = DEFAULT_REST_URL;

        [Category("Http")]
        [DefaultValue(DEFAULT_STREAM_URL)]
        public string StreamURL { get; set; } = DEFAULT_STREAM_URL;

        /// <summary>
        /// Restores the credential defaults; called once from the constructor.
        /// </summary>
        private void Init_IProvider()
        {
            Username = DEFAULT_USERNAME;
            Password = DEFAULT_PASSWORD;
        }

        #endregion


        #region Connection

        /// <summary>
        /// Status moves to Connecting, then to Connected once SocketConnect returns with the socket
        /// open and the receive thread started. A failure is reported through EmitError and leaves
        /// the provider Disconnected instead of throwing to the caller.
        /// </summary>
        protected override void OnConnect()
        {
            Status = ProviderStatus.Connecting;
            try
            {
                SocketConnect();
                Status = ProviderStatus.Connected;
            }
            catch (Exception ex)
            {
                EmitError(ex);
                Status = ProviderStatus.Disconnected;
                return;
            }
        }

        /// <summary>
        /// Only sets Disconnecting and closes the socket; the Disconnected status is set later by
        /// the receive thread's finally block when its loop sees the socket leave the Open state.
        /// If closing throws, the error is emitted and the status is left unchanged.
        /// </summary>
        protected override void OnDisconnect()
        {
            Status = ProviderStatus.Disconnecting;
            try
            {
                SocketDisconnect();
            }
            catch (Exception ex)
            {
                EmitError(ex);
                return;
            }
        }

        #endregion


        #region Logging

        /// <summary>
        /// Master switch that WriteToLog checks before the LogType flags.
        /// </summary>
        [Category("Logging")]
        [DefaultValue(true)]
        [DisplayName("Enabled")]
        public bool LoggingEnabled { get; set; }

        /// <summary>
        /// Flag set: WriteToLog writes a line only when the message's type is among the flags set
        /// here, so JSON bodies and frames are skipped under the default, which leaves out the JSON
        /// flag.
        /// </summary>
        [Category("Logging")]
        [DefaultValue(LogType.HTTP | LogType.INSTRUMENT | LogType.HISTORICAL)]
        [TypeConverter(typeof(LogTypeTypeConverter))]
        public LogType LogType { get; set; }

        /// <summary>
        /// Folder for the daily log files; WriteToLog does not create it, so a missing folder turns
        /// logging off without any error.
        /// </summary>
        [Category("Logging")]
        public string LogPath { get; set; }

        /// <summary>
        /// Sets the logging defaults; runs first in the constructor, before anything that could
        /// log.
        /// </summary>
        private void Init_Logging()
        {
            LoggingEnabled = DEFAULT_LOGGING_ENABLED;
            LogType = DEFAULT_LOG_TYPE;
            LogPath = Installation.CommonAppDataFolders.Logs.FullName;
        }

        /// <summary>
        /// Appends one line to "&lt;Name&gt; yyyy-MM-dd.log" in LogPath, so a new file starts each
        /// local calendar day. For example, a HISTORICAL message at 14:05:09.120 is written as
        /// "[&lt;date&gt; 14:05:09.120] [HISTORICAL] text". Each call opens and closes the file.
        /// </summary>
        private void WriteToLog(LogType logType, string message)
        {
            // All three conditions must hold; HasFlag tests the single type passed in against the
            // configured set.
            if (LoggingEnabled && LogType.HasFlag(logType) && Directory.Exists(LogPath))
            {
                DateTime now = DateTime.Now;
                File.AppendAllLines(
                    Path.Combine(LogPath, $"{Name} {now:yyyy-MM-dd}.log"),
                    new string[] { $"[{now:yyyy-MM-dd HH:mm:ss.fff}] [{logType}] {message}" });
            }
        }

        #endregion


        #region Internals

        /// <summary>
        /// Measures the time since the previous REST call started; it is null until the first
        /// Request, which starts it without waiting.
        /// </summary>
        private Stopwatch requestInterval;

        /// <summary>
        /// Live-data state keyed by provider symbol and looked up by the receive thread for every
        /// streamed message; entries are added and removed together with mdSymbols under mdSync.
        /// </summary>
        private IDictionary<string, MarketDataRecord> mdRecords;

        /// <summary>
        /// Reverse map from each subscribed instrument to its provider symbol; its keys decide
        /// whether Subscribe and Unsubscribe do anything.
        /// </summary>
        private IDictionary<Instrument, string> mdSymbols;

        /// <summary>
        /// Guards mdRecords and mdSymbols between the caller threads and the socket receive thread.
        /// </summary>
        private object mdSync;

        /// <summary>
        /// Default minimum gap, in milliseconds, between the starts of two REST calls.
        /// </summary>
        private const int DEFAULT_REQUEST_MIN_INTERVAL = 1000;

        /// <summary>
        /// Request ids cancelled through IHistoricalDataProvider.Cancel; the long historical loops
        /// remove their own id, which both tests for a cancel and consumes it.
        /// </summary>
        private ISet<string> pendingCancelsHistorical;

        /// <summary>
        /// Same mechanism for instrument definition requests.
        /// </summary>
        private ISet<string> pendingCancelsInstrument;

        private const string CATEGORY_AUTHENTICATION = "Authentication";

        private const string DEFAULT_USERNAME = "guest";

        private const string DEFAULT_PASSWORD = "guest";

        private const bool DEFAULT_LOGGING_ENABLED = true;

        /// <summary>
        /// Matches the DefaultValue on LogType; the two must stay equal for the property grid to
        /// treat the default as unchanged.
        /// </summary>
        private const LogType DEFAULT_LOG_TYPE = LogType.HTTP | LogType.INSTRUMENT | LogType.HISTORICAL;

        /// <summary>
        /// Current streaming connection; SocketConnect creates it, and it is set back to null when
        /// connecting fails or the receive loop ends.
        /// </summary>
        private ClientWebSocket socket;

        /// <summary>
        /// Bar sizes in seconds that RequestHistoricalBars accepts, each mapped to the aggregation
        /// code sent to the intraday endpoint. 86400 maps to an empty code because daily bars go to
        /// a different endpoint. Any other size, such as 120, fails the request.
        /// </summary>
        private IDictionary<long, string> allowedIntervals = new Dictionary<long, string>
        {
            { 60, "1m" }, { 300, "5m" }, { 600, "10m" }, { 900, "15m" }, { 1800, "30m" }, { 3600, "1h" }, { 7200, "2h" }, { 14400, "4h" }, { 86400, "" }
        };

        /// <summary>
        /// Sets the provider identity fields, then runs the Init_ methods; logging is initialized
        /// first so the other parts can log from the start.
        /// </summary>
        public StatisticalIndicatorAPI(Framework framework) : base(framework)
        {
            id = 67;
            name = "StatisticalIndicator API";
            description = "";
            url = "http://www.brireto.com";

            Init_Logging();

            Init_IProvider();
            Init_IInstrumentProvider();
            Init_IHistoricalDataProvider();
            Init_IDataProvider();
        }

        #endregion


        #region HTTP client

        /// <summary>
        /// Performs one blocking GET and returns the raw body. Calls are spaced by
        /// RequestMinInterval, measured from the start of the previous call: with 1000 ms and a
        /// previous call that started 300 ms ago, this call sleeps in 1 ms steps for about 700 ms.
        /// Error responses and network failures reach the caller as WebException, and the status
        /// and URL are logged either way.
        /// </summary>
        private string Request(string urn, NameValueCollection parameters = null)
        {
            if (requestInterval == null)
            {
                requestInterval = new Stopwatch();
                requestInterval.Start();
            }
            else
            {
                // Waits in 1 ms sleeps; restarting the stopwatch right after makes the next gap
                // count from this call's start, not from the previous call's end.
                while (requestInterval.ElapsedMilliseconds < RequestMinInterval)
                {
                    Thread.Sleep(1);
                }
                requestInterval.Restart();
            }

            // Adds format=json to the collection the caller passed in, or to a new one when none
            // was given, so every request asks for JSON.
            parameters = parameters ?? new NameValueCollection();
            parameters.Add("format", "json");
            // Joins key=value pairs with '&' and escapes only the values; for example, {page="3"}
            // with the added format parameter gives "page=3&format=json".
            string requestParameters = string.Join("&", parameters.AllKeys.Select(p => $"{p}={Uri.EscapeDataString(parameters[p])}"));

            // The urn is appended straight after RestURL, so it must not start with a slash, and
            // its path pieces (symbols, dates) are not escaped here.
            string url = $"{RestURL}{urn}?{requestParameters}";

            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = HttpMethod.Get.Method;
            request.Accept = "application/json";
            // Credentials travel in an Authorization header of the form "Client user:password".
            request.Headers[HttpRequestHeader.Authorization] = $"Client {Username}:{Password}";

            HttpStatusCode? status = null;
            string text = null;
            try
            {
                // GetResponse throws WebException for error status codes, which the catch below
                // handles; only a successful body is read and returned.
                var response = (HttpWebResponse)request.GetResponse();
                status = response.StatusCode;
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    text = reader.ReadToEnd();
                    return text;
                }
            }
            catch(WebException ex)
            {
                // Records the status code when the server answered (null for network failures),
                // closes the error response, and rethrows to the caller.
                status = (ex.Response as HttpWebResponse)?.StatusCode;
                ex.Response?.Close();
                throw ex;
            }
            finally
            {
                // Runs on success and on failure: logs the status (blank when there was no
                // response) with the full URL, then logs the body only when one was read.
                WriteToLog(LogType.HTTP, $"{(int?)status} {url}");
                if (text != null)
                {
                    WriteToLog(LogType.JSON, text);
                }
            }
        }

        /// <summary>
        /// Typed wrapper that fetches the body and then deserializes it; HTTP and deserialization
        /// errors both propagate to the caller.
        /// </summary>
        private T Request<T>(string urn, NameValueCollection parameters = null)
        {
            return Deserialize<T>(Request(urn, parameters));
        }

        /// <summary>
        /// Uses Json.NET defaults, so property names match without regard to case and unknown JSON
        /// fields are ignored.
        /// </summary>
        private T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        #endregion


        #region IDataProvider implementation

        /// <summary>
        /// Creates the live-data maps and their lock; must run before any Subscribe call or
        /// incoming message.
        /// </summary>
        private void Init_IDataProvider()
        {
            mdRecords = new Dictionary<string, MarketDataRecord>();
            mdSymbols = new Dictionary<Instrument, string>();
            mdSync = new object();
        }

        /// <exception cref="Exception">Any exception.</exception>
        public override void Subscribe(Instrument instrument)
        {
            // GetSymbol with this provider's Id gives the symbol that serves both as the mdRecords
            // key and as the stream subscription target.
            string symbol = instrument
                .GetSymbol(Id);

            bool subscribed;
            lock (mdSync)
            {
                // Subscribing the same instrument twice does nothing. A second instrument whose
                // symbol is already in mdRecords makes Add throw ArgumentException inside the
                // lock, before mdSymbols is touched, so both maps stay unchanged.
                subscribed = !mdSymbols.ContainsKey(instrument);
                if (subscribed)
                {
                    mdRecords.Add(symbol, new MarketDataRecord(Id, instrument));
                    mdSymbols.Add(instrument, symbol);
                }
            }
            // The socket send runs outside the lock, so sending does not hold up the receive
            // thread's lookups. It runs only after the maps hold the record, so the first streamed
            // price finds it.
            if (subscribed)
                SocketSubscribe(symbol);
        }

        /// <exception cref="Exception">Any exception.</exception>
        public override void Unsubscribe(Instrument instrument)
        {
            string symbol;
            bool unsubscribed;
            lock (mdSync)
            {
                // TryGetValue both tests membership and fetches the symbol needed for the removal
                // and for the unsubscribe message; an unknown instrument causes no change.
                unsubscribed = mdSymbols.TryGetValue(instrument, out symbol);
                if (unsubscribed)
                {
                    mdRecords.Remove(symbol);
                    mdSymbols.Remove(instrument);
                }
            }
            // The record is already gone, so any messages for this symbol that still arrive are
            // dropped by the lookup in OnSocketMessageReceived.
            if (unsubscribed)
                SocketUnsubscribe(symbol);
        }

        /// <summary>
        /// Turns one streamed quote into framework events. Only the lookup is locked, and the
        /// record is then updated by this thread. Price, bid and ask are each emitted only when
        /// present and different from the last value stored in the record, so repeated values
        /// produce nothing. Example: with stored bid 1.10 and ask 1.11, a message with bid 1.10 and
        /// ask 1.12 emits a single Ask at 1.12.
        /// </summary>
        private void OnSocketMessageReceived(MsgMarketStreaming message)
        {
            MarketDataRecord mdRecord;
            bool found;

            lock (mdSync)
            {
                found = mdRecords.TryGetValue(message.s, out mdRecord);
            }
            if (found)
            {
                // DateTime is the framework clock at receipt; ExchangeDateTime is the message's
                // own time, or default(DateTime) when the message has none.
                DateTime now = framework.Clock.DateTime;
                DateTime dateTime = message.dt ?? default;

                if (message.price.HasValue &&
                    message.price != mdRecord.Trade.Price)
                {
                    // The record keeps the latest value; the emitted Trade is built from it, and
                    // the two timestamps are set only on the new object.
                    mdRecord.Trade.Price = message.price.Value;

                    var md = new Trade(mdRecord.Trade) { DateTime = now, ExchangeDateTime = dateTime };
                    EmitData(md, external: true);
                }

                if (message.bid.HasValue &&
                    message.bid != mdRecord.Bid.Price)
                {
                    mdRecord.Bid.Price = message.bid.Value;

                    var md = new Bid(mdRecord.Bid) { DateTime = now, ExchangeDateTime = dateTime };
                    EmitData(md, external: true);
                }

                if (message.ask.HasValue &&
                    message.ask != mdRecord.Ask.Price)
                {
                    mdRecord.Ask.Price = message.ask.Value;

                    var md = new Ask(mdRecord.Ask) { DateTime = now, ExchangeDateTime = dateTime };
                    EmitData(md, external: true);
                }
            }
        }

        #endregion


        #region IHistoricalDataProvider implementation

        /// <summary>
        /// Minimum number of milliseconds between REST calls; although it is grouped with the
        /// historical settings, Request applies it to every REST call, instrument lookups included.
        /// </summary>
        [Category("Historical Data (defaults)")]
        [Description("In milliseconds")]
        [DefaultValue(DEFAULT_REQUEST_MIN_INTERVAL)]
        public int RequestMinInterval { get; set; }

        /// <summary>
        /// Switches and symbol patterns that decide which fundamental sections
        /// RequestHistoricalFundamentals fetches; created once in Init_IHistoricalDataProvider, and
        /// the private setter keeps outside code from replacing it.
        /// </summary>
        [Category("Historical Data (defaults)")]
        [DisplayName("Filter")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public HistoricalDataFilter HistoricalDataFilter { get; private set; }

        /// <summary>
        /// String form of the filter; the setter calls FromJSON on the existing filter object
        /// instead of assigning a new one.
        /// </summary>
        [Browsable(false)]
        public string HistoricalDataFilterStr
        {
            get => HistoricalDataFilter.ToJSON();
            set => HistoricalDataFilter.FromJSON(value);
        }

        /// <summary>
        /// Sets the request spacing default, creates the filter and creates the historical cancel
        /// set.
        /// </summary>
        private void Init_IHistoricalDataProvider()
        {
            RequestMinInterval = DEFAULT_REQUEST_MIN_INTERVAL;

            HistoricalDataFilter = new HistoricalDataFilter();

            pendingCancelsHistorical = new HashSet<string>();
        }

        /// <summary>
        /// Routes one historical request by data type, then finishes it with EmitHistoricalDataEnd
        /// carrying the handler's result and text. Any exception a handler lets through, such as a
        /// failed list request, ends the request as Fail with the exception message instead of
        /// reaching the framework.
        /// </summary>
        protected override void Send(HistoricalDataSingleInstrumentRequest request)
        {
            try
            {
                RequestResult result;
                string text;
                switch (request.DataType)
                {
                    case HistoricalDataType.Fundamental:
                        RequestHistoricalFundamentals(request, out result, out text);
                        break;

                    case HistoricalDataType.Snapshot:
                        RequestHistoricalSnapshots(request, out result, out text);
                        break;

                    case HistoricalDataType.News:
                        RequestHistoricalNews(request, out result, out text);
                        break;

                    case HistoricalDataType.Bar:
                        RequestHistoricalBars(request, out result, out text);
                        break;

                    default:
                        result = RequestResult.Fail;
                        // Data types other than the four handled ones fail at once, without any
                        // REST call.
                        text = $"Unsupported {nameof(request.DataType)} - {request.DataType}";
                        break;
                }

                EmitHistoricalDataEnd(request.RequestId, result, text);
            }
            catch (Exception ex)
            {
                EmitHistoricalDataEnd(request.RequestId, RequestResult.Fail, ex.Message ?? "");
            }
        }

        /// <summary>
        /// Only records the id; the running request notices it at its next check point and removes
        /// it. A cancel that arrives after the last check, or for a request type that never checks,
        /// stays in the set.
        /// </summary>
        void IHistoricalDataProvider.Cancel(string requestId)
        {
            lock (pendingCancelsHistorical)
            {
                pendingCancelsHistorical.Add(requestId);
            }
        }

        /// <summary>
        /// Fetches each enabled fundamental section in a fixed order and emits one batch per
        /// fetched series, with TotalNum -1. Sections with symbol lists first fetch the country's
        /// list, then fetch history only for entries whose symbol matches the filter patterns. A
        /// WebException on a per-series call is emitted and that series is skipped. List-call
        /// failures and all earnings failures propagate to Send and fail the whole request. Cancels
        /// are checked after each matched series and each earnings type, and a consumed cancel
        /// skips every later section.
        /// </summary>
        private void RequestHistoricalFundamentals(
            HistoricalDataSingleInstrumentRequest request,
            out RequestResult result,
            out string text)
        {
            bool cancelsRequested = false;

            string symbol = request.Instrument
                .GetSymbol(Id);

            // The dates go into URL paths with day precision, so these endpoints ignore the time
            // of day in DateTime1 and DateTime2.
            string dateFrom = $"{request.DateTime1:yyyy-MM-dd}";
            string dateTo = $"{request.DateTime2:yyyy-MM-dd}";

            /// Indicators

            if (HistoricalDataFilter.Indicators && !cancelsRequested)
            {
                // Indicator list for the country; if this call throws, the exception leaves the
                // method and Send ends the request as Fail.
                var indicators = Request<RspIndicator[]>(
                    $"country/{symbol}");

                WriteToLog(LogType.HISTORICAL, $"Indicators: {indicators.Length:n0}");

                foreach (RspIndicator indicator in indicators)
                {
                    string symbol2 = indicator.HistoricalDataSymbol;
                    // Matched against the filter's patterns with IsStringMatch; an empty pattern
                    // list matches nothing, so no history is fetched for this section.
                    bool match = IsStringMatch(symbol2, HistoricalDataFilter.IndicatorSymbols);

                    WriteToLog(LogType.HISTORICAL, $"Indicator: {symbol2} IndicatorSymbols: {StringsToString(HistoricalDataFilter.IndicatorSymbols)} Match: {match}");

                    if (match)
                    {
                        // The server limits this series to the date range given in the path.
                        string url = $"historical/ticker/{symbol2}/{dateFrom}/{dateTo}";

                        try
                        {
                            var items = Request<RspIndicatorHistorical[]>(url);

                            WriteToLog(LogType.HISTORICAL, $"Indicators (historical): {items.Length:n0}");

                            // Each history point becomes a Fundamental stamped with the point's
                            // own time; the point supplies the values, and title, unit, group,
                            // adjustment and creation date are copied from the parent indicator
                            // entry.
                            var objects = items
                                .Select(p => new Fundamental(
                                    p.DateTime.Value,
                                    Id,
                                    request.Instrument.Id,
                                    FundamentalType.Indicator)
                                    {
                                        [FundamentalDataField.Country] = p.Country,
                                        [FundamentalDataField.Category] = p.Category,
                                        [FundamentalDataField.Value] = p.Value,
                                        [FundamentalDataField.Interval] = p.Frequency,
                                        [FundamentalDataField.HistoricalDataSymbol] = p.HistoricalDataSymbol,
                                        [FundamentalDataField.LastUpdate] = p.LastUpdate,
                                        [FundamentalDataField.Title] = indicator.Title,
                                        [FundamentalDataField.Unit] = indicator.Unit,
                                        [FundamentalDataField.CategoryGroup] = indicator.CategoryGroup,
                                        [FundamentalDataField.Adjustment] = indicator.Adjustment,
                                        [FundamentalDataField.IndicatorCreationDate] = indicator.CreateDate
                                    })
                                .ToArray();

                            EmitHistoricalData(new HistoricalData
                            {
                                DateTime = framework.Clock.DateTime,
                                RequestId = request.RequestId,
                                Instrument = request.Instrument,
                                Objects = objects,
                                TotalNum = -1
                            });
                        }
                        catch(WebException ex)
                        {
                            EmitError(ex);
                        }

                        // The cancel check comes after each matched series, including one that
                        // failed, so a long list stops within one series of a cancel.
                        lock (pendingCancelsHistorical)
                        {
                            // Remove returns true only when the id was present, and it consumes
                            // the id, so one cancel is acted on once.
                            cancelsRequested = pendingCancelsHistorical.Remove(request.RequestId);
                        }
                        if (cancelsRequested)
                            break;
                    }
                }
            }

            /// Ratings

            if (HistoricalDataFilter.Ratings && !cancelsRequested)
            {
                // Ratings use a single request with no cancel check of their own; a WebException
                // here is emitted, and the method moves on to the next section.
                try
                {
                    string url = $"ratings/historical/{symbol}/{dateFrom}/{dateTo}";

                    var items = Request<RspRatingHistorical[]>(url);

                    WriteToLog(LogType.HISTORICAL, $"Ratings (historical): {items.Length:n0}");

                    var objects = items
                        .Select(p => new Fundamental(
                            p.Date.Value,
                            Id,
                            request.Instrument.Id,
                            FundamentalType.Rating)
                            {
                                [FundamentalDataField.Country] = p.Country,
                                [FundamentalDataField.Agency] = p.Agency,
                                [FundamentalDataField.Rating] = p.Rating,
                                [FundamentalDataField.Outlook] = p.Outlook
                            })
                        .ToArray();

                    EmitHistoricalData(new HistoricalData
                    {
                        DateTime = framework.Clock.DateTime,
                        RequestId = request.RequestId,
                        Instrument = request.Instrument,
                        Objects = objects,
                        TotalNum = -1
                    });
                }
                catch(WebException ex)
                {
                    EmitError(ex);
                }
            }

            /// Events

            if (HistoricalDataFilter.Events && !cancelsRequested)
            {
                try
                {
                    string url = $"calendar/country/{symbol}/{dateFrom}/{dateTo}";

                    var items = Request<RspEvent[]>(url);

                    WriteToLog(LogType.HISTORICAL, $"Events (historical): {items.Length:n0}");

                    // Events without a date are dropped before conversion because each Fundamental
                    // needs a timestamp; the server has already limited the range through the URL.
                    var objects = items
                        .Where(p => p.Date.HasValue)
                        .Select(p => new Fundamental(
                            p.Date.Value,
                            Id,
                            request.Instrument.Id,
                            FundamentalType.Event)
                            {
                                [FundamentalDataField.LastUpdate] = p.LastUpdate,
                                [FundamentalDataField.Country] = p.Country,
                                [FundamentalDataField.Category] = p.Category,
                                [FundamentalDataField.Event] = p.Event,
                                [FundamentalDataField.Reference] = p.Reference,
                                [FundamentalDataField.Source] = p.Source,
                                [FundamentalDataField.Actual] = p.Actual,
                                [FundamentalDataField.Previous] = p.Previous,
                                [FundamentalDataField.Forecast] = p.Forecast,
                                [FundamentalDataField.TEForecast] = p.TEForecast,
                                [FundamentalDataField.URL] = p.URL,
                                [FundamentalDataField.DateSpan] = p.DateSpan,
                                [FundamentalDataField.Importance] = p.Importance,
                                [FundamentalDataField.Revised] = p.Revised,
                                [FundamentalDataField.OCountry] = p.OCountry,
                                [FundamentalDataField.OCategory] = p.OCategory,
                                [FundamentalDataField.Ticker] = p.Ticker,
                                [FundamentalDataField.Symbol] = p.Symbol,
                                [FundamentalDataField.CalendarID] = p.CalendarID
                            })
                        .ToArray();

                    EmitHistoricalData(new HistoricalData
                    {
                        DateTime = framework.Clock.DateTime,
                        RequestId = request.RequestId,
                        Instrument = request.Instrument,
                        Objects = objects,
                        TotalNum = -1
                    });
                }
                catch (WebException ex)
                {
                    EmitError(ex);
                }
            }

            /// World Bank Indicators

            if (HistoricalDataFilter.WBIndicators && !cancelsRequested)
            {
                // World Bank indicator list for the country; as with the indicator list, an error
                // here fails the whole request.
                var indicators = Request<RspWBIndicator[]>(
                    $"worldBank/country/{symbol}");

                WriteToLog(LogType.HISTORICAL, $"Indicators (WB): {indicators.Length:n0}");

                foreach (RspWBIndicator indicator in indicators)
                {
                    string symbol2 = indicator.Symbol;
                    bool match = IsStringMatch(symbol2, HistoricalDataFilter.WBIndicatorSymbols);

                    WriteToLog(LogType.HISTORICAL, $"Indicator (WB): {symbol2} IndicatorSymbols (WB): {StringsToString(HistoricalDataFilter.WBIndicatorSymbols)} Match: {match}");

                    if (match)
                    {
                        try
                        {
                            // This endpoint takes the series symbol as the "s" query parameter and
                            // returns the full history, so the date range is applied locally
                            // below.
                            var items = Request<RspWBIndicatorHistorical[]>(
                                $"worldBank/historical",
                                new System.Collections.Specialized.NameValueCollection { { "s", symbol2 } });

                            WriteToLog(LogType.HISTORICAL, $"Indicators (WB, historical): {items.Length:n0}");

                            // Keeps points dated inside the inclusive range DateTime1 to
                            // DateTime2, comparing full date and time.
                            items = items
                                .Where(p => p.Date.HasValue)
                                .Where(p =>
                                    p.Date.Value >= request.DateTime1 &&
                                    p.Date.Value <= request.DateTime2)
                                .ToArray();

                            WriteToLog(LogType.HISTORICAL, $"Indicators (WB, historical, filtered): {items.Length:n0}");

                            var objects = items
                                .Select(p => new Fundamental(
                                    p.Date.Value,
                                    Id,
                                    request.Instrument.Id,
                                    FundamentalType.IndicatorWB)
                                    {
                                        [FundamentalDataField.Symbol] = p.Symbol,
                                        [FundamentalDataField.Value] = p.Value,
                                        [FundamentalDataField.Country] = indicator.Country,
                                        [FundamentalDataField.Category] = indicator.Category,
                                        [FundamentalDataField.Description] = indicator.Description,
                                        [FundamentalDataField.Interval] = indicator.Frequency,
                                        [FundamentalDataField.Unit] = indicator.Unit,
                                        [FundamentalDataField.Title] = indicator.Title
                                    })
                                .ToArray();

                            EmitHistoricalData(new HistoricalData
                            {
                                DateTime = framework.Clock.DateTime,
                                RequestId = request.RequestId,
                                Instrument = request.Instrument,
                                Objects = objects,
                                TotalNum = -1
                            });
                        }
                        catch (WebException ex)
                        {
                            EmitError(ex);
                        }

                        lock (pendingCancelsHistorical)
                        {
                            cancelsRequested = pendingCancelsHistorical.Remove(request.RequestId);
                        }
                        if (cancelsRequested)
                            break;
                    }
                }
            }

            /// Comtrades

            if (HistoricalDataFilter.Comtrades && !cancelsRequested)
            {
                var comtrades = Request<RspComtrade[]>(
                    $"comtrade/country/{symbol}");

                WriteToLog(LogType.HISTORICAL, $"Comtrades: {comtrades.Length:n0}");

                foreach (RspComtrade comtrade in comtrades)
                {
                    string symbol2 = comtrade.Symbol;
                    bool match = IsStringMatch(symbol2, HistoricalDataFilter.ComtradeSymbols);

                    WriteToLog(LogType.HISTORICAL, $"Comtrade: {symbol2} ComtradeSymbols: {StringsToString(HistoricalDataFilter.ComtradeSymbols)} Match: {match}");

                    if (match)
                    {
                        try
                        {
                            // Full trade history for the series; it is filtered by date locally
                            // below.
                            var items = Request<RspComtradeHistorical[]>(
                                $"comtrade/historical/{symbol2}");

                            WriteToLog(LogType.HISTORICAL, $"Comtrades (historical): {items.Length:n0}");

                            items = items
                                .Where(p => p.Date.HasValue)
                                .Where(p =>
                                    p.Date.Value >= request.DateTime1 &&
                                    p.Date.Value <= request.DateTime2)
                                .ToArray();

                            WriteToLog(LogType.HISTORICAL, $"Comtrades (historical, filtered): {items.Length:n0}");

                            var objects = items
                                .Select(p => new Fundamental(
                                    p.Date.Value,
                                    Id,
                                    request.Instrument.Id,
                                    FundamentalType.Comtrade)
                                    {
                                        [FundamentalDataField.Symbol] = p.Symbol,
                                        [FundamentalDataField.Value] = p.Value,
                                        [FundamentalDataField.Country1] = comtrade.Country1,
                                        [FundamentalDataField.Country2] = comtrade.Country2,
                                        [FundamentalDataField.ComtradeType] = comtrade.Type,
                                        [FundamentalDataField.Category] = comtrade.Category,
                                        [FundamentalDataField.Title] = comtrade.Title
                                    })
                                .ToArray();

                            EmitHistoricalData(new HistoricalData
                            {
                                DateTime = framework.Clock.DateTime,
                                RequestId = request.RequestId,
                                Instrument = request.Instrument,
                                Objects = objects,
                                TotalNum = -1
                            });
                        }
                        catch (WebException ex)
                        {
                            EmitError(ex);
                        }

                        lock (pendingCancelsHistorical)
                        {
                            cancelsRequested = pendingCancelsHistorical.Remove(request.RequestId);
                        }
                        if (cancelsRequested)
                            break;
                    }
                }
            }

            /// Fed

            if (HistoricalDataFilter.Fed && !cancelsRequested)
            {
                // Fed series list for the country; each matching series' history is then fetched
                // and filtered locally by date.
                var snapshots = Request<RspFedSnapshot[]>(
                    $"fred/snapshot/country/{symbol}");

                WriteToLog(LogType.HISTORICAL, $"Fed snapshots: {snapshots.Length:n0}");

                foreach (RspFedSnapshot snapshot in snapshots)
                {
                    string symbol2 = snapshot.Symbol;
                    bool match = IsStringMatch(symbol2, HistoricalDataFilter.FedSymbols);

                    WriteToLog(LogType.HISTORICAL, $"Fed snapshot: {symbol2} FedSymbols: {StringsToString(HistoricalDataFilter.FedSymbols)} Match: {match}");

                    if (match)
                    {
                        try
                        {
                            var items = Request<RspFedHistorical[]>($"fred/historical/{symbol2}");

                            WriteToLog(LogType.HISTORICAL, $"Fed (historical): {items.Length:n0}");

                            items = items
                                .Where(p => p.Date.HasValue)
                                .Where(p =>
                                    p.Date.Value >= request.DateTime1 &&
                                    p.Date.Value <= request.DateTime2)
                                .ToArray();

                            WriteToLog(LogType.HISTORICAL, $"Fed (historical, filtered): {items.Length:n0}");

                            var objects = items
                                .Select(p => new Fundamental(
                                    p.Date.Value,
                                    Id,
                                    request.Instrument.Id,
                                    FundamentalType.Fed)
                                    {
                                        [FundamentalDataField.Symbol] = p.Symbol,
                                        [FundamentalDataField.Value] = p.Value,
                                        [FundamentalDataField.Country] = snapshot.Country,
                                        [FundamentalDataField.Category] = snapshot.Category,
                                        [FundamentalDataField.Interval] = snapshot.Frequency,
                                        [FundamentalDataField.Popularity] = snapshot.Popularity,
                                        [FundamentalDataField.Start] = snapshot.Start,
                                        [FundamentalDataField.Unit] = snapshot.Unit,
                                        [FundamentalDataField.Adjustment] = snapshot.Adjustment
                                    })
                                .ToArray();

                            EmitHistoricalData(new HistoricalData
                            {
                                DateTime = framework.Clock.DateTime,
                                RequestId = request.RequestId,
                                Instrument = request.Instrument,
                                Objects = objects,
                                TotalNum = -1
                            });
                        }
                        catch (WebException ex)
                        {
                            EmitError(ex);
                        }

                        lock (pendingCancelsHistorical)
                        {
                            cancelsRequested = pendingCancelsHistorical.Remove(request.RequestId);
                        }
                        if (cancelsRequested)
                            break;
                    }
                }
            }

            /// Earnings

            if (HistoricalDataFilter.Earnings && !cancelsRequested)
            {
                // Earnings use the request's own symbol rather than a list. One request is made
                // per configured earnings type, with the range passed as d1 and d2 query
                // parameters, and a null type is sent as an empty string.
                string symbol2 = symbol;

                foreach (string type in HistoricalDataFilter.EarningsTypes)
                {
                    // Unlike the other per-series calls, this one has no try/catch, so any failure
                    // ends the whole fundamentals request as Fail through Send.
                    var items = Request<RspEarnings[]>(
                        $"earnings/symbol/{symbol2}",
                        new System.Collections.Specialized.NameValueCollection 
                        { 
                            { "d1", dateFrom },
                            { "d2", dateTo },
                            { "type", type ?? "" }
                        });

                    WriteToLog(LogType.HISTORICAL, $"Earnings ({type}): {items.Length:n0}");

                    // No local date filter is applied here; every returned row is emitted and
                    // stamped with its Date.
                    var objects = items
                        .Select(p => new Fundamental(
                            p.Date.Value,
                            Id,
                            request.Instrument.Id,
                            FundamentalType.Earning)
                            {
                                [FundamentalDataField.EarningType] = p.Type,
                                [FundamentalDataField.Actual] = p.Actual,
                                [FundamentalDataField.Forecast] = p.Forecast,
                                [FundamentalDataField.FiscalTag] = p.FiscalTag,
                                [FundamentalDataField.FiscalReference] = p.FiscalReference,
                                [FundamentalDataField.CalendarReference] = p.CalendarReference,
                                [FundamentalDataField.Session] = p.Session,
                                [FundamentalDataField.LastUpdate] = p.LastUpdate
                            })
                        .ToArray();

                    EmitHistoricalData(new HistoricalData
                    {
                        DateTime = framework.Clock.DateTime,
                        RequestId = request.RequestId,
                        Instrument = request.Instrument,
                        Objects = objects,
                        TotalNum = -1
                    });

                    // Cancel is checked after every earnings type, so the remaining types are
                    // skipped once it is consumed.
                    lock (pendingCancelsHistorical)
                    {
                        cancelsRequested = pendingCancelsHistorical.Remove(request.RequestId);
                    }
                    if (cancelsRequested)
                        break;
                }
            }

            /// Financials

            if (HistoricalDataFilter.Financials && !cancelsRequested)
            {
                string symbol2 = symbol;

                // Financial series list for the instrument's symbol.
                var financials = Request<RspFinancial[]>(
                    $"financials/symbol/{symbol2}");

                WriteToLog(LogType.HISTORICAL, $"Financials: {financials.Length:n0}");

                foreach (RspFinancial financial in financials)
                {
                    // Pattern matching uses financialSymbol, while the history URL below uses the
                    // entry's Symbol field.
                    string symbol3 = financial.financialSymbol;
                    bool match = IsStringMatch(symbol3, HistoricalDataFilter.FinancialSymbols);

                    WriteToLog(LogType.HISTORICAL, $"Financial: {symbol3} FinancialSymbols: {StringsToString(HistoricalDataFilter.FinancialSymbols)} Match: {match}");

                    if (match)
                    {
                        try
                        {
                            var items = Request<RspFinancialHistorical[]>($"financials/historical/{financial.Symbol}");

                            WriteToLog(LogType.HISTORICAL, $"Financials (historical): {items.Length:n0}");

                            // Rows are filtered by reportDate, which also stamps each Fundamental;
                            // the row's date field is stored as FiscalReference.
                            items = items
                                .Where(p => p.reportDate.HasValue)
                                .Where(p =>
                                    p.reportDate.Value >= request.DateTime1 &&
                                    p.reportDate.Value <= request.DateTime2)
                                .ToArray();

                            WriteToLog(LogType.HISTORICAL, $"Financials (historical, filtered): {items.Length:n0}");

                            var objects = items
                                .Select(p => new Fundamental(
                                    p.reportDate.Value,
                                    Id,
                                    request.Instrument.Id,
                                    FundamentalType.Financial)
                                    {
                                        [FundamentalDataField.Unit] = financial.unit,
                                        [FundamentalDataField.Currency] = financial.currency,
                                        [FundamentalDataField.FinancialSymbol] = symbol3,
                                        [FundamentalDataField.Category] = p.category,
                                        [FundamentalDataField.Value] = p.value,
                                        [FundamentalDataField.ReportDate] = p.reportDate,
                                        [FundamentalDataField.Reference] = p.reference,
                                        [FundamentalDataField.FiscalReference] = p.date
                                    })
                                .ToArray();

                            EmitHistoricalData(new HistoricalData
                            {
                                DateTime = framework.Clock.DateTime,
                                RequestId = request.RequestId,
                                Instrument = request.Instrument,
                                Objects = objects,
                                TotalNum = -1
                            });
                        }
                        catch (WebException ex)
                        {
                            EmitError(ex);
                        }

                        lock (pendingCancelsHistorical)
                        {
                            cancelsRequested = pendingCancelsHistorical.Remove(request.RequestId);
                        }
                        if (cancelsRequested)
                            break;
                    }
                }
            }

            // A consumed cancel finishes the request as Success and a full run as OK; the text is
            // empty in both cases.
            result = cancelsRequested ? RequestResult.Success : RequestResult.OK;
            text = string.Empty;
        }

        /// <summary>
        /// Fetches the market rows for the symbol as loose dictionaries and wraps each one,
        /// unchanged, in a Snapshot stamped with its LastUpdate value. All rows are sent in one
        /// batch with TotalNum -1.
        /// </summary>
        private void RequestHistoricalSnapshots(
            HistoricalDataSingleInstrumentRequest request,
            out RequestResult result,
            out string text)
        {            
            string symbol = request.Instrument.GetSymbol(Id);

            var markets = Request<Dictionary<string, object>[]>($"markets/symbol/{symbol}");

            WriteToLog(LogType.HISTORICAL, $"Symbols: {markets.Length:n0}");

            var snapshots = new List<Snapshot>();
            foreach (var market in markets)
            {
                Snapshot snapshot = new Snapshot(
                    (DateTime)market["LastUpdate"],
                    Id,
                    request.Instrument.Id,
                    (byte)SnapshotType.Market,
                    market);
                snapshots.Add(snapshot);
            }

            EmitHistoricalData(new HistoricalData
            {
                DateTime = framework.Clock.DateTime,
                RequestId = request.RequestId,
                Instrument = request.Instrument,
                Objects = snapshots.ToArray(),
                TotalNum = -1
            });

            result = RequestResult.OK;
            text = string.Empty;
        }

        /// <summary>
        /// Fetches all news for the country, keeps items dated inside the inclusive range DateTime1
        /// to DateTime2, and emits them as GENERAL news in one batch whose TotalNum is the item
        /// count.
        /// </summary>
        private void RequestHistoricalNews(
            HistoricalDataSingleInstrumentRequest request, 
            out RequestResult result, 
            out string text)
        {
            string symbol = request.Instrument.GetSymbol(Id);

            var items = Request<RspNews[]>(
                $"news/country/{symbol}");

            WriteToLog(LogType.HISTORICAL, $"News: {items.Length:n0}");

            items = items
                .Where(p => p.date.HasValue)
                .Where(p =>
                    p.date.Value >= request.DateTime1 &&
                    p.date.Value <= request.DateTime2)
                .ToArray();

            WriteToLog(LogType.HISTORICAL, $"News (filtered): {items.Length:n0}");

            var objects = items
                .Select(p => new News(
                    p.date.Value,
                    Id,
                    request.Instrument.Id,
                    (byte)NewsType.GENERAL,
                    p.url,
                    p.title,
                    p.description))
                .ToArray();

            EmitHistoricalData(new HistoricalData
            {
                DateTime = framework.Clock.DateTime,
                RequestId = request.RequestId,
                Instrument = request.Instrument,
                Objects = objects,
                TotalNum = objects.Length
            });

            result = RequestResult.OK;
            text = string.Empty;
        }

        /// <summary>
        /// Builds time bars for the symbol from one REST call. Only Time bars with a size listed in
        /// allowedIntervals are accepted; anything else returns Fail with a message and makes no
        /// call. Size 86400 uses the historical endpoint with day-precision dates, and other sizes
        /// use the intraday endpoint with minute precision and the aggregation code from the table.
        /// Bars are sorted by open time and sent in one batch, with TotalNum equal to the count.
        /// </summary>
        private void RequestHistoricalBars(
            HistoricalDataSingleInstrumentRequest request,
            out RequestResult result,
            out string text)
        {
            if (request.BarType != BarType.Time)
            {
                result = RequestResult.Fail;
                text = $"Unsupported {nameof(request.BarType)} - {request.BarType}";
                return;
            }

            string barSize;
            // The value of the nullable BarSize is the lookup key; for example, 900 finds "15m".
            if (!allowedIntervals.TryGetValue(request.BarSize.Value, out barSize))
            {
                result = RequestResult.Fail;
                text = $"Unsupported {nameof(request.BarSize)} - {request.BarSize}";
                return;
            }

            string symbol = request.Instrument.GetSymbol(Id);

            Bar[] bars;
            if (request.BarSize.Value == 86400)
            {
                var parameters = new NameValueCollection
                {
                    { "d1", $"{request.DateTime1:yyyy-MM-dd}" },
                    { "d2", $"{request.DateTime2:yyyy-MM-dd}" }
                };

                var items = Request<RspMarketHistorical[]>(
                    $"markets/historical/{symbol}",
                    parameters);

                WriteToLog(LogType.HISTORICAL, $"Markets (historical): {items.Length:n0}");

                // Each bar closes BarSize seconds after it opens: a daily row at midnight gets a
                // close time at the following midnight.
                bars = items.Select(p => new Bar(
                        p.Date.Value,
                        p.Date.Value.AddSeconds(request.BarSize.Value),
                        Id,
                        request.Instrument.Id,
                        request.BarType.Value,
                        request.BarSize.Value,
                        p.Open.Value,
                        p.High.Value,
                        p.Low.Value,
                        p.Close.Value,
                        0,
                        0)).OrderBy(p => p.OpenDateTime).ToArray();
            }
            else
            {
                // Example: BarSize 300 sends agr=5m, with d1 and d2 formatted to the minute.
                var parameters = new NameValueCollection
                {
                    { "agr", allowedIntervals[request.BarSize.Value] },
                    { "d1", $"{request.DateTime1:yyyy-MM-dd HH:mm}" },
                    { "d2", $"{request.DateTime2:yyyy-MM-dd HH:mm}" }
                };

                var items = Request<RspMarketIntraday[]>(
                    $"markets/intraday/{symbol}",
                    parameters);

                WriteToLog(LogType.HISTORICAL, $"Markets (intraday): {items.Length:n0}");

                bars = items.Select(p => new Bar(
                        p.Date.Value,
                        p.Date.Value.AddSeconds(request.BarSize.Value),
                        Id,
                        request.Instrument.Id,
                        request.BarType.Value,
                        request.BarSize.Value,
                        p.Open.Value,
                        p.High.Value,
                        p.Low.Value,
                        p.Close.Value,
                        0,
                        0)).OrderBy(p => p.OpenDateTime).ToArray();
            }

            EmitHistoricalData(new HistoricalData
            {
                DateTime = framework.Clock.DateTime,
                RequestId = request.RequestId,
                Instrument = request.Instrument,
                Objects = bars,
                TotalNum = bars.Length
            });

            result = RequestResult.OK;
            text = string.Empty;
        }

        #endregion


        #region IInstrumentProvider implementation

        /// <summary>
        /// Country patterns that decide which countries' market lists the instrument request walks;
        /// created once, and the private setter keeps outside code from replacing it.
        /// </summary>
        [Category("Instrument (defaults)")]
        [DisplayName("Filter")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public InstrumentFilter InstrumentFilter { get; private set; }

        /// <summary>
        /// Serves the same purpose as HistoricalDataFilterStr, but for the instrument filter.
        /// </summary>
        [Browsable(false)]
        public string InstrumentFilterStr
        {
            get => InstrumentFilter.ToJSON();
            set => InstrumentFilter.FromJSON(value);
        }

        /// <summary>
        /// Creates the instrument filter and the instrument cancel set.
        /// </summary>
        private void Init_IInstrumentProvider()
        {
            InstrumentFilter = new InstrumentFilter();

            pendingCancelsInstrument = new HashSet<string>();
        }

        /// <summary>
        /// Builds the instrument list in stages: countries taken from the ratings list, paged
        /// market lists for countries matching InstrumentFilter.Countries, currency crosses, and
        /// commodities. Each stage's instruments pass through the request's type and symbol-prefix
        /// filters and are emitted as soon as they are ready, so a later failure still leaves
        /// earlier batches delivered. Every path ends with one EmitInstrumentDefinitionEnd.
        /// </summary>
        public override void Send(InstrumentDefinitionRequest request)
        {
            RequestResult result;
            string text;
            int numInstrumentsTotal = 0;

            // Local helper shared by all stages. It drops instruments whose type differs from
            // request.FilterType (when set) or whose symbol does not start with
            // request.FilterSymbol, ignoring case (when not blank). Empty results are not emitted,
            // and the emitted count adds to numInstrumentsTotal, which feeds the final text.
            void instrumentsEmit(Instrument[] instruments)
            {
                WriteToLog(LogType.INSTRUMENT, $"Instruments: {instruments.Length:n0}");
                
                List<Instrument> filtered = new List<Instrument>();

                Array.ForEach(instruments, instrument => 
                {
                    if (request.FilterType.HasValue)
                    {
                        if (request.FilterType.Value != instrument.Type)
                            return;
                    }
                    if (!string.IsNullOrWhiteSpace(request.FilterSymbol))
                    {
                        // Example: FilterSymbol "eu" keeps "EURUSD" and drops "USDEUR".
                        if (!instrument.Symbol.StartsWith(request.FilterSymbol, StringComparison.CurrentCultureIgnoreCase))
                            return;
                    }
                    filtered.Add(instrument);
                });

                WriteToLog(LogType.INSTRUMENT, $"Instruments (filtered): {filtered.Count:n0}");

                if (filtered.Count > 0)
                {
                    var msg = new InstrumentDefinition
                    {
                        RequestId = request.Id,
                        ProviderId = Id,
                        Instruments = filtered.ToArray(),
                        TotalNum = -1
                    };

                    EmitInstrumentDefinition(msg);

                    numInstrumentsTotal += filtered.Count;
                }
            }

            try
            {
                // The ratings endpoint is used only as a source of country names; its other fields
                // are ignored.
                var ratings = Request<RspRating[]>("ratings");

                WriteToLog(LogType.INSTRUMENT, $"Ratings: {ratings.Length:n0}");

                // Blank country names are skipped and the rest are trimmed; the same names serve
                // as Country instrument symbols and as the path segment of the market requests.
                string[] countries = ratings
                    .Where(p => !string.IsNullOrEmpty(p.Country))
                    .Select(p => p.Country.Trim())
                    .ToArray();

                WriteToLog(LogType.INSTRUMENT, $"Countries: {countries.Length:n0}");

                {
                    // Country instruments are created without an AltId for this provider.
                    var instruments = countries
                        .Select(p => new Instrument(InstrumentType.Country, p, "", 148))
                        .ToArray();

                    instrumentsEmit(instruments);
                }

                bool cancelsRequested = false;

                // Countries that match no pattern in InstrumentFilter.Countries are skipped
                // without any market request.
                foreach (string country in countries)
                {
                    bool match = IsStringMatch(country, InstrumentFilter.Countries);
                    WriteToLog(LogType.INSTRUMENT, $"Markets: {country} Countries: {StringsToString(InstrumentFilter.Countries)} Match: {match}");

                    if (match)
                    {
                        // Pages are requested from 0 upward until one comes back empty; apart from
                        // that, the cancel check after each page is the only way out of this loop.
                        for (int page = 0; ; page++)
                        {
                            var parameters = new NameValueCollection
                            {
                                { "page", $"{page}" }
                            };

                            var markets = Request<RspMarket[]>(
                                $"markets/country/{country}",
                                parameters);

                            WriteToLog(LogType.INSTRUMENT, $"Markets: {markets.Length:n0}");

                            if (markets.Length == 0)
                            {
                                break;
                            }
                            else
                            {
                                var instruments = markets
                                    .Select(p =>
                                    {
                                        InstrumentType? type = null;
                                        // Market types are compared in lower case; any type other
                                        // than stocks, index or bond is reported through
                                        // EmitError, and that market is left out by the null
                                        // filter below.
                                        switch (p.Type.ToLower())
                                        {
                                            case "stocks": type = InstrumentType.Stock; break;
                                            case "index": type = InstrumentType.Index; break;
                                            case "bond": type = InstrumentType.Bond; break;
                                            default: EmitError("Unknown Type - " + p.Type); break;
                                        }

                                        if (type != null)
                                        {
                                            // The framework symbol is the part before the first
                                            // ':', while the AltId keeps the full provider symbol:
                                            // "ABC:XY" becomes symbol "ABC" with AltId "ABC:XY".
                                            // Without a ':', both are the same.
                                            int extPos = p.Symbol.IndexOf(':');
                                            string symbol = extPos >= 0 ? p.Symbol.Substring(0, extPos) : p.Symbol;
                                            var instrument = new Instrument(type.Value, symbol, "", 148) { Description = p.Name };
                                            instrument.AltId.Add(new AltId(Id, p.Symbol, string.Empty));
                                            return instrument;
                                        }
                                        return null;
                                    })
                                    .Where(p => p != null)
                                    .ToArray();

                                instrumentsEmit(instruments);
                            }

                            lock (pendingCancelsInstrument)
                            {
                                cancelsRequested = pendingCancelsInstrument.Remove(request.Id);
                            }
                            if (cancelsRequested)
                                break;
                        }

                        // Carries a cancel seen inside the page loop out of the country loop as
                        // well.
                        if (cancelsRequested)
                            break;
                    }
                }

                if (!cancelsRequested)
                {
                    // Base currency list; each ticker then drives one crosses request, so this
                    // stage makes one call more than the number of currencies.
                    var currencies = Request<RspCurrency[]>("markets/currency");

                    WriteToLog(LogType.INSTRUMENT, $"Currencies: {currencies.Length:n0}");

                    foreach (var currency in currencies)
                    {
                        string ticker = currency.Ticker;
                        var crosses = Request<RspCurrencyCross[]>(
                            "markets/currency",
                            new System.Collections.Specialized.NameValueCollection
                            {
                                { "cross", ticker }
                            }
                        );

                        WriteToLog(LogType.INSTRUMENT, $"Currency: {ticker} Crosses: {crosses.Length:n0}");

                        var instruments = crosses
                            .Select(p =>
                            {
                                // Currency instruments use the cross name as both symbol and
                                // description, and their CurrencyId comes from the base ticker.
                                var instrument = new Instrument(InstrumentType.Currency, p.Name, "", 148) {
                                    Description = p.Name,
                                    CurrencyId = CurrencyId.GetId(ticker)
                                };
                                if (p.decimals.HasValue)
                                {
                                    // decimals sets both display and tick size: with 4 decimals,
                                    // PriceFormat is "F4" and TickSize is 1/10^4 = 0.0001. Without
                                    // decimals, both keep their defaults.
                                    instrument.PriceFormat = $"F{p.decimals.Value:n0}";
                                    instrument.TickSize = 1.0 / Math.Pow(10, p.decimals.Value);
                                }
                                instrument.AltId.Add(new AltId(Id, p.Symbol, string.Empty));
                                return instrument;
                            })
                            .ToArray();

                        instrumentsEmit(instruments);

                        lock (pendingCancelsInstrument)
                        {
                            cancelsRequested = pendingCancelsInstrument.Remove(request.Id);
                        }
                        if (cancelsRequested)
                            break;
                    }
                }

                if (!cancelsRequested)
                {
                    // Commodities come from one request with no paging, and each ticker becomes
                    // the instrument symbol.
                    var commodities = Request<RspCommodity[]>("markets/commodities");

                    WriteToLog(LogType.INSTRUMENT, $"Commodities: {commodities.Length:n0}");

                    var instruments = commodities
                        .Select(p =>
                        {
                            var instrument = new Instrument(InstrumentType.Commodity, p.Ticker, "", 148) {
                                Description = p.Name
                            };
                            if (p.decimals.HasValue)
                            {
                                instrument.PriceFormat = $"F{p.decimals.Value:n0}";
                                instrument.TickSize = 1.0 / Math.Pow(10, p.decimals.Value);
                            }
                            instrument.AltId.Add(new AltId(Id, p.Symbol, string.Empty));
                            return instrument;
                        })
                        .ToArray();

                    instrumentsEmit(instruments);

                    // A cancel that arrives by this point is still consumed, so the result reports
                    // Success even though every stage ran.
                    lock (pendingCancelsInstrument)
                    {
                        cancelsRequested = pendingCancelsInstrument.Remove(request.Id);
                    }
                }

                // A consumed cancel yields Success and a full run yields OK; both report the total
                // emitted count, for example "1,234 instrument(s) found".
                result = cancelsRequested ? RequestResult.Success : RequestResult.OK;
                text = $"{numInstrumentsTotal:n0} instrument(s) found";
            }
            catch (Exception ex)
            {
                // Any exception ends the request as Fail with its message; batches already emitted
                // are not withdrawn.
                result = RequestResult.Fail;
                text = ex.Message ?? "";
            }

            EmitInstrumentDefinitionEnd(request.Id, result, text);
        }

        /// <summary>
        /// Only records the id; Send finds it at its next check, which comes after a market page, a
        /// currency or the commodities stage.
        /// </summary>
        void IInstrumentProvider.Cancel(string requestId)
        {
            lock (pendingCancelsInstrument)
            {
                pendingCancelsInstrument.Add(requestId);
            }
        }

        #endregion


        #region JSON

        private bool IsStringMatch(string @string, string[] strings)
        {
            bool include = false;

            foreach (var str in strings)
            {
                if (str == "*")
                {
                    include = true;
                }
                else
                {
                    bool contains = str.StartsWith("*");
                    bool endsWith = str.EndsWith("*");
                    string _str = str.Replace("*", string.Empty);

                    if (contains && endsWith)
                    {
                        include = @string.IndexOf(_str, StringComparison.CurrentCultureIgnoreCase) >= 0;
                    }
                    else if (contains)
                    {
                        include = @string.EndsWith(_str, StringComparison.CurrentCultureIgnoreCase);
                    }
                    else if (endsWith)
                    {
                        include = @string.StartsWith(_str, StringComparison.CurrentCultureIgnoreCase);
                    }
                    else
                    {
                        include = @string.Equals(_str, StringComparison.CurrentCultureIgnoreCase);
                    }
                }

                // The first matching pattern ends the search, so later patterns cannot undo a
                // match.
                if (include) break;
            }

            return include;
        }

        /// <summary>
        /// Formats a pattern list the same way the property grid shows it, for use in log lines.
        /// </summary>
        internal string StringsToString(string[] strings)
        {
            return new StringArrayTypeConverter().ConvertToString(strings);
        }

        #endregion


        #region WebSocket

        /// <summary>
        /// Opens the stream with the credentials in the query string and blocks until the handshake
        /// completes; Wait reports failures wrapped in AggregateException. It then starts a receive
        /// thread that runs until the socket closes. On any failure, the socket is reset to null
        /// and the exception goes back to OnConnect.
        /// </summary>
        private void SocketConnect()
        {
            try
            {
                Uri uri = new Uri($"{StreamURL}?client={Username}:{Password}");
                socket = new ClientWebSocket();
                socket.ConnectAsync(uri, CancellationToken.None).Wait();

                Thread thread = new Thread(SocketReceiveMessages);
                thread.Name = "SI socket message receiver";
                // A background thread does not keep the process alive once the foreground threads
                // have ended.
                thread.IsBackground = true;
                thread.Start();
            }
            catch (Exception ex)
            {
                socket = null;
                throw ex;
            }
        }

        /// <summary>
        /// Blocks until the close handshake finishes; the receive loop then exits and sets the
        /// status to Disconnected.
        /// </summary>
        private void SocketDisconnect()
        {
            socket.CloseAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None).Wait();
        }

        /// <summary>
        /// Serialized by Json.NET as {"topic":"subscribe","to":"&lt;symbol&gt;"}.
        /// </summary>
        private void SocketSubscribe(string to)
        {
            SocketSendMessage(new Dictionary<string, object>
            {
                { "topic", "subscribe" },
                { "to", to }
            });
        }

        /// <summary>
        /// Same message shape, with the topic "unsubscribe".
        /// </summary>
        private void SocketUnsubscribe(string to)
        {
            SocketSendMessage(new Dictionary<string, object>
            {
                { "topic", "unsubscribe" },
                { "to", to }
            });
        }

        /// <summary>
        /// Serializes the message to JSON, logs it under the JSON type, and sends it as a single
        /// UTF-8 text frame.
        /// </summary>
        private void SocketSendMessage(Dictionary<string, object> message)
        {
            string json = JsonConvert.SerializeObject(message);
            WriteToLog(LogType.JSON, json);
            // Sends are serialized and waited on, so this returns once the frame is written.
            lock (socket)
            {
                socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(json)), WebSocketMessageType.Text, endOfMessage: true, CancellationToken.None).Wait();
            }
        }

        /// <summary>
        /// Receive loop that runs on its own thread. Each message is read in 1024-byte chunks into
        /// a MemoryStream until EndOfMessage, so longer messages are joined before decoding, and
        /// empty messages are skipped. The loop ends when the socket leaves the Open state or a
        /// receive throws; in both cases, the finally block clears the socket and marks the
        /// provider Disconnected.
        /// </summary>
        private void SocketReceiveMessages()
        {
            try
            {
                while (socket.State == WebSocketState.Open)
                {
                    using (var ms = new MemoryStream())
                    {
                        WebSocketReceiveResult result;
                        do
                        {
                            ArraySegment<byte> receivedBytes = new ArraySegment<byte>(new byte[1024]);
                            // .Result blocks this thread until data arrives; a close frame returns
                            // zero bytes with EndOfMessage set, which leaves the stream empty, and
                            // the loop then finds the socket no longer open.
                            result = socket.ReceiveAsync(receivedBytes, CancellationToken.None).Result;
                            ms.Write(receivedBytes.Array, receivedBytes.Offset, result.Count);
                        }
                        while (!result.EndOfMessage);

                        if (ms.Length > 0)
                        {
                            string json = Encoding.UTF8.GetString(ms.ToArray());
                            WriteToLog(LogType.JSON, json);
                            // Parsing and event emission run on this receive thread, so a slow
                            // handler delays the next read, and an exception from the handler ends
                            // the loop and disconnects.
                            OnSocketMessageReceived(json);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EmitError(ex);
            }
            finally
            {
                socket = null;
                Status = ProviderStatus.Disconnected;
            }
        }

        /// <summary>
        /// Reads the topic first and drops keepalive messages; every other message is parsed again
        /// as a market message and passed to the quote handler, which ignores symbols that are not
        /// subscribed.
        /// </summary>
        private void OnSocketMessageReceived(string json)
        {
            var generic = JsonConvert.DeserializeObject<MsgGeneric>(json);

            if (generic.topic != "keepalive")
            {
                var message = JsonConvert.DeserializeObject<MsgMarketStreaming>(json);

                OnSocketMessageReceived(message);
            }
        }

        #endregion
    }
}
