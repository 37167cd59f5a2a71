using System;

namespace BrireTo.Model.Entities.Settings.BankAccounts
{
    /// <summary>
    /// Bank account areas
    /// </summary>
    [Flags]
    public enum BankAccountArea
    {
        /// <summary>
        /// No bank area
        /// </summary>
        None = 0,

        /// <summary>
        /// The Fiat funds bank area
        /// </summary>
        Fiat = 1,

        /// <summary>
        /// The Wallet funds bank area
        /// </summary>
        Wallet = 2,

        /// <summary>
        /// The Margin funds bank area
        /// </summary>
        Margin = 4
    }
}
