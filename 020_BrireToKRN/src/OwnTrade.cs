/*
 * Trade record linking a trade ID to an order TXID.
 */
namespace BrireTo.KRN
{
    internal struct OwnTrade
    {
        public string TradeID;
        public string OrderTXID;
        public decimal? Price;
        public decimal? Vol;
    }
}
