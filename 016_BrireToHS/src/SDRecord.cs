/*
 * A symbol and its decimal places, set only by the constructor and used to build spot instruments.
 */
namespace BrireTo.HS
{
    class SDRecord
    {
        public SDRecord(string symbol, decimal decimalPlaces)
        {
            Symbol = symbol;
            DecimalPlaces = decimalPlaces;
        }

        public string Symbol { get; private set; }
        public decimal DecimalPlaces { get; private set; }
    }
}
