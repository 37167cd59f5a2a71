/*
 * Tells whether an account is self-directed (0) or managed (1).
 */
namespace BrireTo.DW.REST.API.Enums
{
    internal enum AccountMgmtType
    {
        SelfDirected = 0,
        Managed = 1
    }
}
