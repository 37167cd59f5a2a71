/*
 * Adapts the generic FIX taker application to this venue. Market data requests drop the
 * aggregated-book field, ask only for bids and offers, and force full-refresh updates. Order
 * commands become FIX new, cancel and cancel/replace messages. Venue rules are added on top of the
 * base verification: limit orders only, IOC, Day or GoodTillCancel, and a non-blank PartyID. Both
 * order methods cast Provider to Bosonic to read PartyID, so they assume the owning provider is
 * that type.
 */
using BrireTo.FIXBaseProviders.Applications;
using BrireTo.FIXBaseProviders.Constants;
using BrireTo.FIXBaseProviders.Items;
using BrireTo.FIXBaseProviders.Process;
using QuickFix;
using QuickFix.Fields;

namespace BrireTo.BSN
{
    public class BosonicApplication : FixTakerApplication
    {
        #region Overrides

        /// <summary>
        /// The base builds the request and AggregatedBook is then stripped from it; a null from the
        /// base is returned unchanged.
        /// </summary>
        protected override Message GetMarketDataRequest(MdRecord mdRecord)
        {
            var msg = base.GetMarketDataRequest(mdRecord);

            if (msg == null) return msg;

            msg.RemoveField(Tags.AggregatedBook);

            return msg;
        }

        /// <summary>
        /// Only a non-null record is switched to full-refresh updates, whatever update type the
        /// base chose.
        /// </summary>
        protected override TakerMdRecord GetMdRecord(Instrument instrument, SessionID sessionId)
        {
            var mdRecord = base.GetMdRecord(instrument, sessionId);
            if (mdRecord != null)
                mdRecord.MarketDataUpdate = MarketDataUpdateType.Full;
            return mdRecord;
        }

        /// <summary>
        /// Ignores the record and asks for the bid and offer sides only.
        /// </summary>
        protected override char[] GetMDEntryTypes(MdRecord mdRecord)
        {
            return new char[] { MDEntryType.BID, MDEntryType.OFFER };
        }

        /// <summary>
        /// For any command type other than new, cancel or replace, message stays null and null is
        /// returned. A replace resends every new-order field plus OrigClOrdID. A cancel carries
        /// only the IDs, symbol, side and time.
        /// </summary>
        protected override Message GetExecutionRequest(ExecutionCommand command, string clOrdId, string origClOrdId = null)
        {
            Message message = null;

            switch (command.Type)
            {
                case ExecutionCommandType.NewOrder:
                    message = GetMessage(MsgType.ORDER_SINGLE);
                    message.SetField(new ClOrdID(clOrdId));
                    // The symbol and currency are looked up by this provider's id, so each
                    // instrument needs a mapping for it.
                    message.SetField(new Symbol(command.Instrument.GetSymbol(Provider.Id)));
                    message.SetField(new SettlmntTyp(SettlmntTyp.REGULAR));
                    message.SetField(new Side(FixTypeConverter.Side.Convert(command.Side).Value));
                    message.SetField(new OrdType(FixTypeConverter.OrdType.Convert(command.OrdType).Value));
                    message.SetField(new QuickFix.Fields.TimeInForce(FixTypeConverter.TimeInForce.Convert(command.TimeInForce).Value));
                    message.SetField(new PartyID(((Bosonic)Provider).PartyID));
                    message.SetField(new PartyRole(28));
                    message.SetField(new Price((decimal)command.Price));
                    message.SetField(new Currency(CurrencyId.GetName(command.Instrument.GetCurrencyId(Provider.Id))));
                    message.SetField(new OrderQty(command.Qty));
                    message.SetField(new TransactTime(command.DateTime.ToUniversalTime()));
                    break;

                case ExecutionCommandType.CancelOrderRequest:
                    message = GetMessage(MsgType.ORDER_CANCEL_REQUEST);
                    message.SetField(new ClOrdID(clOrdId)); // The ID assigned by the client
                    // origClOrdId defaults to null, so callers of cancel and replace must pass the
                    // ID of the order being changed.
                    message.SetField(new OrigClOrdID(origClOrdId));
                    message.SetField(new Symbol(command.Instrument.GetSymbol(Provider.Id)));

                    message.SetField(new Side(FixTypeConverter.Side.Convert(command.Side).Value));
                    message.SetField(new TransactTime(command.DateTime.ToUniversalTime()));
                    break;

                case ExecutionCommandType.ReplaceOrderRequest:
                    message = GetMessage(MsgType.ORDER_CANCEL_REPLACE_REQUEST);
                    message.SetField(new ClOrdID(clOrdId)); // Uniquely identify this request
                    message.SetField(new OrigClOrdID(origClOrdId));
                    message.SetField(new Symbol(command.Instrument.GetSymbol(Provider.Id)));

                    message.SetField(new SettlmntTyp(SettlmntTyp.REGULAR));
                    message.SetField(new Side(FixTypeConverter.Side.Convert(command.Side).Value));
                    message.SetField(new OrdType(FixTypeConverter.OrdType.Convert(command.OrdType).Value));
                    message.SetField(new QuickFix.Fields.TimeInForce(FixTypeConverter.TimeInForce.Convert(command.TimeInForce).Value));
                    message.SetField(new PartyID(((Bosonic)Provider).PartyID));
                    message.SetField(new PartyRole(28));
                    message.SetField(new Price((decimal)command.Price));
                    message.SetField(new Currency(CurrencyId.GetName(command.Instrument.GetCurrencyId(Provider.Id))));
                    message.SetField(new OrderQty(command.Qty));
                    message.SetField(new TransactTime(command.DateTime.ToUniversalTime())); // Must be the GMT (UTC) time the order was entered
                    break;
            }

            return message;
        }

        /// <summary>
        /// Each failing check overwrites returnMessage, so the last failing rule decides the result
        /// and replaces any base message. For example, a market order with an unsupported
        /// TimeInForce and a blank PartyID returns "PartyID is not set". Cancel requests get only
        /// the base checks.
        /// </summary>
        protected override string VerifyExecutionRequest(ExecutionCommand command)
        {
            var returnMessage = base.VerifyExecutionRequest(command);

            switch (command.Type)
            {
                case ExecutionCommandType.NewOrder:
                case ExecutionCommandType.ReplaceOrderRequest:
                    // Replaces get the same checks as new orders because they resend the full
                    // order fields.
                    if (command.OrdType != OrderType.Limit)
                        returnMessage = $@"Unsupported OrdType - {command.OrdType}";

                    switch (command.TimeInForce)
                    {
                        case TimeInForce.IOC:
                        case TimeInForce.Day:
                        case TimeInForce.GoodTillCancel:
                            break;

                        default:
                            returnMessage = $@"Unsupported TimeInForce - {command.TimeInForce}";
                            break;
                    }

                    // Checked last, so this message wins over the OrdType and TimeInForce
                    // messages.
                    if (string.IsNullOrWhiteSpace(((Bosonic)Provider).PartyID))
                        returnMessage = @"PartyID is not set";
                    break;
            }

            return returnMessage;
        }

        #endregion
    }
}
