/*
 * Connects a trading framework to an exchange's HTTP API for quotes, account data and limit
 * orders, and to a TCP push service for trade fills. OnConnect checks the credentials with a
 * heartbeat call. OnConnected then loads currency rates, re-emits quotes for existing
 * subscriptions, emits account and position data and starts the push task. The first subscription
 * loads the whole bid/offer book into a shared quote table and starts a task that polls for
 * changes and emits converted Bid/Ask ticks for subscribed LWINs. Orders are tracked in two maps
 * guarded by ordSync, and log lines go through a queue to one file per day.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BrireTo.TradingSystem;

namespace BrireTo.LVX
{
	/// <summary>
	/// Serves as both data and execution provider. Each role keeps its state in fields that its
	/// Init_ method creates from the constructor, and that state is cleared or restarted by the
	/// connect and disconnect hooks.
	/// </summary>
	public class Livex : Provider, IDataProvider, IExecutionProvider
	{
		/// <summary>
		/// Rebuilt on every connect from the forex spread endpoint. It is null after a failed load,
		/// and EmitData then reports every quote as an unsupported currency.
		/// </summary>
		private CurrencyRateTable currencyRateTable;

		private const string CATEGORY_HTTP = "Http";
		private const string DEFAULT_BASE_URI = "https://api.liv-ex.com";
		/// <summary>
		/// Seconds between polls for quote changes. QuoteUpdateTask only accepts 30–3600 and
		/// replaces any other value with this default.
		/// </summary>
		private const int DEFAULT_QUOTE_UPDATE_INTERVAL = 300;
		/// <summary>
		/// When true, GetPriceCurrency appends "/btt", so prices are requested per bottle.
		/// </summary>
		private const bool DEFAULT_PRICE_PER_BOTTLE = true;

		/// <summary>
		/// The Init_ calls must finish before any other member runs, because they create the queue,
		/// dictionaries and lock objects the rest of the class uses. Logging comes first since
		/// later code writes to logQueue.
		/// </summary>
		public Livex(Framework framework) : base(framework)
		{
			id = 76;
			name = "LIV-EX";
			description = "Liv-ex Wine";
			url = "https://www.liv-ex.com";

            Init_Logging();
            Init_IDataProvider();
			Init_IExecutionProvider();
		}

		[Category(CATEGORY_HTTP)]
		[DefaultValue(DEFAULT_BASE_URI)]
		public string BaseURI { get; set; } = DEFAULT_BASE_URI;

		[Category("Market Data (defaults)")]
		[Description("In seconds")]
		[DefaultValue(DEFAULT_QUOTE_UPDATE_INTERVAL)]
		public int QuoteUpdateInterval { get; set; } = DEFAULT_QUOTE_UPDATE_INTERVAL;

		[Category("Market Data (defaults)")]
		[DefaultValue(DEFAULT_PRICE_PER_BOTTLE)]
		public bool PricePerBottle { get; set; } = DEFAULT_PRICE_PER_BOTTLE;

		#region Currencies
		private void Connected_Currencies()
		{
			UpdateCurrencyRateTable();
		}

		/// <summary>
		/// Fetches a bid and offer rate for each currency. On a bad response or an exception it
		/// sets the table to null rather than keeping the previous table.
		/// </summary>
		private void UpdateCurrencyRateTable()
		{
			try
			{
				RspForexSrpead rsp;

				rsp = HttpGet<RspForexSrpead>($"data/v1/forexSpread");
				if (IsResponseOK(rsp))
				{
					// Each CurrencyRate keeps the currency's bid and offer rates separately, and
					// EmitData applies them to the matching quote side.
					currencyRateTable = new CurrencyRateTable(rsp.currencies.Select(p => new CurrencyRate(p.currency, p.bidRate, p.offerRate)));
				}
				else
				{
					currencyRateTable = null;
					EmitError(GetResponseErrorText(rsp));
				}
			}
			catch (Exception e)
			{
				currencyRateTable = null;
				WriteToLog(e);
				EmitError(e);
			}
		}
		#endregion

		#region HTTP Client
		[Category(CATEGORY_HTTP)]
		public string Key { get; set; }

		[Category(CATEGORY_HTTP)]
		[PasswordPropertyText(true)]
		public string Secret { get; set; }

		/// <summary>
		/// Sends one request and returns the raw response body. The URL is BaseURI, a slash and
		/// urn. The key and secret travel as headers on every call, and a body is written only when
		/// content is non-empty.
		/// </summary>
		private string HttpRequest(string urn, HttpMethod method, string content)
		{
			var url = new Uri(BaseURI + "/" + urn);
			var req = WebRequest.CreateHttp(url);

			req.Method = method.Method;
			req.Accept = "application/json";
			req.Headers.Add("CLIENT_KEY", Key);
			req.Headers.Add("CLIENT_SECRET", Secret);

			HttpStatusCode? statusCode = null;
			string responseJson = null;

			try
			{
				HttpWebResponse rsp;

				if (!String.IsNullOrEmpty(content))
				{
					req.ContentType = "application/json";
					using (var sw = new StreamWriter(req.GetRequestStream()))
						sw.Write(content);
				}

				// For non-success status codes HttpWebRequest throws a WebException instead of
				// returning, so only success bodies reach the caller. The catch below only records
				// the status for the log before rethrowing.
				rsp = (HttpWebResponse)req.GetResponse();
				statusCode = rsp.StatusCode;

				using (var sr = new StreamReader(rsp.GetResponseStream()))
				{
					responseJson = sr.ReadToEnd();
					return responseJson;
				}
			}
			catch (WebException e)
			{
				statusCode = (e.Response as HttpWebResponse)?.StatusCode;
				throw e;
			}
			finally
			{
				// Runs on success and on failure alike. It logs the status (blank when no response
				// arrived), method and URL, then the request and response bodies when present.
				WriteToLog($"{(int?)statusCode} {method} {url}");
				if (content != null)
					WriteToLog("[REQUEST] " + content);
				if (responseJson != null)
					WriteToLog("[RESPONSE] " + responseJson);
			}
		}

		/// <summary>
		/// A null request sends no body. The JSON reply is deserialized into T, and callers must
		/// still test it with IsResponseOK because the transport succeeded.
		/// </summary>
		private T HttpRequest<T>(string urn, HttpMethod method, RequestBase request) where T : ResponseBase
		{
			string json = request == null ? null : SerializeRequest(request);
			return DeserializeHttpResponse<T>(HttpRequest(urn, method, json));
		}

		private T HttpGet<T>(string urn) where T : ResponseBase
		{
			return HttpRequest<T>(urn, HttpMethod.Get, null);
		}

		private T HttpPost<T>(string urn, RequestBase request) where T : ResponseBase
		{
			return HttpRequest<T>(urn, HttpMethod.Post, request);
		}

		private T HttpDelete<T>(string urn, RequestBase request) where T : ResponseBase
		{
			return HttpRequest<T>(urn, HttpMethod.Delete, request);
		}

		private T HttpPatch<T>(string urn, RequestBase request) where T : ResponseBase
		{
			return HttpRequest<T>(urn, new HttpMethod("PATCH"), request);
		}

		private string SerializeRequest(RequestBase request)
		{
			return JsonConvert.SerializeObject(request);
		}

		private T DeserializeHttpResponse<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json);
		}

		/// <summary>
		/// Checks the httpCode field in the response body, not the transport status. A body with
		/// httpCode 200 passes when internalErrorCode is null or exactly "R001"; any other internal
		/// code fails.
		/// </summary>
		private bool IsResponseOK(ResponseBase response)
		{
			return response.httpCode == 200 && (response.internalErrorCode == null || response.internalErrorCode == "R001");
		}

		/// <summary>
		/// Prefers the per-item errors, joined with ", ", for example "Code=a Message=x, Code=b
		/// Message=y". When there are none it falls back to the envelope's status, httpCode,
		/// internal code and message.
		/// </summary>
		private string GetResponseErrorText(ResponseBase response, errorsObj errorsObj = null)
		{
			var errors = errorsObj?.error.Select(p => "Code=" + p.code + " Message=" + p.message).ToArray();

			if (errors == null || errors.Length == 0)
				return $"Status={response.status} HttpCode={response.httpCode} InternalErrorCode={response.internalErrorCode} Message={response.message}";
            
			return String.Join(", ", errors);
		}

		private string GetResponseErrorText(RspOrders response)
		{
			// Only the first order's errors are read, matching Send_Send and Send_Cancel, which
			// each put one order in the request.
			return GetResponseErrorText(response, response.orders?.order[0].errors);
		}

		private string GetResponseErrorText(RspAccountStatus response)
		{
			return GetResponseErrorText(response, response.accountStatus?.errors);
		}

		private string GetResponseErrorText(RspMyPositions response)
		{
			return GetResponseErrorText(response, response.errors);
		}
		#endregion

		#region IDataProvider
		/// <summary>
		/// Shared quote table keyed by LWIN. It is loaded once by the first Subscribe and then
		/// updated in place by QuoteUpdateTask.
		/// </summary>
		private QuoteTable mdQuotes;
		/// <summary>
		/// mdInstruments (LWIN to instrument) and mdLWINs (instrument to LWIN) mirror each other
		/// and are always changed together under mdSync.
		/// </summary>
		private Dictionary<string, Instrument> mdInstruments;
		private Dictionary<Instrument, string> mdLWINs;
		private object mdSync;
		/// <summary>
		/// Non-null while a QuoteUpdateTask is meant to run; StartQuoteUpdates refuses to start a
		/// second one.
		/// </summary>
		private CancellationTokenSource mdCancellationTokenSource;

		private void Init_IDataProvider()
		{
			mdQuotes = null;
			mdInstruments = new Dictionary<string, Instrument>();
			mdLWINs = new Dictionary<Instrument, string>();
			mdSync = new object();
			mdCancellationTokenSource = null;
		}

		/// <summary>
		/// Setting mdQuotes to null makes the next Subscribe reload the book and makes a running
		/// update task exit at its next check. Cancelling wakes the task from its wait.
		/// </summary>
		private void Disconnected_IDataProvider()
		{
			mdQuotes = null;

			lock (mdSync)
			{
				mdInstruments.Clear();
				mdLWINs.Clear();
				mdCancellationTokenSource?.Cancel();
				mdCancellationTokenSource = null;
			}
		}

		/// <summary>
		/// A repeat subscription returns silently. The first subscription loads the full book and
		/// starts polling, and if the load fails it returns with only the errors LoadQuotes
		/// emitted. An LWIN missing from the book is rejected with an error.
		/// </summary>
		public override void Subscribe(Instrument instrument)
		{
			var contract = GetContract(instrument);
			var subscribed = false;
			string errorText = null;

			lock (mdSync)
			{
				if (mdLWINs.ContainsKey(instrument))
					return;

				if (mdQuotes == null)
				{
					// The load runs inside the lock, so two concurrent first subscribers cannot
					// both load the book or start two polling tasks.
					mdQuotes = LoadQuotes();
					if (mdQuotes == null)
						return;

					StartQuoteUpdates();
				}

				if (mdQuotes.ContainsKey(contract.LWIN))
				{
					mdInstruments.Add(contract.LWIN, instrument);
					mdLWINs.Add(instrument, contract.LWIN);
					subscribed = true;
				}
				else
				{
					errorText = "Unknown LWIN - " + contract.LWIN;
				}
			}

			// Emitting happens outside the lock and sends both sides at once, so a new subscriber
			// gets a snapshot without waiting for the next poll.
			if (subscribed)
				EmitData(instrument, mdQuotes[contract.LWIN], true, true);
			else
				EmitError(errorText);
		}

		/// <summary>
		/// Only the subscription maps change. The quote table and polling task keep running even
		/// when no instruments remain.
		/// </summary>
		public override void Unsubscribe(Instrument instrument)
		{
			lock (mdSync)
			{
				if (mdLWINs.TryGetValue(instrument, out string lwin))
				{
					mdInstruments.Remove(lwin);
					mdLWINs.Remove(instrument);
				}
			}
		}

		/// <summary>
		/// Converts the prices by the rate for the instrument's currency: bids by the rate's Bid,
		/// asks by its Offer, rounded to PriceDecimalDigits. For example 120 × 1.1734 = 140.808
		/// becomes 140.81 at 2 digits. The exchange time comes from priceDate as Unix milliseconds.
		/// </summary>
		private void EmitData(Instrument instrument, Quote quote, bool emitBid, bool emitAsk)
		{
			var contract = GetContract(instrument);
			// A null table or a currency missing from the table both lead to the error branch, so
			// no tick is emitted.
			if (currencyRateTable?.TryGetRate(contract.Currency, out CurrencyRate currencyRate) ?? false)
			{
				DateTime localTimestamp = framework.Clock.DateTime;

				if (emitBid && quote.Bid != null)
				{
					EmitData(new Bid(localTimestamp,
						DateTimeOffset.FromUnixTimeMilliseconds(quote.Bid.priceDate).DateTime,
						base.Id,
						instrument.Id,
						(double)Math.Round(quote.Bid.price * currencyRate.Bid, instrument.PriceDecimalDigits),
						quote.Bid.quantity), true);
				}

				if (emitAsk && quote.Ask != null)
				{
					EmitData(new Ask(localTimestamp,
						DateTimeOffset.FromUnixTimeMilliseconds(quote.Ask.priceDate).DateTime,
						base.Id,
						instrument.Id,
						(double)Math.Round(quote.Ask.price * currencyRate.Offer, instrument.PriceDecimalDigits),
						quote.Ask.quantity), true);
				}
			}
			else
			{
				EmitError($"Unsupported currency: Instrument={instrument.Symbol} Currency={contract.Currency}");
			}
		}

		/// <summary>
		/// Requests bids and offers for every LWIN (lwin null), without market price or last trade.
		/// Returns null after emitting the error on a bad response or an exception.
		/// </summary>
		private QuoteTable LoadQuotes()
		{
			try
			{
				var req = new ReqBidOffer
				{
					bidOffer = new bidOfferObj
					{
						includeBid = true,
						includeOffer = true,
						contractType = null,
						includeMarketPrice = false,
						includeLastTrade = false,
						currency = GetPriceCurrency(),
						lwin = null
					}
				};

				var rsp = HttpPost<RspBidOffer>($"exchange/v1/bidOffer", req);
				if (IsResponseOK(rsp))
				{
					var quotes = new QuoteTable();

					// Flattens the markets of every response entry into one table keyed by each
					// market's LWIN.
					foreach (var market in rsp.bidOfferResponse.SelectMany(p => p.market))
					{
						var quote = new Quote
						{
							Bid = market.depth.bids.bid.OrderByDescending(p => p.price).FirstOrDefault(),
							Ask = market.depth.offers.offer.OrderBy(p => p.price).FirstOrDefault()
						};

						quotes.Add(market.lwin, quote);
					}

					return quotes;
				}
				else
				{
					EmitError(GetResponseErrorText(rsp));
				}
			}
			catch (Exception e)
			{
				WriteToLog(e);
				EmitError(e);
			}

			return null;
		}

		/// <summary>
		/// Called from Subscribe while mdSync is held. It runs the poll loop on the thread pool
		/// with the new source's token.
		/// </summary>
		private void StartQuoteUpdates()
		{
			if (mdCancellationTokenSource != null)
			{
				var errorText = "[ERROR] QuoteUpdateTask is already running";
				WriteToLog(errorText);
				EmitError(errorText);
				return;
			}
            
			mdCancellationTokenSource = new CancellationTokenSource();
			Task.Run(() => QuoteUpdateTask(mdCancellationTokenSource.Token));
		}

		private const int QUOTE_UPDATE_INTERVAL_MIN = 30;
		private const int QUOTE_UPDATE_INTERVAL_MAX = 3600;
		/// <summary>
		/// Each pass waits the interval, which cancellation can cut short, then asks for changes
		/// since the newest known price. The task ends on cancellation, when mdQuotes has been
		/// cleared, or when no side holds a priceDate. Other exceptions are logged and the loop
		/// continues.
		/// </summary>
		private void QuoteUpdateTask(CancellationToken cancellationToken)
		{
			WriteToLog("QuoteUpdateTask is started");

			while (true)
			{
				int interval = GetInterval(nameof(QuoteUpdateInterval), QuoteUpdateInterval, QUOTE_UPDATE_INTERVAL_MIN, QUOTE_UPDATE_INTERVAL_MAX, DEFAULT_QUOTE_UPDATE_INTERVAL);
				if (QuoteUpdateInterval != interval)
					QuoteUpdateInterval = interval;

				cancellationToken.WaitHandle.WaitOne(TimeSpan.FromSeconds(interval));
				if (cancellationToken.IsCancellationRequested)
					break;

				try
				{
					var quotes = mdQuotes;
					if (quotes == null)
						break;

					// Missing sides count as 0, and DefaultIfEmpty makes an empty table also give
					// 0, which ends the task below because there is nothing to anchor the query.
					long lastUpdateTimestamp = quotes.Values.SelectMany(p => new[] { p.Bid?.priceDate ?? 0L, p.Ask?.priceDate ?? 0L }).DefaultIfEmpty().Max();
					if (lastUpdateTimestamp == 0L)
						break;
                    
					// The format cuts off seconds, so rows from the same minute as the newest
					// known price come back again. The priceDate comparisons below drop any row
					// that is not newer. The time is the UTC clock time from the Unix value.
					var changeSince = DateTimeOffset.FromUnixTimeMilliseconds(lastUpdateTimestamp).DateTime;
					var req = new ReqBidOfferChangeSince
					{
						bidOfferChangeSince = new bidOfferChangeSinceObj
						{
							changeSince = String.Format("{0:yyyy-MM-dd HH:mm}", changeSince),
							priceType = new[] { "bid", "offer" },
							currency = GetPriceCurrency()
						}
					};

					var responses = new List<bidOfferChangeSinceResponseObj>();

					// The page number starts at 1 and is passed as the offset. Paging stops once
					// the collected count reaches the reported total. With totalResults = 600 and
					// limit = 250, three pages are read (250, 250, 100).
					for (var pageIndex = 1; true; pageIndex++)
					{
						var rsp = HttpPost<RspBidOfferChangeSince>($"exchange/v1/bidOfferChangeSince?limit=250&offset={pageIndex}", req);
						if (!IsResponseOK(rsp))
						{
							EmitError(GetResponseErrorText(rsp));
							// A failed page throws away everything collected so far, so a partial
							// set of changes is never applied.
							responses.Clear();
							break;
						}
						responses.AddRange(rsp.bidOfferChangeSince);
						// Paging ends once the total is reached or passed, or when a page adds no
						// rows.
						if (!rsp.bidOfferChangeSince.Any() || responses.Count >= rsp.pageInfo.totalResults)
							break;
					}

					foreach (var response in responses)
					{
						// A row without orderDetails gets an empty LWIN, which finds no quote.
						// Rows for LWINs missing from the loaded book are skipped the same way.
						var lwin = response.orderDetails?.lwin ?? String.Empty;

						if (!quotes.TryGetValue(lwin, out Quote quote))
							continue;

						bool updatedBid = false;
						bool updatedAsk = false;

						switch (response.changeType)
						{
							case "bidBecameBest":
								// Only a strictly newer priceDate replaces a side, so repeated or
								// older rows do nothing. Change types other than the two handled
								// cases leave the quote unchanged.
								if (quote.Bid == null || quote.Bid.priceDate < response.orderDetails.priceDate)
								{
									quote.Bid = new priceObj
									{
										priceType = response.priceType,
										price = response.orderDetails.price,
										quantity = response.orderDetails.quantity,
										priceDate = response.orderDetails.priceDate
									};
									updatedBid = true;
								}
								break;

							case "offerBecameBest":
								if (quote.Ask == null || quote.Ask.priceDate < response.orderDetails.priceDate)
								{
									quote.Ask = new priceObj
									{
										priceType = response.priceType,
										price = response.orderDetails.price,
										quantity = response.orderDetails.quantity,
										priceDate = response.orderDetails.priceDate
									};
									updatedAsk = true;
								}
								break;
						}

						// The table is updated even for unsubscribed LWINs, so later subscribers
						// get fresh snapshots. Only subscribed instruments emit ticks, and only
						// for the side that changed.
						if (updatedBid || updatedAsk)
						{
							Instrument instrument;
							bool subscribed;
							lock (mdSync)
							{
								subscribed = mdInstruments.TryGetValue(lwin, out instrument);
							}
							if (subscribed)
								EmitData(instrument, quote, updatedBid, updatedAsk);
						}
					}
				}
				catch (Exception e)
				{
					WriteToLog(e);
					EmitError(e);
				}
			}

			WriteToLog("QuoteUpdateTask is finished");
		}

		/// <summary>
		/// Returns the GBP currency name, with "/btt" appended when PricePerBottle is set. Quotes,
		/// polling and positions all request this same currency.
		/// </summary>
		private string GetPriceCurrency()
		{
			var currencyName = CurrencyId.GetName(CurrencyId.GBP);
			if (!PricePerBottle)
				return currencyName;
			return currencyName + "/btt";
		}
		#endregion

		#region IExecutionProvider
		/// <summary>
		/// Maps a framework order Id to the exchange GUID; ordRecords maps that GUID to the
		/// OrderRecord holding fill state. Both are added to and removed from together under
		/// ordSync.
		/// </summary>
		private IDictionary<int, Guid> ordGuids;
		private IDictionary<Guid, OrderRecord> ordRecords;
		private object ordSync;

		private void Init_IExecutionProvider()
		{
			ordGuids = new Dictionary<int, Guid>();
			ordRecords = new Dictionary<Guid, OrderRecord>();
			ordSync = new object();
		}

		private void Connected_IExecutionProvider()
		{
			EmitAccountData();
		}

		/// <summary>
		/// Restores tracking for an order whose ProviderOrderId parses as a GUID, which is the
		/// string CreateExecutionReport stores there.
		/// </summary>
		protected override void OnLinkActiveOrder(Order order)
		{
			if (Guid.TryParse(order.ProviderOrderId, out Guid guid))
			{
				OrderRecord record = new OrderRecord(order, guid);
				lock (ordSync)
				{
					ordGuids.Add(order.Id, guid);
					ordRecords.Add(guid, record);
				}
			}
			else
			{
				EmitError("Can't link an order without ProviderOrderId");
			}
		}

		/// <summary>
		/// Emits an Account record, then a Currency record with the account status fields, then one
		/// Order record per open position entry. Each section reports its own response error, but
		/// an exception skips everything after it.
		/// </summary>
		private void EmitAccountData()
		{
			try
			{
				EmitAccountData(new AccountData(framework.Clock.DateTime, AccountDataType.Account, String.Empty, base.Id, base.Id));

				// Account status
				{
					var rsp = HttpGet<RspAccountStatus>($"accounts/v2/accountStatus");
					if (IsResponseOK(rsp))
					{
						var data = new AccountData(framework.Clock.DateTime, AccountDataType.Currency, String.Empty, base.Id, base.Id);
						data.Fields.Add("currency", rsp.accountStatus.currency);
						data.Fields.Add("currentBalance", rsp.accountStatus.currentBalance);
						data.Fields.Add("netAmountDue", rsp.accountStatus.netAmountDue);
						data.Fields.Add("dueDate", rsp.accountStatus.dueDate);
						data.Fields.Add("overdueAmount", rsp.accountStatus.overdueAmount);
						data.Fields.Add("membershipPackageName", rsp.accountStatus.membershipPackageName);
						data.Fields.Add("membershipChargeAmount", rsp.accountStatus.membershipChargeAmount);
						data.Fields.Add("membershipChargePeriod", rsp.accountStatus.membershipChargePeriod);
						data.Fields.Add("membershipRenewalDate", rsp.accountStatus.membershipRenewalDate);
						data.Fields.Add("accountStatus", rsp.accountStatus.accountStatus);
						data.Fields.Add("tradingPrivilege", rsp.accountStatus.tradingPrivilege);
						data.Fields.Add("releaseAllowed", rsp.accountStatus.releaseAllowed);
						data.Fields.Add("marginDeposit", rsp.accountStatus.marginDeposit);
						data.Fields.Add("availableBuyingHeadroom", rsp.accountStatus.availableBuyingHeadroom);
						data.Fields.Add("availableBuyingLimit", rsp.accountStatus.availableBuyingLimit);
						data.Fields.Add("availableSellingHeadroom", rsp.accountStatus.availableSellingHeadroom);
						data.Fields.Add("availableSellingLimit", rsp.accountStatus.availableSellingLimit);
						data.Fields.Add("availableEPs", rsp.accountStatus.availableEPs);
						data.Fields.Add("emName", rsp.accountStatus.emName);
						data.Fields.Add("emTelephone", rsp.accountStatus.emTelephone);
						data.Fields.Add("emEmail", rsp.accountStatus.emEmail);
						data.Fields.Add("vmName", rsp.accountStatus.vmName);
						data.Fields.Add("vmTelephone", rsp.accountStatus.vmTelephone);
						data.Fields.Add("vmEmail", rsp.accountStatus.vmEmail);
						EmitAccountData(data);
					}
					else
					{
						EmitError(GetResponseErrorText(rsp));
					}
				}

				// Positions
				{
					var req = new ReqMyPositions
					{
						myPositions = new myPositionsObj
						{
							currency = GetPriceCurrency(),
						}
					};

					var rsp = HttpPost<RspMyPositions>($"exchange/v2/myPositions", req);
					if (IsResponseOK(rsp))
					{
						// A null positions list is treated as empty.
						foreach (var myPosition in rsp.myPositions ?? new myPositionObj[0])
						{
							foreach (var status in myPosition.status)
							{
								// An entry without a GUID cannot be matched to an order, so it is
								// reported and skipped.
								if (!status.orderGuid.HasValue)
								{
									EmitError("orderGuid is not set");
									continue;
								}

								// "Bid" maps to Buy and "Offer" to Sell. Any other type emits an
								// error and no record.
								OrderSide? side = null;
								switch (status.orderType)
								{
									case "Bid":
										side = OrderSide.Buy;
										break;
									case "Offer":
										side = OrderSide.Sell;
										break;
									default:
										EmitError("Unknown orderType - " + status.orderType);
										break;
								}

								if (side != null)
								{
									var data = new AccountData(framework.Clock.DateTime, AccountDataType.Order, String.Empty, base.Id, base.Id);
									data.Fields.Add("Order.ID", status.orderGuid.Value);
									data.Fields.Add("Symbol", status.lwin);
									data.Fields.Add("Order.Side", $"{side.Value}");
									// Every record is reported as an accepted Limit order, the
									// only type Send_Send places. Quantity and price are added
									// only when present.
									data.Fields.Add("Order.Type", $"{OrderType.Limit}");
									if (status.quantity != null)
										data.Fields.Add("Order.Qty", status.quantity.Value);
									if (status.price != null)
										data.Fields.Add("Order.Price", (double)status.price.Value);
									data.Fields.Add("Order.Status", $"{OrderStatus.Accepted}");
									EmitAccountData(data);
								}
							}
						}
					}
					else
					{
						EmitError(GetResponseErrorText(rsp));
					}
				}
			}
			catch (Exception e)
			{
				WriteToLog(e);
				EmitError(e);
			}
		}

		/// <summary>
		/// Routes each command type to its handler. An unknown type is rejected with the type named
		/// in the text.
		/// </summary>
		public override void Send(ExecutionCommand command)
		{
			switch (command.Type)
			{
				case ExecutionCommandType.Send:
					Send_Send(command);
					return;

				case ExecutionCommandType.Cancel:
					Send_Cancel(command);
					return;

				case ExecutionCommandType.Replace:
					Send_Replace(command);
					return;

				default:
					Reject(command, $"Unknown ExecutionCommandType - {command.Type}");
					return;
			}
		}

		/// <summary>
		/// Only Limit orders go through. Buy is sent as "B" and Sell as "O", and any other side is
		/// rejected before any request is made.
		/// </summary>
		private void Send_Send(ExecutionCommand command)
		{
			if (command.OrdType != OrderType.Limit)
			{
				Reject(command, $"Unsupported OrdType - {command.OrdType}");
				return;
			}

			string orderType;
			switch (command.Side)
			{
				case OrderSide.Buy:
					orderType = "B";
					break;
				case OrderSide.Sell:
					orderType = "O";
					break;
				default:
					Reject(command, $"Unknown Side - {command.Side}");
					return;
			}

			var c = GetContract(command.Instrument);

			try
			{
				var req = new ReqOrders
				{
					orders = new[]
					{
						new addOrderObj
						{
							// A symbol with no second part has a null ContractType, so "SIB" is
							// sent instead. The quantity is truncated by the int cast, for example
							// 2.9 becomes 2.
							contractType = c.ContractType ?? "SIB",
							orderType = orderType,
							orderStatus = "L",
							lwin = c.LWIN,
							currency = c.Currency,
							price = (decimal)command.Price,
							quantity = (int)command.Qty,
						},
					},
				};

				var rsp = HttpPost<RspOrders>($"exchange/v7/orders", req);
				if (IsResponseOK(rsp))
				{
					// The first returned GUID is stored in both maps before New/Accepted is
					// reported, so a Cancel or push trade that follows can find the order.
					var guid = rsp.orders.order[0].orderGUID.Value;
					var record = new OrderRecord(command.Order, guid);
					lock (ordSync)
					{
						ordGuids.Add(command.Order.Id, guid);
						ordRecords.Add(guid, record);
					}
					EmitExecutionReport(record, ExecType.New, OrderStatus.Accepted);
				}
				else
				{
					Reject(command, GetResponseErrorText(rsp));
				}
			}
			catch (Exception e)
			{
				Reject(command, e.Message);
			}
		}

		private void Send_Replace(ExecutionCommand command)
		{
			Reject(command, "Not implemented yet");
		}

		/// <summary>
		/// Looks up the GUID under the lock, sends the DELETE outside it, and drops tracking only
		/// after the exchange confirms. The Canceled report carries the record's current fills. An
		/// Id that was never tracked is rejected.
		/// </summary>
		private void Send_Cancel(ExecutionCommand command)
		{
			Guid guid;
			bool exists;
			OrderRecord record = null;
			lock (ordSync)
			{
				exists = ordGuids.TryGetValue(command.Order.Id, out guid);
				if (exists)
					record = ordRecords[guid];
			}

			if (exists)
			{
				try
				{
					var req = new ReqOrders
					{
						orders = new[]
						{
							new deleteOrderObj
							{
								orderGUID = new[] { guid }
							}
						}
					};

					var rsp = HttpDelete<RspOrders>($"exchange/v7/orders", req);
					if (IsResponseOK(rsp))
					{
						lock (ordSync)
						{
							ordGuids.Remove(command.Order.Id);
							ordRecords.Remove(guid);
						}
						EmitExecutionReport(record, ExecType.Canceled, OrderStatus.Canceled);
					}
					else
					{
						Reject(command, GetResponseErrorText(rsp));
					}
				}
				catch (Exception e)
				{
					Reject(command, e.Message);
				}
			}
			else
			{
				Reject(command, $"Order cancellation failed, unknown order id - {command.Order.Id}");
			}
		}

		/// <summary>
		/// Only trade messages are handled. Order messages and a null from ParsePushMessage fail
		/// the type test and are ignored, as are trades for GUIDs not being tracked.
		/// </summary>
		private void OnPushMessage(PushMessage message)
		{
			if (message is MsgTrade msgTrade)
			{
				OrderRecord record;
				bool exists;
				lock (ordSync)
				{
					exists = ordRecords.TryGetValue(msgTrade.trade.order_guid.Value, out record);
				}

				if (exists)
				{
					// A report is sent only when record.Add returns true. Remaining quantity above
					// zero gives PartiallyFilled; otherwise the order is Filled and removed from
					// both maps.
					if (record.Add(msgTrade.trade))
					{
						OrderStatus orderStatus;
						if (record.LeavesQty > 0)
						{
							orderStatus = OrderStatus.PartiallyFilled;
						}
						else
						{
							orderStatus = OrderStatus.Filled;
							lock (ordSync)
							{
								var guid = ordGuids[record.Order.Id];
								ordRecords.Remove(guid);
								ordGuids.Remove(record.Order.Id);
							}
						}

						var report = CreateExecutionReport(record, ExecType.Trade, orderStatus);
						report.LastPx = (double)record.LastPx;
						report.LastQty = record.LastQty;
						EmitExecutionReport(report, true);
					}
				}
			}
		}

		private void EmitExecutionReport(OrderRecord record, ExecType execType, OrderStatus orderStatus)
		{
			ExecutionReport report = CreateExecutionReport(record, execType, orderStatus);            
			EmitExecutionReport(report, true);
		}

		/// <summary>
		/// Stores the GUID as ProviderOrderId, which OnLinkActiveOrder can parse back later. Prices
		/// are cast from the record's values to double.
		/// </summary>
		private ExecutionReport CreateExecutionReport(OrderRecord record, ExecType execType, OrderStatus orderStatus)
		{
			var report = new ExecutionReport(record.Order);
			report.ProviderOrderId = record.Guid.ToString();
			report.ExecType = execType;
			report.OrdStatus = orderStatus;
			report.AvgPx = (double)record.AvgPx;
			report.CumQty = record.CumQty;
			report.LeavesQty = record.LeavesQty;
			return report;
		}
		#endregion

		#region Provider
		/// <summary>
		/// Runs only from Disconnected and with all parameters set. A heartbeat call that passes
		/// IsResponseOK is what marks the provider Connected; any failure returns it to
		/// Disconnected.
		/// </summary>
		protected override void OnConnect()
		{
			if (Status != ProviderStatus.Disconnected)
				return;

			if (!ValidateParameters())
				return;

			Status = ProviderStatus.Connecting;

			try
			{
				var rsp = HttpGet<RspHeartbeat>("exchange/heartbeat");
				if (IsResponseOK(rsp))
				{
					EmitMessage($"API: Version={rsp.apiInfo.version} Timestamp={DateTimeOffset.FromUnixTimeMilliseconds(rsp.apiInfo.timestamp)} Provider={rsp.apiInfo.provider}");
					Status = ProviderStatus.Connected;
				}
				else
				{
					EmitError(GetResponseErrorText(rsp));
					Status = ProviderStatus.Disconnected;
				}
			}
			catch (Exception e)
			{
				WriteToLog(e);
				EmitError(e);
				Status = ProviderStatus.Disconnected;
			}
		}

		protected override void OnConnected()
		{
			// Rates are loaded before account data and the push feed start, so quotes can be
			// converted once subscriptions begin; those subscribed before get their quotes now.
			Connected_Currencies();
			// The subscriptions are copied under the lock so that EmitData runs without holding
			// mdSync.
			KeyValuePair<Instrument, string>[] subscribed;
			lock (mdSync)
				subscribed = mdLWINs.ToArray();
			foreach (var p in subscribed)
				EmitData(p.Key, mdQuotes[p.Value], true, true);
			Connected_IExecutionProvider();
			Connected_OrderPushService();
			base.OnConnected();
		}

		/// <summary>
		/// Drops all subscriptions and stops both background tasks before the base handler runs.
		/// </summary>
		protected override void OnDisconnected()
		{
			Disconnected_IDataProvider();
			Disconnected_OrderPushService();

			base.OnDisconnected();
		}

		/// <summary>
		/// Every missing parameter is reported, not just the first, and a value of only whitespace
		/// counts as missing.
		/// </summary>
		private bool ValidateParameters()
		{
			List<string> errors = new List<string>();

			void ValidateMandatoryParameter(string name, string value)
			{
				if (String.IsNullOrWhiteSpace(value))
					errors.Add(name + " is not set");
			}

			ValidateMandatoryParameter(nameof(BaseURI), BaseURI);
			ValidateMandatoryParameter(nameof(Key), Key);
			ValidateMandatoryParameter(nameof(Secret), Secret);

			errors.ForEach(error => EmitError(error));

			return errors.Count == 0;
		}
		#endregion

		#region Logging
		private const bool DEFAULT_LOGGING_ENABLED = true;

		[Category("Logging")]
		[DisplayName("Enabled")]
		[DefaultValue(DEFAULT_LOGGING_ENABLED)]
		public bool LoggingEnabled { get; set; } = DEFAULT_LOGGING_ENABLED;

		[Category("Logging")]
		[Editor("System.Windows.Forms.Design.FolderNameEditor, System.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		public string LogPath { get; set; }

		/// <summary>
		/// Entries are enqueued by WriteToLog(string) and handed by the queue to
		/// WriteToLog(LogEntry). logCurrentDate is the date of the open file.
		/// </summary>
		private SyncQueue_<LogEntry> logQueue;
		private StreamWriter logWriter;
		private DateTime? logCurrentDate;

		private void Init_Logging()
		{
			LogPath = Installation.CommonAppDataFolders.Logs.FullName;
			logQueue = new SyncQueue_<LogEntry>(WriteToLog);
			logWriter = null;
			logCurrentDate = null;
		}

		/// <summary>
		/// LoggingEnabled is checked when an entry is queued, and each entry is stamped with local
		/// time.
		/// </summary>
		private void WriteToLog(string text)
		{
			if (!LoggingEnabled)
				return;

			logQueue.Enqueue(new LogEntry(DateTime.Now, text));
		}

		private void WriteToLog(Exception e)
		{
			WriteToLog($"[ERROR] {e}");
		}

		/// <summary>
		/// The first entry on a new local date closes the old file and opens "&lt;Name&gt;
		/// &lt;date&gt;.log" in LogPath for appending, with auto-flush. If the folder is missing,
		/// the writer stays null and entries are dropped until the date changes.
		/// </summary>
		private void WriteToLog(LogEntry logEntry)
		{
			if (logCurrentDate != logEntry.Timestamp.Date)
			{
				logCurrentDate = logEntry.Timestamp.Date;

				logWriter?.Close();
				logWriter =
					(Directory.Exists(LogPath))
						? new StreamWriter(Path.Combine(LogPath, $"{Name} {logCurrentDate:yyyy-MM-dd}.log"), true, Encoding.UTF8) { AutoFlush = true }
						: null;
			}

			logWriter?.WriteLine($"{logEntry.Timestamp:yyyy-MM-dd HH:mm:ss.fff} {logEntry.Text}");
		}
		#endregion

		#region Order PUSH Service
		private const string CATEGORY_ORDER_PUSH_SERVICE = "Order PUSH Service";
		private const string DEFAULT_ORDER_PUSH_SERVICE_HOST = "127.0.0.1";
		private const int DEFAULT_ORDER_PUSH_SERVICE_PORT = 4401;
		private const int DEFAULT_ORDER_PUSH_SERVICE_RECONNECT_INTERVAL = 20;
		private const int DEFAULT_ORDER_PUSH_SERVICE_HEARTBEAT_INTERVAL = 20;        
		/// <summary>
		/// Interval limits in seconds. GetInterval replaces a value outside them with the matching
		/// default.
		/// </summary>
		private const int ORDER_PUSH_SERVICE_RECONNECT_INTERVAL_MIN = 10;
		private const int ORDER_PUSH_SERVICE_RECONNECT_INTERVAL_MAX = 60;
		private const int ORDER_PUSH_SERVICE_HEARTBEAT_INTERVAL_MIN = 10;
		private const int ORDER_PUSH_SERVICE_HEARTBEAT_INTERVAL_MAX = 60;

		[Category(CATEGORY_ORDER_PUSH_SERVICE), DisplayName("Host"), DefaultValue(DEFAULT_ORDER_PUSH_SERVICE_HOST)]
		public string OrderPushServiceHost { get; set; } = DEFAULT_ORDER_PUSH_SERVICE_HOST;

		[Category(CATEGORY_ORDER_PUSH_SERVICE), DisplayName("Port"), DefaultValue(DEFAULT_ORDER_PUSH_SERVICE_PORT)]
		public int OrderPushServicePort { get; set; } = DEFAULT_ORDER_PUSH_SERVICE_PORT;

		[Category(CATEGORY_ORDER_PUSH_SERVICE), DisplayName("ReconnectInterval"), DefaultValue(DEFAULT_ORDER_PUSH_SERVICE_RECONNECT_INTERVAL)]
		public int OrderPushServiceReconnectInterval { get; set; } = DEFAULT_ORDER_PUSH_SERVICE_RECONNECT_INTERVAL;

		[Category(CATEGORY_ORDER_PUSH_SERVICE), DisplayName("HeartbeatInterval"), DefaultValue(DEFAULT_ORDER_PUSH_SERVICE_HEARTBEAT_INTERVAL)]
		public int OrderPushServiceHeartbeatInterval { get; set; } = DEFAULT_ORDER_PUSH_SERVICE_HEARTBEAT_INTERVAL;

		private CancellationTokenSource opsCancellationTokenSource;

		/// <summary>
		/// Starts one push task per connection. A null lastUpdateTime means no resume timestamp is
		/// sent to the service.
		/// </summary>
		private void Connected_OrderPushService()
		{
			if (opsCancellationTokenSource == null)
			{
				opsCancellationTokenSource = new CancellationTokenSource();
				Task.Run(() => OrderPushServiceTask(null, opsCancellationTokenSource.Token));
			}
			else
			{
				var errorText = "[ERROR] OrderPushServiceTask is already running";
				WriteToLog(errorText);
				EmitError(errorText);
			}
		}

		/// <summary>
		/// Cancelling wakes the task from its one-second or reconnect wait, and the task then
		/// closes the socket and exits.
		/// </summary>
		private void Disconnected_OrderPushService()
		{
			opsCancellationTokenSource?.Cancel();
			opsCancellationTokenSource = null;
		}

		/// <summary>
		/// The outer loop connects and the inner loop reads messages and sends heartbeats. Any
		/// exception is traced, followed by a reconnect-interval wait and a new connection, until
		/// cancellation.
		/// </summary>
		private void OrderPushServiceTask(DateTime? lastUpdateTime, CancellationToken cancellationToken)
		{
			PushServiceTrace("Task is started");
			do
			{
				try
				{
					var client = new TcpClient { NoDelay = true };
					client.Connect(OrderPushServiceHost, OrderPushServicePort);

					var stream = client.GetStream();

					// BinaryWriter writes the long as 8 little-endian bytes. leaveOpen is true, so
					// disposing the writer keeps the network stream open.
					void Send(long data)
					{
						using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8, true))
							writer.Write(data);
					}

					PushServiceTrace("Connection to the service is established");

					// Connected_OrderPushService passes null, so from that caller this ToBinary
					// value is never sent.
					if (lastUpdateTime != null)
					{
						long updateTime = lastUpdateTime.Value.ToBinary();
						Send(updateTime);
					}

					DateTime lastHeartbeatTime = DateTime.UtcNow;

					while (true)
					{
						// A message is an int32 length, an int64 DateTime binary timestamp and two
						// length-prefixed strings. The length is only traced, and reads block
						// until the whole message arrives. With no data the loop waits one second
						// on the token.
						if (client.Available > 0)
						{
							using (BinaryReader reader = new BinaryReader(stream, Encoding.UTF8, true))
							{
								int length = reader.ReadInt32();
								DateTime timestamp = DateTime.FromBinary(reader.ReadInt64());
								string instance = reader.ReadString();
								string json = reader.ReadString();

								PushServiceTrace($"{length} {timestamp} {instance} {json}");

								var message = ParsePushMessage(json);
								OnPushMessage(message);
							}
						}
						else
						{
							cancellationToken.WaitHandle.WaitOne(TimeSpan.FromSeconds(1));
						}

						if (cancellationToken.IsCancellationRequested)
						{
							client.Close();
							break;
						}

						int heartbeatInterval = GetInterval(nameof(OrderPushServiceHeartbeatInterval), OrderPushServiceHeartbeatInterval, ORDER_PUSH_SERVICE_HEARTBEAT_INTERVAL_MIN, ORDER_PUSH_SERVICE_HEARTBEAT_INTERVAL_MAX, DEFAULT_ORDER_PUSH_SERVICE_HEARTBEAT_INTERVAL);
						if (OrderPushServiceHeartbeatInterval != heartbeatInterval)
							OrderPushServiceHeartbeatInterval = heartbeatInterval;

						DateTime utcNow = DateTime.UtcNow;
						TimeSpan elapsed = utcNow - lastHeartbeatTime;
						// A zero long is sent as the heartbeat once heartbeatInterval seconds have
						// passed, measured in UTC. The check runs after each message or one-second
						// wait, so it can be late by about that much.
						if (elapsed.TotalSeconds >= heartbeatInterval)
						{
							Send(0L);
							lastHeartbeatTime = utcNow;
						}
					}
				}
				catch (Exception e)
				{
					// Connect failures, read errors and a closed connection all end up here and
					// lead to a reconnect.
					PushServiceTrace(e.Message);
				}

				if (cancellationToken.IsCancellationRequested)
					break;

				int reconnectInterval = GetInterval(nameof(OrderPushServiceReconnectInterval), OrderPushServiceReconnectInterval, ORDER_PUSH_SERVICE_RECONNECT_INTERVAL_MIN, ORDER_PUSH_SERVICE_RECONNECT_INTERVAL_MAX, DEFAULT_ORDER_PUSH_SERVICE_RECONNECT_INTERVAL);
				if (OrderPushServiceReconnectInterval != reconnectInterval)
					OrderPushServiceReconnectInterval = reconnectInterval;
				cancellationToken.WaitHandle.WaitOne(TimeSpan.FromSeconds(reconnectInterval));

			} while (!cancellationToken.IsCancellationRequested);

			PushServiceTrace("Task is stopped");
		}

		/// <summary>
		/// An object with exactly one property named "order" or "trade" becomes the matching
		/// message type. Anything else emits an error and returns null, which OnPushMessage
		/// ignores.
		/// </summary>
		private PushMessage ParsePushMessage(string json)
		{
			var pm = JObject.Parse(json);
			if (pm.Count == 1)
			{
				if (pm.ContainsKey("order"))
					return JsonConvert.DeserializeObject<MsgOrder>(json);
				if (pm.ContainsKey("trade"))
					return JsonConvert.DeserializeObject<MsgTrade>(json);
			}
			EmitError("Uknown PUSH message");
			return null;
		}
		#endregion

		/// <summary>
		/// The provider symbol is split on '|': "A|B" gives LWIN "A" and contract type "B", while
		/// "A" gives a null type. The currency comes from the instrument's currency id for this
		/// provider.
		/// </summary>
		private Contract GetContract(Instrument instrument)
		{
			var symbolParts = instrument.GetSymbol(base.Id).Split('|');
			return new Contract(
				symbolParts[0],
				symbolParts.Length > 1 ? symbolParts[1] : null,
				CurrencyId.GetName(instrument.GetCurrencyId(base.Id)));
		}

		/// <summary>
		/// The range is inclusive, so 20 against 30–3600 warns and returns 300. Callers write the
		/// returned default back to the property, so the warning appears only once per bad value.
		/// </summary>
		private int GetInterval(string name, int interval, int min, int max, int @default)
		{
			if (interval < min || interval > max)
			{
				EmitWarning($"Invalid {name} - {interval}. The value should be in range {min}-{max}. Set to {@default}");
				return @default;
			}
			return interval;
		}

		private void PushServiceTrace(string message)
		{
			// Push-service lines carry a "[PUSH]" prefix in the shared log.
			WriteToLog("[PUSH] " + message);
		}
	}
}
