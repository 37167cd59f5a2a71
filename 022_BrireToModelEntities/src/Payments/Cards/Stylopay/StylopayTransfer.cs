/*
 * Tracks one transfer to or from a Stylopay card for a user. At construction it snapshots the
 * user's Stylopay ids, the amount, any optional conversion figures, and the card and admin
 * balances before the transfer. The status starts at Created: Waiting moves from Created and
 * raises a StylopayTransferAdded event, InProgress moves from Created or Waiting, and Completed
 * and Failed carry no state check. Every setter and status method also refreshes ModifiedAt in
 * UTC.
 */
namespace BrireTo.Model.Entities.Payments.Cards.Stylopay
{
    using System;
    using BrireTo.Exceptions;
    using BrireTo.Model.Entities.Payments.Cards.Stylopay.DomainEvents;
    using BrireTo.Model.Entities.Users;
    using EnsureThat;

    public class StylopayTransfer : EntityWithEvents
    {
        protected StylopayTransfer()
        {
            // Required by EntityFramework
        }
        
        /// <summary>
        /// Copies the four Stylopay ids out of user.Details as values, so the record keeps them as
        /// they were at creation.
        /// </summary>
        public StylopayTransfer(
            User user,
            int accountId,
            string orderId,
            Money amount,
            decimal? baseRate,
            Money convertedAmount,
            Money conversionFee,
            Money inclusiveFee,
            Money markupFee,
            StylopayPaymentType paymentType,
            decimal cardBalanceBefore,
            decimal adminBalanceBefore)
        {
            EnsureArg.IsNotNull(user, nameof(user));
            EnsureArg.IsNotNullOrWhiteSpace(orderId, nameof(orderId));
            // Only the amount is checked: for example 0 or -5 throws, while the fee amounts and
            // base rate are not checked.
            EnsureArg.IsGt(amount.Amount, decimal.Zero, nameof(amount));

            UserId = user.Id;
            AccountId = accountId;
            OrderId = orderId;
            StylopayUserId = user.Details.StylopayUserId;
            StylopayAccountId = user.Details.StylopayAccountId;
            StylopayUserToAdminContactId = user.Details.StylopayUserToAdminContactId;
            StylopayAdminToUserContactId = user.Details.StylopayAdminToUserContactId;
            Amount = amount.Amount;
            Currency = amount.Currency;
            BaseRate = baseRate;
            // Null-conditional access stores each missing optional Money as a null amount and a
            // null currency instead of failing.
            ConvertedAmount = convertedAmount?.Amount;
            ConvertedCurrency = convertedAmount?.Currency;
            ConversionFee = conversionFee?.Amount;
            ConversionFeeCurrency = conversionFee?.Currency;
            InclusiveFee = inclusiveFee?.Amount;
            InclusiveFeeCurrency = inclusiveFee?.Currency;
            MarkupFee = markupFee?.Amount;
            MarkupFeeCurrency = markupFee?.Currency;
            PaymentType = paymentType;
            CardBalanceBefore = cardBalanceBefore;
            AdminAccountBalanceBefore = adminBalanceBefore;
            // Every new transfer starts at Created, the only status from which Waiting is allowed.
            Status = StylopayTransferStatus.Created;
            
            CreatedAt = DateTime.UtcNow;
            ModifiedAt = DateTime.UtcNow;
        }

        public long Id { get; private set; }
        public DateTime CreatedAt { get; private set; }
        public DateTime ModifiedAt { get; private set; }
        public string UserId { get; private set; }
        public int AccountId { get; private set; }
        public string OrderId { get; private set; }
        public string StylopayUserId { get; private set; }
        public string StylopayAccountId { get; private set; }
        public string StylopayUserToAdminContactId { get; private set; }
        public string StylopayAdminToUserContactId { get; private set; }
        public decimal Amount { get; private set; }
        public Currency Currency { get; private set; }
        public decimal? BaseRate { get; private set; }
        public decimal? ConvertedAmount { get; private set; }
        public Currency ConvertedCurrency { get; private set; }
        public decimal? ConversionFee { get; private set; }
        public Currency ConversionFeeCurrency { get; private set; }
        public decimal? InclusiveFee { get; private set; }
        public Currency InclusiveFeeCurrency { get; private set; }
        public decimal? MarkupFee { get; private set; }
        public Currency MarkupFeeCurrency { get; private set; }
        public StylopayPaymentType PaymentType { get; private set; }
        public decimal CardBalanceBefore { get; private set; }
        /// <summary>
        /// Stays zero until SetCardBalanceAfter is called, since the constructor does not set it.
        /// </summary>
        public decimal CardBalanceAfter { get; private set; }
        public decimal AdminAccountBalanceBefore { get; private set; }
        public string RequestJson { get; private set; }
        public string ResponseJson { get; private set; }
        public StylopayTransferStatus Status { get; private set; }
        public string Error { get; private set; }

