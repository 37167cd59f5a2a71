/*
 * Two-state string smart enum, ACTIVE or CLOSED, serialised by value; ModulrUser holds one and
 * replaces it through ChangeStatus.
 */
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Banks.Modulr.Users
{
    [JsonConverter(typeof(SmartEnumValueConverter<ModulrUserStatus, string>))]
    public class ModulrUserStatus : SmartEnumBase<ModulrUserStatus, string>
    {
        private ModulrUserStatus(string name, string value)
            : base(name, value)
        {
        }

        public static readonly ModulrUserStatus ACTIVE =
            new ModulrUserStatus("ACTIVE", "ACTIVE");

        /// <summary>
        /// ModulrUser.ChangeStatus accepts any member, so CLOSED can be set back to ACTIVE.
        /// </summary>
        public static readonly ModulrUserStatus CLOSED =
            new ModulrUserStatus("CLOSED", "CLOSED");
    }
}
