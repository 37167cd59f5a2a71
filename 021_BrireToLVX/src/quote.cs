/*
 * Pairs a bid and an ask price entry, and QuoteTable maps string keys to such pairs.
 */
using System.Collections.Generic;

namespace BrireTo.LVX
{
    internal class Quote
    {
        public priceObj Bid { get; set; }

        public priceObj Ask { get; set; }
    }

    internal class QuoteTable : Dictionary<string, Quote>
    {
    }

}
