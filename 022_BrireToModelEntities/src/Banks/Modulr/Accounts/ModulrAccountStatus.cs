/*
 * Defines a fixed set of account statuses as string-valued smart enum instances, each with its
 * name and value set to the same text, and serialized to JSON by that value.
 */
using Ardalis.SmartEnum;
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Banks.Modulr.Accounts
{
    /// <summary>
    /// JSON reads and writes a status by its value string, so each literal below must match the
    /// serialized text exactly.
    /// </summary>
    [JsonConverter(typeof(SmartEnumValueConverter<ModulrAccountStatus, string>))]
    public class ModulrAccountStatus : SmartEnumBase<ModulrAccountStatus, string>
    {
        /// <summary>
        /// Private, so new statuses can only be created inside this class.
        /// </summary>
        private ModulrAccountStatus(string name, string value) : base(name, value)
        {
        }

        public static readonly ModulrAccountStatus ACTIVE = new ModulrAccountStatus(nameof(ACTIVE), "ACTIVE");
        public static readonly ModulrAccountStatus BLOCKED = new ModulrAccountStatus(nameof(BLOCKED), "BLOCKED");
        public static readonly ModulrAccountStatus CLOSED = new ModulrAccountStatus(nameof(CLOSED), "CLOSED");
        public static readonly ModulrAccountStatus CLIENT_BLOCKED = new ModulrAccountStatus(nameof(CLIENT_BLOCKED), "CLIENT_BLOCKED");
    }
}
