/*
 * Session login state codes; LoggedIn (1) is the only value defined.
 */
using static BrireTo.DW.REST.API.Enums.ShareAmountRounding;

namespace BrireTo.DW.REST.API.Enums
{
    internal enum SessionLoginState
    {
        LoggedIn = 1,
    }
}
