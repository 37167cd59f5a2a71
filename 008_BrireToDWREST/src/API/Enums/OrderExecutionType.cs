/*
 * Order execution event codes; the values 0, 1, 2, 4 and 8 are not contiguous.
 */
namespace BrireTo.DW.REST.API.Enums
{
    internal enum OrderExecutionType
    {
        New = 0,
        PartialFill = 1,
        Fill = 2,
        Cancelled = 4,
        Rejected = 8
    }
}
