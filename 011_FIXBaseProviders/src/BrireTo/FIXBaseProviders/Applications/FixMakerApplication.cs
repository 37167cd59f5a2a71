/*
 * Acts as the maker side of a FIX 4.4 session. It turns incoming MarketDataRequest (V),
 * NewOrderSingle (D), OrderCancelRequest (F) and OrderCancelReplaceRequest (G) messages into
 * framework events, and turns framework events (Level2 snapshots and updates, trades, execution
 * reports and provider errors) back into FIX messages for the same session. Per-session state sits
 * in ClientsData, created on authentication and dropped on logout; each entry keeps market data
 * subscriptions by instrument id, orders by internal order id, and a ClOrdID-to-order-id index.
 * Every incoming request is verified first, and a failed check comes back as a
 * SellSideProviderError that is sent to the client as a reject. Sync guards only the dictionary,
 * while each client's own Sync guards its subscriptions and orders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrireTo.FIXBaseProviders.Constants;
using BrireTo.FIXBaseProviders.Items;
using BrireTo.FIXBaseProviders.Process;
using BrireTo.FIXBaseProviders.Sessions;
using QuickFix;
using QuickFix.Fields;
using QuickFix.FIX44;
using Message = QuickFix.Message;

namespace BrireTo.FIXBaseProviders.Applications {
	/// <summary>
	/// Base class for sell-side FIX application
	/// that is going to operate as a maker.
	/// </summary>
	public abstract class FixMakerApplication : FixSellSideApplication {
		/// <summary>
		/// Per-session state keyed by SessionID.ToString(). It is read and written only under Sync,
		/// and each lookup releases Sync before the entry's own lock is taken.
		/// </summary>
		protected readonly Dictionary<string, ClientData> ClientsData;

		private int _orderId;
		private int _mdEntryId;
		/// <summary>
		/// Interlocked.Increment makes each read return a new id that is unique across threads,
		/// starting at 1. Each read uses up one value, so reading this only to inspect it skips an
		/// id.
		/// </summary>
		protected int NextOrderId {
			get { return System.Threading.Interlocked.Increment(ref _orderId); }
		}
		/// <summary>
		/// Joins the local time to the second, in the form yyyyMMddHHmmss_N, with a process-wide
		/// counter N. The counter keeps ids unique even when many entries are made within the same
		/// second.
		/// </summary>
		protected string NextMdEntryId {
			get { return System.String.Format("{0:yyyyMMddHHmmss}_{1}", DateTime.Now, System.Threading.Interlocked.Increment(ref _mdEntryId)); }
		}

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		protected FixMakerApplication() {
			ClientsData = new Dictionary<string, ClientData>();
		}

		#region Base
		/// <inheritdoc/>
		public override void OnAuthSucceeded(SessionID sessionId) {
			// The indexer replaces any existing entry, so a session that authenticates again
			// starts with no subscriptions and no tracked orders.
			lock (Sync) {
				ClientsData[sessionId.ToString()] = new ClientData();
			}
		}

		/// <inheritdoc/>
		protected override void OnSessionLogout(SessionID sessionId) {
			// The base logout handling runs first. Removing the entry afterwards means later
			// events for this session find no ClientData, so every handler returns null and
			// nothing is sent.
			base.OnSessionLogout(sessionId);
			lock (Sync) {
				ClientsData.Remove(sessionId.ToString());
			}
		}
		/// <summary>
		/// Scans every instrument linearly for a provider-specific symbol that equals the FIX
		/// symbol, matched ordinally and case-sensitively. It returns the first match, or null when
		/// none matches, and the Verify methods turn that null into UnknownSymbol.
		/// </summary>
		protected Instrument GetInstrument(string symbol) {
			return Framework.InstrumentManager.Instruments.FirstOrDefault(instr => String.Equals(instr.GetSymbol(Provider.Id), symbol));
		}
		/// <summary>
		/// Maps a value to a QuickFIX field by its runtime type, with the tag taken from the
		/// caller's slot index. Any other type, null included, gives null, and every caller skips
		/// null fields.
		/// </summary>
		protected IField GetField(int tag, object value) {
			if (value is string) {
				return new StringField(tag, (string)value);
			}
			if (value is char) {
				return new CharField(tag, (char)value);
			}
			if (value is bool) {
				return new BooleanField(tag, (bool)value);
			}
			// A DateTime whose time of day is exactly midnight is sent as a date-only field, so
			// midnight can never go out as a full timestamp. Any other DateTime falls through to
			// the next check.
			if (value is DateTime && ((DateTime)value).Ticks == ((DateTime)value).Date.Ticks) {
				return new DateOnlyField(tag, (DateTime)value);
			}
			if (value is DateTime) {
				return new DateTimeField(tag, (DateTime)value);
			}
			if (value is TimeSpan) {
				// The TimeSpan is added to the default DateTime, which is midnight, so a TimeSpan
				// of 1h30m becomes the time-only value 01:30:00.
				return new TimeOnlyField(tag, new DateTime() + (TimeSpan)value);
			}
			if (value is int) {
				return new IntField(tag, (int)value);
			}
			if (value is decimal) {
				return new DecimalField(tag, (decimal)value);
			}
			if (value is double) {
				// Casting a double to decimal throws OverflowException for NaN, for infinity and
				// for magnitudes beyond decimal's range.
				return new DecimalField(tag, (decimal)(double)value);
			}
			return null;
		}

		/// <inheritdoc/>
		public override void SendEvent(Event e, SessionID sessionId) {
			// The base handling runs first, and then the event is dispatched by TypeId. Event
			// types not listed here, and handlers that return null, both end without sending
			// anything.
			base.SendEvent(e, sessionId);
			Message message;
			switch (e.TypeId) {
				case Level2Snapshot.TypeId:
					message = OnLevel2Snapshot(e as Level2Snapshot, sessionId);
					break;
				case Level2Update.TypeId:
					message = OnLevel2Update(e as Level2Update, sessionId);
					break;
				case Trade.TypeId:
					message = OnTrade(e as Trade, sessionId);
					break;
				case ExecutionReport.TypeId:
					message = OnExecutionReport(e as ExecutionReport, sessionId);
					break;
				case SellSideProviderError.TypeId:
					message = OnSellSideProviderError(e as SellSideProviderError, sessionId);
					break;
				default:
					return;
			}
			if (message == null) return;
			SendMessage(message, sessionId);
		}
		/// <summary>
		/// Builds the reject for a failed request. When error.Id &gt;= 0 it names a tracked item:
		/// the instrument id for market data, or the internal order id for orders. Otherwise
		/// error.Ids carries the raw FIX identifiers that the Verify methods collected. It returns
		/// null when the session is unknown or the identifiers are not enough to build a message.
		/// </summary>
		protected virtual Message OnSellSideProviderError(SellSideProviderError error, SessionID sessionId) {
			if (error == null) { return null; }
			ClientData clientData;
			lock (Sync) {
				if (!ClientsData.TryGetValue(sessionId.ToString(), out clientData)) {
					return null;
				}
			}
			// Fills in default text only when the caller gave none. A reason that is not listed,
			// such as Other, leaves Text as an empty string, and the builders then leave out tag
			// 58.
			if (String.IsNullOrEmpty(error.Text)) {
				var text = String.Empty;
				switch (error.Reason) {
					case SellSideProviderErrorReason.UnknownSymbol:
						text = "Unknown Symbol";
						break;
					case SellSideProviderErrorReason.DuplicateId:
						text = "Duplicate request id";
						break;
					case SellSideProviderErrorReason.UnsupportedSubscriptionRequestType:
						text = "Unsupported SubscriptionRequestType";
						break;
					case SellSideProviderErrorReason.UnsupportedMarketDepth:
						text = "Unsupported MarketDepth";
						break;
					case SellSideProviderErrorReason.UnsupportedMDUpdateType:
						text = "Unsupported MDUpdateType";
						break;
					case SellSideProviderErrorReason.UnsupportedSide:
						text = "Unsupported Side";
						break;
					case SellSideProviderErrorReason.UnsupportedOrdType:
						text = "Unsupported OrdType";
						break;
					case SellSideProviderErrorReason.UnsupportedTimeInForce:
						text = "Unsupported TimeInForce";
						break;
					case SellSideProviderErrorReason.UnsupportedCurrency:
						text = "Unsupported Currency";
						break;
					case SellSideProviderErrorReason.IncorrectPrice:
						text = "Incorrect Price";
						break;
					case SellSideProviderErrorReason.IncorrectStopPx:
						text = "Incorrect StopPx";
						break;
					case SellSideProviderErrorReason.IncorrectOrderQty:
						text = "Incorrect OrderQty";
						break;
					case SellSideProviderErrorReason.UnknownOrder:
						text = "Unknown Order";
						break;
					case SellSideProviderErrorReason.Pending:
						text = "Cancel or Replace request already pending";
						break;
					case SellSideProviderErrorReason.TooLate:
						text = "Too late for Cancel or Replace request";
						break;
				}
				error.Text = text;
			}
			Message message = null;

			switch (error.Type) {
				case SellSideProviderErrorType.MarketData:
					// The subscription is removed, so no more data flows to the client for that
					// instrument. A break inside the lock leaves the outer switch with message
					// still null, which means no reject is sent for an instrument that is not
					// subscribed.
					string mdId = null;
					if (error.Id >= 0) {
						lock (clientData.Sync) {
							MakerMdRecord record;
							if (!clientData.MdRequests.TryGetValue(error.Id, out record)) {
								break;
							}
							clientData.MdRequests.Remove(error.Id);
							mdId = record.Id;
						}
					} else if (error.Ids.Length > 0) {
						// This path is taken for errors from VerifyMarketDataRequest, whose first
						// identifier is the client's MDReqID.
						mdId = error.Ids[0];
					}
					if (!String.IsNullOrEmpty(mdId)) {
						message = GetMarketDataRequestReject(error, mdId);
					}
					break;
				case SellSideProviderErrorType.NewOrder:
				case SellSideProviderErrorType.CancelRequest:
				case SellSideProviderErrorType.ReplaceRequest:
					// NewOrder rejects set IsDone, so a later cancel or replace is answered
					// TooLate. Cancel rejects clear CancelId so the order is no longer Pending.
					// Replace rejects put back the price, stop and quantity saved in
					// OnOrderReplaceRequest; each saved value is restored only if it is above
					// zero, and zero also marks it as already restored.
					if (error.Id >= 0) {
						lock (clientData.Sync) {
							OrderData orderData;
							if (!clientData.OrdersData.TryGetValue(error.Id, out orderData)) {
								break;
							}
							switch (error.Type) {
								case SellSideProviderErrorType.NewOrder:
									message = GetRejectExecutionReport(error, orderData);
									orderData.IsDone = true;
									break;
								case SellSideProviderErrorType.CancelRequest:
									// The OrderID sent is the internal id as text, the ClOrdID is
									// the rejected cancel's own ClOrdID, and the OrigClOrdID is
									// the order's current ClOrdID.
									message = GetOrderCancelReplaceReject(error, error.Id.ToString(), orderData.CancelId, orderData.Id);
									orderData.CancelId = null;
									break;
								case SellSideProviderErrorType.ReplaceRequest:
									if (orderData.OrigPrice > 0.0d) {
										orderData.Order.Price = orderData.OrigPrice;
										orderData.OrigPrice = 0.0d;
									}
									if (orderData.OrigStopPx > 0.0d) {
										orderData.Order.StopPx = orderData.OrigStopPx;
										orderData.OrigStopPx = 0.0d;
									}
									if (orderData.OrigQty > 0) {
										orderData.Order.Qty = orderData.OrigQty;
										orderData.OrigQty = 0;
									}
									message = GetOrderCancelReplaceReject(error, error.Id.ToString(), orderData.ReplaceId, orderData.Id);
									orderData.ReplaceId = null;
									break;
							}
						}
					} else if (error.Ids.Length > 0) {
						// These errors come from the Verify methods. NewOrder supplies MsgType and
						// MsgSeqNum and produces a BusinessMessageReject (j). Cancel and replace
						// supply OrderID, ClOrdID and OrigClOrdID. With fewer identifiers than
						// needed, no message is built.
						switch (error.Type) {
							case SellSideProviderErrorType.NewOrder:
								if (error.Ids.Length < 2) { break; }
								message = GetBusinessMessageReject(error, error.Ids[0], error.Ids[1]);
								break;
							case SellSideProviderErrorType.CancelRequest:
							case SellSideProviderErrorType.ReplaceRequest:
								if (error.Ids.Length < 3) { break; }
								message = GetOrderCancelReplaceReject(error, error.Ids[0], error.Ids[1], error.Ids[2]);
								break;
						}
					}
					break;
			}
			return message;
		}
		protected virtual Message OnLevel2Snapshot(Level2Snapshot snapshot, SessionID sessionId) {
			if (snapshot == null) { return null; }
			return OnMarketData(snapshot.InstrumentId, snapshot.ProviderId, snapshot.Fields, sessionId);
		}
		protected virtual Message OnLevel2Update(Level2Update update, SessionID sessionId) {
			if (update == null) { return null; }
			return OnMarketData(update.InstrumentId, update.ProviderId, update.Fields, sessionId);
		}
		/// <summary>
		/// Looks up the client's subscription for the instrument. For FullRefresh it fetches a
		/// snapshot at the subscribed depth, copies the event's extra fields onto it and sends W.
		/// For IncrementalRefresh, the first event sends a full snapshot and stores it as
		/// LastSnapshot; later events ask DataManager for an update against that stored snapshot
		/// and send X.
		/// </summary>
		protected virtual Message OnMarketData(int instrumentId, int providerId, ObjectTable fields, SessionID sessionId) {
			ClientData clientData;
			lock (Sync) {
				if (!ClientsData.TryGetValue(sessionId.ToString(), out clientData)) {
					return null;
				}
			}
			lock (clientData.Sync) {
				MakerMdRecord mdRecord;
				if (!clientData.MdRequests.TryGetValue(instrumentId, out mdRecord)) {
					return null;
				}
				switch (mdRecord.MarketDataUpdate) {
					case MarketDataUpdateType.FullRefresh:
						var snapshot = Framework.DataManager.GetLevel2Snapshot(instrumentId, providerId, mdRecord.MarketDepth);
						if (snapshot == null) { return null; }
						// Slot i of the event's field table is copied to slot i of the snapshot,
						// so the extra fields become tags in GetMarketDataSnapshotFullRefresh.
						for (int i = 0; i < fields.Size; i++) {
							snapshot[i] = fields[i];
						}
						return GetMarketDataSnapshotFullRefresh(snapshot, mdRecord);
					case MarketDataUpdateType.IncrementalRefresh:
						if (mdRecord.LastSnapshot == null) {
							var snapshotInit = Framework.DataManager.GetLevel2Snapshot(instrumentId, providerId, mdRecord.MarketDepth);
							if (snapshotInit == null) { return null; }
							for (int i = 0; i < fields.Size; i++) {
								snapshotInit[i] = fields[i];
							}
							mdRecord.LastSnapshot = snapshotInit;
							return GetMarketDataSnapshotFullRefresh(snapshotInit, mdRecord);
						} else {
							// LastSnapshot is passed by ref so that DataManager can replace the
							// baseline that the next update is computed against.
							var update = Framework.DataManager.GetLevel2Update(instrumentId, providerId, mdRecord.MarketDepth, ref mdRecord.LastSnapshot);
							if (update == null) { return null; }
							for (int i = 0; i < fields.Size; i++) {
								update[i] = fields[i];
							}
							return GetMarketDataIncrementalRefresh(update, mdRecord);
						}
				}
			}
			return null;
		}
		/// <summary>
		/// A trade is forwarded only to a session that is subscribed to its instrument, and
		/// GetMarketDataSnapshotFullRefresh also requires the subscription to include trades.
		/// </summary>
		protected virtual Message OnTrade(Trade trade, SessionID sessionId) {
			if (trade == null) { return null; }
			ClientData clientData;
			lock (Sync) {
				if (!ClientsData.TryGetValue(sessionId.ToString(), out clientData)) {
					return null;
				}
			}
			lock (clientData.Sync) {
				MakerMdRecord mdRecord;
				if (!clientData.MdRequests.TryGetValue(trade.InstrumentId, out mdRecord)) {
					return null;
				}
				return GetMarketDataSnapshotFullRefresh(trade, mdRecord);
			}
		}
		/// <summary>
		/// report.OrderId is the internal id that NextOrderId assigned, and it is the key of
		/// OrdersData. Reports for orders this session never registered give null.
		/// </summary>
		protected virtual Message OnExecutionReport(ExecutionReport report, SessionID sessionId) {
			if (report == null) { return null; }
			ClientData clientData;
			lock (Sync) {
				if (!ClientsData.TryGetValue(sessionId.ToString(), out clientData)) {
					return null;
				}
			}
			lock (clientData.Sync) {
				OrderData orderData;
				if (!clientData.OrdersData.TryGetValue(report.OrderId, out orderData)) {
					return null;
				}
				var orderId = orderData.Order.Id;
				string clOrdId, origClOrdId;
				// Filled, Rejected, Expired and Canceled are terminal. Setting IsDone makes later
				// cancel or replace requests fail verification as TooLate.
				switch (report.OrdStatus) {
					case OrderStatus.Filled:
					case OrderStatus.Rejected:
					case OrderStatus.Expired:
					case OrderStatus.Canceled:
						orderData.IsDone = true;
						break;
				}
				// Example: an order placed as ClOrdID A and then cancelled as B. A Canceled report
				// carries ClOrdID B and OrigClOrdID A, while a fill carries ClOrdID A with no
				// OrigClOrdID.
				switch (report.ExecType) {
					case ExecType.Canceled:
					case ExecType.PendingCancel:
					case ExecType.CancelRejected:
						clOrdId = orderData.CancelId;
						origClOrdId = orderData.Id;
						break;
					case ExecType.Replaced:
					case ExecType.PendingReplace:
					case ExecType.ReplaceRejected:
						clOrdId = orderData.ReplaceId;
						origClOrdId = orderData.Id;
						break;
					default:
						clOrdId = orderData.Id;
						origClOrdId = null;
						break;
				}
				// The ClOrdIDs are chosen by the switch above before these updates clear them, so
				// the outgoing report still names the cancel or replace request. On Replaced, the
				// replace ClOrdID becomes the order's current ClOrdID, which later requests must
				// quote as OrigClOrdID. A rejected cancel or replace keeps its ClOrdID for the reject
				// below, which clears it.
				switch (report.ExecType) {
					case ExecType.Canceled:
						orderData.CancelId = null;
						break;
					case ExecType.Replaced:
						orderData.Id = orderData.ReplaceId;
						orderData.ReplaceId = null;
						break;
				}
				Message message;
				// Cancel and replace rejections reach the client as OrderCancelReject, not as an
				// execution report. The error reuses report.OrderId, so the reject path finds the
				// same OrderData, whose ReplaceId or CancelId is the ClOrdID in that reject.
				if (report.ExecType == ExecType.CancelRejected || report.ExecType == ExecType.ReplaceRejected) {
					SellSideProviderErrorType errType;
					switch (report.ExecType) {
						case ExecType.CancelRejected:
							errType = SellSideProviderErrorType.CancelRequest;
							break;
						case ExecType.ReplaceRejected:
							errType = SellSideProviderErrorType.ReplaceRequest;
							break;
						default:
							return null;
					}
					var error = new SellSideProviderError(Framework.Clock.DateTime, errType, report.OrderId, SellSideProviderErrorReason.Other, report.Text);
					// The C# lock is re-entrant for the same thread, so when
					// OnSellSideProviderError takes clientData.Sync again while it is already held
					// here, it does not block.
					message = OnSellSideProviderError(error, sessionId);
				} else {
					message = GetExecutionReport(report, orderId, clOrdId, origClOrdId, orderData);
				}
				return message;
			}
		}
		/// <inheritdoc/>
		protected override void OnNewMessage(Message message, SessionID sessionId) {
			// Parse reads the MsgType (35), and only V, D, F and G are handled. A handler's
			// SellSideProviderError is sent straight back to this session as a reject through
			// SendEvent; any other event goes on to the framework through OnNewEvent.
			base.OnNewMessage(message, sessionId);
			var fields = Parse(message, 35);
			Event e;
			switch (fields[35]) {
				case "V": e = OnMarketDataRequest(message, sessionId); break;
				case "D": e = OnNewOrderSingle(message, sessionId); break;
				case "F": e = OnOrderCancelRequest(message, sessionId); break;
				case "G": e = OnOrderReplaceRequest(message, sessionId); break;
				default: return;
			}
			if (e == null) return;
			if (e.TypeId == SellSideProviderError.TypeId) {
				SendEvent(e, sessionId);
			} else {
				OnNewEvent(e, sessionId);
			}
		}
		/// <summary>
		/// Verification and parsing run under the client lock. A subscribe stores the record by
		/// instrument id, which replaces any earlier subscription for that instrument; an
		/// unsubscribe removes it. For a maker session, ProviderId comes from the session info and
		/// RouteId is reset to 0, overriding the values parsed from header tags 128 and 115.
		/// </summary>
		protected virtual Event OnMarketDataRequest(Message message, SessionID sessionId) {
			ClientData clientData;
			lock (Sync) {
				if (!ClientsData.TryGetValue(sessionId.ToString(), out clientData)) {
					return null;
				}
			}
			Event e;
			Subscription sub;
			lock (clientData.Sync) {
				// Verification has to come first, because ParseMarketDataRequest reads
				// instrument.Id and would throw for a symbol that is not known.
				var error = VerifyMarketDataRequest(message, clientData);
				if (error != null) {
					return error;
				}
				MakerMdRecord mdRecord;
				e = ParseMarketDataRequest(message, out mdRecord);
				if (mdRecord == null || e == null) {
					return null;
				}
				switch (e.TypeId) {
					case OnSubscribe.TypeId:
						clientData.MdRequests[mdRecord.Instrument.Id] = mdRecord;
						sub = ((OnSubscribe)e).Subscription;
						break;
					case OnUnsubscribe.TypeId:
						clientData.MdRequests.Remove(mdRecord.Instrument.Id);
						sub = ((OnUnsubscribe)e).Subscription;
						break;
					default:
						return e;
				}
			}
			var sessionInfo = GetSessionInfo(sessionId) as IMakerSessionInfo;
			if (sessionInfo != null) {
				sub.ProviderId = sessionInfo.ProviderId;
				sub.RouteId = 0;
			}
			return e;
		}
		/// <summary>
		/// The order is indexed by internal id and by ClOrdID before the command leaves. A repeated
		/// ClOrdID is then caught as DuplicateId, and cancel or replace requests can find the
		/// order. For maker sessions, ProviderId and AlgoId are both set to the session's provider
		/// and RouteId to 0, and the command is rebuilt with the same type.
		/// </summary>
		protected virtual Event OnNewOrderSingle(Message message, SessionID sessionId) {
			ClientData clientData;
			lock (Sync) {
				if (!ClientsData.TryGetValue(sessionId.ToString(), out clientData)) {
					return null;
				}
			}
			ExecutionCommand c;
			lock (clientData.Sync) {
				var error = VerifyNewOrderSingle(message, clientData);
				if (error != null) {
					return error;
				}
				OrderData orderData;
				c = ParseNewOrderSingle(message, out orderData);
				if (orderData == null || c == null) {
					return null;
				}
				clientData.OrdersData[orderData.Order.Id] = orderData;
				clientData.OrdersIds[orderData.Id] = orderData.Order.Id;
			}
			var sessionInfo = GetSessionInfo(sessionId) as IMakerSessionInfo;
			if (sessionInfo != null) {
				var order = c.Order;
				order.ProviderId = sessionInfo.ProviderId;
				order.AlgoId = sessionInfo.ProviderId;
				order.RouteId = 0;
				c = new ExecutionCommand(c.Type, order);
			}
			return c;
		}
		/// <summary>
		/// The indexer lookups cannot miss, because VerifyOrderCancelRequest has already confirmed
		/// that OrigClOrdID maps to a tracked order whose current ClOrdID it is. The new ClOrdID is
		/// also indexed, to the same internal id, so it counts as used in later duplicate checks.
		/// </summary>
		protected virtual Event OnOrderCancelRequest(Message message, SessionID sessionId) {
			ClientData clientData;
			lock (Sync) {
				if (!ClientsData.TryGetValue(sessionId.ToString(), out clientData)) {
					return null;
				}
			}
			lock (clientData.Sync) {
				var error = VerifyOrderCancelRequest(message, clientData);
				if (error != null) {
					return error;
				}
				var fields = Parse(message, 11, 41);
				var orderId = fields[11];
				var origClOrdId = fields[41];
				if (String.IsNullOrEmpty(orderId) || String.IsNullOrEmpty(origClOrdId)) {
					return null;
				}
				OrderData orderData;
				var origOrderId = clientData.OrdersIds[origClOrdId];
				orderData = clientData.OrdersData[origOrderId];
				var cmd = ParseOrderCancelRequest(message, orderData.Order);
				if (cmd == null) {
					return null;
				}
				orderData.CancelId = orderId;
				clientData.OrdersIds[orderId] = origOrderId;
				return cmd;
			}
		}
		/// <summary>
		/// Price, stop and quantity are read before ParseOrderReplaceRequest writes the new values.
		/// They are stored only once parsing has produced a command, so a replace reject can put
		/// the old values back.
		/// </summary>
		protected virtual Event OnOrderReplaceRequest(Message message, SessionID sessionId) {
			ClientData clientData;
			lock (Sync) {
				if (!ClientsData.TryGetValue(sessionId.ToString(), out clientData)) {
					return null;
				}
			}
			lock (clientData.Sync) {
				var error = VerifyOrderReplaceRequest(message, clientData);
				if (error != null) {
					return error;
				}
				var fields = Parse(message, 11, 41);
				var orderId = fields[11];
				var origClOrdId = fields[41];
				if (String.IsNullOrEmpty(orderId) || String.IsNullOrEmpty(origClOrdId)) {
					return null;
				}
				OrderData orderData;
				var origOrderId = clientData.OrdersIds[origClOrdId];
				orderData = clientData.OrdersData[origOrderId];
				var order = orderData.Order;
				var origPrice = order.Price;
				var origStopPx = order.StopPx;
				var origQty = order.Qty;
				var cmd = ParseOrderReplaceRequest(message, order);
				if (cmd == null) {
					return null;
				}
				orderData.OrigPrice = origPrice;
				orderData.OrigStopPx = origStopPx;
				orderData.OrigQty = origQty;
				orderData.ReplaceId = orderId;
				clientData.OrdersIds[orderId] = origOrderId;
				return cmd;
			}
		}
		/// <summary>
		/// Checks the request in order: symbol, then request type, then update type. A later
		/// failing check overwrites an earlier one, so an unknown symbol with an unsupported
		/// MDUpdateType is reported as UnsupportedMDUpdateType. Only the first NoRelatedSym (146)
		/// entry is checked.
		/// </summary>
		protected virtual SellSideProviderError VerifyMarketDataRequest(Message message, ClientData clientData) {
			var mdReqId = message.GetString(262);
			var subRequestType = message.GetChar(263);
			message.GetInt(264);
			var updateType = message.GetInt(265);
			var group = message.GetGroup(1, 146);
			var symbol = group.GetString(55);
			var instrument = GetInstrument(symbol);
			SellSideProviderErrorReason? reason = null;
			if (instrument == null) {
				reason = SellSideProviderErrorReason.UnknownSymbol;
			} else {
				switch (subRequestType) {
					case '1':
						MakerMdRecord mdRecord;
						// A subscribe counts as a duplicate only when the instrument is already
						// subscribed under the same MDReqID. A new MDReqID for the same instrument
						// passes and replaces the old subscription.
						if (clientData.MdRequests.TryGetValue(instrument.Id, out mdRecord) && mdRecord.Id == mdReqId) {
							reason = SellSideProviderErrorReason.DuplicateId;
						}
						break;
					case '2':
						break;
					default:
						reason = SellSideProviderErrorReason.UnsupportedSubscriptionRequestType;
						break;
				}
			}
			if (FixTypeConverter.MdUpdateType.Convert(updateType) == null) {
				reason = SellSideProviderErrorReason.UnsupportedMDUpdateType;
			}
			if (reason == null) { return null; }
			return new SellSideProviderError(Framework.Clock.DateTime, SellSideProviderErrorType.MarketData, reason.Value, null, mdReqId);
		}
		/// <summary>
		/// Each failing check overwrites the reason, so the last one wins: an unknown symbol with
		/// OrderQty 0 is reported as IncorrectOrderQty. Limit and StopLimit orders need a price
		/// above zero, and Stop and StopLimit orders need a StopPx above zero. The error has no Id,
		/// and its identifiers are the header MsgType and MsgSeqNum, so it is answered with a
		/// BusinessMessageReject.
		/// </summary>
		protected virtual SellSideProviderError VerifyNewOrderSingle(Message message, ClientData clientData) {
			var clOrdId = message.GetString(11);
			var side = message.GetChar(54);
			var ordType = message.GetChar(40);
			var timeInForce = message.GetChar(59);
			var price = message.IsSetField(44) ? message.GetDecimal(44) : 0m;
			var stopPx = message.IsSetField(99) ? message.GetDecimal(99) : 0m;
			var orderQty = message.GetDecimal(38);
			var symbol = message.GetString(55);
			var instrument = GetInstrument(symbol);
			var type = FixTypeConverter.OrdType.Convert(ordType);
			SellSideProviderErrorReason? reason = null;
			if (instrument == null) {
				reason = SellSideProviderErrorReason.UnknownSymbol;
			}
			if (clientData.OrdersIds.ContainsKey(clOrdId)) {
				reason = SellSideProviderErrorReason.DuplicateId;
			}
			if (FixTypeConverter.Side.Convert(side) == null) {
				reason = SellSideProviderErrorReason.UnsupportedSide;
			}
			if (FixTypeConverter.TimeInForce.Convert(timeInForce) == null) {
				reason = SellSideProviderErrorReason.UnsupportedTimeInForce;
			}
			if (type == null) {
				reason = SellSideProviderErrorReason.UnsupportedOrdType;
			} else {
				if (price <= 0m && new List<OrderType> { OrderType.Limit, OrderType.StopLimit }.Contains(type.Value)) {
					reason = SellSideProviderErrorReason.IncorrectPrice;
				}
				if (stopPx <= 0m && new List<OrderType> { OrderType.Stop, OrderType.StopLimit }.Contains(type.Value)) {
					reason = SellSideProviderErrorReason.IncorrectStopPx;
				}
			}
			if (orderQty <= 0m) {
				reason = SellSideProviderErrorReason.IncorrectOrderQty;
			}
			if (reason == null) { return null; }
			var seqNum = message.Header.GetInt(34);
			var msgType = message.Header.GetString(35);
			return new SellSideProviderError(Framework.Clock.DateTime, SellSideProviderErrorType.NewOrder, reason.Value, null, msgType, seqNum.ToString());
		}
		/// <summary>
		/// UnknownOrder covers an OrigClOrdID that is not indexed, and also one that is indexed but
		/// is no longer the order's current ClOrdID. For example, the ClOrdID of an earlier cancel
		/// or replace is indexed but never current unless a replace succeeded. TooLate is checked
		/// after Pending, so a done order reports TooLate. OrderID (37) is optional and becomes an
		/// empty string when absent.
		/// </summary>
		protected virtual SellSideProviderError VerifyOrderCancelRequest(Message message, ClientData clientData) {
			var clOrdId = message.GetString(11);
			var origClOrdId = message.GetString(41);
			var orderId = message.IsSetField(37) ? message.GetString(37) : String.Empty;
			SellSideProviderErrorReason? reason = null;
			if (clientData.OrdersIds.ContainsKey(clOrdId)) {
				reason = SellSideProviderErrorReason.DuplicateId;
			}
			int dummy;
			OrderData data;
			if (
				!clientData.OrdersIds.TryGetValue(origClOrdId, out dummy) ||
				!clientData.OrdersData.TryGetValue(dummy, out data) ||
				data.Id != origClOrdId
			) {
				reason = SellSideProviderErrorReason.UnknownOrder;
			} else {
				if (!String.IsNullOrEmpty(data.CancelId) || !String.IsNullOrEmpty(data.ReplaceId)) {
					reason = SellSideProviderErrorReason.Pending;
				}
				if (data.IsDone) {
					reason = SellSideProviderErrorReason.TooLate;
				}
			}
			if (reason == null) { return null; }
			return new SellSideProviderError(Framework.Clock.DateTime, SellSideProviderErrorType.CancelRequest, reason.Value, null, orderId, clOrdId, origClOrdId);
		}
		/// <summary>
		/// Runs the same identity, Pending and TooLate checks as cancel, and then checks the new
		/// values against the existing order's type. OrderQty must be present and above zero, even
		/// though ParseOrderReplaceRequest would keep the old quantity for a zero.
		/// </summary>
		protected virtual SellSideProviderError VerifyOrderReplaceRequest(Message message, ClientData clientData) {
			var clOrdId = message.GetString(11);
			var origClOrdId = message.GetString(41);
			var orderId = message.IsSetField(37) ? message.GetString(37) : String.Empty;
			var price = message.IsSetField(44) ? message.GetDecimal(44) : 0m;
			var stopPx = message.IsSetField(99) ? message.GetDecimal(99) : 0m;
			var orderQty = message.IsSetField(38) ? message.GetDecimal(38) : 0m;
			SellSideProviderErrorReason? reason = null;
			if (clientData.OrdersIds.ContainsKey(clOrdId)) {
				reason = SellSideProviderErrorReason.DuplicateId;
			}
			int dummy;
			OrderData data;
			if (
				!clientData.OrdersIds.TryGetValue(origClOrdId, out dummy) ||
				!clientData.OrdersData.TryGetValue(dummy, out data) ||
				data.Id != origClOrdId
			) {
				reason = SellSideProviderErrorReason.UnknownOrder;
			} else {
				if (!String.IsNullOrEmpty(data.CancelId) || !String.IsNullOrEmpty(data.ReplaceId)) {
					reason = SellSideProviderErrorReason.Pending;
				}
				if (data.IsDone) {
					reason = SellSideProviderErrorReason.TooLate;
				}
				if (price <= 0m && new List<OrderType> { OrderType.Limit, OrderType.StopLimit }.Contains(data.Order.Type)) {
					reason = SellSideProviderErrorReason.IncorrectPrice;
				}
				if (stopPx <= 0m && new List<OrderType> { OrderType.Stop, OrderType.StopLimit }.Contains(data.Order.Type)) {
					reason = SellSideProviderErrorReason.IncorrectStopPx;
				}
				if (orderQty <= 0m) {
					reason = SellSideProviderErrorReason.IncorrectOrderQty;
				}
			}
			if (reason == null) { return null; }
			return new SellSideProviderError(Framework.Clock.DateTime, SellSideProviderErrorType.ReplaceRequest, reason.Value, null, orderId, clOrdId, origClOrdId);
		}
		/// <summary>
		/// Maps the error reason to an MDReqRejReason character. Reasons that are not listed fall
		/// back to '3'. Text is added only when it is not empty.
		/// </summary>
		protected virtual Message GetMarketDataRequestReject(SellSideProviderError error, string mdReqId) {
			char reason;
			switch (error.Reason) {
				case SellSideProviderErrorReason.UnknownSymbol:
					reason = '0';
					break;
				case SellSideProviderErrorReason.DuplicateId:
					reason = '1';
					break;
				case SellSideProviderErrorReason.UnsupportedSubscriptionRequestType:
					reason = '4';
					break;
				case SellSideProviderErrorReason.UnsupportedMarketDepth:
					reason = '5';
					break;
				case SellSideProviderErrorReason.UnsupportedMDUpdateType:
					reason = '6';
					break;
				default:
					reason = '3';
					break;
			}
			var message = GetMessage("Y");
			message.SetField(new MDReqID(mdReqId));
			message.SetField(new MDReqRejReason(reason));
			if (!String.IsNullOrEmpty(error.Text)) {
				message.SetField(new Text(error.Text));
			}
			return message;
		}
		/// <summary>
		/// Builds a rejected execution report (ExecType and OrdStatus '8') with no fill: LeavesQty,
		/// CumQty and AvgPx are all 0. OrderID and ExecID carry the literal "UNKNOWN." Reasons that
		/// are not listed map to OrdRejReason 99. If the order's side cannot be converted, the
		/// method returns null and no reject is sent.
		/// </summary>
		protected virtual Message GetRejectExecutionReport(SellSideProviderError error, OrderData orderData) {
			int ordRejReason;
			switch (error.Reason) {
				case SellSideProviderErrorReason.UnknownSymbol:
					ordRejReason = 1;
					break;
				case SellSideProviderErrorReason.DuplicateId:
					ordRejReason = 6;
					break;
				case SellSideProviderErrorReason.IncorrectOrderQty:
					ordRejReason = 13;
					break;
				case SellSideProviderErrorReason.UnknownOrder:
					ordRejReason = 5;
					break;
				default:
					ordRejReason = 99;
					break;
			}

			var side = FixTypeConverter.Side.Convert(orderData.Order.Side);
			if (side == null) { return null; }

			var message = GetMessage("8");
			message.SetField(new OrderID("UNKNOWN."));
			message.SetField(new ClOrdID(orderData.Id));
			message.SetField(new ExecID("UNKNOWN."));
			message.SetField(new Symbol(orderData.Order.Instrument.GetSymbol(Provider.Id)));
			message.SetField(new QuickFix.Fields.ExecType('8'));
			message.SetField(new OrdStatus('8'));
			message.SetField(new OrdRejReason(ordRejReason));
			message.SetField(new Product(Product.CURRENCY));
			message.SetField(new Side(side.Value));
			message.SetField(new OrderQty(orderData.Order.Qty));
			message.SetField(new LeavesQty(0));
			message.SetField(new CumQty(0));
			message.SetField(new AvgPx(0));
			message.SetField(new Text(error.Text));
			message.SetField(new TransactTime(error.DateTime));

			return message;
		}
		/// <summary>
		/// CxlRejResponseTo is '1' for a cancel and '2' for a replace, and any other error type
		/// gives null. Reasons that are not listed map to CxlRejReason 99. Each identifier is
		/// written only when it is not empty, so a cancel without tag 37 is rejected with no
		/// OrderID.
		/// </summary>
		protected virtual Message GetOrderCancelReplaceReject(SellSideProviderError error, string orderId, string clOrdId, string origClOrdId) {
			char responseTo;
			switch (error.Type) {
				case SellSideProviderErrorType.CancelRequest:
					responseTo = '1';
					break;
				case SellSideProviderErrorType.ReplaceRequest:
					responseTo = '2';
					break;
				default:
					return null;
			}
			int cxlRejReason;
			switch (error.Reason) {
				case SellSideProviderErrorReason.DuplicateId:
					cxlRejReason = 6;
					break;
				case SellSideProviderErrorReason.UnknownOrder:
					cxlRejReason = 1;
					break;
				case SellSideProviderErrorReason.Pending:
					cxlRejReason = 3;
					break;
				case SellSideProviderErrorReason.TooLate:
					cxlRejReason = 0;
					break;
				default:
					cxlRejReason = 99;
					break;
			}

			var msg = GetMessage("9");
			msg.SetField(new OrdStatus('8'));
			msg.SetField(new CxlRejResponseTo(responseTo));
			msg.SetField(new CxlRejReason(cxlRejReason));
			if (!String.IsNullOrEmpty(orderId)) {
				msg.SetField(new OrderID(orderId));
			}
			if (!String.IsNullOrEmpty(clOrdId)) {
				msg.SetField(new ClOrdID(clOrdId));
			}
			if (!String.IsNullOrEmpty(origClOrdId)) {
				msg.SetField(new OrigClOrdID(origClOrdId));
			}
			if (!String.IsNullOrEmpty(error.Text)) {
				msg.SetField(new Text(error.Text));
			}
			return msg;
		}
		protected virtual Message GetBusinessMessageReject(SellSideProviderError error, string msgType, string msgNum) {
			ulong refSeqNum;
			// RefSeqNum becomes 0 when the sequence number is missing or cannot be parsed.
			ulong.TryParse(msgNum ?? String.Empty, out refSeqNum);
			const int businessRejectReason = 0;

			var message = GetMessage("j");
			message.SetField(new RefSeqNum(refSeqNum));
			message.SetField(new BusinessRejectReason(businessRejectReason));
			if (!String.IsNullOrEmpty(msgType)) {
				message.SetField(new RefMsgType(msgType));
			}
			if (!String.IsNullOrEmpty(error.Text)) {
				message.SetField(new Text(error.Text));
			}
			return message;
		}
		/// <summary>
		/// OrderID is the internal id. ClOrdID falls back to origClOrdId when clOrdId is empty. If
		/// any enum cannot be converted to its FIX value, the whole report is dropped as null.
		/// Price is written only when it is positive.
		/// </summary>
		protected virtual Message GetExecutionReport(ExecutionReport report, int orderId, string clOrdId, string origClOrdId, OrderData orderData) {
			var msg = GetMessage("8");

			msg.SetField(new OrderID(orderId.ToString()));
			if (!String.IsNullOrEmpty(clOrdId)) {
				msg.SetField(new ClOrdID(clOrdId));
				if (!String.IsNullOrEmpty(origClOrdId)) {
					msg.SetField(new OrigClOrdID(origClOrdId));
				}
			} else {
				msg.SetField(new ClOrdID(origClOrdId));
			}
			// ExecID uses the report's own id, or the literal "UNKNOWN." when that is empty.
			msg.SetField(new ExecID(!String.IsNullOrEmpty(report.ExecId) ? report.ExecId : "UNKNOWN."));
			msg.SetField(new Symbol(report.Instrument.GetSymbol(Provider.Id)));
			msg.SetField(new Product(Product.CURRENCY));
			msg.SetField(new SecurityType("FOR"));
			msg.SetField(new OrderQty(report.OrdQty));
			msg.SetField(new Currency(CurrencyId.GetName(report.Instrument.GetCurrencyId(Provider.Id))));
			msg.SetField(new LeavesQty(report.LeavesQty));
			msg.SetField(new CumQty(report.CumQty));
			msg.SetField(new TransactTime(report.DateTime));
			if (!String.IsNullOrEmpty(report.Order?.Account)) {
				msg.SetField(new Account(report.Order.Account));
			}
			if (report.Price > 0.0) {
				msg.SetField(new Price((decimal)report.Price));
			}
			msg.SetField(new LastQty(report.LastQty));
			msg.SetField(new LastPx((decimal)report.LastPx));
			msg.SetField(new AvgPx((decimal)report.AvgPx));

			var execType = FixTypeConverter.ExecType.Convert(report.ExecType);
			if (execType == null) { return null; }

			var ordStatus = FixTypeConverter.OrdStatus.Convert(report.OrdStatus);
			if (ordStatus == null) { return null; }

			var side = FixTypeConverter.Side.Convert(report.Side);
			if (side == null) { return null; }

			var timeInForce = FixTypeConverter.TimeInForce.Convert(report.TimeInForce);
			if (timeInForce == null) { return null; }

			var ordType = FixTypeConverter.OrdType.Convert(report.OrdType);
			if (ordType == null) { return null; }

			msg.SetField(new QuickFix.Fields.ExecType(execType.Value));
			msg.SetField(new OrdStatus(ordStatus.Value));
			msg.SetField(new Side(side.Value));
			msg.SetField(new QuickFix.Fields.TimeInForce(timeInForce.Value));
			msg.SetField(new OrdType(ordType.Value));
			if (!String.IsNullOrEmpty(report.Text)) {
				msg.SetField(new Text(report.Text));
			}

			return msg;
		}
		/// <summary>
		/// Sends nothing unless the subscription asked for bids or asks. Extra fields start at slot
		/// 1, because slot 0 is skipped, and slot i is written as tag i. Each entry's
		/// MDEntryPositionNo is its 1-based index in its own side's array, so the second ask gets
		/// 2. A snapshot with no entries on the requested sides gives null.
		/// </summary>
		protected virtual Message GetMarketDataSnapshotFullRefresh(Level2Snapshot snapshot, MakerMdRecord mdRecord) {
			var bids = mdRecord.DataTypes.Contains((byte)Bid.TypeId);
			var asks = mdRecord.DataTypes.Contains((byte)Ask.TypeId);

			if (!bids && !asks) { return null; }

			var instrument = mdRecord.Instrument;
			if (instrument == null) { return null; }

			var message = GetMessage("W");

			message.SetField(new MDReqID(mdRecord.Id));
			message.SetField(new Symbol(instrument.GetSymbol(Provider.Id)));
			for (int i = 1; i < snapshot.Fields.Size; i++) {
				var field = GetField(i, snapshot[i]);
				if (field != null) {
					message.SetField(field);
				}
			}
			var ticks = new List<Tick>();
			if (bids) {
				ticks.AddRange(snapshot.Bids);
			}
			if (asks) {
				ticks.AddRange(snapshot.Asks);
			}
			if (ticks.Count == 0) { return null; }
			foreach (var tick in ticks) {
				var group = new MarketDataSnapshotFullRefresh.NoMDEntriesGroup {
					MDEntryType = new MDEntryType(tick is Bid ? '0' : '1'),
					MDEntryPx = new MDEntryPx((decimal)tick.Price),
					MDEntrySize = new MDEntrySize(tick.Size)
				};
				// Array.IndexOf finds the tick's index in its own array; adding 1 turns index 0
				// into position 1.
				var position = tick is Bid ? Array.IndexOf(snapshot.Bids, (Bid)tick) : Array.IndexOf(snapshot.Asks, (Ask)tick);
				group.MDEntryPositionNo = new MDEntryPositionNo(position + 1);
				for (int i = 1; i < tick.Fields.Size; i++) {
					var field = GetField(i, tick[i]);
					if (field != null) {
						group.SetField(field);
					}
				}
				message.AddGroup(group);
			}
			return message;
		}
		/// <summary>
		/// Keeps only entries on the subscribed sides and gives each one a fresh MDEntryID.
		/// MDUpdateAction is 0, 1 or 2 for New, Change and Remove. MDEntryPositionNo is written
		/// only for non-negative positions, and position 0 becomes 1. If no entries pass the side
		/// filter, nothing is sent.
		/// </summary>
		protected virtual Message GetMarketDataIncrementalRefresh(Level2Update update, MakerMdRecord mdRecord) {
			var bids = mdRecord.DataTypes.Contains((byte)Bid.TypeId);
			var asks = mdRecord.DataTypes.Contains((byte)Ask.TypeId);

			if (!bids && !asks) { return null; }

			var instrument = mdRecord.Instrument;
			if (instrument == null) { return null; }

			var message = GetMessage("X");

			message.SetField(new MDReqID(mdRecord.Id));
			for (int i = 1; i < update.Fields.Size; i++) {
				var field = GetField(i, update[i]);
				if (field != null) {
					message.SetField(field);
				}
			}
			var entries = new List<Level2>();
			foreach (var entry in update.Entries) {
				if ((entry.Side == Level2Side.Buy && bids) || (entry.Side == Level2Side.Sell && asks))
					entries.Add(entry);
			}
			if (entries.Count == 0) { return null; }
			foreach (var entry in entries) {
				var group = new MarketDataIncrementalRefresh.NoMDEntriesGroup {
					MDEntryPx = new MDEntryPx((decimal)entry.Price),
					MDEntrySize = new MDEntrySize(entry.Size),
					Symbol = new Symbol(instrument.GetSymbol(Provider.Id)),
					MDEntryID = new MDEntryID(NextMdEntryId)
				};
				switch (entry.Side) {
					case Level2Side.Bid:
						group.MDEntryType = new MDEntryType('0');
						break;
					case Level2Side.Ask:
						group.MDEntryType = new MDEntryType('1');
						break;
				}
				switch (entry.Action) {
					case Level2UpdateAction.New:
						group.MDUpdateAction = new MDUpdateAction('0');
						break;
					case Level2UpdateAction.Change:
						group.MDUpdateAction = new MDUpdateAction('1');
						break;
					case Level2UpdateAction.Remove:
						group.MDUpdateAction = new MDUpdateAction('2');
						break;
					case Level2UpdateAction.ChangeBestPrice:
						group.MDEntryType = new MDEntryType('J');
						break;
				}
				if (entry.Position >= 0) {
					group.MDEntryPositionNo = new MDEntryPositionNo(entry.Position + 1);
				}
				for (int i = 1; i < entry.Fields.Size; i++) {
					var field = GetField(i, entry[i]);
					if (field != null) {
						group.SetField(field);
					}
				}
				message.AddGroup(group);
			}
			return message;
		}
		/// <summary>
		/// Sends a single trade entry (MDEntryType '2'), but only if trades were requested. The
		/// trade's extra fields from slot 1 onward are added to the entry group rather than to the
		/// message body.
		/// </summary>
		protected virtual Message GetMarketDataSnapshotFullRefresh(Trade trade, MakerMdRecord mdRecord) {
			if (!mdRecord.DataTypes.Contains((byte)Trade.TypeId)) { return null; }

			var instrument = mdRecord.Instrument;
			if (instrument == null) { return null; }

			var message = GetMessage("W");

			message.SetField(new MDReqID(mdRecord.Id));
			message.SetField(new Symbol(instrument.GetSymbol(Provider.Id)));
			var group = new MarketDataSnapshotFullRefresh.NoMDEntriesGroup {
				MDEntryType = new MDEntryType('2'),
				MDEntryPx = new MDEntryPx((decimal)trade.Price),
				MDEntrySize = new MDEntrySize(trade.Size)
			};
			for (int i = 1; i < trade.Fields.Size; i++) {
				var field = GetField(i, trade[i]);
				if (field != null) {
					group.SetField(field);
				}
			}
			message.AddGroup(group);

			return message;
		}
		/// <summary>
		/// NoMDEntryTypes (267) groups are read using QuickFIX's 1-based group indexes. Types '0',
		/// '1' and '2' become Bid, Ask and Trade, and any other type is ignored. A null update type
		/// falls back to the enum's default, since verification already rejects unsupported ones.
		/// RequestId is the instrument id, so an unknown symbol must be rejected before this point.
		/// </summary>
		protected virtual Event ParseMarketDataRequest(Message message, out MakerMdRecord mdRecord) {
			var mdReqId = message.GetString(262);
			var subRequestType = message.GetChar(263);
			var depth = message.GetInt(264);
			var updateType = message.GetInt(265);
			var group = message.GetGroup(1, 146);
			var symbol = group.GetString(55);
			var instrument = GetInstrument(symbol);

			var md = FixTypeConverter.MdUpdateType.Convert(updateType);

			var dataTypes = new List<char>();
			var cnt = message.GetInt(267);
			for (int i = 1; i <= cnt; i++) {
				group = message.GetGroup(i, 267);
				dataTypes.Add(group.GetChar(269));
			}

			mdRecord = new MakerMdRecord(mdReqId, instrument) { MarketDepth = depth, MarketDataUpdate = md.GetValueOrDefault() };
			foreach (var dataType in dataTypes) {
				switch (dataType) {
					case '0':
						mdRecord.DataTypes.Add((byte)Bid.TypeId);
						break;
					case '1':
						mdRecord.DataTypes.Add((byte)Ask.TypeId);
						break;
					case '2':
						mdRecord.DataTypes.Add((byte)Trade.TypeId);
						break;
				}
			}
			var sub = new Subscription {
				Symbol = symbol,
				RequestId = instrument.Id
			};
			int tmp;
			// Numeric header tags 128 and 115 set the subscription's ProviderId and RouteId.
			// Values that are missing or not numeric leave those members unchanged.
			if (message.Header.IsSetField(128) && int.TryParse(message.Header.GetString(128), out tmp)) {
				sub.ProviderId = tmp;
			}
			if (message.Header.IsSetField(115) && int.TryParse(message.Header.GetString(115), out tmp)) {
				sub.RouteId = tmp;
			}
			// Only subscribe ('1') and unsubscribe ('2') produce events; any other request type
			// gives null.
			switch (subRequestType) {
				case '1':
					return new OnSubscribe(sub);
				case '2':
					return new OnUnsubscribe(sub);
			}
			return null;
		}
		protected virtual ExecutionCommand ParseNewOrderSingle(Message message, out OrderData orderData) {
			var clOrdId = message.GetString(11);
			var account = message.IsSetField(1) ? message.GetString(1) : null;
			var symbol = message.GetString(55);
			var side = message.GetChar(54);
			var ordType = message.GetChar(40);
			var timeInForce = message.GetChar(59);
			var price = message.IsSetField(44) ? message.GetDecimal(44) : 0m;
			var stopPx = message.IsSetField(99) ? message.GetDecimal(99) : 0m;
			var orderQty = message.GetDecimal(38);
			var transactTime = message.GetDateTime(60);
			var instrument = GetInstrument(symbol);
			var ordSide = FixTypeConverter.Side.Convert(side);
			var type = FixTypeConverter.OrdType.Convert(ordType);
			var tif = FixTypeConverter.TimeInForce.Convert(timeInForce);
			// The internal id is taken only after side, type and time-in-force convert, so a
			// request that fails conversion does not use up a NextOrderId value.
			if (ordSide == null || type == null || tif == null) {
				orderData = null;
				return null;
			}
			var order = new Order {
				Id = NextOrderId,
				Account = account,
				Instrument = instrument,
				TransactTime = transactTime,
				Side = ordSide.Value,
				Type = type.Value,
				TimeInForce = tif.Value,
				Price = (double)price,
				StopPx = (double)stopPx,
				Qty = orderQty
			};

			int tmp;
			// Tag 128, when numeric, sets both ProviderId and AlgoId. For maker sessions,
			// OnNewOrderSingle overrides both afterwards.
			if (message.Header.IsSetField(128) && int.TryParse(message.Header.GetString(128), out tmp)) {
				order.ProviderId = tmp;
				order.AlgoId = tmp;
			}
			if (message.Header.IsSetField(115) && int.TryParse(message.Header.GetString(115), out tmp)) {
				order.RouteId = tmp;
			}

			orderData = new OrderData(order, clOrdId);
			return new ExecutionCommand(ExecutionCommandType.OrderNew, order);
		}
		/// <summary>
		/// The cancel command carries the tracked order as it is, and nothing in the message
		/// changes it.
		/// </summary>
		protected virtual ExecutionCommand ParseOrderCancelRequest(Message message, Order order) {
			return new ExecutionCommand(ExecutionCommandType.OrderCancel, order);
		}
		/// <summary>
		/// Only values above zero replace the current ones. A replace that carries just 38=500
		/// keeps the existing price and stop, and changes only the quantity.
		/// </summary>
		protected virtual ExecutionCommand ParseOrderReplaceRequest(Message message, Order order) {
			var price = message.IsSetField(44) ? message.GetDecimal(44) : 0m;
			var stopPx = message.IsSetField(99) ? message.GetDecimal(99) : 0m;
			var orderQty = message.IsSetField(38) ? message.GetDecimal(38) : 0m;
			if (price > 0m) {
				order.Price = (double)price;
			}
			if (stopPx > 0m) {
				order.StopPx = (double)stopPx;
			}
			if (orderQty > 0m) {
				order.Qty = orderQty;
			}
			return new ExecutionCommand(ExecutionCommandType.OrderModify, order);
		}
		#endregion Base
	}
}
