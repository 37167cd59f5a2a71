/*
 * Subscription state for one symbol: the request id reused to stop the subscription and a tracker
 * that rebuilds each snapshot.
 */
using BrireTo.Providers;

namespace BrireTo.HS
{
    class MDRecord : MarketDataRecord
    {
        public MDRecord(Instrument instrument, string mdReqID)
            : base(instrument)
        {
            this.MDReqID = mdReqID;
            this.Tracker = new MDTracker();
        }

        public string MDReqID { get; private set; }
        public MDTracker Tracker { get; private set; }
    }
}
