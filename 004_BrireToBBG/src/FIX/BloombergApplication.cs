/*
 * Turns execution commands into FIX order messages for Bloomberg. VerifyExecutionRequest screens
 * commands first, rejecting unsupported instrument types, order types and time-in-force values
 * before the base checks run. GetExecutionRequest then builds a NewOrderSingle, cancel or
 * cancel/replace message. Both rely on TryGetRoute, which maps the instrument to a delivery
 * location, security type and identifiers. SetInstrumentFields and SetOrderFields copy these
 * values into the message body. OnOutMessage stamps each outgoing message's header with the
 * session's SenderSubID.
 */
using System;
using QuickFix;
using QuickFix.Fields;
using BrireTo.FIXBaseProviders.Applications;
using BrireTo.FIXBaseProviders.Process;
using BrireTo.FIXBaseProviders.Sessions;

namespace BrireTo.BBG.FIX
{
    public class BloombergApplication : FixTakerApplication
    {

        /// <summary>
        /// Runs the base handling first and then adds SenderSubID; the cast requires the session
        /// info to be a BloombergSessionInfo and throws InvalidCastException otherwise.
        /// </summary>
        protected override void OnOutMessage(Message message, IBaseSessionInfo sessionInfo)
        {
            base.OnOutMessage(message, sessionInfo);
            BloombergSessionInfo info = (BloombergSessionInfo)sessionInfo;
            message.Header.SetField(new SenderSubID(info.SenderSubID));
        }

        protected override Message GetExecutionRequest(ExecutionCommand command, string clOrdId, string origClOrdId = null)
        {
            // The route is resolved even for cancels because DeliverToLocationID goes on every
            // message type below; an unsupported instrument type aborts with an
            // ApplicationException carrying the TryGetRoute error.
            if (!TryGetRoute(command.Instrument, out var route, out string error))
            {
                throw new ApplicationException(error);
            }

            Message message;
            switch (command.Type)
            {
                case ExecutionCommandType.Regular: // NewOrderSingle
                    message = GetMessage(MsgType.ORDER_SINGLE);
                    message.SetField(new ClOrdID(clOrdId));
                    SetInstrumentFields(message, route);
                    SetOrderFields(message, command);
                    break;
                // A cancel carries only the two order identifiers plus the header routing, with no
                // instrument or order fields.
                case ExecutionCommandType.Cancel:
                    message = GetMessage(MsgType.ORDER_CANCEL_REQUEST);
                    message.SetField(new OrigClOrdID(origClOrdId));
                    message.SetField(new ClOrdID(clOrdId));
                    break;
                // A replace resends the full instrument and order fields under the new ClOrdID and
                // points to the order being replaced through OrigClOrdID.
                case ExecutionCommandType.Replace:
                    message = GetMessage(MsgType.ORDER_CANCEL_REPLACE_REQUEST);
                    message.SetField(new OrigClOrdID(origClOrdId));
                    message.SetField(new ClOrdID(clOrdId));
                    SetInstrumentFields(message, route);
                    SetOrderFields(message, command);
                    break;
                default: throw new ArgumentException($"Unknown ExecutionCommand.Type - {command.Type}");
            }

            // For example, an FX instrument puts "FX" here and an equity future puts "EQ".
            message.Header.SetField(new DeliverToLocationID(route.DeliverToLocationID));
            return message;
        }

        protected override string VerifyExecutionRequest(ExecutionCommand command)
        {
            // Only new and replace orders are screened here; Cancel and any other type go straight
            // to the base check.
            switch (command.Type)
            {
                case ExecutionCommandType.Regular:
                case ExecutionCommandType.Replace:
                    if (!TryGetRoute(command.Instrument, out var _, out string error))
                    {
                        return error;
                    }
                    // These match the cases SetOrderFields prices: Price for Limit and StopLimit,
                    // StopPx for Stop and StopLimit, and neither for Market.
                    switch (command.OrdType)
                    {
                        case OrderType.Market:
                        case OrderType.Limit:
                        case OrderType.Stop:
                        case OrderType.StopLimit:
                            break;
                        default: return $"Unsupported OrdType - {command.OrdType}";
                    }
                    switch (command.TimeInForce)
                    {
                        case TimeInForce.Day:
                        case TimeInForce.GoodTillCancel:
                            break;
                        default: return $"Unsupported TimeInForce - {command.TimeInForce}";
                    }
                    break;
            }
            return base.VerifyExecutionRequest(command);
        }

