/*
 * Closed set of bank code types, ABA and CHIPS, built on the project's string smart enum base;
 * each member's name equals its value, and the JSON converter reads and writes members by that
 * value string.
 */
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Banks.Modulr.Payments
{
    [JsonConverter(typeof(SmartEnumValueConverter<ModulrBankCodeType, string>))]
    public class ModulrBankCodeType : SmartEnumBase<ModulrBankCodeType, string>
    {
        private ModulrBankCodeType(string name, string value)
            : base(name, value)
        {
        }

        public static readonly ModulrBankCodeType ABA =
            new ModulrBankCodeType("ABA", "ABA");

        public static readonly ModulrBankCodeType CHIPS =
            new ModulrBankCodeType("CHIPS", "CHIPS");
    }
}
