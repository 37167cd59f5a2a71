/*
 * Holds exchange fee and conversion markup amounts plus two flags. The static Create factory
 * builds it from text and returns a Result instead of throwing. Create parses both decimals and
 * rejects negatives before it calls the private constructor, whose guards repeat the non-negative
 * rule. Private setters fix the values once they are set.
 */
using System.Globalization;
using CSharpFunctionalExtensions;
using EnsureThat;

namespace BrireTo.Model.Entities.Settings
{
    public record ExchangeSettings
    {
        private ExchangeSettings(decimal exchangeFee, 
            bool exchangeInclusiveFees,
            bool exchangePreSettlement,
            decimal exchangeInternalConversionMarkup)
        {
            // These guards throw rather than return a failure. Create checks the same bounds
            // first, so a call through Create never reaches them.
            EnsureArg.IsGte(exchangeFee, decimal.Zero, nameof(exchangeFee));
            EnsureArg.IsGte(exchangeInternalConversionMarkup, decimal.Zero, nameof(exchangeInternalConversionMarkup));

            ExchangeFee = exchangeFee;
            ExchangeInclusiveFees = exchangeInclusiveFees;
            ExchangePreSettlement = exchangePreSettlement;
            ExchangeInternalConversionMarkup = exchangeInternalConversionMarkup;
        }

        protected ExchangeSettings()
        {
        }

        /// <summary>
        /// Text that fails to parse or a negative value gives a failed Result.
        /// </summary>
        public static Result<ExchangeSettings> Create(string exchangeFee,
            bool exchangeInclusiveFees,
            bool exchangePreSettlement,
            string exchangeInternalConversionMarkup)
        {
            // NumberStyles.Any with the invariant culture accepts thousands separators, exponents
            // and parentheses. For example, "1,000.5" becomes 1000.5, while "(5)" parses to -5 and
            // is rejected by the sign check. Null or unparsable text also fails.
            if (!decimal.TryParse(exchangeFee, NumberStyles.Any, CultureInfo.InvariantCulture, out var exchangeFeeDecimal) || exchangeFeeDecimal < 0)
            {
                return Result.Failure<ExchangeSettings>("Invalid exchange fee");
            }

            if (!decimal.TryParse(exchangeInternalConversionMarkup, NumberStyles.Any, CultureInfo.InvariantCulture, out var exchangeInternalConversionMarkupDecimal) || exchangeInternalConversionMarkupDecimal < 0)
            {
                return Result.Failure<ExchangeSettings>("Invalid exchange internal conversion markup");
            }
            
            return Result.Success(new ExchangeSettings(exchangeFeeDecimal, exchangeInclusiveFees, exchangePreSettlement, exchangeInternalConversionMarkupDecimal));
        }
        
        public decimal ExchangeFee { get; private set; }
        public bool ExchangeInclusiveFees { get; private set; }
        public bool ExchangePreSettlement { get; private set; }
        public decimal ExchangeInternalConversionMarkup { get; private set; }
    }
}
