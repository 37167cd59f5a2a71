/*
 * Holds seven on/off flags for payments, trading, wallet, margin, fiat, cards and yield. All are
 * set once by the constructor and cannot be written from outside the record.
 */
using EnsureThat;

namespace BrireTo.Model.Entities.Settings
{
    public record UiV2Settings
    {
        /// <summary>
        /// Each flag is stored exactly as passed, with no checks. All seven parameters are bool, so
        /// the compiler cannot catch flags swapped by position; callers must keep this order or use
        /// named arguments.
        /// </summary>
        public UiV2Settings(bool paymentsEnabled, bool tradingEnabled, bool walletEnabled,
                            bool marginEnabled, bool fiatEnabled, bool cardsEnabled, bool yieldEnabled)
        {
            PaymentsEnabled = paymentsEnabled;
            TradingEnabled = tradingEnabled;
            WalletEnabled = walletEnabled;
            MarginEnabled = marginEnabled;
            FiatEnabled = fiatEnabled;
            CardsEnabled = cardsEnabled;
            YieldEnabled = yieldEnabled;
        }

        public bool PaymentsEnabled { get; private set; }
        public bool TradingEnabled { get; private set; }
        public bool WalletEnabled { get; private set; }
        public bool MarginEnabled { get; private set; }
        public bool FiatEnabled { get; private set; }
        public bool CardsEnabled { get; private set; }
        public bool YieldEnabled { get; private set; }
    }
}
