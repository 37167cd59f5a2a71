/*
 * String names for the stock and ETF instrument categories.
 */
namespace BrireTo.DW.REST.API.Enums
{
    internal static class InstrumentCategory
    {
        public const string Stock = "Stock";
        public const string ETF = "ETF";
    }
}
