/*
 * String smart enum of Stylopay KYC statuses, serialized by Json.NET as the value string through
 * the JsonConverter attribute. StylopayRegistration reads these together with the compliance
 * status to decide the KYC outcome.
 */
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Cards.Stylopay
{
    [JsonConverter(typeof(SmartEnumValueConverter<StylopayKYCStatus, string>))]
    public class StylopayKYCStatus : SmartEnumBase<StylopayKYCStatus, string>
    {
        public StylopayKYCStatus(string name, string value) : base(name, value)
        {
        }

        /// <summary>
        /// Name and value keep this exact spelling, including its letter case, and JSON text has to
        /// match it character for character.
        /// </summary>
        public static readonly StylopayKYCStatus AML_ClEARED = new StylopayKYCStatus("AML_ClEARED", "AML_ClEARED");
        public static readonly StylopayKYCStatus AML_REJECTED = new StylopayKYCStatus("AML_REJECTED", "AML_REJECTED");
        public static readonly StylopayKYCStatus PENDING = new StylopayKYCStatus("PENDING", "PENDING");
        public static readonly StylopayKYCStatus CLEARED = new StylopayKYCStatus("CLEARED", "CLEARED");
        public static readonly StylopayKYCStatus COMPLETED = new StylopayKYCStatus("COMPLETED", "COMPLETED");
    }
}
