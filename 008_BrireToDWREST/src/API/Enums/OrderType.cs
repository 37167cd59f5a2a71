/*
 * Order type codes: market is 1, limit is 2 and stop is 3.
 */
namespace BrireTo.DW.REST.API.Enums
{
    internal enum OrderType
    {
        Market = 1,
        Limit = 2,
        Stop = 3,
    }
}
