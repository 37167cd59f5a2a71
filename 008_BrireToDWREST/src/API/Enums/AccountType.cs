/*
 * Numeric codes that tell practice accounts (1) apart from live accounts (2).
 */
namespace BrireTo.DW.REST.API.Enums
{
    internal enum AccountType
    {
        Practice = 1,
        Live = 2,
    }
}
