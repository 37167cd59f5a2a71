/*
 * An InstrumentRecord for market depth, adding nothing to its base.
 */
namespace BrireTo.IB
{
    internal class MarketDepthRecord : InstrumentRecord
    {
        public MarketDepthRecord(Instrument instrument) : base(instrument) { }
    }
}
