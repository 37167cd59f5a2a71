/*
 * Holds the routing values that TryGetRoute derives from an instrument and that
 * SetInstrumentFields copies into FIX fields; null members are omitted.
 */
namespace BrireTo.BBG.FIX
{
    internal class BloombergRoute
    {
        public string DeliverToLocationID { get; set; }
        public string Symbol { get; set; }
        public string SecurityType { get; set; }
        public string SecurityExchange { get; set; }
        public string Currency { get; set; }
        public string SecurityID { get; set; }
        public string SecurityIDSource { get; set; }
    }
}
