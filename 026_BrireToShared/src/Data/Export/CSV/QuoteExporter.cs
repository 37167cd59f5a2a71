/*
 * Writes each quote as one CSV row of time, best bid price and size, then best ask price and size.
 */
using System;
using BrireTo.Data;

namespace BrireTo.Shared.Data.Export.CSV
{
    class QuoteExporter : DataExporter
    {
        public override string[] GetHeader()
        {
            return new string[] { "DateTime", "Bid", "BidSize", "Ask", "AskSize" };
        }

        public override string[] DataObjectToString(DataObject obj)
        {
            // The cast throws for any object that is not a Quote.
            Quote quote = (Quote)obj;

            return new string[] { DateTimeToString(obj.DateTime, false), DoubleToString(quote.Bid.Price), 
                quote.Bid.Size.ToString(), DoubleToString(quote.Ask.Price), quote.Ask.Size.ToString() };
        }
    }
}
