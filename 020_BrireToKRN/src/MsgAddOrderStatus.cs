/*
 * Add-order reply that also exposes the returned txid string.
 */
namespace BrireTo.KRN
{
    class MsgAddOrderStatus : OrderStatusMessageBase
    {
        public string TXID => container.Value<string>("txid");
    }
}
