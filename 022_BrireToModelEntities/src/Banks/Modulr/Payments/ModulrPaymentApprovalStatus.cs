/*
 * Closed set of five approval states for an outbound payment, each with identical name and value,
 * so Json.NET reads and writes it as that string. ModulrOutboundPayment requires a non-null value
 * at construction and has no method to change it afterwards. Its members mirror
 * ModulrBeneficiaryApprovalStatus, but the two types are not interchangeable.
 */
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Banks.Modulr.Payments
{
    [JsonConverter(typeof(SmartEnumValueConverter<ModulrPaymentApprovalStatus, string>))]
    public class ModulrPaymentApprovalStatus : SmartEnumBase<ModulrPaymentApprovalStatus, string>
    {
        private ModulrPaymentApprovalStatus(string name, string value) : base(name, value)
        {
        }

        public static readonly ModulrPaymentApprovalStatus
            NOTNEEDED = new ModulrPaymentApprovalStatus("NOTNEEDED", "NOTNEEDED");
        
        public static readonly ModulrPaymentApprovalStatus
            PENDING = new ModulrPaymentApprovalStatus("PENDING", "PENDING");
        
        public static readonly ModulrPaymentApprovalStatus
            APPROVED = new ModulrPaymentApprovalStatus("APPROVED", "APPROVED");
        
        public static readonly ModulrPaymentApprovalStatus
            REJECTED = new ModulrPaymentApprovalStatus("REJECTED", "REJECTED");
        
        public static readonly ModulrPaymentApprovalStatus
            DELETED = new ModulrPaymentApprovalStatus("DELETED", "DELETED");
    }
}
