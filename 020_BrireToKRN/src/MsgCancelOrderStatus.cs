/*
 * Cancel-order reply carrying only the shared request id, status and error fields.
 */
namespace BrireTo.KRN
{
    class MsgCancelOrderStatus : OrderStatusMessageBase
    {
    }
}
