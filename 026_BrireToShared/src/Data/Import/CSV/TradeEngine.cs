/*
 * Builds a Trade from one row's time, provider, price, size and direction. Unlike TickEngine, it
 * yields a trade for every row. Direction is read with -1 as the helper's second argument.
 */
using System;

using BrireTo.Shared.Extensions;

namespace BrireTo.Shared.Data.Import.CSV
{
    internal class TradeEngine : Engine
    {
        protected override DataObject Process()
        {
            DateTime timestamp = GetDateTime();
            int provider = GetInt32Value(ColumnType.Provider);
            double price = GetDoubleValue(ColumnType.Price);
            int size = GetInt32Value(ColumnType.Size);
            sbyte direction = GetSByteValue(ColumnType.Direction, -1);

            return new Trade(timestamp, provider, 0, price, size, direction);
        }
    }
}
