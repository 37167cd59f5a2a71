/*
 * The kinds of statement that can be generated: transactions or payments.
 */
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Statements
{
    /// <summary>
    /// JSON carries the value string, for example "Payments", rather than an object.
    /// </summary>
    [JsonConverter(typeof(SmartEnumValueConverter<StatementType, string>))]
    public sealed class StatementType : StringSmartEnumBase<StatementType>
    {
        public static readonly StatementType Transactions = new(nameof(Transactions), nameof(Transactions));
        public static readonly StatementType Payments = new(nameof(Payments), nameof(Payments));

        private StatementType(string name, string value) : base(name, value)
        {
        }
    }
}
