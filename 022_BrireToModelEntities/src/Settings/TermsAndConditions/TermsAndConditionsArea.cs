/*
 * Names the five places where terms apply, as smart-enum values that each pair a label with a key.
 */
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Settings.TermsAndConditions
{
    public sealed class TermsAndConditionsArea : StringSmartEnumBase<TermsAndConditionsArea>
    {
        /// <summary>
        /// The constructor is public, so areas beyond these five can be created elsewhere.
        /// </summary>
        public TermsAndConditionsArea(string name, string value) : base(name, value)
        {
        }

        public static readonly TermsAndConditionsArea Registration = new TermsAndConditionsArea("Registration", "Registration");
        public static readonly TermsAndConditionsArea Earn = new TermsAndConditionsArea("Earn", "Earn");
        public static readonly TermsAndConditionsArea Exchange = new TermsAndConditionsArea("Exchange", "Exchange");
        /// <summary>
        /// For multi-word areas the label has a space and the key does not, as in "Internal
        /// Transfer" and "InternalTransfer".
        /// </summary>
        public static readonly TermsAndConditionsArea InternalTransfer = new TermsAndConditionsArea("Internal Transfer",
            "InternalTransfer");
        public static readonly TermsAndConditionsArea PaymentsScamWarning = new TermsAndConditionsArea("Payments Scam Warning",
            "PaymentsScamWarning");
    }
}
