/*
 * Lists the user roles as a string smart enum in which every member's name and value are the same
 * text. The attribute makes Json.NET write and read a role as its value string, e.g. Level2 as
 * "Level2".
 */
using Ardalis.SmartEnum;
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;

namespace BrireTo.Model.Entities.Users
{
    [JsonConverter(typeof(SmartEnumValueConverter<UserRoles, string>))]
    public sealed class UserRoles : SmartEnum<UserRoles, string>
    {
        private UserRoles(string name, string value) : base(name, value)
        {
        }

        /// <summary>
        /// Lookups by name or value rely on these strings, so renaming a member changes its stored
        /// and serialized form.
        /// </summary>
        public static readonly UserRoles Visitor = new UserRoles(nameof(Visitor), nameof(Visitor));
        public static readonly UserRoles Trial = new UserRoles(nameof(Trial), nameof(Trial));
        public static readonly UserRoles Level1 = new UserRoles(nameof(Level1), nameof(Level1));
        public static readonly UserRoles Level2 = new UserRoles(nameof(Level2), nameof(Level2));
        public static readonly UserRoles Level3 = new UserRoles(nameof(Level3), nameof(Level3));
        public static readonly UserRoles Wallet = new UserRoles(nameof(Wallet), nameof(Wallet));
        public static readonly UserRoles Trading = new UserRoles(nameof(Trading), nameof(Trading));
        public static readonly UserRoles Investments = new UserRoles(nameof(Investments), nameof(Investments));
        public static readonly UserRoles Payments = new UserRoles(nameof(Payments), nameof(Payments));
        public static readonly UserRoles Review = new UserRoles(nameof(Review), nameof(Review));
    }
}
