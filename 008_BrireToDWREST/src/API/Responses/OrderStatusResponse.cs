/*
 * Typed reply to OrderStatusRequest; the generic base passes the body to JsonSerializer with Order
 * as the target type.
 */
namespace BrireTo.DW.REST.API.Responses
{
    using Enums;
    using Items;
    using Requests;

    internal class OrderStatusResponse : REST.Items.Response<OrderStatusRequest, Order>
    {
        public override ApiMessageType Type => ApiMessageType.OrderStatus;
    }
}
