/*
 * Captures one outgoing payment from a user's account and tracks its status over time. The
 * constructor checks the ids, a positive amount, the currency, the beneficiary name and the three
 * enum values, and splits the Money argument into an amount and a default currency. Afterwards
 * Status, EventId and TransactionId change together through ChangePaymentStatusByEvent, and
 * ComplianceStatus through ChangeComplianceStatus; both refresh ModifiedAt. Destination bank
 * details, PaymentDate and ContactId have public setters and are not filled in by the constructor.
 */
using BrireTo.Model.Entities.Payments;

namespace BrireTo.Model.Entities.Banks.Modulr.Payments
{
    public class ModulrOutboundPayment
    {
        
        public ModulrOutboundPayment(string modulrPaymentId,
            string userId, 
            string modulrUserId,
            string modulrAccountId,
            int? toOmUserId,
            decimal amount,
            string currency,
            Money amountInDefaultCurrency,
            string reference,
            ModulrPaymentDestinationType destinationType, 
            string destinationId, 
            string beneficiaryName,
            ModulrPaymentStatus status, 
            ModulrPaymentApprovalStatus approvalStatus)
        {
            EnsureThat.EnsureArg.IsNotNullOrWhiteSpace(userId, nameof(userId));
            EnsureThat.EnsureArg.IsNotNullOrWhiteSpace(modulrUserId, nameof(modulrUserId));
            EnsureThat.EnsureArg.IsNotNullOrWhiteSpace(modulrAccountId, nameof(modulrAccountId));
            EnsureThat.EnsureArg.IsNotNullOrWhiteSpace(modulrPaymentId, nameof(modulrPaymentId));
            // Zero and negative amounts throw; a value such as 0.01 passes.
            EnsureThat.EnsureArg.IsGt(amount, 0, nameof(amount));
            EnsureThat.EnsureArg.IsNotNull(amountInDefaultCurrency, nameof(amountInDefaultCurrency));
            EnsureThat.EnsureArg.IsNotNullOrWhiteSpace(currency, nameof(currency));
            EnsureThat.EnsureArg.IsNotNull(destinationType, nameof(destinationType));
            EnsureThat.EnsureArg.IsNotNull(status, nameof(status));
            EnsureThat.EnsureArg.IsNotNull(approvalStatus, nameof(approvalStatus));
            // Null and empty names throw, but unlike the id checks above, a whitespace-only name
            // passes.
            EnsureThat.EnsureArg.IsNotNullOrEmpty(beneficiaryName, nameof(beneficiaryName));
            
            CreatedAt = System.DateTime.UtcNow;
            ModifiedAt = System.DateTime.UtcNow;

            UserId = userId;
            ModulrUserId = modulrUserId;
            ModulrAccountId = modulrAccountId;
            ModulrPaymentId = modulrPaymentId;
            ToOmUserId = toOmUserId;
            Amount = amount;
            Currency = currency;
            // Money is flattened into two properties. For example, amount 100 with a Money of
            // 85.20 gives Amount 100 and AmountInDefaultCurrency 85.20, with DefaultCurrency taken
            // from the Money, while Currency keeps the payment's own string.
            AmountInDefaultCurrency = amountInDefaultCurrency.Amount;
            DefaultCurrency = amountInDefaultCurrency.Currency;
            Reference = reference;
            DestinationType = destinationType;
            DestinationId = destinationId;
            BeneficiaryName = beneficiaryName;
            Status = status;
            ApprovalStatus = approvalStatus;
        }

        protected ModulrOutboundPayment() {}
        
        public System.DateTime CreatedAt { get; private set; }
        public System.DateTime ModifiedAt { get; private set; }
        public string UserId { get; private set; }
        public string ModulrUserId { get; private set; }
        public string ModulrAccountId { get; private set; }
        public string ModulrPaymentId { get; private set; }
        /// <summary>
        /// May be null; it is stored as given with no check.
        /// </summary>
        public int? ToOmUserId { get; private set; }
        public decimal Amount { get; private set; }
        public string Currency { get; private set; }
        public System.DateTime? PaymentDate { get; set; }
        public decimal AmountInDefaultCurrency { get; private set; }
        public Currency DefaultCurrency { get; private set; }

        public ModulrPaymentDestinationType DestinationType { get; private set; }
        public string DestinationId { get; private set; }
        public System.Guid? ContactId { get; set; }
        public string BeneficiaryName { get; private set; }
        public string AccountNumber { get; set; }
        public string SortCode { get; set; }
        public string IBAN { get; set; }
        public string BIC { get; set; }
        public string Reference { get; private set; }
        /// <summary>
        /// Null after construction; only ChangePaymentStatusByEvent sets it.
        /// </summary>
        public string TransactionId { get; private set; }
        
        public ModulrPaymentStatus Status { get; private set; }
        public ModulrPaymentApprovalStatus ApprovalStatus { get; private set; }
        /// <summary>
        /// Null until ChangeComplianceStatus is first called, since the constructor does not set
        /// it.
        /// </summary>
        public ModulrPaymentComplianceStatus ComplianceStatus { get; private set; }
        public string EventId { get; private set; }
        
        /// <summary>
        /// Overwrites all three values on every call without consulting the current status, IsFinal
        /// or the arguments, so a null transactionId clears a stored one and a later event replaces
        /// whatever status was there.
        /// </summary>
        public void ChangePaymentStatusByEvent(ModulrPaymentStatus status, string eventId, string transactionId)
        {
            ModifiedAt = System.DateTime.UtcNow;
            Status = status;
            EventId = eventId;
            TransactionId = transactionId;
        }

        /// <summary>
        /// Accepts any value, including null.
        /// </summary>
        public void ChangeComplianceStatus(ModulrPaymentComplianceStatus complianceStatus)
        {
            ComplianceStatus = complianceStatus;
            ModifiedAt = System.DateTime.UtcNow;
        }
    }
}
