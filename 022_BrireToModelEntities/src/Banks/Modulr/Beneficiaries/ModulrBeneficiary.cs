/*
 * Stores a payee saved by a user, with its identifier type, bank, contact and address details.
 * Only userId and type are validated; the other constructor arguments, even the ids and name, may
 * be null or blank. Identity and lifecycle fields have private setters, while bank, contact and
 * address fields are public so callers fill them in after construction. Delete only sets a flag
 * and touches ModifiedAt.
 */
using System;
using BrireTo.Model.Entities.Banks.Modulr.Accounts;
using BrireTo.Model.Entities.Banks.Modulr.Payments;

namespace BrireTo.Model.Entities.Banks.Modulr.Beneficiaries
{
    public class ModulrBeneficiary
    {
        public ModulrBeneficiary(string userId, string modulrUserId, string modulrBeneficiaryId, string name, string defaultReference, 
            ModulrAccountIdentifierType type, 
            string currency)
        {
            EnsureThat.EnsureArg.IsNotNullOrWhiteSpace(userId, nameof(userId));
            EnsureThat.EnsureArg.IsNotNull(type, nameof(type));

            // One UtcNow read is assigned to both, so a new beneficiary starts with CreatedAt
            // equal to ModifiedAt.
            CreatedAt = ModifiedAt = System.DateTime.UtcNow;
            UserId = userId;
            ModulrUserId = modulrUserId;
            ModulrBeneficiaryId = modulrBeneficiaryId;
            Name = name;
            DefaultReference = defaultReference;
            Type = type;
            Currency = currency;
        }

        protected ModulrBeneficiary(){}
        
        public System.DateTime CreatedAt { get; private set; }
        
        public System.DateTime ModifiedAt { get; private set; }
        
        public string UserId { get; private set; }
        public string ModulrUserId { get; private set; }
        public string ModulrBeneficiaryId { get; private set; }
        public string Name { get; private set; }
        /// <summary>
        /// False until Delete runs; nothing in this class sets it back.
        /// </summary>
        public bool IsDeleted { get; private set; }
        public string DefaultReference { get; private set; }
        /// <summary>
        /// Changing this or any other public-setter property does not update ModifiedAt; only the
        /// constructor and Delete do.
        /// </summary>
        public string ExternalReference { get; set; }
        public DateTime? Birthdate { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public ModulrAccountIdentifierType Type { get; private set; }
        public string AccountNumber { get; set; }
        public string SortCode { get; set; }
        public string IBAN { get; set; }
        public string BIC { get; set; }
        /// <summary>
        /// Unlike ModulrAccount this is a plain string rather than a Currency, and its public
        /// setter lets the constructor value be replaced later.
        /// </summary>
        public string Currency { get; set; }
        public string BankName { get; set; }
        public string BankCountry { get; set; }
        public string BankAddress { get; set; }
        public string BankCity { get; set; }
        public string BankBranchName { get; set; }
        public string BankBranchCode { get; set; }
        public string BankCode { get; set; }
        public ModulrBankCodeType BankCodeType { get; set; }
        public string ChineseId { get; set; }
        public string Province { get; set; }
        public bool? IsBusiness { get; set; }
        public string Country { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string PostCode { get; set; }

        /// <summary>
        /// Can be called repeatedly; each call leaves IsDeleted true and moves ModifiedAt forward.
        /// </summary>
        public void Delete()
        {
            IsDeleted = true;
            ModifiedAt = System.DateTime.UtcNow;
        }
    }
}
