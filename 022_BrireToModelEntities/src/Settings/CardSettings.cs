using Ardalis.SmartEnum;
using CSharpFunctionalExtensions;
using EnsureThat;
using BrireTo.Model.Entities.Cards;
using BrireTo.Model.Entities.Payments;
using System.Globalization;

namespace BrireTo.Model.Entities.Settings
{
    /// <summary>
    /// Setters are private, so values are set only through Create, Default or the JSON constructor.
    /// The JSON constructor runs none of the guards below.
    /// </summary>
    public record CardSettings
    {
        //...................................................................
        private CardSettings(
            bool isBaanxEnabled,
            bool isStylopayEnabled,
            CardBalancesType cardBalances,
            FeeValueType cardFeeType,
            decimal cardFee,
            FeeValueType cardCollateralMarginType,
            decimal cardCollateralMarginValue,
            bool cardInclusiveFees,
            decimal cardInternalExchangeMarkup)
        {
            // Ensure.................................................................
            EnsureArg.IsNotNull(cardBalances, nameof(cardBalances));
            // These guards throw instead of returning a Result. Create parses every input first,
            // and rejects negative numbers, so through Create they do not trip.
            EnsureArg.IsNotNull(cardFeeType, nameof(cardFeeType));
            // Zero passes, and Default relies on that for the fee, margin and markup.
            EnsureArg.IsGte(cardFee, 0, nameof(cardFee));
            EnsureArg.IsNotNull(cardCollateralMarginType, nameof(cardCollateralMarginType));
            EnsureArg.IsGte(cardCollateralMarginValue, 0, nameof(cardCollateralMarginValue));
            EnsureArg.IsGte(cardInternalExchangeMarkup, 0, nameof(cardInternalExchangeMarkup));

            IsBaanxEnabled = isBaanxEnabled;
            IsStylopayEnabled = isStylopayEnabled;
            CardBalances = cardBalances;
            CardFeeType = cardFeeType;
            CardFee = cardFee;
            CardCollateralMarginType = cardCollateralMarginType;
            CardCollateralMarginValue = cardCollateralMarginValue;
            CardInclusiveFees = cardInclusiveFees;
            CardInternalExchangeMarkup = cardInternalExchangeMarkup;
        }

        //...................................................................
        /// <summary>
        /// JSON constructor
        /// </summary>
        protected CardSettings()
        {
        }

