/*
 * Connects a remote JSON-over-HTTP market data service to the framework's provider interfaces:
 * live quotes, historical bars, snapshots, news and fundamentals, and instrument lists. Every call
 * goes through Request, which appends the API key, performs a blocking GET, treats a body that
 * parses as RspError as a failure, and logs the exchange. Live data runs one background polling
 * loop per task type. That loop is shared by all instruments that map to the type and is stopped
 * when its last instrument is removed or the provider disconnects. Historical and instrument
 * requests run synchronously inside Send, check a shared cancel set between sub-requests, and
 * finish with an end event. Settings, including the filters that decide which sub-requests run,
 * are public properties with JSON string twins for persistence.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace BrireTo.FIN
{
    /// <summary>
    /// Reference - https://financialmodelingprep.com/developer/docs/#Stock-API
    /// </summary>
    public class FinancialsAPI : Provider, IDataProvider, IProvider, IHistoricalDataProvider, IInstrumentProvider
    {
        /// <summary>
        /// Default pause, in milliseconds, between two polling cycles of a realtime loop; feeds
        /// ThrottleQuote.
        /// </summary>
        const int DEFAULT_THROTTLE_QUOTE = 1000;
        /// <summary>
        /// Default upper bound on how many symbols go into one realtime URL; feeds
        /// MaxSymbolsPerRequest and so the chunking in SplitSymbolArray.
        /// </summary>
        const int DEFAULT_MAX_SYMBOLS_PER_REQUEST = 1500;

        /// <summary>
        /// Sets the provider's identity fields and then builds the state of each interface region.
        /// The Init_ methods only create collections and defaults, so they must run before any
        /// Subscribe, Send or Cancel call touches those collections.
        /// </summary>
        public FinancialsAPI(Framework framework)
            : base(framework)
        {
            // Fixed provider id; emitted data is tagged with Id and symbols are looked up with
            // GetSymbol(Id), so changing it changes which per-provider symbols instruments resolve
            // to.
            id = 68;
            name = "Financials API";
            description = "";
            url = "http://www.brireto.com";

            Init_Logging();
            Init_IProvider();
            Init_IInstrumentProvider();
            Init_IHistoricalDataProvider();
            Init_IDataProvider();
        }

        #region [ HTTP ]

        /// <summary>
        /// Sends the HTTP request to the remote server.
        /// </summary>
        /// <param name="apiVersion">The API version.</param>
        /// <param name="urn">The uniform resource name.</param>
        /// <param name="parameters">HTTP GET parameters as name-value pairs.</param>
        /// <param name="httpLogType">Flag for logging the HTTP request.</param>
        /// <returns></returns>
        /// <exception cref="ErrorResponseException">Thrown if the response is an error message.</exception>
        string Request(string apiVersion, string urn, System.Collections.Specialized.NameValueCollection parameters = null, LogType httpLogType = LogType.HTTP)
        {
            // A null collection is replaced so the key can always be appended; a passed-in
            // collection is modified in place and keeps the added apikey entry afterwards.
            parameters = parameters ?? new System.Collections.Specialized.NameValueCollection();
            parameters.Add("apikey", APIKey);

            // Only values are escaped, not keys; NameValueCollection joins repeated keys with
            // commas, so a key added twice arrives as one comma-joined value.
            var query = string.Join("&", parameters.AllKeys.Select(p => p + "=" + Uri.EscapeDataString(parameters[p])));

            // BaseURL is expected to end with a slash, as the default does, because only the
            // version separator is added here. For example, the default base plus "v3" and
            // "stock/list" gives ".../api/v3/stock/list?apikey=...".
            var url = BaseURL + apiVersion + "/" + urn + "?" + query;
            // The key is masked in the copy used for logging so log files never hold it; the
            // escaped form is replaced because that is how it appears in the query string.
            var logUrl = url.Replace("apikey=" + Uri.EscapeDataString(APIKey ?? string.Empty), "apikey=***");
            var webRequest = WebRequest.CreateHttp(url);
            webRequest.Method = System.Net.Http.HttpMethod.Get.Method;
            webRequest.Accept = "application/json";

            // Kept outside the try so the finally block can log whatever status was reached, or an
            // empty status when the request failed before any response.
            HttpStatusCode? webStatusCode = null;
            string json = null;

            try
            {
                // GetResponse throws WebException for non-success HTTP statuses, which is handled
                // by the catch below rather than by the error-body test.
                var webResponse = (HttpWebResponse)webRequest.GetResponse();
                webStatusCode = webResponse.StatusCode;

                using (var streamReader = new StreamReader(webResponse.GetResponseStream()))
                {
                    json = streamReader.ReadToEnd();
                }

                // Deserializing into RspError doubles as the error test. A body that cannot be
                // bound to RspError raises JsonSerializationException, which is swallowed so the
                // body is returned as data. A body that does bind is turned into
                // ErrorResponseException, which escapes this method because only WebException is
                // caught.
                try
                {
                    throw new ErrorResponseException(Deserialize<RspError>(json));
                }
                catch (JsonSerializationException) { }

                return json;
            }
            catch (WebException webException)
            {
                // Reads the status from the error response, if the server sent one, so the finally
                // block logs it before the exception continues to the caller.
                webStatusCode = (webException.Response as HttpWebResponse)?.StatusCode;
                throw webException;
            }
            finally
            {
                // Runs on success and on both failure paths, so every request leaves one status
                // line in the log, plus the raw body when one was read. Whether either line is
                // written depends on the flag checks in WriteToLog.
                WriteToLog(httpLogType, string.Format("{0} {1}", (int?)webStatusCode, logUrl));
                if (json != null)
                {
                    WriteToLog(LogType.JSON, json);
                }
            }
        }

        /// <summary>
        /// Sends the HTTP request to the remote server.
        /// </summary>
        /// <typeparam name="T">The type of result to be returned.</typeparam>
        /// <param name="apiVersion">The API version.</param>
        /// <param name="urn">The uniform resource name.</param>
        /// <param name="parameters">HTTP GET parameters as name-value pairs.</param>
        /// <returns></returns>
        /// <exception cref="ErrorResponseException">Thrown if the response is an error message.</exception>
        T Request<T>(string apiVersion, string urn, System.Collections.Specialized.NameValueCollection parameters = null)
        {
            // Typed form of Request: always logs under LogType.HTTP and lets Json.NET exceptions
            // from the final deserialization reach the caller.
            return Deserialize<T>(Request(apiVersion, urn, parameters, LogType.HTTP));
        }

        /// <summary>
        /// Thin wrappers over Json.NET; the untyped overload serves the task-driven paths, whose
        /// response type is only known at run time.
        /// </summary>
        T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        object Deserialize(string json, Type type)
        {
            return JsonConvert.DeserializeObject(json, type);
        }

        #endregion

        #region [ IDataProvider ]

        /// <summary>
        /// One entry per realtime task type, each holding the task that owns the subscribed
        /// instruments and the token source that stops its loop. Access is guarded by locking the
        /// dictionary itself.
        /// </summary>
        Dictionary<Type, RealtimeDataTaskItem> rtTaskItems;

        void Init_IDataProvider()
        {
            rtTaskItems = new Dictionary<Type, RealtimeDataTaskItem>();
        }

        /// <summary>
        /// Adds the instrument to the task for its type. The first subscriber of a type creates the
        /// task and starts its polling loop; later subscribers only join the existing task, which
        /// the running loop picks up on its next cycle through GetSymbols.
        /// </summary>
        public override void Subscribe(Instrument instrument)
        {
            var taskType = GetRealtimeDataTaskType(instrument);
            if (taskType == null)
            {
                return;
            }

            RealtimeDataTaskItem taskItem;
            bool exists;
            lock (rtTaskItems)
            {
                exists = rtTaskItems.TryGetValue(taskType, out taskItem);
                if (!exists)
                {
                    // The task type is instantiated through Activator with nonPublic set, so task
                    // classes may keep their constructors non-public; each must still have a
                    // parameterless constructor.
                    taskItem = new RealtimeDataTaskItem((RealtimeDataTask)Activator.CreateInstance(taskType, nonPublic: true));
                    rtTaskItems.Add(taskType, taskItem);
                }
            }

            // Runs outside the dictionary lock, so the task's own Add must cope with concurrent
            // callers; the loop for a new type is started only after this first instrument is in,
            // so its first cycle already sees it.
            taskItem.Task.Add(instrument, instrument.GetSymbol(Id));

            if (!exists)
            {
                // The loop runs on the thread pool and receives the task and token directly, not
                // the dictionary entry, so removing the entry later does not affect a cycle
                // already in progress.
                Task.Run(() => ProcessRealtimeRequests(taskItem.Task, taskItem.CancellationTokenSource.Token));
            }
        }

        /// <summary>
        /// Removes the instrument from its task. When the task becomes empty, its entry is dropped
        /// and its token cancelled, which ends that loop at the next check. Unsubscribing an
        /// instrument of a type with no loop does nothing.
        /// </summary>
        public override void Unsubscribe(Instrument instrument)
        {
            var taskType = GetRealtimeDataTaskType(instrument);
            if (taskType == null)
            {
                return;
            }

            lock (rtTaskItems)
            {
                RealtimeDataTaskItem taskItem;
                if (rtTaskItems.TryGetValue(taskType, out taskItem))
                {
                    taskItem.Task.Remove(instrument);
                    if (taskItem.Task.IsEmpty)
                    {
                        // Removal and cancellation happen under the same lock as creation in
                        // Subscribe, so a new subscriber of this type after this point gets a
                        // fresh task and a fresh loop.
                        rtTaskItems.Remove(taskType);
                        taskItem.CancellationTokenSource.Cancel();
                    }
                }
            }
        }

        /// <summary>
        /// Chooses which realtime task polls an instrument. Stock and ETF share one task, FX has
        /// its own, and every other type, including unknown ones, falls to the quote task.
        /// </summary>
        Type GetRealtimeDataTaskType(Instrument instrument)
        {
            switch (instrument.Type)
            {
                case InstrumentType.Stock:
                case InstrumentType.ETF:
                    return typeof(StockTask);

                case InstrumentType.FX:
                    return typeof(FXTask);

                default:
                    return typeof(QuoteTask);
            }
        }

        /// <summary>
        /// Stops every live loop when the connection is gone. Instruments are copied out under the
        /// lock first because Unsubscribe removes entries from rtTaskItems, and changing the
        /// dictionary while SelectMany is enumerating its values would throw.
        /// </summary>
        void OnDisconnected_IDataProvider()
        {
            Instrument[] instruments;

            lock (rtTaskItems)
            {
                instruments = rtTaskItems.Values.SelectMany(p => p.Task.GetInstruments()).ToArray();
            }

            Array.ForEach(instruments, instrument =>
            {
                Unsubscribe(instrument);
            });
        }

        /// <summary>
        /// Polling loop for one realtime task. Each cycle reads the current symbols, splits them
        /// into chunks, requests each chunk, turns the responses into ticks and emits them all with
        /// one shared timestamp, then waits ThrottleQuote milliseconds. The wait returns early when
        /// the token is cancelled, so unsubscribing stops the loop without waiting out the full
        /// pause.
        /// </summary>
        void ProcessRealtimeRequests(RealtimeDataTask task, CancellationToken cancellationToken)
        {
            try
            {
                WriteToLog(task, "Background task started");
                while (!cancellationToken.IsCancellationRequested)
                {
                    // Symbols are re-read every cycle, so subscriptions added or removed while the
                    // loop runs take effect on the next pass.
                    var symbols = task.GetSymbols();
                    WriteToLog(task, string.Format("Symbols: {0:n0}", symbols.Length));

                    // For example, 3,200 symbols with the default 1,500 per request give chunks of
                    // 1,500, 1,500 and 200, logged as "[1500][1500][200]".
                    var chunks = SplitSymbolArray(symbols, MaxSymbolsPerRequest);
                    WriteToLog(task, "Symbols (chunks): " + string.Join("", chunks.Select(p => string.Format("[{0}]", p.Length))));

                    try
                    {
                        var ticks = new List<Tick>();

                        foreach (var chunk in chunks)
                        {
                            // If cancellation arrives between chunks, ticks already gathered in
                            // this cycle are dropped, so a stopped loop never emits a partial
                            // cycle.
                            if (cancellationToken.IsCancellationRequested)
                            {
                                ticks.Clear();
                                break;
                            }

                            var query = string.Join(",", chunk);
                            WriteToLog(task, string.Format("[{0}] QueryString (length): {1:n0}", chunk.Length, query.Length));

                            // Each chunk becomes one URL path segment of comma-separated symbols.
                            // These calls log with HTTP|REALTIME, and WriteToLog uses HasFlag, so
                            // both flags must be enabled for the line to appear; the default
                            // LogType lacks REALTIME.
                            var json = Request(task.APIVersion, task.RequestUrn + "/" + query, httpLogType: LogType.HTTP | LogType.REALTIME);
                            // The task's ResponseType must deserialize to an array, since the
                            // result is cast to Array and passed to the task as such.
                            var array = (Array)Deserialize(json, task.ResponseType);
                            WriteToLog(task, string.Format("[{0}] Response (objects): {1:n0}", chunk.Length, array.Length));

                            var chunkTicks = task.GetTicks(array);
                            WriteToLog(task, string.Format("[{0}] Ticks: {1:n0}", chunk.Length, chunkTicks.Length));

                            ticks.AddRange(chunkTicks);
                        }

                        WriteToLog(task, string.Format("Ticks: {0:n0}", ticks.Count));

                        // Every tick of the cycle gets the same framework clock time and this
                        // provider's Id, overwriting whatever the task set, before being emitted.
                        var now = framework.Clock.DateTime;
                        ticks.ForEach(tick =>
                        {
                            tick.DateTime = now;
                            tick.ProviderId = Id;
                            EmitData(tick, true);
                        });
                    }
                    catch (Exception e)
                    {
                        WriteToLog(task, e.ToString());
                    }

                    cancellationToken.WaitHandle.WaitOne(ThrottleQuote);
                }
            }
            catch (Exception e)
            {
                WriteToLog(task, e.ToString());
            }
            finally
            {
                WriteToLog(task, "Background task stopped");
            }
        }

        /// <summary>
        /// Splits the array into consecutive pieces of chunkSize, with a shorter last piece, using
        /// ceiling division. An empty array gives no chunks, and a chunkSize of zero makes the
        /// division throw DivideByZeroException.
        /// </summary>
        string[][] SplitSymbolArray(string[] array, int chunkSize)
        {
            var numChunks = (array.Length / chunkSize);
            if ((array.Length % chunkSize) > 0)
            {
                numChunks++;
            }

            var chunks = new string[numChunks][];
            for (var index = 0; index < numChunks; index++)
            {
                var start = (index * chunkSize);
                // Only the last chunk can be short. For example, with 3,200 symbols and size
                // 1,500, index 2 starts at 3,000 and gets length 3,200 - 3,000 = 200.
                var length = start + chunkSize > array.Length ? array.Length - start : chunkSize;

                chunks[index] = new string[length];
                Array.Copy(array, start, chunks[index], 0, length);
            }

            return chunks;
        }

        #endregion

        #region [ IHistoricalDataProvider ]

        /// <summary>
        /// Supported bar sizes in seconds, mapped to the interval segment of the intraday URL. The
        /// daily size maps to an empty string because daily bars use a separate endpoint that takes
        /// no interval.
        /// </summary>
        IDictionary<long, string> barIntervals = new Dictionary<long, string>()
        {
            { 60, "1min" },
            { 300, "5min" },
            { 900, "15min" },
            { 1800, "30min" },
            { 3600, "1hour" },
            { 14400, "4hour" },
            { 86400, "" },
        };
        /// <summary>
        /// Request ids marked for cancellation; the historical loops consume an id with Remove when
        /// they see it. Guarded by locking the set itself.
        /// </summary>
        ISet<string> pendingCancelsHistorical;
        /// <summary>
        /// Cache, per response object type, of the fields marked with FundamentalFieldAttribute,
        /// ordered by their attribute index, so reflection runs once per type. Guarded by locking
        /// the dictionary itself.
        /// </summary>
        Dictionary<Type, SortedList<int, System.Reflection.FieldInfo>> fundamentalFieldMap;

        void Init_IHistoricalDataProvider()
        {
            pendingCancelsHistorical = new HashSet<string>();
            fundamentalFieldMap = new Dictionary<Type, SortedList<int, System.Reflection.FieldInfo>>();
        }

        /// <summary>
        /// Dispatches on the request's class and then on its numeric DataType, cast to byte; the
        /// inline comments name the handled codes. Single-instrument requests support bars,
        /// snapshots, news and fundamentals, and multi-instrument requests support only
        /// fundamentals. Each handler returns a result and text that become the end event, and any
        /// exception becomes an error end event carrying its message.
        /// </summary>
        public override void Send(HistoricalDataRequest request)
        {
            try
            {
                RequestResult result;
                string text;

                switch (request)
                {
                    case HistoricalDataSingleInstrumentRequest singleRequest:
                        switch ((byte)request.DataType)
                        {
                            case 6: // Bar
                                RequestHistoricalBars(singleRequest, out result, out text);
                                break;

                            case 36: // Snapshot
                                RequestHistoricalSnapshots(singleRequest, out result, out text);
                                break;

                            case 23: // News
                                RequestHistoricalNews(singleRequest, out result, out text);
                                break;

                            case 22: // Fundamental
                                RequestHistoricalFundamentals(singleRequest, out result, out text);
                                break;

                            default:
                                result = RequestResult.Error;
                                text = string.Format("Unsupported data type - {0}", request.DataType);
                                break;
                        }
                        break;

                    case HistoricalDataMultiInstrumentRequest multiRequest:
                        if ((byte)request.DataType == 22) // Fundamentals
                        {
                            RequestHistoricalFundamentals(multiRequest, out result, out text);
                        }
                        else
                        {
                            result = RequestResult.Error;
                            text = string.Format("Unsupported data type - {0}", request.DataType);
                        }
                        break;

                    default:
                        result = RequestResult.Error;
                        text = "Unsupported request type";
                        break;
                }

                EmitHistoricalDataEnd(request.RequestId, result, text);
            }
            catch (Exception e)
            {
                WriteToLog(LogType.HISTORICAL, string.Format("{0}", e));
                EmitHistoricalDataEnd(request.RequestId, RequestResult.Error, e.Message ?? "");
            }
        }

        /// <summary>
        /// Only records the id. Snapshot, news and fundamental requests notice it before their next
        /// sub-request, and the bar request never checks it.
        /// </summary>
        void IHistoricalDataProvider.Cancel(string requestId)
        {
            lock (pendingCancelsHistorical)
            {
                pendingCancelsHistorical.Add(requestId);
            }
        }

        /// <summary>
        /// Sends a request for historical bars.
        /// Reference - https://financialmodelingprep.com/developer/docs/#Charts-API
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="result">The result.</param>
        /// <param name="text">The human-readable response (if result is not success).</param>
        void RequestHistoricalBars(HistoricalDataSingleInstrumentRequest request, out RequestResult result, out string text)
        {
            // Only time bars are supported. BarSize must be set and be a key of barIntervals,
            // otherwise the request ends with an error; a null BarSize throws, and Send turns that
            // into an error end event.
            if (request.BarType != BarType.Time)
            {
                result = RequestResult.Error;
                text = string.Format("Unsupported bar type - {0}", request.BarType);
                return;
            }

            if (!barIntervals.TryGetValue(request.BarSize.Value, out var interval))
            {
                result = RequestResult.Error;
                text = string.Format("Unsupported bar size - {0}", request.BarSize);
                return;
            }

            var symbol = request.Instrument.GetSymbol(Id);

            Bar[] bars;

            // Daily bars come from a dated endpoint that is told the range, as date-only strings,
            // so the server does the range filtering.
            if (request.BarSize.Value == 86400) // 1 day
            {
                var parameters = new System.Collections.Specialized.NameValueCollection()
                {
                    { "from", string.Format("{0:yyyy-MM-dd}", request.DateTime1) },
                    { "to", string.Format("{0:yyyy-MM-dd}", request.DateTime2) },
                };
                var rsp = Request<RspHistoricalDailyBars>("v3", "historical-price-full/" + symbol, parameters);
                WriteToLog(LogType.HISTORICAL, string.Format("Bars (daily): {0:n0}", rsp.historical?.Length));

                var dailyBars = rsp.historical ?? new DailyBar[0];
                // Daily rows are sorted by date. Each row's date is the bar's open time, and its
                // close time is one bar size later, so a row dated D spans D to D plus 86,400
                // seconds. A row without a date throws on Value.
                bars = dailyBars.OrderBy(p => p.date)
                    .Select(p =>
                    {
                        var dateTime1 = p.date.Value;
                        var dateTime2 = p.date.Value;
                        return new Bar(dateTime1, dateTime2.AddSeconds(request.BarSize.Value), Id, request.Instrument.Id, request.BarType.Value, request.BarSize.Value,
                            p.open.GetValueOrDefault(),
                            p.high.GetValueOrDefault(),
                            p.low.GetValueOrDefault(),
                            p.close.GetValueOrDefault(),
                            Convert.ToInt64(p.volume.GetValueOrDefault()),
                            decimal.Zero);
                    })
                    .ToArray();
            }
            else // Intraday
            {
                // The intraday endpoint receives no dates, so the full response is fetched and the
                // requested range is applied here, inclusive at both ends.
                var rsp = Request<RspHistoricalIntradayBar[]>("v3", "historical-chart/" + interval + "/" + symbol);
                WriteToLog(LogType.HISTORICAL, string.Format("Bars (intraday): {0:n0}", rsp.Length));

                bars = rsp.Where(p => p.date >= request.DateTime1 && p.date <= request.DateTime2)
                    .OrderBy(p => p.date)
                    .Select(p =>
                    {
                        var dateTime2 = p.date.Value;
                        // Intraday timestamps are treated as bar close times, so the open is one
                        // bar size earlier. For example, at 300 seconds a row stamped 10:05
                        // becomes a bar from 10:00 to 10:05.
                        return new Bar(dateTime2.AddSeconds(-request.BarSize.Value), p.date.Value, Id, request.Instrument.Id, request.BarType.Value, request.BarSize.Value,
                            p.open.GetValueOrDefault(),
                            p.high.GetValueOrDefault(),
                            p.low.GetValueOrDefault(),
                            p.close.GetValueOrDefault(),
                            p.volume.GetValueOrDefault(),
                            decimal.Zero);
                    })
                    .ToArray();

                WriteToLog(LogType.HISTORICAL, string.Format("Bars (intraday, filtered): {0:n0}", bars.Length));
            }

            // All bars go out in one batch, whose TotalNum is the bar count, even when the range
            // matched nothing.
            EmitHistoricalData(new HistoricalData()
            {
                DateTime = framework.Clock.DateTime,
                RequestId = request.RequestId,
                Instrument = request.Instrument,
                Objects = bars,
                TotalNum = bars.Length,
            });

            result = RequestResult.Success;
            text = string.Empty;
        }

        /// <summary>
        /// Sends requests for historical snapshots.
        /// Reference - https://financialmodelingprep.com/developer/docs/#Company-Profile
        /// Reference - https://financialmodelingprep.com/developer/docs/#Key-Executives
        /// Reference - https://financialmodelingprep.com/developer/docs/#ETF-Holders
        /// Reference - https://financialmodelingprep.com/developer/docs/#ETF-and-Mutual-Fund-Sector-Weightings
        /// Reference - https://financialmodelingprep.com/developer/docs/#ETF-Country-Weightings
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="result">The result.</param>
        /// <param name="text">The human-readable response (if result is not success).</param>
        void RequestHistoricalSnapshots(HistoricalDataSingleInstrumentRequest request, out RequestResult result, out string text)
        {
            // Builds the snapshot sub-requests from the request's symbol and dates. Each task type
            // is paired with a SnapshotFilter flag, and the list's Count is what decides whether
            // any task will run.
            var tasks = new HistoricalSnapshotTaskList(GetTaskParameters(request))
            {
                { typeof(TaskProfile), SnapshotFilter.Profile },
                { typeof(TaskKeyExecutives), SnapshotFilter.KeyExecutives },
                { typeof(TaskETFHolders), SnapshotFilter.ETFHolders },
                { typeof(TaskETFSectorWeightings), SnapshotFilter.ETFSectorWeightings },
                { typeof(TaskETFCountryWeightings), SnapshotFilter.ETFCountryWeightings },
            };

            WriteToLog(LogType.HISTORICAL, string.Format("Historical snapshot tasks: {0:n0}", tasks.Count));
            tasks.ForEach(task => WriteToLog(task, string.Empty));

            // An empty list is only a warning; the request still ends as success with no data.
            if (tasks.Count == 0)
            {
                EmitWarning("No snapshot types selected");
            }

            // All snapshots of this request share one local wall-clock time, taken once, rather
            // than the framework clock used for the batch time.
            var now = DateTime.Now;

            foreach (var task in tasks)
            {
                // The cancel check consumes the id and runs before each sub-request, so batches
                // already emitted stay emitted and the end event reports Cancelled.
                lock (pendingCancelsHistorical)
                {
                    if (pendingCancelsHistorical.Remove(request.RequestId))
                    {
                        result = RequestResult.Cancelled;
                        text = string.Empty;
                        return;
                    }
                }

                // Each response row stays a generic name-value dictionary and becomes one Snapshot
                // of the task's type; one batch is emitted per task.
                var arrayObj = Request<Dictionary<string, object>[]>(task.APIVersion, task.RequestUrn, task.RequestParameters);
                WriteToLog(task, string.Format("Snapshots: {0:n0}", arrayObj.Length));

                var snapshots = arrayObj.Select(p => new Snapshot(now, Id, request.Instrument.Id, task.SnapshotType, p)).ToArray();

                EmitHistoricalData(new HistoricalData()
                {
                    DateTime = framework.Clock.DateTime,
                    RequestId = request.RequestId,
                    Instrument = request.Instrument,
                    Objects = snapshots,
                    TotalNum = -1,
                });
            }

            result = RequestResult.Success;
            text = string.Empty;
        }

        /// <summary>
        /// Sends requests for historical news.
        /// Reference - http://financialmodelingprep.com/developer/docs/#Stock-News-API
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="result">The result.</param>
        /// <param name="text">The human-readable response (if result is not success).</param>
        void RequestHistoricalNews(HistoricalDataSingleInstrumentRequest request, out RequestResult result, out string text)
        {
            // Builds the news sub-requests in the same way as the snapshots, selected through
            // NewsFilter flags.
            var tasks = new HistoricalNewsTaskList(GetTaskParameters(request))
            {
                { typeof(TaskStockNews), NewsFilter.StockNews },
                { typeof(TaskStockPressReleases), NewsFilter.StockPressReleases },
            };

            WriteToLog(LogType.HISTORICAL, string.Format("Historical news tasks: {0:n0}", tasks.Count));
            tasks.ForEach(task => WriteToLog(task, string.Empty));

            if (tasks.Count == 0)
            {
                EmitWarning("No news types selected");
            }

            foreach (var task in tasks)
            {
                lock (pendingCancelsHistorical)
                {
                    if (pendingCancelsHistorical.Remove(request.RequestId))
                    {
                        result = RequestResult.Cancelled;
                        text = string.Empty;
                        return;
                    }
                }

                // The response type is task-specific, and the task knows how to get the item array
                // from it and the timestamp, URL, headline and text from each item.
                var json = Request(task.APIVersion, task.RequestUrn, task.RequestParameters, LogType.HTTP);

                var response = Deserialize(json, task.ResponseType);
                var objects = task.GetDataArrayFromResponse(response);
                WriteToLog(task, string.Format("Response (objects): {0:n0}", objects.Length));

                var news = new List<News>();
                foreach (var obj in objects)
                {
                    var timestamp = task.GetTimestamp(obj);
                    // Items without a timestamp or outside the requested range, inclusive at both
                    // ends, are dropped here because the server's result is not trusted to match
                    // the range.
                    if (timestamp.HasValue && (timestamp >= request.DateTime1 && timestamp <= request.DateTime2))
                    {
                        // News is tagged with the requesting instrument and a fixed zero as the
                        // fourth constructor argument, whatever the source item holds.
                        news.Add(new News(timestamp.Value, Id, request.Instrument.Id, (byte)0, task.GetUrl(obj), task.GetHeadline(obj), task.GetText(obj)));
                    }
                }
                WriteToLog(task, string.Format("News: {0:n0}", news.Count));

                // Sorted ascending by time, since the response order is not relied on; one batch
                // per task is emitted even when it is empty.
                news.Sort((news1, news2) => DateTime.Compare(news1.DateTime, news2.DateTime));

                EmitHistoricalData(new HistoricalData()
                {
                    DateTime = framework.Clock.DateTime,
                    RequestId = request.RequestId,
                    Instrument = request.Instrument,
                    Objects = news.ToArray(),
                    TotalNum = -1,
                });
            }

            result = RequestResult.Success;
            text = string.Empty;
        }

        /// <summary>
        /// Sends requests for historical fundamentals.
        /// Reference - https://financialmodelingprep.com/developer/docs/#Company-Valuation
        /// Reference - https://financialmodelingprep.com/developer/docs/#Financial-Statements
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="result">The result.</param>
        /// <param name="text">The human-readable response (if result is not success).</param>
        void RequestHistoricalFundamentals(HistoricalDataSingleInstrumentRequest request, out RequestResult result, out string text)
        {
            // Builds the single-instrument fundamental sub-requests, each paired with a
            // FundamentalDataFilter flag. They then follow the same cycle as news: cancel check,
            // fetch, range filter, convert, sort, emit one batch per task.
            var tasks = new HistoricalFundamentalTaskList(GetTaskParameters(request))
            {
                { typeof(TaskFinancialStatementsIncome), FundamentalDataFilter.FinancialStatements.Income },
                { typeof(TaskFinancialStatementsBalanceSheet), FundamentalDataFilter.FinancialStatements.BalanceSheet },
                { typeof(TaskFinancialStatementsCashFlow), FundamentalDataFilter.FinancialStatements.CashFlow },
                { typeof(TaskFinancialStatementsGrowthIncome), FundamentalDataFilter.FinancialStatementsGrowth.Income },
                { typeof(TaskFinancialStatementsGrowthBalanceSheet), FundamentalDataFilter.FinancialStatementsGrowth.BalanceSheet },
                { typeof(TaskFinancialStatementsGrowthCashFlow), FundamentalDataFilter.FinancialStatementsGrowth.CashFlow },
                { typeof(TaskFinancialStatementsAsReportedIncome), FundamentalDataFilter.FinancialStatementsAsReported.Income },
                { typeof(TaskFinancialStatementsAsReportedBalanceSheet), FundamentalDataFilter.FinancialStatementsAsReported.BalanceSheet },
                { typeof(TaskFinancialStatementsAsReportedCashFlow), FundamentalDataFilter.FinancialStatementsAsReported.CashFlow },
                { typeof(TaskEarningsSurprises), FundamentalDataFilter.EarningsSurprises },
                { typeof(TaskEnterpriseValues), FundamentalDataFilter.EnterpriseValues },
                { typeof(TaskMarketCapitalization), FundamentalDataFilter.MarketCapitalization },
                { typeof(TaskDCF), FundamentalDataFilter.DCF },
                { typeof(TaskFinancialGrowth), FundamentalDataFilter.FinancialGrowth },
                { typeof(TaskFinancialRatios), FundamentalDataFilter.FinancialRatios },
                { typeof(TaskRating), FundamentalDataFilter.Rating },
                { typeof(TaskKeyMetrics), FundamentalDataFilter.KeyMetrics },
                { typeof(TaskSECFilings), FundamentalDataFilter.SECFilings },
                { typeof(TaskEarningsCalendar), FundamentalDataFilter.EarningsCalendar },
                { typeof(TaskInstitutionalHolders), FundamentalDataFilter.InstitutionalHolders },
                { typeof(TaskMutualFundHolders), FundamentalDataFilter.MutualFundHolders },
                { typeof(TaskCOTAnalysis), FundamentalDataFilter.COTAnalysis },
                { typeof(TaskCOTReports), FundamentalDataFilter.COTReports },
            };

            WriteToLog(LogType.HISTORICAL, string.Format("Historical fundamental tasks: {0:n0}", tasks.Count));
            tasks.ForEach(task => WriteToLog(task, string.Empty));

            if (tasks.Count == 0)
            {
                EmitWarning("No fundamental types selected");
            }

            foreach (var task in tasks)
            {
                lock (pendingCancelsHistorical)
                {
                    if (pendingCancelsHistorical.Remove(request.RequestId))
                    {
                        result = RequestResult.Cancelled;
                        text = string.Empty;
                        return;
                    }
                }

                var json = Request(task.APIVersion, task.RequestUrn, task.RequestParameters, LogType.HTTP);

                var response = Deserialize(json, task.ResponseType);
                var objects = task.GetDataArrayFromResponse(response);
                WriteToLog(task, string.Format("Response (objects): {0:n0}", objects.Length));

                var fundamentals = new List<Fundamental>();
                foreach (var obj in objects)
                {
                    var timestamp = task.GetTimestamp(obj);
                    if (timestamp.HasValue && (timestamp >= request.DateTime1 && timestamp <= request.DateTime2))
                    {
                        // Each kept item becomes a Fundamental through reflection, carrying the
                        // task's fundamental type and data period.
                        fundamentals.Add(ToFundamental(request.Instrument, timestamp.Value, task.FundamentalType, task.DataPeriod, obj));
                    }
                }
                WriteToLog(task, string.Format("Fundamentals: {0:n0}", fundamentals.Count));

                fundamentals.Sort((fundamental1, fundamnetal2) => DateTime.Compare(fundamental1.DateTime, fundamnetal2.DateTime));

                EmitHistoricalData(new HistoricalData()
                {
                    DateTime = framework.Clock.DateTime,
                    RequestId = request.RequestId,
                    Instrument = request.Instrument,
                    Objects = fundamentals.ToArray(),
                    TotalNum = -1,
                });
            }

            result = RequestResult.Success;
            text = string.Empty;
        }

        /// <summary>
        /// Sends requests for historical fundamentals which are concerned with multiple instruments.
        /// Reference - https://financialmodelingprep.com/developer/docs/#IPO-Calendar
        /// Reference - https://financialmodelingprep.com/developer/docs/#Stock-Splits-Calendar
        /// Reference - https://financialmodelingprep.com/developer/docs/#Dividend-Historical
        /// Reference - https://financialmodelingprep.com/developer/docs/#Economic-Indicators
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="result">The result.</param>
        /// <param name="text">The human-readable response (if result is not success).</param>
        void RequestHistoricalFundamentals(HistoricalDataMultiInstrumentRequest request, out RequestResult result, out string text)
        {
            // Multi-instrument fundamentals come from calendar-style endpoints that return items
            // for many symbols. GetTaskParameters gives these tasks no symbol, and each item is
            // then matched back to the requested instruments by its own symbol.
            var tasks = new HistoricalFundamentalTaskList(GetTaskParameters(request))
            {
                { typeof(TaskIPOCalendar), FundamentalDataFilter.IPOCalendar },
                { typeof(TaskStockSplitCalendar), FundamentalDataFilter.StockSplitCalendar },
                { typeof(TaskDividendCalendar), FundamentalDataFilter.DividendCalendar },
                { typeof(TaskEconomicCalendar), FundamentalDataFilter.EconomicCalendar },
            };

            WriteToLog(LogType.HISTORICAL, string.Format("Historical fundamental tasks: {0:n0}", tasks.Count));
            tasks.ForEach(task => WriteToLog(task, string.Empty));

            if (tasks.Count == 0)
            {
                EmitWarning("No fundamental types selected");
            }

            // Built once for all tasks. Several instruments can share one provider symbol, so each
            // key maps to a list.
            var mapSymbolInstrument = GroupInstrumentsBySymbol(request.Instruments);

            foreach (var task in tasks)
            {
                lock (pendingCancelsHistorical)
                {
                    if (pendingCancelsHistorical.Remove(request.RequestId))
                    {
                        result = RequestResult.Cancelled;
                        text = string.Empty;
                        return;
                    }
                }

                var json = Request(task.APIVersion, task.RequestUrn, task.RequestParameters, LogType.HTTP);

                var response = Deserialize(json, task.ResponseType);
                var objects = task.GetDataArrayFromResponse(response);
                WriteToLog(task, string.Format("Response (objects): {0:n0}", objects.Length));

                var fundamentals = new Dictionary<Instrument, List<Fundamental>>();
                foreach (var obj in objects)
                {
                    // Items with no symbol, or a symbol no requested instrument uses, are skipped
                    // before the date check.
                    var symbol = task.GetSymbol(obj);
                    if (symbol != null && mapSymbolInstrument.TryGetValue(symbol, out var instruments))
                    {
                        var timestamp = task.GetTimestamp(obj);
                        if (timestamp.HasValue && (timestamp >= request.DateTime1 && timestamp <= request.DateTime2))
                        {
                            // An item whose symbol is shared by several instruments produces one
                            // Fundamental for each of them.
                            foreach (var instrument in instruments)
                            {
                                if (!fundamentals.TryGetValue(instrument, out var list))
                                {
                                    list = new List<Fundamental>();
                                    fundamentals.Add(instrument, list);
                                }
                                list.Add(ToFundamental(instrument, timestamp.Value, task.FundamentalType, task.DataPeriod, obj));
                            }
                        }
                    }
                }
                WriteToLog(task, string.Format("Fundamentals: {0:n0}", fundamentals.Sum(p => p.Value.Count)));

                // One sorted batch per instrument per task; instruments with no matching items get
                // no batch from that task.
                foreach (var fundamentals2 in fundamentals)
                {
                    fundamentals2.Value.Sort((fundamental1, fundamnetal2) => DateTime.Compare(fundamental1.DateTime, fundamnetal2.DateTime));

                    EmitHistoricalData(new HistoricalData()
                    {
                        DateTime = framework.Clock.DateTime,
                        RequestId = request.RequestId,
                        Instrument = fundamentals2.Key,
                        Objects = fundamentals2.Value.ToArray(),
                        TotalNum = -1,
                    });
                }
            }

            result = RequestResult.Success;
            text = string.Empty;
        }

        /// <summary>
        /// Builds a Fundamental from an arbitrary response object. Index 101 receives the data
        /// period, then each field marked with FundamentalFieldAttribute is copied to the slot
        /// named by its attribute index, in index order. A field with index 101 would overwrite the
        /// period.
        /// </summary>
        Fundamental ToFundamental(Instrument instrument, DateTime datetime, byte fundamentalType, byte dataPeriod, object data)
        {
            SortedList<int, System.Reflection.FieldInfo> sortedListFields;

            lock (fundamentalFieldMap)
            {
                // Field discovery is cached per runtime type under the lock, so concurrent
                // historical requests build each type's list only once.
                if (!fundamentalFieldMap.TryGetValue(data.GetType(), out sortedListFields))
                {
                    sortedListFields = new SortedList<int, System.Reflection.FieldInfo>();

                    foreach (var field in data.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance))
                    {
                        var attribute = field.GetCustomAttribute<FundamentalFieldAttribute>();
                        if (attribute != null)
                        {
                            // SortedList.Add throws ArgumentException when two fields of one type
                            // share an index, so indices must be unique within each response type.
                            sortedListFields.Add(attribute.Index, field);
                        }
                    }

                    fundamentalFieldMap.Add(data.GetType(), sortedListFields);
                }
            }

            var fundamental = new Fundamental(datetime, Id, instrument.Id, fundamentalType)
            {
                [101] = dataPeriod,
            };

            foreach (var sortedField in sortedListFields)
            {
                fundamental[sortedField.Key] = sortedField.Value.GetValue(data);
            }

            return fundamental;
        }

        /// <summary>
        /// Task parameters carry the provider symbol and date range. For requests that are not
        /// single-instrument, such as multi-instrument ones, the symbol is null.
        /// </summary>
        HistoricalDataTaskParameters GetTaskParameters(HistoricalDataRequest request)
        {
            return new HistoricalDataTaskParameters((request as HistoricalDataSingleInstrumentRequest)?.Instrument.GetSymbol(Id), request.DateTime1, request.DateTime2);
        }

        #endregion

        #region [ IInstrumentProvider ]

        /// <summary>
        /// Instrument request ids marked for cancellation; consumed by Send between instrument
        /// types. Guarded by locking the set itself.
        /// </summary>
        ISet<string> pendingCancelsInstrument;

        void Init_IInstrumentProvider()
        {
            pendingCancelsInstrument = new HashSet<string>();
        }

        /// <summary>
        /// Looks up instruments for one type, or for all seven supported types when no FilterType
        /// is given. Each type is fetched, built, filtered by symbol and exchange prefix, and
        /// emitted as its own batch, with a running count for the end message. A cancel seen
        /// between types ends the request as Cancelled, and batches already sent stay sent.
        /// </summary>
        public override void Send(InstrumentDefinitionRequest request)
        {
            var filterTypes = request.FilterType.HasValue ? new InstrumentType[] { request.FilterType.Value } : new InstrumentType[]
            {
                InstrumentType.Stock, InstrumentType.ETF, InstrumentType.FX, InstrumentType.Commodity, InstrumentType.MutualFund, InstrumentType.Crypto, InstrumentType.Index,
            };

            try
            {
                var numInstrumentsFound = 0;

                foreach (var filterType in filterTypes)
                {
                    lock (pendingCancelsInstrument)
                    {
                        if (pendingCancelsInstrument.Remove(request.Id))
                        {
                            EmitInstrumentDefinitionEnd(request.Id, RequestResult.Cancelled, string.Format("{0:n0} instrument(s) found", numInstrumentsFound));
                            return;
                        }
                    }

                    Instrument[] instruments;
                    switch (filterType)
                    {
                        case InstrumentType.Stock:
                            // An empty stock filter only warns; the type then yields an empty
                            // batch, since every source array starts empty.
                            if (!StockListFilter.IsAny())
                            {
                                EmitWarning("No stock types selected");
                            }

                            var arrayStock = new RspStock[0];
                            if (StockListFilter.StockList)
                            {
                                arrayStock = Request<RspStock[]>("v3", "stock/list");
                                WriteToLog(LogType.INSTRUMENT, string.Format("Stocks: {0:n0}", arrayStock.Length));
                                // The stock list and stock symbols sources also contain ETFs;
                                // those with an exchange that IsETF matches are removed here and
                                // picked up again in the ETF branch.
                                arrayStock = arrayStock.Where(p => !IsETF(p.exchange)).ToArray();
                                WriteToLog(LogType.INSTRUMENT, string.Format("Stocks (not ETF): {0:n0}", arrayStock.Length));
                            }

                            var arraySymbol = new RspSymbol[0];
                            if (StockListFilter.StockSymbols)
                            {
                                arraySymbol = Request<RspSymbol[]>("v3", "symbol/available-stocks");
                                WriteToLog(LogType.INSTRUMENT, string.Format("Symbols: {0:n0}", arraySymbol.Length));
                                arraySymbol = arraySymbol.Where(p => !IsETF(p.stockExchange)).ToArray();
                                WriteToLog(LogType.INSTRUMENT, string.Format("Symbols (not ETF): {0:n0}", arraySymbol.Length));
                            }

                            var arraySymbolEuronext = new RspSymbol[0];
                            if (StockListFilter.Euronext)
                            {
                                arraySymbolEuronext = Request<RspSymbol[]>("v3", "symbol/available-euronext");
                                WriteToLog(LogType.INSTRUMENT, string.Format("Symbols (Euronext): {0:n0}", arraySymbolEuronext.Length));
                            }

                            var arraySymbolTSX = new RspSymbol[0];
                            if (StockListFilter.TSX)
                            {
                                arraySymbolTSX = Request<RspSymbol[]>("v3", "symbol/available-tsx");
                                WriteToLog(LogType.INSTRUMENT, string.Format("Symbols (TSX): {0:n0}", arraySymbolTSX.Length));
                            }

                            // Concat keeps every entry, so a symbol returned by two sources
                            // appears twice in the batch.
                            instruments = arrayStock.Select(p => new Instrument(InstrumentType.Stock, p.symbol)
                            {
                                Description = ToString(p.name),
                                Exchange = ToString(p.exchange),
                            })
                            .Concat(arraySymbol.Select(p => new Instrument(InstrumentType.Stock, p.symbol)
                            {
                                Description = ToString(p.name),
                                Exchange = ToString(p.stockExchange),
                                CurrencyId = ToCurrencyId(p.currency),
                            }))
                            .Concat(arraySymbolEuronext.Select(p =>
                            {
                                // For the ConvertSymbol_Euronext sources, the framework symbol is
                                // the part before the first dot, while the untouched provider
                                // symbol is stored as this provider's AltId so later requests
                                // still use the original form.
                                var instrument = new Instrument(InstrumentType.Stock, ConvertSymbol_Euronext(p.symbol))
                                {
                                    Description = ToString(p.name),
                                    Exchange = ConvertExchange(p.exchangeShortName, p.stockExchange),
                                    CurrencyId = ToCurrencyId(p.currency),
                                };
                                instrument.AltId.Add(new AltId(Id, p.symbol, string.Empty));
                                return instrument;
                            }))
                            .Concat(arraySymbolTSX.Select(p =>
                            {
                                // The TSX source goes through the same symbol conversion and AltId
                                // mapping as the source above.
                                var instrument = new Instrument(InstrumentType.Stock, ConvertSymbol_Euronext(p.symbol))
                                {
                                    Description = ToString(p.name),
                                    Exchange = ConvertExchange(p.exchangeShortName, p.stockExchange),
                                    CurrencyId = ToCurrencyId(p.currency),
                                };
                                instrument.AltId.Add(new AltId(Id, p.symbol, string.Empty));
                                return instrument;
                            }))
                            .ToArray();
                            break;

                        case InstrumentType.ETF:
                            if (!ETFListFilter.IsAny())
                            {
                                EmitWarning("No ETF types selected");
                            }

                            var arrayEtfSymbol = new RspSymbol[0];
                            if (ETFListFilter.ETFSymbols)
                            {
                                arrayEtfSymbol = Request<RspSymbol[]>("v3", "symbol/available-etfs");
                                WriteToLog(LogType.INSTRUMENT, string.Format("Symbols (ETF): {0:n0}", arrayEtfSymbol.Length));
                            }

                            var arrayStockSymbol = new RspSymbol[0];
                            if (ETFListFilter.StockSymbols)
                            {
                                arrayStockSymbol = Request<RspSymbol[]>("v3", "symbol/available-stocks");
                                WriteToLog(LogType.INSTRUMENT, string.Format("Symbols (Stock): {0:n0}", arrayStockSymbol.Length));
                                // The opposite of the stock branch: from the stock symbols, only
                                // entries whose exchange IsETF matches are kept as ETFs.
                                arrayStockSymbol = arrayStockSymbol.Where(p => IsETF(p.stockExchange)).ToArray();
                                WriteToLog(LogType.INSTRUMENT, string.Format("Symbols (Stock, ETF): {0:n0}", arrayStockSymbol.Length));
                            }

                            var arrayEtf = new RspETF[0];
                            if (ETFListFilter.ETFList)
                            {
                                arrayEtf = Request<RspETF[]>("v3", "etf/list");
                                WriteToLog(LogType.INSTRUMENT, string.Format("ETFs: {0:n0}", arrayEtf.Length));
                            }

                            instruments = arrayEtfSymbol.Select(p => new Instrument(InstrumentType.ETF, p.symbol)
                            {
                                Description = ToString(p.name),
                                Exchange = ToString(p.stockExchange),
                                CurrencyId = ToCurrencyId(p.currency),
                            })
                            .Concat(arrayStockSymbol.Select(p => new Instrument(InstrumentType.ETF, p.symbol)
                            {
                                Description = ToString(p.name),
                                Exchange = ToString(p.stockExchange),
                                CurrencyId = ToCurrencyId(p.currency),
                            }))
                            .Concat(arrayEtf.Select(p => new Instrument(InstrumentType.ETF, p.symbol)
                            {
                                Description = ToString(p.name),
                                Exchange = ToString(p.exchange),
                            }))
                            .ToArray();
                            break;

                        case InstrumentType.FX:
                            var pairs = Request<RspSymbol[]>("v3", "symbol/available-forex-currency-pairs");
                            instruments = pairs.Select(p =>
                            {
                                var instrument = new Instrument(InstrumentType.FX, p.symbol)
                                {
                                    Description = ToString(p.name),
                                    Exchange = ToString(p.exchangeShortName),
                                    CurrencyId = ToCurrencyId(p.currency),
                                };
                                // FX instruments record the provider symbol as an AltId too,
                                // keeping the provider form available through GetSymbol(Id).
                                instrument.AltId.Add(new AltId(Id, p.symbol, string.Empty));
                                return instrument;
                            })
                            .ToArray();
                            break;

                        case InstrumentType.Commodity:
                            var comms = Request<RspSymbol[]>("v3", "symbol/available-commodities");
                            instruments = comms.Select(p => new Instrument(InstrumentType.Commodity, p.symbol)
                            {
                                Description = ToString(p.name),
                                Exchange = ToString(p.stockExchange),
                                CurrencyId = ToCurrencyId(p.currency),
                            })
                            .ToArray();
                            break;

                        case InstrumentType.MutualFund:
                            var funds = Request<RspSymbol[]>("v3", "symbol/available-mutual-funds");
                            instruments = funds.Select(p => new Instrument(InstrumentType.MutualFund, p.symbol)
                            {
                                Description = ToString(p.name),
                                Exchange = ToString(p.stockExchange),
                                CurrencyId = ToCurrencyId(p.currency),
                            })
                            .ToArray();
                            break;

                        case InstrumentType.Crypto:
                            var currencies = Request<RspSymbol[]>("v3", "symbol/available-cryptocurrencies");
                            instruments = currencies.Select(p => new Instrument(InstrumentType.Crypto, p.symbol)
                            {
                                Description = ToString(p.name),
                                Exchange = ToString(p.exchangeShortName),
                                CurrencyId = ToCurrencyId(p.currency),
                            })
                            .ToArray();
                            break;

                        case InstrumentType.Index:
                            var indexes = Request<RspSymbol[]>("v3", "symbol/available-indexes");
                            instruments = indexes.Select(p => new Instrument(InstrumentType.Index, p.symbol)
                            {
                                Description = ToString(p.name),
                                Exchange = ToString(p.stockExchange),
                                CurrencyId = ToCurrencyId(p.currency),
                            })
                            .ToArray();
                            break;

                        default:
                            // A FilterType outside the seven handled types ends the whole request
                            // with an error, and nothing more is emitted.
                            EmitInstrumentDefinitionEnd(request.Id, RequestResult.Error, string.Format("Unsupported instrument type - {0}", request.FilterType));
                            return;
                    }

                    WriteToLog(LogType.INSTRUMENT, string.Format("Instruments: {0:n0}", instruments.Length));

                    // Symbol and exchange filters are prefix matches that ignore case under the
                    // current culture; an empty or null filter lets everything through. For
                    // example, FilterSymbol "ab" keeps "ABC" but not "XAB".
                    instruments = instruments.Where(p =>
                    {
                        if (!string.IsNullOrEmpty(request.FilterSymbol) && !p.Symbol.StartsWith(request.FilterSymbol, StringComparison.CurrentCultureIgnoreCase)) return false;
                        if (!string.IsNullOrEmpty(request.FilterExchange) && !p.Exchange.StartsWith(request.FilterExchange, StringComparison.CurrentCultureIgnoreCase)) return false;
                        return true;
                    })
                    .ToArray();

                    WriteToLog(LogType.INSTRUMENT, string.Format("Instruments (filtered): {0:n0}", instruments.Length));

                    // A batch is emitted for each type even when the filters leave it empty.
                    EmitInstrumentDefinition(new InstrumentDefinition()
                    {
                        RequestId = request.Id,
                        ProviderId = Id,
                        Instruments = instruments,
                        TotalNum = -1,
                    });

                    numInstrumentsFound += instruments.Length;
                }

                // The count covers all types; a failure in any type ends the request as an error,
                // with the exception's message.
                EmitInstrumentDefinitionEnd(request.Id, RequestResult.Success, string.Format("{0:n0} instrument(s) found", numInstrumentsFound));
            }
            catch (Exception e)
            {
                WriteToLog(LogType.INSTRUMENT, string.Format("{0}", e));
                EmitInstrumentDefinitionEnd(request.Id, RequestResult.Error, e.Message ?? "");
            }
        }

        /// <summary>
        /// Only records the id; Send checks it before the next instrument type.
        /// </summary>
        void IInstrumentProvider.Cancel(string requestId)
        {
            lock (pendingCancelsInstrument)
            {
                pendingCancelsInstrument.Add(requestId);
            }
        }

        #endregion

        #region [ ISettings ]

        const bool DEFAULT_LOGGING_ENABLED = true;
        /// <summary>
        /// Default log categories. JSON bodies and realtime traffic need their own flags, which are
        /// not included here.
        /// </summary>
        const LogType DEFAULT_LOG_TYPE = LogType.HTTP | LogType.INSTRUMENT | LogType.HISTORICAL;

        /// <summary>
        /// Serializes appends to the daily log file across the realtime loops and request threads.
        /// </summary>
        object syncLog;

        [System.ComponentModel.Category("Market Data (defaults)")]
        [System.ComponentModel.DefaultValue(DEFAULT_THROTTLE_QUOTE)]
        [System.ComponentModel.Description("In milliseconds")]
        public int ThrottleQuote { get; set; } = DEFAULT_THROTTLE_QUOTE;

        [System.ComponentModel.Category("Market Data (defaults)")]
        [System.ComponentModel.DefaultValue(DEFAULT_MAX_SYMBOLS_PER_REQUEST)]
        public int MaxSymbolsPerRequest { get; set; } = DEFAULT_MAX_SYMBOLS_PER_REQUEST;

        [System.ComponentModel.Category("Historical Data (defaults)")]
        [System.ComponentModel.DisplayName("Snapshots")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public SnapshotFilter SnapshotFilter { get; private set; } = new SnapshotFilter();

        /// <summary>
        /// Persisted JSON form of SnapshotFilter, hidden from the property grid; setting it updates
        /// the existing filter through FromJson rather than creating a new one.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string SnapshotFilterStr
        {
            get
            {
                return SnapshotFilter.ToJson();
            }
            set
            {
                SnapshotFilter.FromJson(value);
            }
        }

        [System.ComponentModel.Category("Historical Data (defaults)")]
        [System.ComponentModel.DisplayName("News")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public NewsFilter NewsFilter { get; private set; } = new NewsFilter();

        /// <summary>
        /// Same persisted JSON pattern as SnapshotFilterStr, for NewsFilter.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string NewsFilterStr
        {
            get
            {
                return NewsFilter.ToJson();
            }
            set
            {
                NewsFilter.FromJson(value);
            }
        }

        [System.ComponentModel.Category("Historical Data (defaults)")]
        [System.ComponentModel.DisplayName("Fundamentals")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public FundamentalDataFilter FundamentalDataFilter { get; private set; } = new FundamentalDataFilter();

        /// <summary>
        /// Same persisted JSON pattern, for FundamentalDataFilter.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string FundamentalDataFilterStr
        {
            get
            {
                return FundamentalDataFilter.ToJson();
            }
            set
            {
                FundamentalDataFilter.FromJson(value);
            }
        }

        [System.ComponentModel.Category("Instrument (defaults)")]
        [System.ComponentModel.DisplayName("Stocks")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public StockListFilter StockListFilter { get; private set; } = new StockListFilter();

        /// <summary>
        /// Same persisted JSON pattern, for StockListFilter.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string StockListFilterStr
        {
            get
            {
                return StockListFilter.ToJson();
            }
            set
            {
                StockListFilter.FromJson(value);
            }
        }

        [System.ComponentModel.Category("Instrument (defaults)")]
        [System.ComponentModel.DisplayName("ETFs")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public ETFListFilter ETFListFilter { get; private set; } = new ETFListFilter();

        /// <summary>
        /// Same persisted JSON pattern, for ETFListFilter.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string ETFListFilterStr
        {
            get
            {
                return ETFListFilter.ToJson();
            }
            set
            {
                ETFListFilter.FromJson(value);
            }
        }


        [System.ComponentModel.Category("Logging")]
        [System.ComponentModel.DefaultValue(DEFAULT_LOGGING_ENABLED)]
        [System.ComponentModel.DisplayName("Enabled")]
        public bool LoggingEnabled { get; set; }

        [System.ComponentModel.Category("Logging")]
        [System.ComponentModel.DefaultValue(DEFAULT_LOG_TYPE)]
        [System.ComponentModel.TypeConverter(typeof(BrireTo.FIN.Design.LogTypeTypeConverter))]
        public LogType LogType { get; set; }

        [System.ComponentModel.Category("Logging")]
        public string LogPath { get; set; }

        /// <summary>
        /// Runs first in the constructor and sets the logging defaults and the lock object that
        /// WriteToLog needs.
        /// </summary>
        void Init_Logging()
        {
            LoggingEnabled = DEFAULT_LOGGING_ENABLED;
            this.LogType = DEFAULT_LOG_TYPE;
            LogPath = Installation.CommonAppDataFolders.Logs.FullName;
            syncLog = new object();
        }

        /// <summary>
        /// Appends one timestamped line to a file named after the provider's Name and the local
        /// date, so a new file starts each day. HasFlag needs all bits, so a message typed
        /// HTTP|REALTIME is written only when both are enabled. Exceptions from AppendAllLines are
        /// not caught and reach the caller.
        /// </summary>
        void WriteToLog(LogType logType, string message)
        {
            if (!LoggingEnabled || !this.LogType.HasFlag(logType) || !Directory.Exists(LogPath))
            {
                return;
            }

            var timestamp = DateTime.Now;
            var date = timestamp.Date;
            var logPathFile = Path.Combine(LogPath, String.Format("{0} {1:yyyy-MM-dd}.log", Name, date));

            lock (syncLog)
            {
                File.AppendAllLines(logPathFile, new string[] { String.Format("[{0:yyyy-MM-dd HH:mm:ss.fff}] [{1}] {2}", timestamp, logType, message) });
            }
        }

        /// <summary>
        /// Prefixes the task title and period and trims, so an empty message still yields a line
        /// naming the task; the fundamental, snapshot and news paths use these overloads to list
        /// their selected tasks.
        /// </summary>
        void WriteToLog(HistoricalFundamentalTask task, string message)
        {
            WriteToLog(LogType.HISTORICAL, string.Format("{0} [{1}] {2}", task.Title, task.Period, message).Trim());
        }

        void WriteToLog(HistoricalSnapshotTask task, string message)
        {
            WriteToLog(LogType.HISTORICAL, (task.Title + " " + message).Trim());
        }

        void WriteToLog(HistoricalNewsTask task, string message)
        {
            WriteToLog(LogType.HISTORICAL, (task.Title + " " + message).Trim());
        }

        /// <summary>
        /// Realtime loop messages are logged under REALTIME only, which the default LogType leaves
        /// out.
        /// </summary>
        void WriteToLog(RealtimeDataTask task, string message)
        {
            WriteToLog(LogType.REALTIME, "[" + task.Name + "] " + message);
        }

        #endregion

        #region [ IProvider ]

        const string CATEGORY_AUTHENTICATION = "Authentication";

        [System.ComponentModel.Category(CATEGORY_AUTHENTICATION)]
        public string APIKey { get; set; }

        const string DEFAULT_BASE_URL = "https://financialmodelingprep.com/api/";

        /// <summary>
        /// The service's address, up to the API version.
        /// </summary>
        [System.ComponentModel.Category("Http")]
        [System.ComponentModel.DefaultValue(DEFAULT_BASE_URL)]
        public string BaseURL { get; set; } = DEFAULT_BASE_URL;

        void Init_IProvider()
        {
            // An empty key is allowed; OnConnect only warns about it, and requests are still sent
            // with an empty apikey value.
            APIKey = string.Empty;
        }

        /// <summary>
        /// There is no real session: connecting sets the status to logging in, warns if no API key
        /// is set, and then sets logged in whatever the key is. The key is checked only when
        /// requests are made.
        /// </summary>
        protected override void OnConnect()
        {
            Status = ProviderStatus.LoggingIn;

            if (string.IsNullOrWhiteSpace(APIKey))
            {
                EmitWarning("APIKey is not set.");
            }

            Status = ProviderStatus.LoggedIn;
        }

        /// <summary>
        /// Disconnecting only steps through the logout statuses; the live loops are stopped in
        /// OnDisconnected.
        /// </summary>
        protected override void OnDisconnect()
        {
            Status = ProviderStatus.LoggingOut;
            Status = ProviderStatus.LoggedOut;
        }

        protected override void OnDisconnected()
        {
            // Live loops are stopped before the base handler runs, so no more ticks are emitted
            // after disconnect handling completes.
            OnDisconnected_IDataProvider();

            base.OnDisconnected();
        }

        #endregion

        #region[ Helpers ]

        /// <summary>
        /// The instruments by their symbol at this provider; one symbol can stand for several.
        /// </summary>
        Dictionary<string, List<Instrument>> GroupInstrumentsBySymbol(Instrument[] instruments)
        {
            // Groups by GetSymbol(Id), so instruments sharing a provider symbol land in the same
            // list.
            return instruments.GroupBy(p => p.GetSymbol(Id)).ToDictionary(p => p.Key, p => p.ToList());
        }

        /// <summary>
        /// Turns null into an empty string so instrument descriptions and exchanges are never null.
        /// </summary>
        internal static string ToString(string @string)
        {
            return @string ?? string.Empty;
        }

        internal static byte ToCurrencyId(string currency)
        {
            // A null currency is looked up as an empty string.
            return CurrencyId.GetId(ToString(currency));
        }

        /// <summary>
        /// Cuts the symbol at its first dot. For example "AB.CD" becomes "AB", and a symbol without
        /// a dot is returned unchanged; a null symbol throws.
        /// </summary>
        internal static string ConvertSymbol_Euronext(string symbol)
        {
            var i = symbol.IndexOf('.');
            if (i < 0) return symbol;

            return symbol.Substring(0, i);
        }

        internal static string ConvertExchange(string name1, string name2)
        {
            // Joins both names with a space and trims, so a missing part leaves no stray space.
            // For example "X" and null give "X", and two nulls give an empty string.
            return (name1 + " " + name2).Trim();
        }

        internal static bool IsETF(string exchange)
        {
            // Case-insensitive match against the two spellings of the one exchange name; null or
            // any other exchange gives false.
            return "nysearca".Equals(exchange, StringComparison.CurrentCultureIgnoreCase)
                || "nyse arca".Equals(exchange, StringComparison.CurrentCultureIgnoreCase);
        }

        #endregion
    }
}
