/*
 * Lists the card balance categories as a string-valued smart enum built on the project's
 * SmartEnumBase. Each instance uses the same text for its name and its value, and All is one of
 * the options.
 */
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Cards
{
    public sealed class CardBalancesType : SmartEnumBase<CardBalancesType, string>
    {
        private CardBalancesType(string name, string value)
            : base(name, value)
        {
        }

        public static readonly CardBalancesType Crypto = new CardBalancesType("Crypto", "Crypto");
        public static readonly CardBalancesType Fiat = new CardBalancesType("Fiat", "Fiat");
        public static readonly CardBalancesType All = new CardBalancesType("All", "All");
    }
}
