/*
 * Typed reply to CancelOrderRequest; the generic base passes the body to JsonSerializer with Error
 * as the target type.
 */
namespace BrireTo.DW.REST.API.Responses
{
    using Enums;
    using Items;
    using Requests;
    using Error = Items.Error;

    internal class CancelOrderResponse : REST.Items.Response<CancelOrderRequest, Error>
    {
        public override ApiMessageType Type => ApiMessageType.CancelOrder;
    }
}
