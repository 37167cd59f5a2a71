/*
 * Holds one single-instrument historical data request, set at construction and not replaced
 * afterward.
 */
using BrireTo.IB.Messages;

namespace BrireTo.IB
{
    internal class HistoricalDataRecord
    {
        public HistoricalDataRecord(HistoricalDataSingleInstrumentRequest request)
        {
            this.Request = request;
        }

        public HistoricalDataSingleInstrumentRequest Request { get; private set; }
    }
}
