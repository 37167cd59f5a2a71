/*
 * Writes each tick as one CSV row of time, provider id, price and size, in the order of the four
 * header names.
 */
using System;
using BrireTo.Data;

namespace BrireTo.Shared.Data.Export.CSV
{
    class TickExporter : DataExporter
    {
        public override string[] GetHeader()
        {
            return new string[] { "DateTime", "Provider", "Price", "Size"};
        }

        public override string[] DataObjectToString(DataObject obj)
        {
            // An object of any other type throws on this cast.
            Tick tick = (Tick)obj;

            return new string[] { DateTimeToString(tick.DateTime, false), tick.ProviderId.ToString(), 
                DoubleToString(tick.Price), tick.Size.ToString()};
        }
    }
}
