/*
 * Typed reply to CreateOrderRequest; the generic base passes the body to JsonSerializer with
 * ExecutionReport as the target type.
 */
namespace BrireTo.DW.REST.API.Responses
{
    using Enums;
    using Items;
    using Requests;

    internal class CreateOrderResponse : REST.Items.Response<CreateOrderRequest, ExecutionReport>
    {
        public override ApiMessageType Type => ApiMessageType.CreateOrder;
    }
}
