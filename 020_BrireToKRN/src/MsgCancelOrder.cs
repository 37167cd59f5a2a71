/*
 * Builds the cancelOrder request; the single txid is sent wrapped in a one-element array.
 */
namespace BrireTo.KRN
{
    class MsgCancelOrder : OrderMessageBase
    {
        public MsgCancelOrder(CancelOrder order)
            : base("cancelOrder", order.Token)
        {
            Add("reqid", order.ReqId);
            Add("txid", new[] { order.TXID });
        }
    }
}
