/*
 * String smart enum of the three outcomes of a logged Modulr call; ModulrRequest sets InProgress
 * on construction and leaves later changes to its public Status setter.
 */
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Banks.Modulr.Requests
{
    public class ModulrRequestStatus : SmartEnumBase<ModulrRequestStatus, string>
    {
        private ModulrRequestStatus(string name, string value)
            : base(name, value)
        {
        }

        public static readonly ModulrRequestStatus InProgress =
            new ModulrRequestStatus("InProgress", "InProgress");

        public static readonly ModulrRequestStatus Success =
            new ModulrRequestStatus("Success", "Success");

        public static readonly ModulrRequestStatus Failed =
            new ModulrRequestStatus("Failed", "Failed");
    }
}
