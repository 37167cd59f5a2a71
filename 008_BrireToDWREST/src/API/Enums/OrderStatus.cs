/*
 * Order state codes that share OrderExecutionType's numeric values member by member, though
 * Canceled is spelled differently.
 */
using static BrireTo.DW.REST.API.Enums.OrderExecutionType;

namespace BrireTo.DW.REST.API.Enums
{
    internal enum OrderStatus
    {
        New = 0,
        PartialFill = 1,
        Fill = 2,
        Canceled = 4,
        Rejected = 8,
    }
}
