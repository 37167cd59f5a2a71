/*
 * Connects the framework to a FIX 4.4 counterparty as the side that subscribes to prices and sends
 * orders. Public methods such as Subscribe, ExecutionCommandSend and SecurityListRequest build an
 * outgoing message, record the request in dictionaries guarded by Sync, and then send it. Incoming
 * messages enter OnNewMessage, which dispatches on MsgType. Each handler finds its request record
 * by MDReqID, QuoteSetID, ClOrdID, OrigClOrdID or SecurityReqID and turns the message into
 * framework events; a message with no matching record raises no event. OnOutMessage records the
 * sequence number of each outgoing NewOrderSingle so that later session-level and business-level
 * rejects can be traced back to the order. A logon clears the tracking state of that session's
 * type.
 */
using BrireTo.FIXBaseProviders.Constants;
using BrireTo.FIXBaseProviders.Items;
using BrireTo.FIXBaseProviders.Process;
using BrireTo.FIXBaseProviders.Sessions;
using QuickFix;
using QuickFix.Fields;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BrireTo.FIXBaseProviders.Applications
{
	/// <summary>
	/// Subclasses adapt it to a venue by overriding the virtual builders, parsers and verifiers.
	/// Every dictionary access is made under Sync, and messages are sent after the lock is
	/// released.
	/// </summary>
	public abstract class FixTakerApplication : FixBaseApplication
	{
		/// <summary>
		/// Open instrument requests, keyed by the request id that is also sent as SecurityReqID. An
		/// entry is removed once the last reply for its request has been handled.
		/// </summary>
		protected readonly Dictionary<string, InstrumentDefinitionRecord> InstrumentRecords;
		/// <summary>
		/// Active subscriptions keyed by record Id, which goes out as MDReqID. ParseMassQuote also
		/// looks entries up by QuoteSetID.
		/// </summary>
		protected readonly Dictionary<string, TakerMdRecord> MdRecords;
		/// <summary>
		/// Reverse index from instrument to MDReqID. Subscribe returns early while an instrument is
		/// present here. Every add and remove in this class updates this index together with
		/// MdRecords.
		/// </summary>
		protected readonly Dictionary<Instrument, string> MdReqIDs;
		/// <summary>
		/// Orders keyed by ClOrdID. A cancel adds its new ClOrdID as a second key for the same
		/// Order object, so one order can sit under several keys.
		/// </summary>
		protected readonly Dictionary<string, Order> Orders;
		/// <summary>
		/// Maps a framework order id to the ClOrdID most recently tied to it. Cancels read it to
		/// fill OrigClOrdID, and a REPLACED report moves it to the new ClOrdID.
		/// </summary>
		protected readonly Dictionary<int, string> OrdClOrdIDs;
		/// <summary>
		/// Maps the outgoing MsgSeqNum of each NewOrderSingle to its ClOrdID. It is written in
		/// OnOutNewOrderSingle and read when a reject quotes RefSeqNum.
		/// </summary>
		protected readonly Dictionary<int, string> OrdMsgNums; 

		protected FixTakerApplication()
		{
			this.InstrumentRecords = new Dictionary<string, InstrumentDefinitionRecord>();
			this.MdRecords = new Dictionary<string, TakerMdRecord>();
			this.MdReqIDs = new Dictionary<Instrument, string>();
			this.Orders = new Dictionary<string, Order>();
			this.OrdClOrdIDs = new Dictionary<int, string>();
			this.OrdMsgNums = new Dictionary<int, string>();
		}

		#region FixBaseApplication
		/// <summary>
		/// After the base logon handling, clears only the state owned by the session's type. A
		/// price session drops its subscriptions and an order session drops its order tracking.
		/// Sessions whose info is not ITakerSessionInfo are left alone.
		/// </summary>
		protected override void OnSessionLogon(SessionID sessionId)
		{
			base.OnSessionLogon(sessionId);
			ITakerSessionInfo sessionInfo = GetSessionInfo(sessionId) as ITakerSessionInfo;
			if (sessionInfo == null)
				return;

			lock (this.Sync)
			{
				switch (sessionInfo.Type)
				{
					case SessionType.Price:
						this.MdRecords.Clear();
						this.MdReqIDs.Clear();
						break;

					case SessionType.Order:
						this.Orders.Clear();
						this.OrdClOrdIDs.Clear();
						this.OrdMsgNums.Clear();
						break;
				}
			}
		}

		/// <summary>
		/// Clears subscription and order state for both session types at once. InstrumentRecords is
		/// not cleared here or on logon.
		/// </summary>
		internal override void Clear()
		{
			lock (this.Sync)
			{
				this.MdRecords.Clear();
				this.MdReqIDs.Clear();
				this.Orders.Clear();
				this.OrdClOrdIDs.Clear();
				this.OrdMsgNums.Clear();
			}
		}

		/// <summary>
		/// Each call creates a new record with a fresh id from NextId. Market depth comes from the
		/// provider when it implements IFixTakerProviderSettings; otherwise the record's own
		/// default is kept. The update mode is forced to incremental refresh.
		/// </summary>
		protected virtual TakerMdRecord GetMdRecord(Instrument instrument, SessionID sessionId)
		{
			var mdRecord = new TakerMdRecord(FixBaseApplication.NextId, this.Provider.Id, instrument);
			mdRecord.MarketDepth = (this.Provider as IFixTakerProviderSettings)?.MarketDepth ?? mdRecord.MarketDepth;
			mdRecord.MarketDataUpdate = MarketDataUpdateType.IncrementalRefresh;
			return mdRecord;
		}

		/// <summary>
		/// Builds the rejection locally and raises it as an event on the session. Nothing is sent
		/// to the counterparty.
		/// </summary>
		protected void Reject(ExecutionCommand command, string text, SessionID sessionId)
		{
			ExecutionReport executionRejection = GetExecutionReject(command, text);
			OnNewEvent(executionRejection, sessionId);
		}

		/// <summary>
		/// Returns true when the instrument should be dropped. Only the first non-blank filter is
		/// checked. For example, with FilterSymbol "X" and FilterExchange "Y", an instrument with
		/// symbol X on exchange Z is kept. With no filters set the result is false, so every
		/// instrument passes.
		/// </summary>
		protected virtual bool FilterInstrument(Instrument instrument, InstrumentDefinitionRequest request)
		{
			if (!String.IsNullOrWhiteSpace(request.FilterSymbol))
				return instrument.Symbol != request.FilterSymbol;

			if (!String.IsNullOrWhiteSpace(request.FilterExchange))
				return instrument.Exchange != request.FilterExchange;

			return request.FilterType.HasValue && instrument.Type != request.FilterType.Value;
		}

		/// <summary>
		/// Runs the base handling, then passes only outgoing NewOrderSingle messages (header tag
		/// 35) on for sequence-number capture. Other message types and non-taker sessions get no
		/// further handling.
		/// </summary>
		protected override void OnOutMessage(Message message, SessionID sessionId)
		{
			base.OnOutMessage(message, sessionId);

			var sessionInfo = GetSessionInfo(sessionId) as ITakerSessionInfo;

			if (message == null || sessionInfo == null)
				return;

			if (message.Header.GetString(35) == QuickFix.FIX44.NewOrderSingle.MsgType)
				OnOutNewOrderSingle(message, sessionInfo);
		}

		protected virtual void OnOutNewOrderSingle(Message message, ITakerSessionInfo sessionInfo)
		{
			lock (this.Sync)
			{
				// Tag 34 is the header MsgSeqNum. The indexer overwrites an earlier entry with the
				// same number instead of throwing.
				int msgNum = message.Header.GetInt(34);
				string clOrdId = message.GetString(Tags.ClOrdID);
				this.OrdMsgNums[msgNum] = clOrdId;
			}
		}
		#endregion FixBaseApplication

		#region External
		/// <summary>
		/// Registers the record under the lock and sends after leaving it. A repeat call for an
		/// instrument that is already subscribed sends nothing. The record is registered before the
		/// message is built, so it stays registered when the builder returns null.
		/// </summary>
		public virtual void Subscribe(Instrument instrument, SessionID sessionId)
		{
			TakerMdRecord mdRecord;

			lock (this.Sync)
			{
				if (this.MdReqIDs.ContainsKey(instrument))
					return;

				mdRecord = GetMdRecord(instrument, sessionId);
				this.MdRecords.Add(mdRecord.Id, mdRecord);
				this.MdReqIDs.Add(instrument, mdRecord.Id);
			}

			Message message = GetSubscribeMarketDataRequest(mdRecord);
			if (message == null)
				return;

			SendMessage(message, sessionId);
		}

		/// <summary>
		/// Removes the subscription locally before sending the disable request, so updates that
		/// arrive afterwards for this MDReqID find no record and raise no events. An instrument
		/// that is not subscribed makes this a no-op.
		/// </summary>
		public virtual void Unsubscribe(Instrument instrument, SessionID sessionId)
		{
			TakerMdRecord mdRecord;
			Message message;

			lock (this.Sync)
			{
				if (!this.MdReqIDs.TryGetValue(instrument, out var mdReqId))
					return;

				// The indexer relies on MdRecords and MdReqIDs always being updated in pairs.
				mdRecord = this.MdRecords[mdReqId];
				this.MdRecords.Remove(mdReqId);
				this.MdReqIDs.Remove(instrument);
			}

			message = GetUnsubscribeMarketDataRequest(mdRecord);
			if (message == null)
				return;

			SendMessage(message, sessionId);
		}

		/// <summary>
		/// Validation runs first and a failure raises a local rejection. Tracking starts only once
		/// a message has been built, so a command whose builder returns null leaves no trace.
		/// </summary>
		public virtual void ExecutionCommandSend(ExecutionCommand command, SessionID sessionId)
		{
			string clOrdId = command.ClOrderId;
			string errorReject = VerifyExecutionRequest(command);

			if (!string.IsNullOrEmpty(errorReject))
			{
				Reject(command, errorReject, sessionId);
				return;
			}

			Message executionRequest = GetExecutionRequest(command, clOrdId);
			if (executionRequest == null)
				return;

			// The order is registered before SendMessage so that an execution report arriving
			// right after the send finds it. Dictionary.Add throws on a duplicate ClOrdID or order
			// id.
			lock (this.Sync)
			{
				this.Orders.Add(clOrdId, command.Order);
				this.OrdClOrdIDs.Add(command.OrderId, clOrdId);
			}

			SendMessage(executionRequest, sessionId);
		}

		/// <summary>
		/// A cancel sends a new ClOrdID taken from NextId, with the order's current ClOrdID as
		/// OrigClOrdID. If no ClOrdID is stored for the order id, the method returns without
		/// raising any event.
		/// </summary>
		public virtual void ExecutionCommandCancel(ExecutionCommand command, SessionID sessionId)
		{
			string errorReject = VerifyExecutionCancelRequest(command);

			if (!string.IsNullOrEmpty(errorReject))
			{
				Reject(command, errorReject, sessionId);
				return;
			}

			string clOrdId = NextId, origClOrdId;

			lock (Sync)
				this.OrdClOrdIDs.TryGetValue(command.OrderId, out origClOrdId);

			if (string.IsNullOrEmpty(origClOrdId))
				return;

			// The message type comes from command.Type, so this same path produces an
			// OrderCancelRequest for Cancel commands and an OrderCancelReplaceRequest for Replace
			// commands.
			Message ordersCancelRequest = GetExecutionRequest(command, clOrdId, origClOrdId);
			if (ordersCancelRequest == null)
				return;

			// The new ClOrdID becomes an alias for the same Order, so reports and cancel rejects
			// keyed by either id resolve to it.
			lock (Sync)
				this.Orders.Add(clOrdId, this.Orders[origClOrdId]);

			SendMessage(ordersCancelRequest, sessionId);
		}

		/// <summary>
		/// Shares the cancel path. GetExecutionRequest reads command.Type, so a Replace command
		/// goes out as an OrderCancelReplaceRequest that carries the command's new fields.
		/// </summary>
		public virtual void ExecutionCommandReplace(ExecutionCommand command, SessionID sessionId)
		{
			ExecutionCommandCancel(command, sessionId);
		}

		/// <summary>
		/// Adopts an order that already exists at the counterparty, so its reports are matched and
		/// it can be cancelled. Only a missing ClOrdID returns false. A duplicate ClOrdID or order
		/// id makes Dictionary.Add throw instead.
		/// </summary>
		public virtual bool TryLinkActiveOrder(Order order, out string error)
		{
			string clOrdId = order.ClOrderId;
			if (string.IsNullOrEmpty(clOrdId))
			{
				error = "Can't link an order without ClOrderId";
				return false;
			}

			lock (this.Sync)
			{
				this.Orders.Add(clOrdId, order);
				this.OrdClOrdIDs.Add(order.Id, clOrdId);
			}

			error = null;
			return true;
		}

		/// <summary>
		/// The request is stored before sending so that replies arriving at once find it. A
		/// duplicate request id makes Add throw.
		/// </summary>
		public virtual void SecurityDefinitionRequest(InstrumentDefinitionRequest request, SessionID sessionId)
		{
			Message securityDefinitionRequest = GetSecurityDefinitionRequest(request);
			if (securityDefinitionRequest == null)
				return;

			lock (this.Sync)
				this.InstrumentRecords.Add(request.Id, new InstrumentDefinitionRecord(request));

			SendMessage(securityDefinitionRequest, sessionId);
		}

		/// <summary>
		/// Follows the same flow as SecurityDefinitionRequest. The reply is a single SecurityList
		/// that OnSecurityList handles all at once.
		/// </summary>
		public virtual void SecurityListRequest(InstrumentDefinitionRequest request, SessionID sessionId)
		{
			Message securityListRequest = GetSecurityListRequest(request);
			if (securityListRequest == null)
				return;

			lock (this.Sync)
				this.InstrumentRecords.Add(request.Id, new InstrumentDefinitionRecord(request));

			SendMessage(securityListRequest, sessionId);
		}
		#endregion External

		#region Internal
		/// <summary>
		/// Runs the base handling first. Each handler returns either one event or an array. Message
		/// types not listed return here and raise nothing.
		/// </summary>
		protected override void OnNewMessage(Message message, SessionID sessionId)
		{
			base.OnNewMessage(message, sessionId);

			Event singleEvent = null;
			Event[] multiEvents = null;
			string msgType = Parse(message, new[] { Tags.MsgType })[Tags.MsgType];

			switch (msgType)
			{
				case QuickFix.FIX44.MarketDataRequestReject.MsgType:
					singleEvent = OnMarketDataRequestReject(message, sessionId);
					break;

				case QuickFix.FIX44.MarketDataSnapshotFullRefresh.MsgType:
					multiEvents = OnMarketDataSnapshotFullRefresh(message, sessionId);
					break;

				case QuickFix.FIX44.MarketDataIncrementalRefresh.MsgType:
					multiEvents = OnMarketDataIncrementalRefresh(message, sessionId);
					break;

				case QuickFix.FIX44.MassQuote.MsgType:
					multiEvents = OnMassQuote(message, sessionId);
					break;

				case QuickFix.FIX44.ExecutionReport.MsgType:
					singleEvent = OnExecutionReport(message, sessionId);
					break;

				case QuickFix.FIX44.OrderCancelReject.MsgType:
					singleEvent = OnOrderCancelReject(message, sessionId);
					break;

				case QuickFix.FIX44.SecurityDefinition.MsgType:
					multiEvents = OnSecurityDefinition(message, sessionId);
					break;

				case QuickFix.FIX44.SecurityList.MsgType:
					multiEvents = OnSecurityList(message, sessionId);
					break;

				default:
					return;
			}

			// An array result is used as it is; otherwise the single event is wrapped. Null
			// entries, from messages that matched nothing, are skipped, so a handler returning
			// null raises no event.
			foreach (Event newEvent in multiEvents ?? new Event[] { singleEvent })
			{
				if (newEvent != null)
					OnNewEvent(newEvent, sessionId);
			}
		}

		/// <summary>
		/// A reject on the order session that refers to a tracked NewOrderSingle becomes an order
		/// rejection. Any other reject falls back to a generic parse.
		/// </summary>
		protected override Event OnMessageReject(QuickFix.Message message, SessionID sessionId)
		{
			return (Event)GetExecutionReportFromReject(message, sessionId) ?? ParseMessageReject(message);
		}

		/// <summary>
		/// Uses the same order mapping as OnMessageReject, but for business-level rejects.
		/// </summary>
		protected override Event OnBusinessMessageReject(QuickFix.Message message, SessionID sessionId)
		{
			return (Event)GetExecutionReportFromReject(message, sessionId) ?? ParseBusinessMessageReject(message);
		}

		/// <summary>
		/// Follows RefSeqNum through OrdMsgNums to a ClOrdID, then through Orders to the Order. Any
		/// miss returns null so the caller falls back to generic parsing. The report keeps the
		/// order's current quantities and average price and takes its Text from the reject.
		/// </summary>
		private ExecutionReport GetExecutionReportFromReject(Message message, SessionID sessionId)
		{
			// OrdMsgNums holds the order session's sequence numbers; the price session numbers its own.
			if ((GetSessionInfo(sessionId) as ITakerSessionInfo)?.Type != SessionType.Order)
				return null;

			Dictionary<int, string> fields = Parse(message, new[] { Tags.RefSeqNum, Tags.Text });
			// If parsing fails, refSeqNum is 0, and the lookup then hits only if a NewOrderSingle
			// was recorded under sequence number 0.
			int.TryParse(fields[Tags.RefSeqNum] ?? string.Empty, out var refSeqNum);

			Order order = null;
			lock (this.Sync)
			{
				this.OrdMsgNums.TryGetValue(refSeqNum, out var ordId);
				if(ordId != null)
					this.Orders.TryGetValue(ordId, out order);
			}

			if (order == null)
				return null;

			var executionReport = new ExecutionReport(order)
			{
				ExecType = ExecType.ExecRejected,
				OrdStatus = OrderStatus.Rejected,
				LeavesQty = order.LeavesQty,
				CumQty = order.CumQty,
				AvgPx = order.AvgPx,
				DateTime = Framework.Clock.DateTime,
				Text = fields[Tags.Text] ?? string.Empty
			};

			return executionReport;
		}

		/// <summary>
		/// A reject ends the subscription. Both indexes are cleared under the lock, so a later
		/// Subscribe for the same instrument sends a fresh request. An unknown MDReqID returns null
		/// and raises nothing.
		/// </summary>
		protected virtual Event OnMarketDataRequestReject(Message message, SessionID sessionId)
		{
			Dictionary<int, string> fields = Parse(message, new[] { Tags.MDReqID });
			string mdReqId = fields[Tags.MDReqID] ?? string.Empty;

			TakerMdRecord mdRecord;
			lock (this.Sync)
			{
				this.MdRecords.TryGetValue(mdReqId, out mdRecord);
				if (mdRecord == null)
					return null;

				this.MdRecords.Remove(mdReqId);
				this.MdReqIDs.Remove(mdRecord.Instrument);
			}

			return ParseMarketDataRequestReject(message, mdRecord);
		}

		/// <summary>
		/// Feeds the snapshot to the record's tracker. It returns the ticks the tracker produced,
		/// followed by its snapshot event. The tracker is used after the lock has been released.
		/// </summary>
		protected virtual Event[] OnMarketDataSnapshotFullRefresh(Message message, SessionID sessionId)
		{
			Dictionary<int, string> fields = Parse(message, new[] { Tags.MDReqID });
			string mdReqId = fields[Tags.MDReqID] ?? string.Empty;

			TakerMdRecord mdRecord;
			lock (this.Sync)
				this.MdRecords.TryGetValue(mdReqId, out mdRecord);

			if (mdRecord == null)
				return null;

			ParseMarketDataSnapshotFullRefresh(message, mdRecord);

			var events = new List<Event>();
			events.AddRange(mdRecord.Tracker.Ticks);
			events.Add(mdRecord.Tracker.Snapshot);
			return events.ToArray();
		}

		/// <summary>
		/// Follows the same flow as the full refresh, but ends the array with the tracker's Update
		/// event.
		/// </summary>
		protected virtual Event[] OnMarketDataIncrementalRefresh(Message message, SessionID sessionId)
		{
			Dictionary<int, string> fields = Parse(message, new[] { Tags.MDReqID });
		
			string mdReqId = fields[Tags.MDReqID] ?? string.Empty;

			TakerMdRecord mdRecord;
			lock (this.Sync)
				this.MdRecords.TryGetValue(mdReqId, out mdRecord);

			if (mdRecord == null)
				return null;

			ParseMarketDataIncrementalRefresh(message, mdRecord);

			var events = new List<Event>();
			events.AddRange(mdRecord.Tracker.Ticks);
			events.Add(mdRecord.Tracker.Update);
			return events.ToArray();
		}

		/// <summary>
		/// A MassQuote that carries a QuoteID is acknowledged before it is parsed. ParseMassQuote
		/// skips quote sets that match no subscription.
		/// </summary>
		protected virtual Event[] OnMassQuote(Message message, SessionID sessionId)
		{
			if (message.IsSetField(Tags.QuoteID))
			{
				var quoteID = message.GetString(Tags.QuoteID);
				var massQuoteAck = GetMassQuoteAcknowledgement(quoteID);
				SendMessage(massQuoteAck, sessionId);
			}

			return ParseMassQuote(message);
		}

		/// <summary>
		/// Verification runs first, so an unknown ClOrdID or an unconvertible code becomes a
		/// ProviderError event rather than null. Example of the REPLACED case: order 7 was sent as
		/// A and replaced as B. The report has ClOrdID B and OrigClOrdID A, so A is removed from
		/// Orders and 7 now maps to B for later cancels.
		/// </summary>
		protected virtual Event OnExecutionReport(Message message, SessionID sessionId)
		{
			Dictionary<int, string> fields = Parse(message, new[] { Tags.ClOrdID, Tags.OrigClOrdID, Tags.ExecType });
			string clOrdId = fields[Tags.ClOrdID] ?? string.Empty;
			string origClOrdId = fields[Tags.OrigClOrdID] ?? string.Empty;
			string execType = fields[Tags.ExecType];

			ProviderError verification = VerifyExecutionReport(message);
			if (verification != null)
				return verification;

			Order order;
			lock (this.Sync)
			{
				this.Orders.TryGetValue(clOrdId, out order);
				if (order == null)
					return null;

				// ExecType.REPLACED is a char constant; ToString turns it into a one-character
				// string to compare with the parsed field.
				if (execType == QuickFix.Fields.ExecType.REPLACED.ToString())
				{
					this.Orders.Remove(origClOrdId);
					this.OrdClOrdIDs[order.Id] = clOrdId;
				}
			}

			return ParseExecutionReport(message, order);
		}

		/// <summary>
		/// Verification runs before the lookup. The order is found by OrigClOrdID, the id the
		/// rejected request pointed at.
		/// </summary>
		protected virtual Event OnOrderCancelReject(Message message, SessionID sessionId)
		{
			ProviderError verification = VerifyOrderCancelReject(message);
			if (verification != null)
				return verification;

			Dictionary<int, string> fields = Parse(message, new[] { Tags.OrigClOrdID });
			string clOrdId = fields[Tags.OrigClOrdID] ?? string.Empty;

			Order order;
			lock (this.Sync)
				this.Orders.TryGetValue(clOrdId, out order);

			if (order == null)
				return null;

			return ParseOrderCancelReject(message, order);
		}

		/// <summary>
		/// Each reply carries one instrument, and TotNumReports gives the count. The first reply
		/// sets Total and Leaves. Each reply then lowers Leaves, and a reply that is filtered out
		/// or unparsable lowers Total. Example with TotNumReports 3 where only the second reply is
		/// filtered: Leaves goes 2, 1, 0; Total goes 3, 2, 2; the end text reads "2 instrument(s)
		/// found."
		/// </summary>
		protected virtual Event[] OnSecurityDefinition(Message message, SessionID sessionId)
		{
			Dictionary<int, string> fields = Parse(message, new[] { Tags.SecurityReqID, Tags.TotNumReports });
			string reqID = fields[Tags.SecurityReqID] ?? string.Empty;

			InstrumentDefinitionRecord record;
			lock (this.Sync)
			{
				if (!this.InstrumentRecords.TryGetValue(reqID, out record))
					return null;
			}

			// A missing or non-numeric TotNumReports counts as 0. Leaves then drops to -1 on the
			// first reply, which ends the request at once.
			if (!int.TryParse(fields[Tags.TotNumReports] ?? string.Empty, out var reports))
				reports = 0;

			if (record.Total == 0)
			{
				record.Total = reports;
				record.Leaves = reports;
			}

			record.Leaves--;
			var events = new List<Event>();

			Instrument instrument = ParseSecurityDefinition(message);

			if (instrument != null && !FilterInstrument(instrument, record.Request))
				events.Add(new OnInstrumentDefinition(new InstrumentDefinition()
				{
					RequestId = reqID,
					ProviderId = this.Provider.Id,
					Instruments = new[] { instrument },
					TotalNum = record.Total
				}));

			else
				record.Total--;


			// When Leaves falls below 1, the request is dropped, so any further replies for it are
			// ignored.
			if (record.Leaves < 1)
			{
				lock (this.Sync)
					this.InstrumentRecords.Remove(reqID);

				events.Add(new OnInstrumentDefinitionEnd(new InstrumentDefinitionEnd()
				{
					RequestId = reqID,
					Result = RequestResult.Success,
					Text = $"{record.Total} instrument(s) found."
				}));
			}

			return events.ToArray();
		}

		/// <summary>
		/// The whole list arrives in one message, so the first reply always completes the request.
		/// The filtered instruments go out in one definition event, and then the end event follows.
		/// A null parse result produces only the end event.
		/// </summary>
		protected virtual Event[] OnSecurityList(Message message, SessionID sessionId)
		{
			Dictionary<int, string> fields = Parse(message, new[] { Tags.SecurityReqID });
			string reqID = fields[Tags.SecurityReqID] ?? string.Empty;

			InstrumentDefinitionRecord record;
			lock (this.Sync)
			{
				if (!this.InstrumentRecords.TryGetValue(reqID, out record))
					return null;
			}

			var events = new List<Event>();
			Instrument[] instruments = ParseSecurityList(message);

			if (instruments != null)
			{
				instruments = instruments.Where(instrument => !FilterInstrument(instrument, record.Request)).ToArray();

				record.Total = instruments.Length;
				events.Add(new OnInstrumentDefinition(new InstrumentDefinition()
				{
					RequestId = reqID,
					ProviderId = this.Provider.Id,
					Instruments = instruments,
					TotalNum = record.Total
				}));
			}

			lock (this.Sync)
				this.InstrumentRecords.Remove(reqID);

			events.Add(new OnInstrumentDefinitionEnd(new InstrumentDefinitionEnd()
			{
				RequestId = reqID,
				Result = RequestResult.Success,
				Text = $"{record.Total} instrument(s) found."
			}));

			return events.ToArray();
		}

		/// <summary>
		/// Each check overwrites msg, so only the last failing check is reported. For example, an
		/// unsupported side together with an unsupported type reports the type. Null means all
		/// three fields convert.
		/// </summary>
		protected virtual string VerifyExecutionRequest(ExecutionCommand command)
		{
			string msg = null;

			if (FixTypeConverter.Side.Convert(command.Side) == null)
				msg = $"Unsupported order side - {command.Side}";

			if (FixTypeConverter.OrdType.Convert(command.OrdType) == null)
				msg = $"Unsupported order type - {command.OrdType}";

			if (FixTypeConverter.TimeInForce.Convert(command.TimeInForce) == null)
				msg = $"Unsupported time in force - {command.TimeInForce}";

			return msg;
		}

		/// <summary>
		/// Runs the send checks too. An unknown order id overrides any message from them.
		/// </summary>
		protected virtual string VerifyExecutionCancelRequest(ExecutionCommand command)
		{
			string msg = VerifyExecutionRequest(command);

			lock (this.Sync)
			{
				if (!this.OrdClOrdIDs.ContainsKey(command.OrderId))
					msg = $"Unknown order id - {command.OrderId}";
			}

			return msg;
		}

		/// <summary>
		/// Later checks overwrite earlier ones, so a Side error wins over OrdStatus, which wins
		/// over ExecType, which wins over an unknown ClOrdID. A missing ClOrdID is looked up as ""
		/// and reported as unknown.
		/// </summary>
		protected virtual ProviderError VerifyExecutionReport(Message message)
		{
			string msg = null;

			string clOrdId = message.IsSetField(Tags.ClOrdID) ? message.GetString(Tags.ClOrdID) : string.Empty;
			char execType = message.GetChar(Tags.ExecType);
			char ordStatus = message.GetChar(Tags.OrdStatus);
			char side = message.GetChar(Tags.Side);

			lock (this.Sync)
			{
				if (!this.Orders.ContainsKey(clOrdId))
					msg = $"ExecutionReport: Unknown ClOrdID - {clOrdId}";
			}

			if (FixTypeConverter.ExecType.Convert(execType) == null)
				msg = $"ExecutionReport: Unknown ExecType - {execType}";

			if (FixTypeConverter.OrdStatus.Convert(ordStatus) == null)
				msg = $"ExecutionReport: Unknown OrdStatus - {ordStatus}";

			if (FixTypeConverter.Side.Convert(side) == null)
				msg = $"ExecutionReport: Unknown Side - {side}";

			return msg == null ? null : new ProviderError(Framework.Clock.DateTime, ProviderErrorType.Error, Provider.Id, msg);
		}

		/// <summary>
		/// A missing OrigClOrdID is looked up as "", which reports it as unknown unless an order is
		/// tracked under "".
		/// </summary>
		protected virtual ProviderError VerifyOrderCancelReject(Message message)
		{
			string origClOrdId = message.IsSetField(Tags.OrigClOrdID) ? message.GetString(Tags.OrigClOrdID) : string.Empty;

			string msg = null;
			lock (this.Sync)
			{
				if (!this.Orders.ContainsKey(origClOrdId))
					msg = $"OrderCancelReject: Unknown OrigClOrdID - {origClOrdId}";
			}

			return msg == null ? null : new ProviderError(Framework.Clock.DateTime, ProviderErrorType.Error, Provider.Id, msg);
		}

		#region Requests
		/// <summary>
		/// Serves as the shared base for subscribing and unsubscribing; the callers add
		/// SubscriptionRequestType. MDUpdateType falls back to 1 when the converter has no mapping.
		/// The message gets one NoMDEntryTypes group per entry type and one NoRelatedSym group with
		/// the provider-specific symbol.
		/// </summary>
		protected virtual Message GetMarketDataRequest(MdRecord mdRecord)
		{
			Message message = GetMessage(QuickFix.FIX44.MarketDataRequest.MsgType);
		
			message.SetField(new MDReqID(mdRecord.Id));
			message.SetField(new QuickFix.Fields.MarketDepth(mdRecord.MarketDepth));
			message.SetField(new MDUpdateType(FixTypeConverter.MdUpdateType.Convert(mdRecord.MarketDataUpdate) ?? 1));
			message.SetField(new AggregatedBook(true));

			foreach (var entryType in GetMDEntryTypes(mdRecord))
			{
				var entryTypesGroup = new QuickFix.FIX44.MarketDataRequest.NoMDEntryTypesGroup
				{
					MDEntryType = new MDEntryType(entryType)
				};
				
				message.AddGroup(entryTypesGroup);
			}

			var marketDataGroup = new QuickFix.FIX44.MarketDataRequest.NoRelatedSymGroup
			{
				Symbol = new QuickFix.Fields.Symbol(mdRecord.Instrument.GetSymbol(Provider.Id))
			};

			message.AddGroup(marketDataGroup);

			return message;
		}

		/// <summary>
		/// Defaults to bid, offer and trade. Override this to ask for other entry types.
		/// </summary>
		protected virtual char[] GetMDEntryTypes(MdRecord mdRecord)
		{
			return new char[]
			{
				MDEntryType.BID,
				MDEntryType.OFFER,
				MDEntryType.TRADE
			};
		}

		/// <summary>
		/// If an override of GetMarketDataRequest returns null, that null passes through and the
		/// caller sends nothing.
		/// </summary>
		protected virtual Message GetSubscribeMarketDataRequest(MdRecord mdRecord)
		{
			Message message = GetMarketDataRequest(mdRecord);
			if (message == null)
				return null;

			message.SetField(new SubscriptionRequestType(SubscriptionRequestType.SNAPSHOT_PLUS_UPDATES));
			return message;
		}

		/// <summary>
		/// Differs from the subscribe request only in SubscriptionRequestType, and it reuses the
		/// same MDReqID.
		/// </summary>
		protected virtual Message GetUnsubscribeMarketDataRequest(MdRecord mdRecord)
		{
			Message message = GetMarketDataRequest(mdRecord);
			if (message == null)
				return null;

			message.SetField(new SubscriptionRequestType(SubscriptionRequestType.DISABLE_PREVIOUS_SNAPSHOT_PLUS_UPDATE_REQUEST));
			return message;
		}

		/// <summary>
		/// The acknowledgement echoes the QuoteID of the MassQuote being confirmed.
		/// </summary>
		protected virtual Message GetMassQuoteAcknowledgement(string quoteId)
		{
			Message message = GetMessage(QuickFix.FIX44.MassQuoteAcknowledgement.MsgType);
			message.SetField(new QuickFix.Fields.QuoteID(quoteId));
			return message;
		}

		/// <summary>
		/// The message type follows command.Type, and unknown types return null. An unset command
		/// time (MinValue) is replaced by the framework clock, and the time is sent in UTC.
		/// Optional fields are written only when they have a value. If any of side, type or time in
		/// force fails to convert, the partly built message is discarded and null is returned.
		/// </summary>
		protected virtual Message GetExecutionRequest(ExecutionCommand command, string clOrdId, string origClOrdId = null)
		{
			var time = command.DateTime > DateTime.MinValue ? command.DateTime : Framework.Clock.DateTime;

			string msgType;
			switch (command.Type)
			{
				case ExecutionCommandType.Send:
					msgType = QuickFix.FIX44.NewOrderSingle.MsgType;
					break;

				case ExecutionCommandType.Cancel:
					msgType = QuickFix.FIX44.OrderCancelRequest.MsgType;
					break;

				case ExecutionCommandType.Replace:
					msgType = QuickFix.FIX44.OrderCancelReplaceRequest.MsgType;
					break;

				default:
					return null;
			}

			Message message = GetMessage(msgType);

			message.SetField(new ClOrdID(clOrdId));

			if (!string.IsNullOrEmpty(origClOrdId))
				message.SetField(new OrigClOrdID(origClOrdId));

			message.SetField(new QuickFix.Fields.Symbol(command.Instrument.GetSymbol(Provider.Id)));
			message.SetField(new QuickFix.Fields.Currency(CurrencyId.GetName(command.Instrument.GetCurrencyId(Provider.Id))));
			message.SetField(new TransactTime(time.ToUniversalTime()));
			message.SetField(new OrderQty(command.Qty));

			if (!string.IsNullOrEmpty(command.Account))
				message.SetField(new QuickFix.Fields.Account(command.Account));

			if(!string.IsNullOrWhiteSpace(command.ExecInst))
				message.SetField(new ExecInst(command.ExecInst));

		    if (command.MinQty > 0.0m)
		        message.SetField(new MinQty(command.MinQty));

			// ExpireDate is written in the yyyyMMdd form when an expiry is set.
			if (command.ExpireTime > DateTime.MinValue)
				message.SetField(new ExpireDate(command.ExpireTime.ToString("yyyyMMdd")));

			char? nside = FixTypeConverter.Side.Convert(command.Side);
			if (nside == null)
				return null;

			char? ntype = FixTypeConverter.OrdType.Convert(command.OrdType);
			if (ntype == null)
				return null;

			char? ntif = FixTypeConverter.TimeInForce.Convert(command.TimeInForce);
			if (ntif == null)
				return null;

			message.SetField(new QuickFix.Fields.Side((char)nside));
			message.SetField(new QuickFix.Fields.OrdType((char)ntype));
		    message.SetField(new QuickFix.Fields.TimeInForce((char) ntif));

		    // Limit and MarketWithLeftOverAsLimit orders carry Price, Stop orders carry StopPx,
		    // and StopLimit orders carry both. All other order types carry no price field.
		    switch (command.OrdType)
		    {
		        case OrderType.Limit:
		        case OrderType.MarketWithLeftOverAsLimit:
		            message.SetField(new QuickFix.Fields.Price((decimal)command.Price));
		            break;

		        case OrderType.Stop:
		            message.SetField(new StopPx((decimal)command.StopPx));
		            break;

		        case OrderType.StopLimit:
		            message.SetField(new QuickFix.Fields.Price((decimal)command.Price));
		            message.SetField(new StopPx((decimal)command.StopPx));
		            break;
		    }

            // For GoodTillDate the field is written again from ExpireTime in the same format,
            // replacing any earlier value.
            if (command.TimeInForce == TimeInForce.GoodTillDate)
				message.SetField(new ExpireDate(command.ExpireTime.ToString("yyyyMMdd")));

			return message;
		}

		/// <summary>
		/// Requests a list of securities. Symbol, exchange and type filters go on the wire when
		/// set; the type filter is added only when the converter maps it. Replies are filtered
		/// again locally through FilterInstrument.
		/// </summary>
		protected virtual Message GetSecurityDefinitionRequest(InstrumentDefinitionRequest request)
		{
			Message message = GetMessage(QuickFix.FIX44.SecurityDefinitionRequest.MsgType);

			message.SetField(new SecurityReqID(request.Id));
			message.SetField(new SecurityRequestType(SecurityRequestType.REQUEST_LIST_SECURITIES));

			if (!string.IsNullOrEmpty(request.FilterSymbol))
				message.SetField(new QuickFix.Fields.Symbol(request.FilterSymbol));

			if (!string.IsNullOrEmpty(request.FilterExchange))
				message.SetField(new SecurityExchange(request.FilterExchange));

			string securityType = FixTypeConverter.SecurityType.Convert(request.FilterType);
			if (securityType != null)
				message.SetField(new QuickFix.Fields.SecurityType(securityType));

			return message;
		}

		/// <summary>
		/// Only a symbol filter can go on the wire. Exchange and type filters take effect only
		/// locally, in OnSecurityList.
		/// </summary>
		protected virtual Message GetSecurityListRequest(InstrumentDefinitionRequest request)
		{
			Message message = GetMessage(QuickFix.FIX44.SecurityListRequest.MsgType);

			message.SetField(new SecurityReqID(request.Id));

			if (string.IsNullOrEmpty(request.FilterSymbol))
			{
				message.SetField(new QuickFix.Fields.SecurityListRequestType(SecurityListRequestType.ALL_SECURITIES));
			}
			else
			{
				message.SetField(new QuickFix.Fields.SecurityListRequestType(SecurityListRequestType.SYMBOL));
				message.SetField(new QuickFix.Fields.Symbol(request.FilterSymbol));
			}

			return message;
		}
		#endregion

		#region Parsing
		/// <summary>
		/// A Send command is marked rejected. Cancel and Replace commands keep the order's current
		/// status and are marked as cancel-reject or replace-reject. Quantities and average price
		/// come from the order, and Text is set only when it is non-empty.
		/// </summary>
		protected virtual ExecutionReport GetExecutionReject(ExecutionCommand command, string text)
		{
			var executionReport = new ExecutionReport(command)
			{
				AvgPx = command.Order.AvgPx,
				CumQty = command.Order.CumQty,
				LeavesQty = command.Order.LeavesQty,
				DateTime = Framework.Clock.DateTime
			};

			if (!string.IsNullOrEmpty(text))
				executionReport.Text = text;

			switch (command.Type)
			{
				case ExecutionCommandType.Send:
					executionReport.ExecType = ExecType.ExecRejected;
					executionReport.OrdStatus = OrderStatus.Rejected;
					break;

				case ExecutionCommandType.Cancel:
					executionReport.ExecType = ExecType.ExecCancelReject;
					executionReport.OrdStatus = command.Order.Status;
					break;

				case ExecutionCommandType.Replace:
					executionReport.ExecType = ExecType.ExecReplaceReject;
					executionReport.OrdStatus = command.Order.Status;
					break;
			}

			return executionReport;
		}

		protected virtual ProviderError ParseMarketDataRequestReject(Message message, MdRecord mdRecord)
		{
			// A missing MDReqRejReason appears in the error text as the '\0' character.
			char errorReason = message.IsSetField(Tags.MDReqRejReason) ? message.GetChar(Tags.MDReqRejReason) : '\0';
			string text = message.IsSetField(Tags.Text) ? message.GetString(Tags.Text) : null;

			return new ProviderError(
				Framework.Clock.DateTime,
				ProviderErrorType.Subscription,
				Provider.Id,
				$"MarketDataRequestReject: {mdRecord.Instrument}, Reason: {errorReason}, Text: {text}");
		}

		/// <summary>
		/// Every snapshot entry is treated as NEW. Timestamps come from the header SendingTime, not
		/// the local clock. MDEntryPositionNo is shifted from 1-based to 0-based: position 1
		/// becomes 0, and a missing position becomes -1. A missing price or size becomes -1.
		/// </summary>
		protected virtual void ParseMarketDataSnapshotFullRefresh(Message message, TakerMdRecord mdRecord)
		{
			var entries = new List<MdEntry>();
			var time = message.Header.GetDateTime(Tags.SendingTime);
			int noEntries = message.IsSetField(Tags.NoMDEntries) ? message.GetInt(Tags.NoMDEntries) : 0;

			for (int ipos = 1; ipos <= noEntries; ipos++)
			{
				var group = new QuickFix.FIX44.MarketDataSnapshotFullRefresh.NoMDEntriesGroup();
				message.GetGroup(ipos, group);

				char entryType = group.MDEntryType.Obj;
				int entryPos = (group.IsSetMDEntryPositionNo() ? group.MDEntryPositionNo.Obj : 0) - 1;
				decimal entryPrice = group.IsSetMDEntryPx() ? group.MDEntryPx.Obj : -1;
				decimal entrySize = group.IsSetMDEntrySize() ? group.MDEntrySize.Obj : -1;

				entries.Add(new MdEntry(MDUpdateAction.NEW, entryType, time, entryPrice, entrySize, entryPos));
			}

			mdRecord.Tracker.ProcessSnapshot(time, entries.ToArray());
		}

		/// <summary>
		/// Works the same way as the snapshot parser, except that each entry keeps its own
		/// MDUpdateAction.
		/// </summary>
		protected virtual void ParseMarketDataIncrementalRefresh(Message message, TakerMdRecord mdRecord)
		{
			var entries = new List<MdEntry>();
			var time = message.Header.GetDateTime(Tags.SendingTime);
			int noEntries = message.IsSetField(Tags.NoMDEntries) ? message.GetInt(Tags.NoMDEntries) : 0;
			
			for (int i = 1; i <= noEntries; i++)
			{
				var group = new QuickFix.FIX44.MarketDataIncrementalRefresh.NoMDEntriesGroup();
				message.GetGroup(i, group);

				char entryAction = group.MDUpdateAction.Obj;
				char entryType = group.MDEntryType.Obj;
				int entryPos = (group.IsSetMDEntryPositionNo() ? group.MDEntryPositionNo.Obj : 0) - 1;
				decimal entryPrice = group.IsSetMDEntryPx() ? group.MDEntryPx.Obj : -1;
				decimal entrySize = group.IsSetMDEntrySize() ? group.MDEntrySize.Obj : -1;
				
				entries.Add(new MdEntry(entryAction, entryType, time, entryPrice, entrySize, entryPos));
			}

			mdRecord.Tracker.ProcessUpdate(time, entries.ToArray());
		}

		/// <summary>
		/// NoQuoteSets is read with GetInt, so it must be present. Each quote set is matched by
		/// QuoteSetID against the MDReqIDs in MdRecords, and unmatched sets are skipped. Here the
		/// snapshot event comes before the ticks.
		/// </summary>
		protected virtual Event[] ParseMassQuote(Message message)
		{
			var events = new List<Event>();
			var time = message.Header.GetDateTime(Tags.SendingTime);
			int entries = message.GetInt(Tags.NoQuoteSets);

			for (int i = 1; i <= entries; i++)
			{
				var entry = new QuickFix.FIX44.MassQuote.NoQuoteSetsGroup();
				message.GetGroup(i, entry);

				TakerMdRecord mdRecord;
				string quoteId = entry.QuoteSetID.Obj;
				
				lock (this.Sync)
				{ 
					if(!MdRecords.TryGetValue(quoteId, out mdRecord))
						continue;
				}

				ParseQuoteSet(entry, mdRecord, time);
				events.Add(mdRecord.Tracker.Snapshot);
				events.AddRange(mdRecord.Tracker.Ticks);
			}

			return events.ToArray();
		}

		/// <summary>
		/// Missing sizes and spot rates stay null here rather than becoming -1. Prices come from
		/// BidSpotRate and OfferSpotRate.
		/// </summary>
		protected virtual void ParseQuoteSet(Group quoteSetsGroup, TakerMdRecord mdRecord, DateTime time)
		{
			var entries = new List<MqEntry>();
			int count = quoteSetsGroup.GetInt(Tags.NoQuoteEntries);

			for(int i = 1; i <= count; i ++ )
			{
				var entry = new QuickFix.FIX44.MassQuote.NoQuoteSetsGroup.NoQuoteEntriesGroup();
				quoteSetsGroup.GetGroup(i, entry);

				var entryId = entry.QuoteEntryID.Obj;
				var bidSize = entry.IsSetBidSize() ? (decimal?)entry.BidSize.Obj : null;
				var offerSize = entry.IsSetOfferSize() ? (decimal?)entry.OfferSize.Obj : null;
				var bidPrice = entry.IsSetBidSpotRate() ? (decimal?)entry.BidSpotRate.Obj : null;
				var offerPrice = entry.IsSetOfferSpotRate() ? (decimal?)entry.OfferSpotRate.Obj : null;

				var mqEntry = new MqEntry(entryId, bidSize, offerSize, bidPrice, offerPrice);

				entries.Add(mqEntry);
			}

			mdRecord.Tracker.ProcessQuote(time, entries.ToArray());
		}

		/// <summary>
		/// Required tags are read with Get* calls, and optional tags are copied only when present.
		/// Prices are converted from decimal to double. A code the converter can't map returns
		/// null, so no event is raised. DateTime is the local framework clock, while TransactTime
		/// comes from the message.
		/// </summary>
		protected virtual ExecutionReport ParseExecutionReport(Message message, Order order)
		{
			char cExecType = message.GetChar(Tags.ExecType);
			char cOrdStatus = message.GetChar(Tags.OrdStatus);
			char cSide = message.GetChar(Tags.Side);

			ExecType? execType = FixTypeConverter.ExecType.Convert(cExecType);
			if (execType == null)
				return null;

			OrderStatus? ordStatus = FixTypeConverter.OrdStatus.Convert(cOrdStatus);
			if (ordStatus == null)
				return null;

			OrderSide? side = FixTypeConverter.Side.Convert(cSide);
			if (side == null)
				return null;

			var executionReport = new ExecutionReport(order)
			{
				ClOrderId = message.GetString(Tags.ClOrdID),
				ExecId = message.GetString(Tags.ExecID),
				ExecType = (ExecType)execType,
				OrdStatus = (OrderStatus)ordStatus,
				Side = (OrderSide)side,
				OrdQty = message.GetDecimal(Tags.OrderQty),
				LeavesQty = message.GetDecimal(Tags.LeavesQty),
				CumQty = message.GetDecimal(Tags.CumQty),
				DateTime = Framework.Clock.DateTime
			};

			if (message.IsSetField(Tags.OrderID))
				executionReport.ProviderOrderId = message.GetString(Tags.OrderID);

			if (message.IsSetField(Tags.TransactTime))
				executionReport.TransactTime = message.GetDateTime(Tags.TransactTime);

			if (message.IsSetField(Tags.Price))
				executionReport.Price = (double)message.GetDecimal(Tags.Price);

			if (message.IsSetField(Tags.LastQty))
				executionReport.LastQty = message.GetDecimal(Tags.LastQty);

			if (message.IsSetField(Tags.LastPx))
				executionReport.LastPx = (double)message.GetDecimal(Tags.LastPx);

			if (message.IsSetField(Tags.AvgPx))
				executionReport.AvgPx = (double)message.GetDecimal(Tags.AvgPx);

			if (message.IsSetField(Tags.StopPx))
				executionReport.StopPx = (double)message.GetDecimal(Tags.StopPx);

			// An ExpireDate that doesn't parse as yyyyMMdd leaves ExpireTime unchanged.
			if (message.IsSetField(Tags.ExpireDate) &&
				DateTime.TryParseExact(message.GetString(Tags.ExpireDate), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
				executionReport.ExpireTime = date;

			if (message.IsSetField(Tags.Text))
				executionReport.Text = message.GetString(Tags.Text);

			return executionReport;
		}

		protected virtual ExecutionReport ParseOrderCancelReject(Message message, Order order)
		{
		    // A missing OrdStatus is passed to the converter as '\0'. Any unmapped value defaults
		    // the status to New.
		    var nordStatus = FixTypeConverter.OrdStatus.Convert(message.IsSetField(Tags.OrdStatus) ? message.GetChar(Tags.OrdStatus) : '\0');
            var executionReport = new ExecutionReport(order)
            {
                OrdStatus = nordStatus ?? OrderStatus.New,
                DateTime = Framework.Clock.DateTime
            };

            // CxlRejResponseTo picks a cancel or replace reject. Any other value leaves ExecType
            // at its default.
            switch (message.GetChar(Tags.CxlRejResponseTo))
			{
				case CxlRejResponseTo.ORDER_CANCEL_REQUEST:
					executionReport.ExecType = ExecType.ExecCancelReject;
					break;

				case CxlRejResponseTo.ORDER_CANCEL_REPLACE_REQUEST:
					executionReport.ExecType = ExecType.ExecReplaceReject;
					break;
			}

			if (message.IsSetField(Tags.Text))
				executionReport.Text = message.GetString(Tags.Text);

			return executionReport;
		}

		/// <summary>
		/// An unmapped or missing SecurityType returns null, which OnSecurityDefinition counts as
		/// filtered out. Missing optional fields fall back to null or to -1 markers that are
		/// checked below.
		/// </summary>
		protected virtual Instrument ParseSecurityDefinition(Message message)
		{
			InstrumentType? type = FixTypeConverter.SecurityType.Convert(message.IsSetField(Tags.SecurityType) ? message.GetString(Tags.SecurityType) : null);
			if (type == null)
				return null;

			var symbol = message.IsSetField(Tags.Symbol) ? message.GetString(Tags.Symbol) : null;
			var exchange = message.IsSetField(Tags.SecurityExchange) ? message.GetString(Tags.SecurityExchange) : null;
			var currency = message.IsSetField(Tags.Currency) ? message.GetString(Tags.Currency) : null;
			var maturityMonth = message.IsSetField(Tags.MaturityMonthYear) ? message.GetString(Tags.MaturityMonthYear) : null;
			string maturityDay = message.IsSetField(Tags.MaturityDay) ? message.GetString(Tags.MaturityDay) : "01";
			int putOrCall = message.IsSetField(Tags.PutOrCall) ? message.GetInt(Tags.PutOrCall) : -1;
			decimal strike = message.IsSetField(Tags.StrikePrice) ? message.GetDecimal(Tags.StrikePrice) : -1m;

			var instrument = new Instrument(type.Value, symbol)
			{
				Exchange = exchange
			};

			if (!string.IsNullOrEmpty(currency))
				instrument.CurrencyId = CurrencyId.GetId(currency);

			if (!string.IsNullOrEmpty(maturityMonth))
			{
				// A missing MaturityDay defaults to "01", and a one-digit day is padded, so "5"
				// becomes "05". Values that don't form a yyyyMMdd date leave Maturity unset.
				if (maturityDay.Length == 1)
					maturityDay = "0" + maturityDay;

				if (DateTime.TryParseExact(maturityMonth + maturityDay, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var maturityDate))
					instrument.Maturity = maturityDate;
			}

			if (putOrCall >= 0)
			{
				var nputCall = FixTypeConverter.PutOrCall.Convert(putOrCall);
				if (nputCall.HasValue)
					instrument.PutCall = nputCall.Value;
			}

			if(strike >= 0m)
				instrument.Strike = (double)strike;

			// Registers the provider's own symbol and exchange as an alternate id, so the
			// instrument can be mapped back to this provider.
			instrument.AltId.Add(new AltId(Provider.Id, symbol, exchange));

			return instrument;
		}

		/// <summary>
		/// Each NoRelatedSym entry becomes a Cash instrument that carries only its symbol. Entries
		/// with an empty symbol are skipped, and a message without the count yields an empty array.
		/// </summary>
		protected virtual Instrument[] ParseSecurityList(Message message)
		{
			int count = message.IsSetField(Tags.NoRelatedSym) ? message.GetInt(Tags.NoRelatedSym) : 0;

			var instruments = new List<Instrument>();
			for (int i = 1; i <= count; i++)
			{
				var entry = new QuickFix.FIX44.SecurityList.NoRelatedSymGroup();
				message.GetGroup(i, entry);

				var symbol = entry.Symbol.Obj;
				if (!string.IsNullOrEmpty(symbol))
					instruments.Add(new Instrument(InstrumentType.Cash, symbol));
			}

			return instruments.ToArray();
		}
		#endregion
		#endregion
	}
}
