/*
 * Instrument trading states from Inactive (0) to CloseOnly (2), with All as -1.
 */
namespace BrireTo.DW.REST.API.Enums
{
    internal enum InstrumentTradeStatus
    {
        All = -1,
        Inactive = 0,
        Active = 1,
        CloseOnly = 2,
    }
}
