/*
 * Closed set of two reversal kinds, Debit and Credit, each pairing its name with an upper-case
 * string value; the private constructor blocks any other instance.
 */
namespace BrireTo.Model.Entities.Payments.Cards
{
    using BrireTo.Model.Utils.SmartEnums;

    public sealed class ReversalType : SmartEnumBase<ReversalType, string>
    {
        private ReversalType(string name, string value) : base(name, value)
        {
        }

        public static readonly ReversalType Debit = new ReversalType(nameof(Debit), "DEBIT");
        public static readonly ReversalType Credit = new ReversalType(nameof(Credit), "CREDIT");
    }
}
