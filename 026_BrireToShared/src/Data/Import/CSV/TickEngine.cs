/*
 * Builds one tick from a row, choosing Bid, Ask or Trade by the type code given to the
 * constructor. Provider, price and size are read for every code.
 */
using System;

namespace BrireTo.Shared.Data.Import.CSV
{
    internal class TickEngine : Engine
    {
        private byte dataType;

        public TickEngine(byte dataType)
        {
            this.dataType = dataType;
        }

        protected override DataObject Process()
        {
            DateTime timestamp = GetDateTime();
            int provider = GetInt32Value(ColumnType.Provider);
            double price = GetDoubleValue(ColumnType.Price);
            int size = GetInt32Value(ColumnType.Size);

            // Codes 2, 3 and 4 map to Bid, Ask and Trade. Any other code returns null after the
            // common columns have been read.
            switch (dataType)
            {
                case 2:

                    return new Bid(timestamp, provider, 0, price, size);

                case 3:

                    return new Ask(timestamp, provider, 0, price, size);

                case 4:

                    // Only trades read the direction column, passing -1 as the helper's second
                    // argument.
                    sbyte direction = GetSByteValue(ColumnType.Direction, -1);

                    return new Trade(timestamp, provider, 0, price, size, direction);

                default:
                    break;
            }

            return null;
        }
    }
}
