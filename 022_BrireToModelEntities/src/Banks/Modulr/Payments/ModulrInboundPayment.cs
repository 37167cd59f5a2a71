/*
 * Records one incoming payment on a Modulr account, tying the internal user id to the provider's
 * user, account and payment ids and to an event id. The public constructor rejects blank
 * identifiers and non-positive amounts, stamps both timestamps in UTC, and splits the converted
 * Money into a decimal amount and a Currency. Payer details, references, posting times, return
 * reason and transaction id are filled through public setters after construction and leave
 * ModifiedAt alone. ComplianceStatus changes only through ChangeComplianceStatus, which does
 * refresh ModifiedAt.
 */
using System;
using BrireTo.Model.Entities.Banks.Modulr.Accounts;
using BrireTo.Model.Entities.Payments;

namespace BrireTo.Model.Entities.Banks.Modulr.Payments
{
    public class ModulrInboundPayment
    {
        /// <summary>
        /// Protected and empty, so outside code cannot create an unvalidated instance; only derived
        /// types or reflection can call it.
        /// </summary>
        protected ModulrInboundPayment()
        {
        }

        public ModulrInboundPayment(
            string userId,
            string modulrUserId,
            string modulrAccountId,
            string modulrPaymentId,
            decimal amount,
            string currency,
            Money amountInDefaultCurrency,
            ModulrPaymentType paymentType,
            string payerName,
            string eventId)
        {
            EnsureThat.EnsureArg.IsNotNullOrWhiteSpace(userId, nameof(userId));
            EnsureThat.EnsureArg.IsNotNullOrWhiteSpace(modulrUserId, nameof(modulrUserId));
            EnsureThat.EnsureArg.IsNotNullOrWhiteSpace(modulrAccountId, nameof(modulrAccountId));
            EnsureThat.EnsureArg.IsNotNullOrWhiteSpace(modulrPaymentId, nameof(modulrPaymentId));
            // Amount must be strictly positive: 0.01 passes, while 0 or any negative value throws.
            EnsureThat.EnsureArg.IsGt(amount, 0, nameof(amount));
            EnsureThat.EnsureArg.IsNotNull(amountInDefaultCurrency, nameof(amountInDefaultCurrency));
            EnsureThat.EnsureArg.IsNotNullOrWhiteSpace(currency, nameof(currency));
            EnsureThat.EnsureArg.IsNotNullOrWhiteSpace(payerName, nameof(payerName));
            EnsureThat.EnsureArg.IsNotNullOrWhiteSpace(eventId, nameof(eventId));
            EnsureThat.EnsureArg.IsNotNull(payerName, nameof(payerName));

            // The two timestamps read the clock separately, so on a fresh record ModifiedAt can be
            // a few ticks later than CreatedAt.
            CreatedAt = DateTime.UtcNow;
            ModifiedAt = DateTime.UtcNow;
            UserId = userId;
            ModulrUserId = modulrUserId;
            ModulrAccountId = modulrAccountId;
            ModulrPaymentId = modulrPaymentId;
            Amount = amount;
            Currency = currency;
            // Only the Money's amount and currency are kept, not the Money itself; a Money of
            // 12.50 yields AmountInDefaultCurrency 12.50 and DefaultCurrency set to that Money's
            // Currency.
            AmountInDefaultCurrency = amountInDefaultCurrency.Amount;
            DefaultCurrency = amountInDefaultCurrency.Currency;
            PayerName = payerName;
            EventId = eventId;
            // paymentType is not checked against null, unlike the other reference arguments, and
            // its setter stays public.
            PaymentType = paymentType;
        }

        public DateTime CreatedAt { get; private set; }

        public DateTime ModifiedAt { get; private set; }

        public string UserId { get; private set; }

        public string ModulrUserId { get; private set; }

        public string ModulrAccountId { get; private set; }

        public string ModulrPaymentId { get; private set; }

        public decimal Amount { get; private set; }

        public string Currency { get; private set; }

        public decimal AmountInDefaultCurrency { get; private set; }

        public Currency DefaultCurrency { get; private set; }

        public string PayerName { get; private set; }

        public ModulrAccountIdentifierType PayerIdentifierType { get; set; }

        public string PayerAccountNumber { get; set; }

        public string PayerSortCode { get; set; }

        public string PayerIBAN { get; set; }

        public string PayerBIC { get; set; }

        public ModulrPaymentType PaymentType { get; set; }

        public string PaymentReference { get; set; }

        public DateTime? PaymentPostedAt { get; set; }

        public DateTime? PaymentAppliedAt { get; set; }

        // Payer's info
        public string PayerCountry { get; set; }

        public string PayerCity { get; set; }

        public string PayerPostCode { get; set; }

        public string PayerAddressLine1 { get; set; }

        public string PayerAddressLine2 { get; set; }

        public string PayerEmail { get; set; }

        public DateTime? PayerBirthDate { get; set; }

        public string PayerPhone { get; set; }

        public ModulrPaymentReturnReason ReturnReason { get; set; }

        /// <summary>
        /// Private setter: change this only through ChangeComplianceStatus so that ModifiedAt
        /// follows it.
        /// </summary>
        public ModulrPaymentComplianceStatus ComplianceStatus { get; private set; }

        public string TransactionId { get; set; }

        public string EventId { get; set; }

        /// <summary>
        /// Replaces the compliance status without checking it and records the change time in UTC;
        /// no other method in this class updates ModifiedAt.
        /// </summary>
        public void ChangeComplianceStatus(ModulrPaymentComplianceStatus complianceStatus)
        {
            ComplianceStatus = complianceStatus;
            ModifiedAt = DateTime.UtcNow;
        }
    }
}
