/*
 * Writes each trade as one CSV row of time, provider id, price, size and direction, in header
 * order.
 */
using System;
using BrireTo.Data;

namespace BrireTo.Shared.Data.Export.CSV
{
    class TradeExporter : DataExporter
    {
        public override string[] GetHeader()
        {
            return new string[] { "DateTime", "Provider", "Price", "Size", "Direction" };
        }

        public override string[] DataObjectToString(DataObject obj)
        {
            Trade trade = (Trade)obj;

            // A non-Trade object makes the cast above throw, and Direction is written as its
            // ToString text.
            return new string[] { DateTimeToString(trade.DateTime, false), trade.ProviderId.ToString(), 
                DoubleToString(trade.Price), trade.Size.ToString(), trade.Direction.ToString() };
        }
    }
}
