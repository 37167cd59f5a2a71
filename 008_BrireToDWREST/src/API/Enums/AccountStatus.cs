/*
 * Account lifecycle codes; the values jump from 3 straight to 9 for Closed.
 */
namespace BrireTo.DW.REST.API.Enums
{
    internal enum AccountStatus
    {
        Pending = 1,
        Open = 2,
        OpenNoNewTrades = 3,
        Closed = 9,
    }
}
