/*
 * Closed set of statuses a statement can have. Each member's name and value are the same string.
 * The private constructor means no other values can exist.
 */
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Statements
{
    public class StatementStatus : StringSmartEnumBase<StatementStatus>
    {
        /// <summary>
        /// Each of these five members is matched by the identical string, for example
        /// "SuccessTest".
        /// </summary>
        public static readonly StatementStatus InProgress = new(nameof(InProgress), nameof(InProgress));
        public static readonly StatementStatus Success = new(nameof(Success), nameof(Success));
        public static readonly StatementStatus SuccessTest = new(nameof(SuccessTest), nameof(SuccessTest));
        public static readonly StatementStatus Failed = new(nameof(Failed), nameof(Failed));
        public static readonly StatementStatus Canceled = new(nameof(Canceled), nameof(Canceled));

        private StatementStatus(string name, string value) : base(name, value)
        {
        }
    }
}
