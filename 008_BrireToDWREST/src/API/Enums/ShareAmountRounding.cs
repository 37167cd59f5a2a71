/*
 * Share amount rounding mode names; only NEAREST is defined.
 */
using static BrireTo.DW.REST.API.Enums.Side;

namespace BrireTo.DW.REST.API.Enums
{
    internal static class ShareAmountRounding
    {
        public const string Nearest = "NEAREST";
    }
}
