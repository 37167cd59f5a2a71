/*
 * Defines the currencies allowed with Modulr. The private constructor limits instances to EUR and
 * GBP, each using the code as both name and value.
 */
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Settings
{
    public sealed class ModulrAllowedCurrency : StringSmartEnumBase<ModulrAllowedCurrency>
    {
        private ModulrAllowedCurrency(string name, string value) : base(name, value)
        {
        }

        public static readonly ModulrAllowedCurrency EUR = new("EUR","EUR");
        public static readonly ModulrAllowedCurrency GBP = new("GBP","GBP");
    }
}
