/*
 * Enumerates the start pages as smart-enum values. The private constructor means only Fiat,
 * Crypto, Trading and Admin exist, each with a label ending in "Page" and a short value.
 */
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Settings
{
    public sealed class StartPage : StringSmartEnumBase<StartPage>
    {
        private StartPage(string name, string value) : base(name, value)
        {
        }

        public static readonly StartPage Fiat = new("Fiat Page", "Fiat");
        public static readonly StartPage Crypto = new("Crypto Page", "Crypto");
        public static readonly StartPage Trading = new("Trading Page", "Trading");
        public static readonly StartPage Admin = new("Admin Page", "Admin");
    }
}
