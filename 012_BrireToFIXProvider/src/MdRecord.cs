/*
 * A per-instrument market-data record that carries its MdData settings and its own MdTracker for
 * keeping the book.
 */
using BrireTo.Providers;

namespace BrireTo.FIXProvider
{
    public class MdRecord : MarketDataRecord
    {
        public readonly MdData Data;
        public readonly MdTracker Tracker;

        public MdRecord(Instrument instrument, MdData data) 
            : base(instrument)
        {
            Data = data;
            Tracker = new MdTracker();
        }
    }
}
