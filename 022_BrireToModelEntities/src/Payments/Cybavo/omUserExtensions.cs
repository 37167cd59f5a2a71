/*
 * Returns an account's memo value, which is its Id as a string: Id 42 gives "42". A null account
 * throws.
 */
using BrireTo.Model.Entities.Users;
using EnsureThat;

namespace BrireTo.Model.Entities.Payments.Cybavo
{
    public static class omUserExtensions
    {
        public static string GetMemoValue(this omUser account)
        {
            EnsureArg.IsNotNull(account, nameof(account));
            return $"{account.Id}";
        }
    }
}
