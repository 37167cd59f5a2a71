/*
 * String smart enum of the three legal entity codes GB, NL and IE, serialised to JSON by value;
 * ModulrUser's constructor rejects a null legal entity, so each user built through it carries one
 * of these.
 */
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Banks.Modulr.Users
{
    [JsonConverter(typeof(SmartEnumValueConverter<ModulrUserLegalEntity, string>))]
    public class ModulrUserLegalEntity : SmartEnumBase<ModulrUserLegalEntity, string>
    {
        private ModulrUserLegalEntity(string name, string value)
            : base(name, value)
        {
        }

        public static readonly ModulrUserLegalEntity GB =
            new ModulrUserLegalEntity("GB", "GB");

        public static readonly ModulrUserLegalEntity NL =
            new ModulrUserLegalEntity("NL", "NL");

        public static readonly ModulrUserLegalEntity IE =
            new ModulrUserLegalEntity("IE", "IE");
    }
}
