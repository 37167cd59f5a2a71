/*
 * Holds internal transfer options: an on/off flag, daily, monthly and minimum limits, and flags
 * for FX settlement on the sender account and for multi-currency transfers. Values are stored
 * without validation.
 */
namespace BrireTo.Model.Entities.Settings
{
    public record InternalTransfersSettings
    {
        public InternalTransfersSettings(bool isEnabled, decimal dailyLimit, decimal monthlyLimit, decimal minLimit, bool settleFXOnSenderAccount, bool IsMultiCurrencyEnabled)
        {
            IsEnabled = isEnabled;
            DailyLimit = dailyLimit;
            MonthlyLimit = monthlyLimit;
            MinLimit = minLimit;
            SettleFXOnSenderAccount = settleFXOnSenderAccount;
            // The parameter shares the property's name, so the this. qualifier is needed to assign
            // the property instead of the parameter.
            this.IsMultiCurrencyEnabled = IsMultiCurrencyEnabled;
        }

        protected InternalTransfersSettings()
        {
        }

        public bool IsEnabled { get; private set; }
        public decimal DailyLimit { get; private set; }
        public decimal MonthlyLimit { get; private set; }
        public decimal MinLimit { get; private set; }
        public bool SettleFXOnSenderAccount { get; private set; }
        public bool IsMultiCurrencyEnabled { get; private set; }
    }
}
