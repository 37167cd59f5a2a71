/*
 * Closed set of ten Modulr user types as a string smart enum with matching names and values,
 * serialised to JSON by value. ModulrUser requires one at construction and never changes it
 * afterwards, since its Type setter is private and no method assigns it.
 */
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Banks.Modulr.Users
{
    [JsonConverter(typeof(SmartEnumValueConverter<ModulrUserType, string>))]
    public class ModulrUserType : SmartEnumBase<ModulrUserType, string>
    {
        private ModulrUserType(string name, string value)
            : base(name, value)
        {
        }

        public static readonly ModulrUserType LLC =
            new ModulrUserType("LLC", "LLC");

        public static readonly ModulrUserType PLC =
            new ModulrUserType("PLC", "PLC");

        public static readonly ModulrUserType SOLETRADER =
            new ModulrUserType("SOLETRADER", "SOLETRADER");

        /// <summary>
        /// OPARTNRSHP and LPARTNRSHP must stay exactly as written, because the converter looks
        /// members up by this value string.
        /// </summary>
        public static readonly ModulrUserType OPARTNRSHP =
            new ModulrUserType("OPARTNRSHP", "OPARTNRSHP");

        public static readonly ModulrUserType LPARTNRSHP =
            new ModulrUserType("LPARTNRSHP", "LPARTNRSHP");

        public static readonly ModulrUserType LLP =
            new ModulrUserType("LLP", "LLP");

        public static readonly ModulrUserType CHARITY =
            new ModulrUserType("CHARITY", "CHARITY");

        public static readonly ModulrUserType INDIVIDUAL =
            new ModulrUserType("INDIVIDUAL", "INDIVIDUAL");

        public static readonly ModulrUserType PCM_INDIVIDUAL =
            new ModulrUserType("PCM_INDIVIDUAL", "PCM_INDIVIDUAL");

        public static readonly ModulrUserType PCM_BUSINESS =
            new ModulrUserType("PCM_BUSINESS", "PCM_BUSINESS");
    }
}
