/*
 * String smart enum of registration states; unlike the user enums, it has no JSON converter
 * attribute. ModulrRegistration starts in Pending and SetError moves it to Failed, while
 * InProgress and Success can only be reached through ChangeStatus.
 */
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Banks.Modulr.Registrations
{
    public class ModulrRegistrationStatus : SmartEnumBase<ModulrRegistrationStatus, string>
    {
        private ModulrRegistrationStatus(string name, string value)
            : base(name, value)
        {
        }

        public static readonly ModulrRegistrationStatus Pending = 
            new ModulrRegistrationStatus("Pending", "Pending");

        public static readonly ModulrRegistrationStatus InProgress =
            new ModulrRegistrationStatus("InProgress", "InProgress");
        
        public static readonly ModulrRegistrationStatus Success =
            new ModulrRegistrationStatus("Success", "Success");

        public static readonly ModulrRegistrationStatus Failed =
            new ModulrRegistrationStatus("Failed", "Failed");
    }
}