        private bool TryGetRoute(Instrument instrument, out BloombergRoute route, out string error)
        {
            // Starts from an empty route, so SecurityType stays null for Equity, FixedIncome and
            // FX and is then left out by SetInstrumentFields.
            route = new BloombergRoute();
            error = null;
            switch (instrument.Type)
            {
                case InstrumentType.Equity:
                    route.DeliverToLocationID = "EQ";
                    break;
                case InstrumentType.Future:
                    route.DeliverToLocationID = "EQ";
                    route.SecurityType = "FUT";
                    break;
                case InstrumentType.Option:
                    route.DeliverToLocationID = "EQ";
                    route.SecurityType = "OPT";
                    break;
                // Spread uses the same mapping as Option, and Index and Crypto below use the same
                // mapping as Future, all on the EQ location.
                case InstrumentType.Spread:
                    route.DeliverToLocationID = "EQ";
                    route.SecurityType = "OPT";
                    break;
                case InstrumentType.FixedIncome:
                    route.DeliverToLocationID = "FI";
                    break;
                case InstrumentType.FX:
                    route.DeliverToLocationID = "FX";
                    break;
                case InstrumentType.Index:
                    route.DeliverToLocationID = "EQ";
                    route.SecurityType = "FUT";
                    break;
                case InstrumentType.Crypto:
                    route.DeliverToLocationID = "EQ";
                    route.SecurityType = "FUT";
                    break;
                default:
                    error = $"Unsupported InstrumentType - {instrument.Type}";
                    return false;
            }
            route.SecurityExchange = instrument.GetExchange(Provider.Id);
            route.Currency = CurrencyId.GetName(instrument.GetCurrencyId(Provider.Id));
            // The provider symbol may carry an identifier after a '|'. For example, "ABC|XYZ123"
            // gives Symbol "ABC", SecurityID "XYZ123" and SecurityIDSource "A". Without a '|' only
            // Symbol is set, and any segments after the second are ignored.
            string[] parts = instrument.GetSymbol(Provider.Id).Split('|');
            route.Symbol = parts[0];
            if (parts.Length > 1)
            {
                route.SecurityID = parts[1];
                route.SecurityIDSource = "A";
            }
            return true;
        }

        /// <summary>
        /// Each field is written only when it is non-null, so route parts that were never set are
        /// left out of the message rather than sent empty.
        /// </summary>
        private void SetInstrumentFields(Message message, BloombergRoute route)
        {
            if (route.Symbol != null) message.SetField(new Symbol(route.Symbol));
            if (route.SecurityType != null) message.SetField(new SecurityType(route.SecurityType));
            if (route.SecurityExchange != null) message.SetField(new SecurityExchange(route.SecurityExchange));
            if (route.Currency != null) message.SetField(new Currency(route.Currency));
            if (route.SecurityID != null) message.SetField(new SecurityID(route.SecurityID));
            if (route.SecurityIDSource != null) message.SetField(new SecurityIDSource(route.SecurityIDSource));
        }

        private void SetOrderFields(Message message, ExecutionCommand command)
        {
            message.SetField(new Side(FixTypeConverter.Side.Convert(command.Side).Value));
            message.SetField(new OrderQty(command.Qty));
            message.SetField(new OrdType(FixTypeConverter.OrdType.Convert(command.OrdType).Value));
            // Limit and StopLimit orders get Price, Stop and StopLimit orders get StopPx, and
            // Market orders carry neither.
            if (command.OrdType == OrderType.Limit || command.OrdType == OrderType.StopLimit)
                message.SetField(new Price((decimal)command.Price));
            if (command.OrdType == OrderType.Stop || command.OrdType == OrderType.StopLimit)
                message.SetField(new StopPx((decimal)command.StopPx));
            // Fully qualified because the bare name TimeInForce refers to the command's enum, as
            // used in VerifyExecutionRequest.
            message.SetField(new QuickFix.Fields.TimeInForce(FixTypeConverter.TimeInForce.Convert(command.TimeInForce).Value));
        }

    }
}
