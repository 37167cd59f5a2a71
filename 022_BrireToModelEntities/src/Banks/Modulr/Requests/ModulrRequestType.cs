/*
 * String smart enum naming the kinds of Modulr call that ModulrRequest records, seven in all, each
 * with identical name and value strings. ModulrRequest's constructor rejects a null type, so every
 * record carries one of these members.
 */
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Banks.Modulr.Requests
{
    public class ModulrRequestType : SmartEnumBase<ModulrRequestType, string>
    {
        private ModulrRequestType(string name, string value)
            : base(name, value)
        {
        }

        public static readonly ModulrRequestType
            CreateUser = new ModulrRequestType("CreateUser", "CreateUser");

        public static readonly ModulrRequestType
            UpdateUser = new ModulrRequestType("UpdateUser", "UpdateUser");

        public static readonly ModulrRequestType
            CreateAccount = new ModulrRequestType("CreateAccount", "CreateAccount");

        public static readonly ModulrRequestType
            CreateBeneficiary = new ModulrRequestType("CreateBeneficiary", "CreateBeneficiary");

        public static readonly ModulrRequestType
            DeleteBeneficiary = new ModulrRequestType("DeleteBeneficiary", "DeleteBeneficiary");

        public static readonly ModulrRequestType
            CreatePayment = new ModulrRequestType("CreatePayment", "CreatePayment");

        /// <summary>
        /// Members are created by static field initialisers when the type is first used, and the
        /// private constructor prevents any others from being made.
        /// </summary>
        public static readonly ModulrRequestType
            SetupNotification = new ModulrRequestType("SetupNotification", "SetupNotification");
    }
}
