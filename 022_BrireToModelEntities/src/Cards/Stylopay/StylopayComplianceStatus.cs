/*
 * String smart enum of Stylopay compliance statuses. The JsonConverter attribute makes Json.NET
 * write and read each status as its value string. Incoming JSON text must therefore match one of
 * the listed values exactly.
 */
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Cards.Stylopay
{
    /// <summary>
    /// Names and values are identical, so the JSON text equals the field name, e.g. RFI_REQUESTED
    /// is written as "RFI_REQUESTED".
    /// </summary>
    [JsonConverter(typeof(SmartEnumValueConverter<StylopayComplianceStatus, string>))]
    public class StylopayComplianceStatus : SmartEnumBase<StylopayComplianceStatus, string>
    {
        public StylopayComplianceStatus(string name, string value) : base(name, value)
        {
        }

        /// <summary>
        /// StylopayRegistration uses these values as follows: APPROVED for success, IN_PROGRESS for
        /// pending, REJECTED for rejection and COMPLETED for completion. It counts both
        /// ACTION_REQUIRED and RFI_REQUESTED as action required.
        /// </summary>
        public static readonly StylopayComplianceStatus APPROVED = new StylopayComplianceStatus("APPROVED", "APPROVED");
        public static readonly StylopayComplianceStatus REJECTED = new StylopayComplianceStatus("REJECTED", "REJECTED");
        public static readonly StylopayComplianceStatus IN_PROGRESS = new StylopayComplianceStatus("IN_PROGRESS", "IN_PROGRESS");
        public static readonly StylopayComplianceStatus ACTION_REQUIRED = new StylopayComplianceStatus("ACTION_REQUIRED", "ACTION_REQUIRED");
        public static readonly StylopayComplianceStatus RFI_REQUESTED = new StylopayComplianceStatus("RFI_REQUESTED", "RFI_REQUESTED");
        public static readonly StylopayComplianceStatus COMPLETED = new StylopayComplianceStatus("COMPLETED", "COMPLETED");
    }
}
