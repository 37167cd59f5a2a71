/*
 * Holds bid, ask and trade entries for one provider and instrument, each created at construction
 * as a zeroed placeholder stamped DateTime.MinValue.
 */
using System;
using BrireTo.Providers;

namespace BrireTo.SI
{
    class MarketDataRecord : BrireTo.Providers.MarketDataRecord
    {
        public MarketDataRecord(int providerId, Instrument instrument)
            : base(instrument)
        {
            this.Bid = new Bid(DateTime.MinValue, providerId, instrument.Id, 0, (decimal)0);
            this.Ask = new Ask(DateTime.MinValue, providerId, instrument.Id, 0, (decimal)0);
            this.Trade = new Trade(DateTime.MinValue, providerId, instrument.Id, 0, (decimal)0);
        }
        public Bid Bid
        {
            get;
            // The private setter means outside code can read the entry but cannot replace it.
            private set;
        }
        public Ask Ask
        {
            get;
            private set;
        }
        public Trade Trade
        {
            get;
            private set;
        }
    }
}
