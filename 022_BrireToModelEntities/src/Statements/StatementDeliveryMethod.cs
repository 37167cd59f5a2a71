/*
 * Defines the statement delivery methods as a string smart enum. Because the constructor is
 * private, Download and Email are the only instances, and each uses its member name as both name
 * and value.
 */
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Statements
{
    public sealed class StatementDeliveryMethod : StringSmartEnumBase<StatementDeliveryMethod>
    {
        private StatementDeliveryMethod(string name, string value) : base(name, value)
        {
        }

        public static readonly StatementDeliveryMethod Download =
            new StatementDeliveryMethod(nameof(Download), nameof(Download));

        public static readonly StatementDeliveryMethod Email =
            new StatementDeliveryMethod(nameof(Email), nameof(Email));
    }
}
