/*
 * Time-in-force codes: Day is 0 and good-till-cancelled (GTC) is 1.
 */
using static BrireTo.DW.REST.API.Enums.OrderStatus;

namespace BrireTo.DW.REST.API.Enums
{
    internal enum OrderTimeInForce
    {
        Day = 0,
        GTC = 1,
    }
}
