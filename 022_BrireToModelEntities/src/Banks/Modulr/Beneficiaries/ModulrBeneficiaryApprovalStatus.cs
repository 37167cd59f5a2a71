/*
 * Closed set of five approval states for a beneficiary, each with identical name and value
 * strings, serialized by Json.NET as that string. ModulrBeneficiary has no property of this type;
 * its soft delete is the IsDeleted flag, not the DELETED value. The same five names appear in
 * ModulrPaymentApprovalStatus, but the two are separate types, so one cannot be assigned where the
 * other is expected.
 */
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Banks.Modulr.Beneficiaries
{
    [JsonConverter(typeof(SmartEnumValueConverter<ModulrBeneficiaryApprovalStatus, string>))]
    public class ModulrBeneficiaryApprovalStatus : SmartEnumBase<ModulrBeneficiaryApprovalStatus, string>
    {
        private ModulrBeneficiaryApprovalStatus(string name, string value) : base(name, value)
        {
        }

        public static readonly ModulrBeneficiaryApprovalStatus
            NOTNEEDED = new ModulrBeneficiaryApprovalStatus("NOTNEEDED", "NOTNEEDED");
        
        public static readonly ModulrBeneficiaryApprovalStatus
            PENDING = new ModulrBeneficiaryApprovalStatus("PENDING", "PENDING");
        
        public static readonly ModulrBeneficiaryApprovalStatus
            APPROVED = new ModulrBeneficiaryApprovalStatus("APPROVED", "APPROVED");
        
        public static readonly ModulrBeneficiaryApprovalStatus
            REJECTED = new ModulrBeneficiaryApprovalStatus("REJECTED", "REJECTED");
        
        public static readonly ModulrBeneficiaryApprovalStatus
            DELETED = new ModulrBeneficiaryApprovalStatus("DELETED", "DELETED");
    }
}
