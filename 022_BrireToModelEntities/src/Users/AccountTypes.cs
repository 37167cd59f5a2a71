using System;
using System.Linq;
using Ardalis.SmartEnum;

namespace BrireTo.Model.Entities.Users
{
    /// <summary>
    /// The values of omUser.UserType, in the order of the admin protocol's account type filter.
    /// </summary>
    public static class AccountType
    {
        public const byte Standard = 0;
        public const byte Fiat = 1;
        public const byte FiatWallet = 2;
        public const byte Crypto = 3;
        public const byte CryptoWallet = 4;
        public const byte Yield = 5;
        public const byte Card = 6;
        public const byte Margin = 7;
        public const byte IM = 8;
        public const byte Investment = 9;
    }

    /// <summary>
    /// Rights within the admin area, held as AdminRole claims by users of the Admin role.
    /// </summary>
    public sealed class AdminRoles : SmartEnum<AdminRoles, string>
    {
        private AdminRoles(string name, string value) : base(name, value)
        {
        }

        public static readonly AdminRoles SuperAdmin = new AdminRoles(nameof(SuperAdmin), nameof(SuperAdmin));
        public static readonly AdminRoles Compliance = new AdminRoles(nameof(Compliance), nameof(Compliance));
    }

    /// <summary>
    /// What enhanced due diligence asks of the user next.
    /// </summary>
    public enum EDDResult
    {
        OK,
        Level1Redirect,
        Level2ShowAlert,
    }

    public static class omUserItemExtensions
    {
        /// <summary>
        /// The value of the account's item of that name, or null when it has none.
        /// </summary>
        public static String GetItemOrDefault(this omUser user, String name)
        {
            return user.Items.FirstOrDefault(item => item.Name == name)?.Value;
        }
    }
}
