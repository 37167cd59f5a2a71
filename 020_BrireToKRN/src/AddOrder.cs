/*
 * Order request fields; Price is nullable so it can be left out, unlike Volume.
 */
namespace BrireTo.KRN
{
    internal struct AddOrder
    {
        public int ReqId;
        public string Token;
        public string OrderType;
        public string Type;
        public string Pair;
        public decimal? Price;
        public decimal Volume;
    }
}
