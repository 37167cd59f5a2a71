/*
 * Numeric instrument type codes: equity is 6 and ETF is 7.
 */
using static BrireTo.DW.REST.API.Enums.InstrumentCategory;

namespace BrireTo.DW.REST.API.Enums
{
    internal enum InstrumentType
    {
        Equity = 6,
        ETF = 7,
    }
}