        //...................................................................
        /// <summary>
        /// Factory method that validates the parameters before 
        /// creating a new instance of Card Settings.
        /// </summary>
        public static Result<CardSettings> Create(
            bool isBaanxEnabled,
            bool isStylopayEnabled,
            string cardBalances,
            string cardFeeType,
            string cardFee,
            string cardCollateralMarginType,
            string cardCollateralMarginValue,
            bool cardInclusiveFees,
            string cardInternalExchangeMarkup,
            string stylopayTransferEndpoit)
        {
            // This check runs before any parsing, so enabling both providers is reported even when
            // other inputs are also invalid. Having both disabled is accepted, and Default uses
            // that.
            if (isBaanxEnabled && isStylopayEnabled) return Result.Failure<CardSettings>(
                "Only one card provider can be enabled - Baanx OR Stylopay");

            // Each check returns on the first failure, so a call reports only one error message
            // even when several inputs are bad.
            if (false == SmartEnum<CardBalancesType, string>.TryFromValue(
                cardBalances,
                out var cardBalancesValue)) return Result.Failure<CardSettings>(
                    "Invalid card balances type");

            if (false == SmartEnum<FeeValueType, string>.TryFromValue(
                cardFeeType,
                out var cardFeeTypeValue)) return Result.Failure<CardSettings>(
                    "Invalid card fee type");

            // NumberStyles.Any with the invariant culture accepts thousands separators, signs,
            // parentheses and exponents. "1,250.5" parses to 1250.5 and "(3)" to -3. A negative
            // result is rejected here with a Failure before it reaches the constructor guard.
            if (false == decimal.TryParse(
                cardFee,
                NumberStyles.Any,
                CultureInfo.InvariantCulture,
                out var cardFeeValue) || cardFeeValue < 0) return Result.Failure<CardSettings>(
                    "Invalid card fee");

            if (false == SmartEnum<FeeValueType, string>.TryFromValue(
                cardCollateralMarginType,
                out var cardCollateralMarginTypeValue)) return Result.Failure<CardSettings>(
                    "Invalid card collateral margin type");

            // This uses the same parsing rules as the card fee. No upper bound is applied, so 0.5
            // and 150 are both kept as given, whichever margin type was chosen.
            if (false == decimal.TryParse(
                cardCollateralMarginValue,
                NumberStyles.Any,
                CultureInfo.InvariantCulture,
                out var cardCollateralMarginValueValue) || cardCollateralMarginValueValue < 0) return Result.Failure<CardSettings>(
                    "Invalid card collateral margin value");

            // A negative markup also parses here and is rejected with a Failure instead of
            // throwing in the constructor.
            if (false == decimal.TryParse(
                cardInternalExchangeMarkup,
                NumberStyles.Any,
                CultureInfo.InvariantCulture,
                out var cardInternalExchangeMarkupValue) || cardInternalExchangeMarkupValue < 0) return Result.Failure<CardSettings>(
                    "Invalid card internal conversion markup");

            // Only values that parsed reach the constructor, so the null guards hold here.
            return Result.Success(new CardSettings(
                    isBaanxEnabled: isBaanxEnabled,
                    isStylopayEnabled: isStylopayEnabled,
                    cardBalances: cardBalancesValue,
                    cardFeeType: cardFeeTypeValue,
                    cardFee: cardFeeValue,
                    cardCollateralMarginType: cardCollateralMarginTypeValue,
                    cardCollateralMarginValue: cardCollateralMarginValueValue,
                    cardInclusiveFees: cardInclusiveFees,
                    cardInternalExchangeMarkup: cardInternalExchangeMarkupValue));
        }

        //...................................................................
        /// <summary>
        /// Gets or sets if the application uses Baanx to manage cards.
        /// </summary>
        public bool IsBaanxEnabled { get; private set; }

        //...................................................................
        /// <summary>
        /// Gets or sets if the application uses Stylopay to manage cards.
        /// </summary>
        public bool IsStylopayEnabled{ get; private set; }

        //...................................................................
        /// <summary>
        /// Gets or sets the criteria to count all client balances when
        /// calculating card top-up limits.
        /// </summary>
        public CardBalancesType CardBalances { get; private set; }

        //...................................................................
        /// <summary>
        /// Gets or sets the criteria to calculate any and all card fees.
        /// </summary>
        public FeeValueType CardFeeType { get; private set; }

        //...................................................................
        /// <summary>
        /// Gets or sets the amount of any card fee; based on CardFeeType enum.
        /// </summary>
        public decimal CardFee { get; private set; }

        //...................................................................
        /// <summary>
        /// Gets or sets the type fo collateral in any card deposit
        /// </summary>
        public FeeValueType CardCollateralMarginType { get; private set; }

        //...................................................................
        /// <summary>
        /// Gets or sets the factor used to calculate the amount of collateral for every card transaction.
        /// </summary>
        public decimal CardCollateralMarginValue { get; private set; }
        
        //...................................................................
        /// <summary>
        /// Gets or sets if fees are added to card amount, or take out of it
        /// </summary>
        public bool CardInclusiveFees { get; private set; }

        //...................................................................
        /// <summary>
        /// Gets or sets the active fx rate markup for card payments
        /// </summary>
        public decimal CardInternalExchangeMarkup { get; private set; }

        /// <summary>
        /// This is a shared fallback instance: no provider is enabled, all balances are counted,
        /// and the fee, margin and markup are zero. It passes through the same guarded constructor
        /// as any created instance.
        /// </summary>
        public static readonly CardSettings Default = new CardSettings(
            isBaanxEnabled: false,
            isStylopayEnabled: false,
            cardBalances: CardBalancesType.All,
            cardFeeType: FeeValueType.Percentage,
            cardFee: 0,
            cardCollateralMarginType: FeeValueType.Percentage,
            cardCollateralMarginValue: 0,
            cardInclusiveFees: false,
            cardInternalExchangeMarkup: 0);
    }
}
