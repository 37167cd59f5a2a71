/*
 * Closed list of thirteen associate roles as a string smart enum, where each member's name and
 * value are the same text. The JSON converter reads and writes a member by that value string, so
 * changing a value string changes the serialised form. The private constructor means these static
 * fields are the only members.
 */
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Banks.Modulr.Users
{
    [JsonConverter(typeof(SmartEnumValueConverter<ModulrUserAssociateType, string>))]
    public class ModulrUserAssociateType : SmartEnumBase<ModulrUserAssociateType, string>
    {
        private ModulrUserAssociateType(string name, string value)
            : base(name, value)
        {
        }

        /// <summary>
        /// Every declaration below passes the same string twice; keep the two equal so that lookups
        /// by name and by value give the same member.
        /// </summary>
        public static readonly ModulrUserAssociateType DIRECTOR =
            new ModulrUserAssociateType("DIRECTOR", "DIRECTOR");

        public static readonly ModulrUserAssociateType PARTNER =
            new ModulrUserAssociateType("PARTNER", "PARTNER");

        public static readonly ModulrUserAssociateType CSECRETARY =
            new ModulrUserAssociateType("CSECRETARY", "CSECRETARY");

        /// <summary>
        /// SOLETRADER, INDIVIDUAL and PCM_INDIVIDUAL use the same strings as members of
        /// ModulrUserType, but each belongs to its own type and is parsed by that type's converter.
        /// </summary>
        public static readonly ModulrUserAssociateType SOLETRADER =
            new ModulrUserAssociateType("SOLETRADER", "SOLETRADER");

        public static readonly ModulrUserAssociateType BENE_OWNER =
            new ModulrUserAssociateType("BENE_OWNER", "BENE_OWNER");

        public static readonly ModulrUserAssociateType C_INTEREST =
        new ModulrUserAssociateType("C_INTEREST", "C_INTEREST");

        public static readonly ModulrUserAssociateType INDIVIDUAL =
            new ModulrUserAssociateType("INDIVIDUAL", "INDIVIDUAL");

        public static readonly ModulrUserAssociateType PCM_INDIVIDUAL =
            new ModulrUserAssociateType("PCM_INDIVIDUAL", "PCM_INDIVIDUAL");

        public static readonly ModulrUserAssociateType SIGNATORY =
            new ModulrUserAssociateType("SIGNATORY", "SIGNATORY");

        public static readonly ModulrUserAssociateType TRUST_SETTLOR =
            new ModulrUserAssociateType("TRUST_SETTLOR", "TRUST_SETTLOR");

        public static readonly ModulrUserAssociateType TRUST_BENEFICIARY =
            new ModulrUserAssociateType("TRUST_BENEFICIARY", "TRUST_BENEFICIARY");

        public static readonly ModulrUserAssociateType TRUST_TRUSTEE =
            new ModulrUserAssociateType("TRUST_TRUSTEE", "TRUST_TRUSTEE");

        public static readonly ModulrUserAssociateType PREQUALIFIED =
            new ModulrUserAssociateType("PREQUALIFIED", "PREQUALIFIED");
    }
}