        /// <summary>
        /// The constructor sets only AccountId, never this reference.
        /// </summary>
        public virtual omUser Account { get; private set; }

        public override string GetIdAsString() => Id.ToString();

        public void SetCardBalanceAfter(decimal cardBalanceAfter)
        {
            CardBalanceAfter = cardBalanceAfter;
            ModifiedAt = DateTime.UtcNow;
        }

        public void SetRequestJson(string requestJson)
        {
            RequestJson = requestJson;
            ModifiedAt = DateTime.UtcNow;
        }

        public void SetResponseJson(string responseJson)
        {
            ResponseJson = responseJson;
            ModifiedAt = DateTime.UtcNow;
        }

        /// <summary>
        /// Unlike the constructor, every Money here is dereferenced directly and baseRate is
        /// non-nullable, so this overwrites all four amount and currency pairs and the rate
        /// together.
        /// </summary>
        public void SetConversionResult(Money convertedAmount, Money conversionFee, Money inclusiveFee, Money markupFee, decimal baseRate)
        {
            ConvertedAmount = convertedAmount.Amount;
            ConvertedCurrency = convertedAmount.Currency;

            ConversionFee = conversionFee.Amount;
            ConversionFeeCurrency = conversionFee.Currency;

            InclusiveFee = inclusiveFee.Amount;
            InclusiveFeeCurrency = inclusiveFee.Currency;

            MarkupFee = markupFee.Amount;
            MarkupFeeCurrency = markupFee.Currency;
            
            BaseRate = baseRate;
            
            ModifiedAt = DateTime.UtcNow;
        }

        /// <summary>
        /// Sets Completed from any current status and leaves Error as it was.
        /// </summary>
        public void Completed()
        {
            Status = StylopayTransferStatus.Completed;
            ModifiedAt = DateTime.UtcNow;
        }

        /// <summary>
        /// Sets Failed from any status and stores the message in Error, replacing any earlier one.
        /// </summary>
        public void Failed(string message)
        {
            Status = StylopayTransferStatus.Failed;
            Error = message;
            ModifiedAt = DateTime.UtcNow;
        }
        
        /// <summary>
        /// Allowed only from Created; the event is raised after the status change and carries Id
        /// and a fresh UTC time.
        /// </summary>
        public void Waiting()
        {
            if (Status.Equals(StylopayTransferStatus.Created) is false)
            {
                throw new BrireToException($"Transfer is not in a valid state for wait ({Status})");
            }

            Status = StylopayTransferStatus.Waiting;
            ModifiedAt = DateTime.UtcNow;
            // This is the only place the event is raised, so a transfer that goes straight from
            // Created to InProgress produces no StylopayTransferAdded event.
            RaiseEvent(new StylopayTransferAdded(Id, DateTime.UtcNow));
        }
        
        /// <summary>
        /// Accepts Created or Waiting, so a transfer can skip Waiting; InProgress, Completed and
        /// Failed all throw here, including a repeated call.
        /// </summary>
        public void InProgress()
        {
            if (Status.Equals(StylopayTransferStatus.Created) is false &&
                Status.Equals(StylopayTransferStatus.Waiting) is false)
            {
                throw new BrireToException($"Transfer is not in a valid state for make ({Status}).");
            }
            
            Status = StylopayTransferStatus.InProgress;
            ModifiedAt = DateTime.UtcNow;
        }
    }
}
