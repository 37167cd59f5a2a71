/*
 * Base market data request record with a fixed ID and instrument, plus virtual depth and update
 * type properties that subclasses can override.
 */
using BrireTo.FIXBaseProviders.Constants;

namespace BrireTo.FIXBaseProviders.Items
{
    public class MdRecord
    {
		public readonly string Id;
        public readonly Instrument Instrument;
        public virtual int MarketDepth { get; set; }
        public virtual MarketDataUpdateType MarketDataUpdate { get; set; }

		public MdRecord(string id, Instrument instrument)
        {
			Id = id;
            Instrument = instrument;
        }
    }
}
