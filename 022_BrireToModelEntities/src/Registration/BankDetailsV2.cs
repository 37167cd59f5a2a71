/*
 * Validates submitted bank details field by field and builds a BankDetailsV2, which adds an
 * account string to the inherited bank fields. Create sets each property as its check passes. It
 * returns at the first failure with a one-entry dictionary from a form label to a message, so
 * callers see one error at a time. Only the user is required to be non-null; ipAddress, userAgent
 * and fingerprint go straight to the base constructor without checks.
 */
using CSharpFunctionalExtensions;
using EnsureThat;
using BrireTo.Model.Entities.Users;
using System;
using System.Collections.Generic;

namespace BrireTo.Model.Entities.Registration
{
    public class BankDetailsV2 : BankDetailsV1
    {
        private BankDetailsV2(string userId, string ipAddress, string userAgent, string fingerprint) : base(userId, ipAddress, userAgent, fingerprint)
        {
        }
        protected BankDetailsV2()
        {
        }
        public static Result<BankDetailsV2, IReadOnlyDictionary<string, string>> Create(
            User user,
            string ipAddress,
            string userAgent,
            string fingerprint,
            string iban,
            string bicSswift,
            string bankName,
            string bankAddress,
            string currency,
            string amount,
            omUser account)
        {
            // A null user throws here instead of producing a Failure result.
            EnsureArg.IsNotNull(user, nameof(user));

            var bankDetails = new BankDetailsV2(user.Id, ipAddress, userAgent, fingerprint);
            if (string.IsNullOrWhiteSpace(iban))
                return Result.Failure<BankDetailsV2, IReadOnlyDictionary<string, string>>(new Dictionary<String, string> { { "IBAN / Bank Account Number", "Please provide your IBAN or Bank Account Number." } });

            // 34 characters is the longest value accepted. Whitespace is not trimmed before the
            // length is counted.
            if (iban.Length > 34)
                return Result.Failure<BankDetailsV2, IReadOnlyDictionary<string, string>>(new Dictionary<String, string> { { "IBAN / Bank Account Number", "IBAN / Bank Account Number too long." } });

            bankDetails.Iban = iban;

            // A null BIC passes because the null-conditional comparison evaluates to false, and it
            // is stored as null. Only length is checked, so an empty value is kept as well.
            if (bicSswift?.Length > 11)
                return Result.Failure<BankDetailsV2, IReadOnlyDictionary<string, string>>(new Dictionary<String, string> { { "BIC / SWIFT", "BIC / SWIFT length exceeded." } });

            bankDetails.BicSwift = bicSswift;

            if (string.IsNullOrWhiteSpace(bankName))
                return Result.Failure<BankDetailsV2, IReadOnlyDictionary<string, string>>(new Dictionary<String, string> { { "Bank Name", "Please provide your Bank Name." } });

            if (bankName.Length > 256)
                return Result.Failure<BankDetailsV2, IReadOnlyDictionary<string, string>>(new Dictionary<String, string> { { "Bank Name", "Bank Name length exceeded." } });

            bankDetails.BankName = bankName;

            // Null, or more than 500 characters, fails. An empty or whitespace address passes and
            // is stored.
            if (bankAddress == null || bankAddress.Length > 500)
                return Result.Failure<BankDetailsV2, IReadOnlyDictionary<string, string>>(new Dictionary<String, string> { { "Bank Address", "Please provide your Bank Address." } });

            bankDetails.BankAddress = bankAddress;

            // Only null and lengths over 3 fail, and the text is not matched against any list, so
            // both "EUR" and "" pass.
            if (currency == null || currency.Length > 3)
                return Result.Failure<BankDetailsV2, IReadOnlyDictionary<string, string>>(new Dictionary<String, string> { { "Currency", "Invalid Bank Account Currency." } });

            bankDetails.Currency = currency;

            // Amount stays text: only null and the 64-character limit are checked, and it is never
            // parsed as a number.
            if (amount == null || amount.Length > 64)
                return Result.Failure<BankDetailsV2, IReadOnlyDictionary<string, string>>(new Dictionary<String, string> { { "Amount", "Amount length exceeded." } });

            bankDetails.Amount = amount;

            if(account ==null)
                return Result.Failure<BankDetailsV2, IReadOnlyDictionary<string, string>>(new Dictionary<String, string> { { "Account", "Invalid Account." } });

            // Only the Account string is taken from account; the account object itself is not
            // kept.
            bankDetails.Account = account.Account;

            return bankDetails;
        }

        public String Account { get; private set; }
    }
}
