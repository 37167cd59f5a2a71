/*
 * Closed set of four account identifier kinds, each with a name equal to its value; the converter
 * attribute makes Json.NET read and write an instance as that string value. The ModulrAccount
 * constructor accepts only SCAN and IBAN and checks the matching account fields for each.
 */
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Banks.Modulr.Accounts
{
    [JsonConverter(typeof(SmartEnumValueConverter<ModulrAccountIdentifierType, string>))]
    public class ModulrAccountIdentifierType : SmartEnumBase<ModulrAccountIdentifierType, string>
    {
        private ModulrAccountIdentifierType(string name, string value) : base(name, value)
        {
        }

        public static readonly ModulrAccountIdentifierType
            SCAN = new ModulrAccountIdentifierType("SCAN", "SCAN");
        
        public static readonly ModulrAccountIdentifierType
            IBAN = new ModulrAccountIdentifierType("IBAN", "IBAN");
        
        public static readonly ModulrAccountIdentifierType
            DD = new ModulrAccountIdentifierType("DD", "DD");
        
        public static readonly ModulrAccountIdentifierType
            INTL = new ModulrAccountIdentifierType("INTL", "INTL");
    }
}
