/*
 * Holds one user's account record as a domain entity. The constructor rejects blank ids and names,
 * a null type, status or currency, and identifier data that does not fit the account type, then
 * stamps both timestamps in UTC. After creation only Status and ModifiedAt change, through
 * ChangeStatus; every other property has a private setter.
 */
using System;
using BrireTo.Model.Entities.Payments;

namespace BrireTo.Model.Entities.Banks.Modulr.Accounts
{
    public class ModulrAccount
    {
        /// <summary>
        /// accountNumber, sortCode, iban and bic are optional parameters, but checkAccountData
        /// makes one pair of them required depending on type: IBAN needs iban and bic, SCAN needs
        /// accountNumber and sortCode.
        /// </summary>
        public ModulrAccount(string userId, string modulrUserId, 
            string modulrAccountId,
            ModulrAccountIdentifierType type, 
            ModulrAccountStatus status,
            string accountName, 
            Currency currency, 
            string name,
            string accountNumber = null,
            string sortCode = null, 
            string iban = null, 
            string bic = null)
        {
            EnsureThat.EnsureArg.IsNotNullOrWhiteSpace(userId, nameof(userId));
            EnsureThat.EnsureArg.IsNotNullOrWhiteSpace(modulrUserId, nameof(modulrUserId));
            EnsureThat.EnsureArg.IsNotNullOrWhiteSpace(modulrAccountId, nameof(modulrAccountId));
            EnsureThat.EnsureArg.IsNotNull(type, nameof(type));
            EnsureThat.EnsureArg.IsNotNull(status, nameof(status));
            EnsureThat.EnsureArg.IsNotNullOrWhiteSpace(accountName, nameof(accountName));
            EnsureThat.EnsureArg.IsNotNullOrWhiteSpace(name, nameof(name));
            EnsureThat.EnsureArg.IsNotNull(currency, nameof(currency));
            // Runs after the null checks, so type is known to be non-null here; a false result
            // makes EnsureArg.IsTrue throw, so an account of type DD or INTL can never be built
            // through this constructor.
            EnsureThat.EnsureArg.IsTrue(checkAccountData(type, iban, bic, accountNumber, sortCode), nameof(checkAccountData));
            
            CreatedAt = System.DateTime.UtcNow;
            ModifiedAt = System.DateTime.UtcNow;
            UserId = userId;
            ModulrUserId = modulrUserId;
            ModulrAccountId = modulrAccountId;
            Type = type;
            Status = status;
            AccountName = accountName;
            Currency = currency;
            Name = name;
            AccountNumber = accountNumber;
            SortCode = sortCode;
            IBAN = iban;
            BIC = bic;
        }

        /// <summary>
        /// Skips every check and timestamp; properties keep their defaults unless a subclass or
        /// reflection fills them in.
        /// </summary>
        protected ModulrAccount() {}
        
        public System.DateTime CreatedAt { get; private set; }
        
        public System.DateTime ModifiedAt { get; private set; }
        
        public string UserId { get; private set; }
        public string ModulrUserId { get; private set; }
        public string ModulrAccountId { get; private set; }
        public ModulrAccountIdentifierType Type { get; private set; }
        public ModulrAccountStatus Status { get; private set; }
        public Currency Currency { get; private set; }
        public string AccountName { get; private set; }
        public string Name { get; private set; }
        public string AccountNumber { get; private set; }
        public string SortCode { get; private set; }
        public string IBAN { get; private set; }
        public string BIC { get; private set; }
        
        /// <summary>
        /// Accepts any status, including null, and does not compare it with the current one; each
        /// call refreshes ModifiedAt.
        /// </summary>
        public void ChangeStatus(ModulrAccountStatus status)
        {
            Status = status;
            ModifiedAt = System.DateTime.UtcNow;
        }

        /// <summary>
        /// Example: type SCAN with accountNumber set and sortCode whitespace returns false. The
        /// pair that is not used is never checked, so a SCAN account may still carry an iban.
        /// </summary>
        private static bool checkAccountData(ModulrAccountIdentifierType type, string iban, string bic, string accountNumber, string sortCode)
        {
            if (type == ModulrAccountIdentifierType.IBAN)
            {
                return !string.IsNullOrWhiteSpace(iban) && !string.IsNullOrWhiteSpace(bic);
            }
            
            if (type == ModulrAccountIdentifierType.SCAN)
            {
                return !string.IsNullOrWhiteSpace(accountNumber) && !string.IsNullOrWhiteSpace(sortCode);
            }

            return false;
        }
    }
}
