/*
 * Closed set of four compliance outcomes for an outbound payment, serialized as its string value.
 * ModulrOutboundPayment starts with no compliance status and receives one only through
 * ChangeComplianceStatus. HELD and RETURNED also exist as ModulrPaymentStatus members, but as
 * separate types they never stand in for each other.
 */
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Banks.Modulr.Payments
{
    [JsonConverter(typeof(SmartEnumValueConverter<ModulrPaymentComplianceStatus, string>))]
    public class ModulrPaymentComplianceStatus : SmartEnumBase<ModulrPaymentComplianceStatus, string>
    {
        private ModulrPaymentComplianceStatus(string name, string value) : base(name, value)
        {
        }
        
        public static readonly ModulrPaymentComplianceStatus
            HELD = new ModulrPaymentComplianceStatus("HELD", "HELD");

        public static readonly ModulrPaymentComplianceStatus
            RELEASED = new ModulrPaymentComplianceStatus("RELEASED", "RELEASED");

        public static readonly ModulrPaymentComplianceStatus
            RETURNED = new ModulrPaymentComplianceStatus("RETURNED", "RETURNED");

        public static readonly ModulrPaymentComplianceStatus
            DECLINED = new ModulrPaymentComplianceStatus("DECLINED", "DECLINED");
    }
}
