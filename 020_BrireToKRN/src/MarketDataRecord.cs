/*
 * Extends the provider's market-data record with an optional book depth; when a depth is given, it
 * creates price-keyed bid and ask lists, with bids sorted highest price first and asks lowest
 * first.
 */
using System.Collections.Generic;
using BrireTo.Providers;

namespace BrireTo.KRN
{
    class MarketDataRecord : BrireTo.Providers.MarketDataRecord
    {
        public MarketDataRecord(Instrument instrument, int? depth)
            : base(instrument)
        {
            Depth = depth;
            // With a null depth, Bids and Asks stay null, so callers must check Depth before
            // touching the book.
            if (depth != null)
            {
                Bids = new SortedList<decimal, decimal>(new PriceComparer(PriceSortOrder.Descending));
                Asks = new SortedList<decimal, decimal>(new PriceComparer(PriceSortOrder.Ascending));
            }
        }

        public int? Depth { get; private set; }
        public SortedList<decimal, decimal> Bids { get; private set; }
        public SortedList<decimal, decimal> Asks { get; private set; }

        public decimal PrevBid { get; set; }
        public decimal PrevAsk { get; set; }
        public decimal PrevBidVolume { get; set; }
        public decimal PrevAskVolume { get; set; }
    }
}
