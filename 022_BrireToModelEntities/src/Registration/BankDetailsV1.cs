/*
 * Creates bank-detail records for a user, carrying the web-info values the base constructor needs.
 * Create checks IBAN, BIC/SWIFT, bank name, bank address, amount and currency in that order and
 * stops at the first failure, returning a single-entry dictionary. On success it returns the
 * populated entity. Setters are protected, so derived types can change values but outside code
 * cannot.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using EnsureThat;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.Entities.Registration
{
    public class BankDetailsV1 : WebSubmittedTrackableEntity
    {
        protected BankDetailsV1(string userId, string ipAddress, string userAgent, string fingerprint) 
            : base(userId, ipAddress, userAgent, fingerprint)
        {
        }
        
        protected BankDetailsV1()
        {
        }
        
        /// <summary>
        /// Error keys for the first four fields are display labels such as "Bank Name", while
        /// Amount and Currency use property names, so callers matching keys see both styles. Only
        /// IBAN and bank name are required, and whitespace-only values fail them.
        /// </summary>
        public static Result<BankDetailsV1, IReadOnlyDictionary<string, string>> Create(User user, string ipAddress, 
            string userAgent, string fingerprint, string iban, string bicSswift, string bankName, string bankAddress,
            string amount, string currency)
        {
            EnsureArg.IsNotNull(user, nameof(user));
            var addressEntity = new BankDetailsV1(user.Id, ipAddress, userAgent, fingerprint);

            if (string.IsNullOrWhiteSpace(iban))
                return Result.Failure<BankDetailsV1, IReadOnlyDictionary<string, string>>(
                    new Dictionary<string, string> {{"IBAN", "Please provide your IBAN."}});
            // Only length is checked, not content: 34 characters pass and 35 fail.
            if (iban.Length > 34)
                return Result.Failure<BankDetailsV1, IReadOnlyDictionary<string, string>>(
                    new Dictionary<string, string> {{"IBAN", "IBAN length exceeded."}});
            addressEntity.Iban = iban;

            // BIC/SWIFT may be null or empty; only more than 11 characters fails.
            if (bicSswift?.Length > 11)
                return Result.Failure<BankDetailsV1, IReadOnlyDictionary<string, string>>(
                    new Dictionary<string, string> {{"BIC / SWIFT", "BIC / SWIFT length exceeded."}});
            addressEntity.BicSwift = bicSswift;

            if (string.IsNullOrWhiteSpace(bankName))
                return Result.Failure<BankDetailsV1, IReadOnlyDictionary<string, string>>(
                    new Dictionary<string, string> {{"Bank Name", "Please provide your Bank Name."}});
            if (bankName.Length > 256)
                return Result.Failure<BankDetailsV1, IReadOnlyDictionary<string, string>>(
                    new Dictionary<string, string> {{"Bank Name", "Bank Name length exceeded."}});
            addressEntity.BankName = bankName;

            // Bank address, amount and currency may be null; null skips their length limits,
            // as an empty value does.
            if (bankAddress?.Length > 500)
                return Result.Failure<BankDetailsV1, IReadOnlyDictionary<string, string>>(
                    new Dictionary<string, string> {{"Bank Address", "Bank Address length exceeded."}});
            addressEntity.BankAddress = bankAddress;

            // Amount stays a string and is never parsed, so any text up to 64 characters is
            // accepted.
            if (amount?.Length > 64)
                return Result.Failure<BankDetailsV1, IReadOnlyDictionary<string, string>>(
                    new Dictionary<string, string> {{nameof(Amount), "Amount length exceeded."}});
            addressEntity.Amount = amount;

            // Only length is checked: "EU" passes and "EURO" fails, with no lookup against known
            // codes.
            if (currency?.Length > 3)
                return Result.Failure<BankDetailsV1, IReadOnlyDictionary<string, string>>(
                    new Dictionary<string, string> {{nameof(Currency), "Invalid Currency."}});
            addressEntity.Currency = currency;
            
            return addressEntity;
        }

        public string Iban { get; protected set; }
        public string BicSwift { get; protected set; }
        public string BankName { get; protected set; }
        public string BankAddress { get; protected set; }
        public string Amount { get; protected set; }
        public string Currency { get; protected set; }
    }
}
