/*
 * Turns trade-capture subscription traffic into internal events, and turns acknowledgement and
 * drop-copy events back into FIX messages, for a sell-side publisher. Incoming messages reach
 * OnNewMessage after the base class has handled them. Here TradeCaptureReportRequest (AD) and
 * TradeCaptureReportAck (AR) are parsed into ExecutionReportRequest and ExecutionReportDropCopyAck
 * events and raised through OnNewEvent. Outgoing events pass through SendEvent, also after the
 * base class, where request acks become TradeCaptureReportRequestAck (AQ) and drop copies become
 * TradeCaptureReport (AE). Whenever a mapping step cannot translate a value it returns null, and
 * nothing is then raised or sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using QuickFix;
using QuickFix.Fields;

using BrireTo.FIXBaseProviders.Constants;
using BrireTo.FIXBaseProviders.Applications;
using BrireTo.FIXBaseProviders.Sessions;

namespace BrireTo.FIXBaseProviders.Applications
{
    public abstract class FixPublisherApplication : FixSellSideApplication
    {
        #region Send Event section
        /// <summary>
        /// Runs the base dispatch first, so login and logout events are still handled. Only the two
        /// publisher event types go on to build a message here; every other type returns after the
        /// base call.
        /// </summary>
        public override void SendEvent(Event e, SessionID sessionId)
        {
            base.SendEvent(e, sessionId);

            Message message;
            switch ((TypesOfEvents)e.TypeId)
            {
                case TypesOfEvents.ExecutionReportRequestAck:
                    // The as cast gives null when the event's runtime class does not match its
                    // TypeId. The handler then returns null and nothing is sent.
                    message = OnExecutionRequestAck(e as ExecutionReportRequestAck, sessionId);
                    break;
                case TypesOfEvents.ExecutionReportDropCopy:
                    message = OnExecutionReportDropCopy(e as ExecutionReportDropCopy, sessionId);
                    break;
                default:
                    return;
            }

            // Null comes from a null event, from an unsupported enum value in the Get* converters,
            // or from an override that returns null; in each case the event is dropped without
            // error.
            if (null == message)
                return;

            this.SendMessage(message, sessionId);
        }
        #endregion Send Event section

        #region FIX Message processing section
        /// <summary>
        /// Virtual hook between dispatch and conversion. An override can replace the message or
        /// return null to suppress the ack. The sessionId is not used in this implementation.
        /// </summary>
        protected virtual Message OnExecutionRequestAck(ExecutionReportRequestAck ack, SessionID sessionId)
        {
            if (null == ack)
                return null;

            return GetExecutionRequestAck(ack);
        }
        protected virtual Message OnExecutionReportDropCopy(ExecutionReportDropCopy report, SessionID sessionId)
        {
            if (null == report)
                return null;

            return GetExecutionReportDropCopy(report);
        }

        #region Receive application message section
        /// <summary>
        /// The base call runs first, so a Logon (A) is already turned into a login event before
        /// this switch. This class adds only AD and AR handling and ignores other message types.
        /// </summary>
        protected override void OnNewMessage(Message message, SessionID sessionId)
        {
            base.OnNewMessage(message, sessionId);

            Event e;
            // Reads MsgType through Parse, requesting only that tag, and indexes the result by the
            // same tag.
            string msgType = this.Parse(message, new int[] { QuickFix.Fields.Tags.MsgType })[QuickFix.Fields.Tags.MsgType];
            switch (msgType)
            {
                case "AD":
                    e = OnTradeCaptureReportRequest(message, sessionId);
                    break;
                case "AR":
                    e = OnTradeCaptureReportAck(message, sessionId);
                    break;
                default:
                    return;
            }

            if (null == e)
                return;

            OnNewEvent(e, sessionId);
        }

        /// <summary>
        /// Parse incoming TradeCaptureReportRequest as ExecutionReportRequest event.
        /// </summary>
        /// <param name="message">FIX Message being received.</param>
        /// <param name="sessionId">FIX Session ID.</param>
        /// <returns>Event instance.</returns>
        private Event OnTradeCaptureReportRequest(Message message, SessionID sessionId)
        {
            // Requests from sessions whose info is not IPublisherSessionInfo are ignored. The null
            // return stops OnNewMessage before any event is raised.
            if (!(GetSessionInfo(sessionId) is IPublisherSessionInfo session))
                return null;

            List<int> userIds = new List<int>();
            // SourceUserIds is a comma- or semicolon-separated list. The split drops blank parts
            // and TryParse drops non-numeric ones, so "12, x;;7" gives [12, 7].
            string[] symbols = session.SourceUserIds.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string symbol in symbols)
            {
                int instId;
                if (int.TryParse(symbol.Trim(), out instId))
                    userIds.Add(instId);
            }

            ExecutionReportRequest request = ParseTradeCaptureReportRequest(message);
            if (null == request)
                return null;

            // The user ids come from the session configuration, not from the message, and replace
            // whatever the parser set.
            request.SourceUserIds = userIds.ToArray();

            return request;
        }
        /// <summary>
        /// Parse incoming TradeCaptureReportAck as ExcutionReportDropCopyAck event.
        /// </summary>
        /// <param name="message">FIX Message being received.</param>
        /// <param name="sessionId">FIX Session ID.</param>
        /// <returns>Event instance.</returns>
        private Event OnTradeCaptureReportAck(Message message, SessionID sessionId)
        {
            // Unlike requests, acks get no session-info check, so every parsed ack is raised.
            return ParseTradeCaptureReportAck(message);
        }
        #endregion

        #region Send application message section
        /// <summary>
        /// Convert ExecutionReportRequestAck to FIX Message.
        /// </summary>
        /// <param name="ack">Event to convert.</param>
        /// <returns>FIX Message instance.</returns>
        protected virtual Message GetExecutionRequestAck(ExecutionReportRequestAck ack)
        {
            // An empty symbol goes out as "ALL". This is the reverse of
            // ParseTradeCaptureReportRequest, which turns an incoming "ALL" into an empty string.
            string symbol = string.IsNullOrEmpty(ack.Request.Symbol) ? "ALL" : ack.Request.Symbol;
            char subscriptionType;
            // Only the three known subscription types map back to wire characters. Unknown,
            // produced from an unrecognised incoming value, makes the method return null, so no
            // ack is sent.
            switch (ack.Request.SubscriptionType)
            {
                case ExecutionReportSubscriptionType.PublishTrades:
                    subscriptionType = '1';
                    break;
                case ExecutionReportSubscriptionType.StopPublishTrades:
                    subscriptionType = '2';
                    break;
                case ExecutionReportSubscriptionType.RequestTrades:
                    subscriptionType = '9';
                    break;
                default:
                    return null;
            }
            int requestType;
            // Only Standard maps, to 0; any other request type also suppresses the ack.
            switch (ack.Request.RequestType)
            {
                case ExecutionReportRequestType.Standard:
                    requestType = 0;
                    break;
                default:
                    return null;
            }

            Message response = GetMessage("AQ");

            response.SetField(new Symbol(symbol));
            response.SetField(new SubscriptionRequestType(subscriptionType));
            response.SetField(new TradeRequestID(ack.Request.Id));
            response.SetField(new TradeRequestType(requestType));
            // Accepted requests carry result 0 with status 0; rejected ones carry result 99 with
            // status 2.
            if (ack.IsAccepted)
            {
                response.SetField(new TradeRequestResult(0));
                response.SetField(new TradeRequestStatus(0));
            }
            else
            {
                response.SetField(new TradeRequestResult(99));
                response.SetField(new TradeRequestStatus(2));
            }

            return response;
        }
        /// <summary>
        /// Convert ExecutionReportDropCopy to FIX Message.
        /// </summary>
        /// <param name="report">Event to convert.</param>
        /// <returns>FIX Message instance.</returns>
        protected virtual Message GetExecutionReportDropCopy(ExecutionReportDropCopy report)
        {
            // Each of the four switches below accepts a narrow set of values: Filled or Rejected
            // status, the Trade exec type, FX spot instruments, and Buy or Sell side. Anything
            // else returns null and the drop copy is not sent.
            char ordStatus;
            switch (report.ExecutionReport.OrdStatus)
            {
                case OrderStatus.Filled:
                    ordStatus = '2';
                    break;
                case OrderStatus.Rejected:
                    ordStatus = '8';
                    break;
                default:
                    return null;
            }

            char execType;
            switch (report.ExecutionReport.ExecType)
            {
                case ExecType.Trade:
                    execType = 'F';
                    break;
                default:
                    return null;
            }

            int product;
            switch (report.ExecutionReport.Instrument.Type)
            {
                case InstrumentType.FXSpot:
                    product = 4;
                    break;
                default:
                    return null;
            }

            char side;
            switch(report.ExecutionReport.Side)
            {
                case OrderSide.Buy:
                    side = '1';
                    break;
                case OrderSide.Sell:
                    side = '2';
                    break;
                default:
                    return null;
            }

            string text = report.ExecutionReport.Text;
            // The symbol must contain a slash. "EUR/USD" splits into EUR for Currency and USD for
            // SettlCurrency in the side group; a symbol without a slash returns null.
            string[] symbols = report.ExecutionReport.Instrument.Symbol.Split(new char[] { '/' });
            if (symbols.Length < 2)
                return null;

            Message response = GetMessage("AE");

            // TradeReportID carries the event id, and ParseTradeCaptureReportAck reads the same
            // tag back into the ack's Id.
            response.SetField(new TradeReportID(report.Id));
            response.SetField(new QuickFix.Fields.ExecID(report.ExecutionReport.ExecId));
            response.SetField(new OrdStatus(ordStatus));
            response.SetField(new Symbol(report.ExecutionReport.Instrument.Symbol));
            response.SetField(new QuickFix.Fields.ExecType(execType));
            response.SetField(new Product(product));
            response.SetField(new SymbolSfx("SP"));
            response.SetField(new QuickFix.Fields.LastQty(report.ExecutionReport.LastQty));
            response.SetField(new QuickFix.Fields.LastPx((decimal)report.ExecutionReport.LastPx));
            // TradeDate is the report DateTime formatted as an eight-digit year-month-day string,
            // while TransactTime keeps the full timestamp.
            response.SetField(new QuickFix.Fields.TradeDate(report.ExecutionReport.DateTime.ToString("yyyyMMdd")));
            response.SetField(new TransactTime(report.ExecutionReport.TransactTime));
            response.SetField(new PreviouslyReported(false));
            // Text is added only when non-empty, so an empty or null text leaves the tag out.
            if (!string.IsNullOrEmpty(text))
                response.SetField(new QuickFix.Fields.Text(text));

            // Sides group
            QuickFix.FIX44.NewOrderCross.NoSidesGroup sides = new QuickFix.FIX44.NewOrderCross.NoSidesGroup();
            // A single side entry is built, holding the side character, the order identifiers and
            // both currencies split from the symbol. OrderId goes through ToString because the
            // field takes a string.
            sides.SetField(new QuickFix.Fields.Side(side));
            sides.SetField(new OrderID(report.ExecutionReport.OrderId.ToString()));
            sides.SetField(new ClOrdID(report.ExecutionReport.ClOrderId));
            sides.SetField(new Currency(symbols[0]));
            sides.SetField(new SettlCurrency(symbols[1]));

            response.AddGroup(sides);

            return response;
        }
        #endregion Send application message section

        #region FIX protocol parsing section
        /// <summary>
        /// Parse FIX TradeCaptureReportRequest message.
        /// </summary>
        /// <param name="message">FIX Message.</param>
        /// <returns>ExecutionReportRequest instance on success; otherwise - null.</returns>
        protected virtual ExecutionReportRequest ParseTradeCaptureReportRequest(Message message)
        {
            // These getters are read without IsSetField checks, so all four tags must be present.
            // QuickFIX throws when a requested field is absent.
            string symbol = message.GetString(QuickFix.Fields.Tags.Symbol);
            char subscriptionType = message.GetChar(QuickFix.Fields.Tags.SubscriptionRequestType);
            string id = message.GetString(QuickFix.Fields.Tags.TradeRequestID);
            int requestType = message.GetInt(QuickFix.Fields.Tags.TradeRequestType);

            if (symbol == "ALL")
                symbol = string.Empty;

            ExecutionReportSubscriptionType subscription;
            // Unrecognised characters map to Unknown instead of failing, so the request is still
            // raised. GetExecutionRequestAck later returns null for such a request, and its ack is
            // dropped.
            switch (subscriptionType)
            {
                case '1':
                    subscription = ExecutionReportSubscriptionType.PublishTrades;
                    break;
                case '2':
                    subscription = ExecutionReportSubscriptionType.StopPublishTrades;
                    break;
                case '9':
                    subscription = ExecutionReportSubscriptionType.RequestTrades;
                    break;
                default:
                    subscription = ExecutionReportSubscriptionType.Unknown;
                    break;
            }
            ExecutionReportRequestType type;
            // Request types follow the same rule: anything other than 0 becomes Unknown.
            switch (requestType)
            {
                case 0:
                    type = ExecutionReportRequestType.Standard;
                    break;
                default:
                    type = ExecutionReportRequestType.Unknown;
                    break;
            }

            return new ExecutionReportRequest()
            {
                Id = id,
                Symbol = symbol,
                SubscriptionType = subscription,
                RequestType = type
            };
        }
        /// <summary>
        /// Parse FIX TradeCaptureReportAck message.
        /// </summary>
        /// <param name="message">FIX Message.</param>
        /// <returns>ExecutionReportDropCopyAck instance on success; otherwise - null.</returns>
        protected virtual ExecutionReportDropCopyAck ParseTradeCaptureReportAck(Message message)
        {
            // Read without presence checks, like the request parser. An ExecType of '2' maps to
            // Trade, and any other character maps to Unknown.
            string id = message.GetString(QuickFix.Fields.Tags.TradeReportID);
            char reportExecType = message.GetChar(QuickFix.Fields.Tags.ExecType);
            string symbol = message.GetString(QuickFix.Fields.Tags.Symbol);

            ExecType execType;
            switch (reportExecType)
            {
                case '2':
                    execType = ExecType.Trade;
                    break;
                default:
                    execType = ExecType.Unknown;
                    break;
            }

            return new ExecutionReportDropCopyAck()
            {
                Id = id,
                ExecType = execType,
                Symbol = symbol
            };
        }
        #endregion FIX protocol parsing section
        #endregion FIX Message processing section
    }
}
