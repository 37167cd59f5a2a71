/*
 * String codes for the account trading mode: C for cash, M for margin.
 */
using static BrireTo.DW.REST.API.Enums.SessionLanguageId;

namespace BrireTo.DW.REST.API.Enums
{
    internal static class AccountTradingType
    {
        public const string Cash = "C";
        public const string Margin = "M";
    }
}
