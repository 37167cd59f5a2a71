/*
 * Per-instrument cache of the last sale time, bid and ask, used to detect changes. All fields
 * start at MinValue or zero.
 */
using System;
using BrireTo.Providers;

namespace BrireTo.FIN
{
    internal class RealtimeDataRecord : MarketDataRecord
    {
        public RealtimeDataRecord(Instrument instrument) : base(instrument)
        {
            // Because of these starting values, the first later sale time, or the first nonzero
            // price, counts as a change.
            LastSaleTime = DateTime.MinValue;
            BidPrice = 0;
            AskPrice = 0;
            BidSize = 0;
            AskSize = 0;
        }

        public DateTime LastSaleTime { get; set; }
        public double BidPrice { get; set; }
        public double AskPrice { get; set; }
        public int BidSize { get; set; }
        public int AskSize { get; set; }
    }
}
