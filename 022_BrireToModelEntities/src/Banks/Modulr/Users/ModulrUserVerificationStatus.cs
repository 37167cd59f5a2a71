/*
 * String smart enum of six verification states, each with the same name and value, read and
 * written in JSON by that value. ModulrUser requires a non-null one when constructed and has no
 * method that changes it, so a ModulrUser keeps the state it was created with.
 */
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Banks.Modulr.Users
{
    [JsonConverter(typeof(SmartEnumValueConverter<ModulrUserVerificationStatus, string>))]
    public class ModulrUserVerificationStatus : SmartEnumBase<ModulrUserVerificationStatus, string>
    {
        private ModulrUserVerificationStatus(string name, string value)
            : base(name, value)
        {
        }

        /// <summary>
        /// Listing order carries no meaning here: ModulrUser takes whatever member its caller
        /// passes.
        /// </summary>
        public static readonly ModulrUserVerificationStatus UNVERIFIED =
            new ModulrUserVerificationStatus("UNVERIFIED", "UNVERIFIED");

        public static readonly ModulrUserVerificationStatus VERIFIED =
            new ModulrUserVerificationStatus("VERIFIED", "VERIFIED");

        public static readonly ModulrUserVerificationStatus EXVERIFIED =
            new ModulrUserVerificationStatus("EXVERIFIED", "EXVERIFIED");

        public static readonly ModulrUserVerificationStatus REFERRED =
            new ModulrUserVerificationStatus("REFERRED", "REFERRED");

        public static readonly ModulrUserVerificationStatus DECLINED =
            new ModulrUserVerificationStatus("DECLINED", "DECLINED");

        public static readonly ModulrUserVerificationStatus REVIEWED =
            new ModulrUserVerificationStatus("REVIEWED", "REVIEWED");
    }
}
