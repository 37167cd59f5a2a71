/*
 * Order description fields; only Price is a nullable value.
 */
namespace BrireTo.KRN
{
    internal struct OpenOrderDescr
    {
        public string Pair;
        public string Type;
        public string OrderType;
        public decimal? Price;
        public string Order;
    }
}
