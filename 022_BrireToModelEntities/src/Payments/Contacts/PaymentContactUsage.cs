/*
 * Keeps the latest use of a payment contact by a user: the amount, currency, reference and
 * recipient email of that use, when it happened, and a running count that starts at 1.
 * UpdateLastUsage overwrites these on each further use and increments the count.
 */
using System;
using EnsureThat;

namespace BrireTo.Model.Entities.Payments.Contacts
{
    public class PaymentContactUsage
    {
        public PaymentContactUsage(Guid paymentContactId, string userId, Money amount, string reference = null, string recipientEmail = null)
        {
            // An empty Guid is rejected, so the usage must point at a contact that already has an
            // id.
            EnsureArg.IsNotDefault(paymentContactId, nameof(paymentContactId));
            EnsureArg.IsNotNullOrWhiteSpace(userId, nameof(userId));
            EnsureArg.IsNotNull(amount, nameof(amount));

            Id = Guid.NewGuid();
            PaymentContactId = paymentContactId;
            UserId = userId;
            UsedAt = DateTime.UtcNow;
            Amount = amount.Amount;
            Currency = amount.Currency;
            Reference = reference;
            RecipientEmail = recipientEmail;
            UsedCount = 1;
        }

        protected PaymentContactUsage()
        {
            // Required by EntityFramework
        }

        public Guid Id { get; private set; }
        public Guid PaymentContactId { get; private set; }
        public string UserId { get; private set; }
        public DateTime UsedAt { get; private set; }
        public decimal Amount { get; private set; }
        public Currency Currency { get; private set; }
        public string Reference { get; private set; }
        public string RecipientEmail { get; private set; }
        public int UsedCount { get; private set; }

        public void UpdateLastUsage(Money amount, string reference, string recipientEmail)
        {
            UsedAt = DateTime.UtcNow;
            Amount = amount.Amount;
            Currency = amount.Currency;
            // A blank email keeps the earlier one, whereas a null reference does replace the
            // earlier reference.
            if (string.IsNullOrWhiteSpace(recipientEmail) is false)
            {
                RecipientEmail = recipientEmail;
            }
            Reference = reference;
            UsedCount++;
        }
    }
}
