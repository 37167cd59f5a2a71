/*
 * Builds a Quote from one row's bid and ask prices and sizes. Both sides share the row's
 * timestamp, and the two integer arguments after it are zero.
 */
using System;

namespace BrireTo.Shared.Data.Import.CSV
{
    internal class QuoteEngine : Engine
    {
        protected override DataObject Process()
        {
            DateTime timestamp = GetDateTime();
            double bid = GetDoubleValue(ColumnType.Bid);
            double ask = GetDoubleValue(ColumnType.Ask);
            int bidSize = GetInt32Value(ColumnType.BidSize);
            int askSize = GetInt32Value(ColumnType.AskSize);

            return new Quote(new Bid(timestamp, 0, 0, bid, bidSize), new Ask(timestamp, 0, 0, ask, askSize));
        }
    }
}
