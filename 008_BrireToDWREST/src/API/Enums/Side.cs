/*
 * Order side codes as one-letter strings: B buys and S sells.
 */
using static BrireTo.DW.REST.API.Enums.AccountMgmtType;

namespace BrireTo.DW.REST.API.Enums
{
    internal static class Side
    {
        public const string Buy = "B";
        public const string Sell = "S";
    }
}
