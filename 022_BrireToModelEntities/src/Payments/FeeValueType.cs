/*
 * Defines two fixed string-valued options, Percentage and Absolute, which are the only instances
 * because the private constructor blocks creation elsewhere.
 */
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Payments
{
    public sealed class FeeValueType : SmartEnumBase<FeeValueType, string>
    {
        private FeeValueType(string name, string value) : base(name, value) { }

        public static readonly FeeValueType Percentage = new FeeValueType(nameof(FeeValueType.Percentage), "Percentage");
        public static readonly FeeValueType Absolute = new FeeValueType(nameof(FeeValueType.Absolute), "Absolute");
    }
}
