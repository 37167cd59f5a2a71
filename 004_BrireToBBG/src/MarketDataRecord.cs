/*
 * Provider MarketDataRecord for an instrument, adding nothing beyond the base constructor.
 */
using Bloomberglp.Blpapi;
using BrireTo.Providers;

namespace BrireTo.BBG
{
    class MarketDataRecord : BrireTo.Providers.MarketDataRecord
    {
        public MarketDataRecord(Instrument instrument) : base(instrument)
        {
        }
    }
}
