using System;
using QuickFix;
using QuickFix.Fields;

using BrireTo.FIXBaseProviders.Applications;
using BrireTo.FIXBaseProviders.Process;
using BrireTo.FIXBaseProviders.Sessions;

namespace BrireTo.DW.FIX
{
    /// <summary>
    /// DriveWealth application class.
    /// Provides logic for FIX messages handling.
    /// </summary>
    public class DriveWealthApplication : FixTakerApplication
    {
        #region {FIX Application Method Overrides}

        /// <summary>
        /// Occurs when Application sends a message to a counterparty
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="sessionId">Session ID</param>
        protected override void OnOutMessage(Message message, SessionID sessionId)
        {
            // The base handler runs first so that cancel and replace messages get their account
            // and trader fields on top of whatever the base already stamped.
            base.OnOutMessage(message, sessionId);

            var sessInfo = this.GetSessionInfo(sessionId) as TakerSessionInfo;
            if ((message == null) || (sessInfo == null)) { return; }

            // Tag 35 is MsgType; new orders (D) are stamped through OnOutNewOrderSingle instead,
            // so only F and G are routed here.
            string msgType = message.Header.GetString(35);
            switch (msgType)
            {
                case "F": // Order Cancel Request 
                    this.OnOutOrderCancelRequest(message, sessInfo);
                    break;
                case "G": // Order Cancel / Replace Request
                    this.OnOutOrderCancelReplaceRequest(message, sessInfo);
                    break;
            }
        }


        /// <summary>
        /// Event occured when New Order Single (D) message is being created by the Client
        /// </summary>
        /// <param name="message">New Order Single (D) message</param>
        /// <param name="sessionInfo">Session info</param>
        protected override void OnOutNewOrderSingle(Message message, ITakerSessionInfo sessionInfo)
        {
            base.OnOutNewOrderSingle(message, sessionInfo);

            // Set field values
            this.SetExecutionMessagesData(message, sessionInfo);
        }

        /// <summary>
        /// Event occured when Order Cancel Request (F) message is being created by the Client
        /// </summary>
        /// <param name="message">Order Cancel Request (F) message</param>
        /// <param name="sessInfo">Session info</param>
        private void OnOutOrderCancelRequest(Message message, ITakerSessionInfo sessInfo)
        {
            // Set field values
            this.SetExecutionMessagesData(message, sessInfo);
        }

        /// <summary>
        /// Event occured when Order Cancel/Replace Request (G) message is being created by the Client
        /// </summary>
        /// <param name="message">Order Cancel/Replace Request (G) message</param>
        /// <param name="sessInfo">Session info</param>
        private void OnOutOrderCancelReplaceRequest(Message message, ITakerSessionInfo sessInfo)
        {
            // Set field values
            this.SetExecutionMessagesData(message, sessInfo);
        }

        #endregion


        #region {Protected Methods}

        /// <summary>
        /// Adds provider specific logic for Execution Request (order routing) verification.
        /// </summary>
        /// <param name="command">Execution Command</param>
        /// <returns>Error message, or null if Order Request verified OK.</returns>
        protected override string VerifyExecutionRequest(ExecutionCommand command)
        {
            // Only the last failing check is reported; an unsupported type overwrites an
            // unsupported side message.
            string error = null;

            // Verify Side
            if (FixTypeConverter.Side.Convert(command.Side) == null)
            {
                error = $"Unsupported order side - {command.Side}";
            }

            // Verify Type
            switch (command.OrdType)
            {
                case OrderType.Market:
                case OrderType.Limit:
                case OrderType.Stop:
                    break;

                default:
                    error = $"Unsupported order type - {command.OrdType}";
                    break;
            }

            return error;
        }

        /// <summary>
        /// Creates FIX (Client > Server) protocol and provider specific Execution Request (order routing) message.
        /// </summary>
        /// <param name="command">Execution Command</param>
        /// <param name="clOrdId">order identifiers</param>
        /// <param name="origClOrdId">original order identifiers</param>
        /// <returns>Protocol and provider specific Execution Request (order routing) message</returns>
        protected override Message GetExecutionRequest(ExecutionCommand command, string clOrdId, string origClOrdId = null)
        {

            // A command without a set time (default DateTime) falls back to the framework clock.
            DateTime transactTime = (command.DateTime > default(DateTime)) ? command.DateTime : this.Framework.Clock.DateTime;

            string msgType;

            switch (command.Type)
            {
                case ExecutionCommandType.NewOrder:
                    msgType = "D"; // New Order - Single
                    break;

                case ExecutionCommandType.OrderCancel:
                    msgType = "F"; // Order Cancel Request
                    break;

                case ExecutionCommandType.OrderReplace:
                    msgType = "G"; // Order Cancel / Replace Request
                    break;

                default:
                    // Unknown command types yield no message rather than an exception.
                    return null;
            }

            Message message = this.GetMessage(msgType);
            message.SetField(new ClOrdID(clOrdId));
            // Only cancel and replace carry an original ClOrdID; an empty value leaves the tag out
            // entirely.
            if (!String.IsNullOrEmpty(origClOrdId))
            {
                message.SetField(new OrigClOrdID(origClOrdId));
            }

            message.SetField(new HandlInst('1')); // Automated execution, private
            message.SetField(new Symbol(command.Instrument.GetSymbol(this.Provider.Id)));
            // TransactTime must be sent in UTC; ToUniversalTime treats an unspecified-kind time as
            // local.
            message.SetField(new TransactTime(transactTime.ToUniversalTime()));            
            message.SetField(new OrderQty(command.Qty));

            char? side = FixTypeConverter.Side.Convert(command.Side);
            char? ordType = FixTypeConverter.OrdType.Convert(command.OrdType);
            // The guard runs after the common fields are set, so a null return discards the partly
            // built message.
            if (side == null || ordType == null)
            {
                return null;
            }
            message.SetField(new Side((char)side));
            message.SetField(new OrdType((char)ordType));

            // Market and limit orders go out as Day, stop orders as Good Till Cancel; any other
            // type returns null, matching VerifyExecutionRequest.
            switch (command.OrdType)
            {
                case OrderType.Market:
                    message.SetField(new QuickFix.Fields.TimeInForce('0')); // Day
                    break;

                case OrderType.Limit:
                    // The casts throw if Price or StopPx is null for a limit or stop order.
                    message.SetField(new Price((decimal)command.Price));
                    message.SetField(new QuickFix.Fields.TimeInForce('0')); // Day
                    break;

                case OrderType.Stop:
                    message.SetField(new StopPx((decimal)command.StopPx));
                    message.SetField(new QuickFix.Fields.TimeInForce('1')); // Good Till Cancel
                    break;
                default:
                    return null;
            }

            // Return
            return message;
        }

        /// <summary>
        /// Sets necessary data to an Executions messages (NewOrder, OrderCancel, OrderReplace)
        /// </summary>
        /// <param name="message"></param>
        /// <param name="sessionInfo"></param>
        private void SetExecutionMessagesData(Message message, ITakerSessionInfo sessionInfo)
        {
            // Sessions of any other taker type are left untouched, so no account or trader ID is
            // added.
            DriveWealthSessionInfo sessInfo = sessionInfo as DriveWealthSessionInfo;
            if (sessInfo == null) { return; }

            // Set message fields
            message.SetField(new Account(sessInfo.Account));
            // The trader identifier tag is only sent when a user ID is configured; Account is
            // always set, even when empty.
            if (!String.IsNullOrEmpty(sessInfo.UserId))
            {
                message.SetField(new StringField(DriveWealthTags.TraderIdentifier, sessInfo.UserId));
            }
        }
        #endregion
    }
}
