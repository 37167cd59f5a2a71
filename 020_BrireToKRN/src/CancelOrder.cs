/*
 * Request id, token and TXID for cancelling one order.
 */
namespace BrireTo.KRN
{
    internal struct CancelOrder
    {
        public int ReqId;
        public string Token;
        public string TXID;
    }
}
