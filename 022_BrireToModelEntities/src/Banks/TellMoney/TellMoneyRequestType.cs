/*
 * String smart enum naming the kinds of TellMoney call that TellMoneyRequest records, grouped into
 * consent operations and resource reads. Members are created by static initialisers, and the
 * private constructor admits no others.
 */
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Banks.TellMoney
{
    public class TellMoneyRequestType : SmartEnumBase<TellMoneyRequestType, string>
    {
        private TellMoneyRequestType(string name, string value)
            : base(name, value)
        {
        }

        public static readonly TellMoneyRequestType 
            Auth = new TellMoneyRequestType("Auth", "Auth");

        public static readonly TellMoneyRequestType 
            GetConsent = new TellMoneyRequestType("GetConsent", "GetConsent");

        public static readonly TellMoneyRequestType 
            OutcomeConsent = new TellMoneyRequestType("GetConsent", "OutcomeConsent");

        public static readonly TellMoneyRequestType 
            DeleteConsent = new TellMoneyRequestType("DeleteConsent", "DeleteConsent");

        public static readonly TellMoneyRequestType 
            GetConsents = new TellMoneyRequestType("GetConsents", "GetConsents");

        // Resources

        public static readonly TellMoneyRequestType
            ResourcesAccounts = new TellMoneyRequestType(
                "ResourcesAccounts", "ResourcesAccounts");

        /// <summary>
        /// ResourcesAccount sits beside the plural ResourcesAccounts; their value strings differ
        /// only by the final s, so they must be kept distinct.
        /// </summary>
        public static readonly TellMoneyRequestType
            ResourcesAccount = new TellMoneyRequestType(
                "ResourcesAccount", "ResourcesAccount");

        public static readonly TellMoneyRequestType
            ResourcesBalance = new TellMoneyRequestType(
                "ResourcesBalance", "ResourcesBalance");

        /// <summary>
        /// Like the other resource members, this one's name and value are the same string.
        /// </summary>
        public static readonly TellMoneyRequestType
            ResourcesTransactions = new TellMoneyRequestType(
                "ResourcesTransactions", "ResourcesTransactions");
    }
}
