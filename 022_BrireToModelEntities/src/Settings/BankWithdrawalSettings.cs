/*
 * Defines the fixed set of account kinds a bank withdrawal may come from, and a settings record
 * holding the minimum withdrawal amount, the message for breaching it, and the accounts allowed.
 * The constructor turns raw account value strings into these kinds and silently skips any it does
 * not recognise.
 */
using Ardalis.SmartEnum;
using EnsureThat;
using BrireTo.Model.Utils.SmartEnums;
using System.Collections.Generic;

#pragma warning disable 8632

namespace BrireTo.Model.Entities.Settings
{
    /// <summary>
    /// Lookup is by value, and the value can differ from the display name: "StandardFiat" resolves
    /// to the member shown as "Standard (Fiat)".
    /// </summary>
    public sealed class BankWithdrawalAccount : StringSmartEnumBase<BankWithdrawalAccount>
    {
        public static readonly BankWithdrawalAccount StandardFiat = new("Standard (Fiat)", "StandardFiat");
        public static readonly BankWithdrawalAccount StandardCrypto = new("Standard (Crypto)", "StandardCrypto");
        public static readonly BankWithdrawalAccount Margin = new(nameof(Margin), nameof(Margin));
        public static readonly BankWithdrawalAccount Investment = new(nameof(Investment), nameof(Investment));

        private BankWithdrawalAccount(string name, string value)
            : base(name, value)
        {
        }
    }

    public record BankWithdrawalSettings
    {
        /// <summary>
        /// Leaves every property unset, so AllowedAccounts is null on this path.
        /// </summary>
        protected BankWithdrawalSettings() { }

        public BankWithdrawalSettings(decimal minWithdrawal, string minWithdrawalBreachMessage, IReadOnlyCollection<string> allowedAccounts)
        {
            EnsureArg.IsNotNull(allowedAccounts, nameof(allowedAccounts));
            MinWithdrawal = minWithdrawal;
            MinWithdrawalBreachMessage = minWithdrawalBreachMessage;
            AllowedAccounts = new List<BankWithdrawalAccount>();
            // Unknown strings are skipped rather than failing, and duplicates are kept. For
            // example, ["Margin", "Bogus", "Margin"] yields [Margin, Margin].
            foreach (var account in allowedAccounts)
            {
                if (BankWithdrawalAccount.TryFromValue(account, out var value))
                {
                    AllowedAccounts.Add(value);
                }
            }
        }

        public decimal MinWithdrawal { get; private set; }

        public string MinWithdrawalBreachMessage { get; private set; }

        public ICollection<BankWithdrawalAccount> AllowedAccounts { get; private set; }
    }
}
