/*
 * Models a money transfer between two accounts owned by different users, together with its
 * string-valued status type. The constructor validates both accounts and the positive amounts, and
 * copies the ids and the optional conversion and fee data into flat columns. It starts the
 * transfer at Created and raises InternalTransferCreated. After that, InProgress moves a Created
 * transfer forward, while Completed and Failed set the status and stamp ModifiedAt.
 */
using System;
using Ardalis.SmartEnum;
using BrireTo.Exceptions;
using BrireTo.Model.Entities.Payments.InternalTransfer.Events;
using BrireTo.Model.Entities.Users;
using EnsureThat;

namespace BrireTo.Model.Entities.Payments.InternalTransfer
{
    public class InternalTransfer : EntityWithEvents
    {
        protected InternalTransfer()
        {
        }

        public InternalTransfer(
            Guid transferId,
            omUser fromAccount,
            omUser toAccount,
            decimal amount,
            decimal amountInDefaultCurrency,
            decimal? baseRate,
            Money convertedAmount,
            Money conversionFee,
            Money inclusiveFee,
            Money markupFee)
        {
            EnsureArg.IsNotDefault(transferId, nameof(transferId));
            EnsureArg.IsNotNull(fromAccount, nameof(fromAccount));
            EnsureArg.IsNotNull(toAccount, nameof(toAccount));
            EnsureArg.IsGt(amount, 0, nameof(amount));
            EnsureArg.IsGt(amountInDefaultCurrency, 0, nameof(amountInDefaultCurrency));

            // Two refusals follow: the same account id, and two different accounts that belong to
            // the same user, detected by comparing AspNetUser ids.
            if (fromAccount.Id == toAccount.Id)
            {
                throw new BrireToException("Same account for internal transfer");
            }

            if (fromAccount.AspNetUser.Id == toAccount.AspNetUser.Id)
            {
                throw new BrireToException("Same user for internal transfer");
            }
            
            Id = transferId;
            CreatedAt = DateTime.UtcNow;
            ModifiedAt = DateTime.UtcNow;
            FromUserId = fromAccount.AspNetUser.Id;
            FromAccountId = fromAccount.Id;
            ToUserId = toAccount.AspNetUser.Id;
            ToAccountId = toAccount.Id;
            AmountInDefaultCurrency = amountInDefaultCurrency;
            Amount = amount;
            // The transfer currency comes from the source account and is not passed in.
            Currency = fromAccount.GetCurrency();
            BaseRate = baseRate;
            // Each optional Money is split into an amount column and a currency column; a null
            // Money leaves both columns null.
            ConvertedAmount = convertedAmount?.Amount;
            ConvertedCurrency = convertedAmount?.Currency;
            ConversionFee = conversionFee?.Amount;
            ConversionFeeCurrency = conversionFee?.Currency;
            InclusiveFee = inclusiveFee?.Amount;
            InclusiveFeeCurrency = inclusiveFee?.Currency;
            MarkupFee = markupFee?.Amount;
            MarkupFeeCurrency = markupFee?.Currency;
            Status = InternalTransferStatus.Created;

            // Raised last, once Id is assigned, so the event carries the transfer's id.
            RaiseEvent(new InternalTransferCreated(Id, DateTime.UtcNow));
        }
        
        public Guid Id { get; private set; }

        public DateTime CreatedAt { get; private set; }

        public DateTime ModifiedAt { get; private set; }
        
        public string FromUserId { get; private set; }

        public int FromAccountId { get; private set; }

        public string ToUserId { get; private set; }

        public int ToAccountId { get; private set; }

        public decimal Amount { get; private set; }

        public Currency Currency { get; private set; }

        public decimal AmountInDefaultCurrency { get; private set; }

        public decimal? BaseRate { get; private set; }

        public decimal? ConvertedAmount { get; private set; }
        public Currency ConvertedCurrency { get; private set; }

        public decimal? ConversionFee { get; private set; }
        public Currency ConversionFeeCurrency { get; private set; }

        public decimal? InclusiveFee { get; private set; }
        public Currency InclusiveFeeCurrency { get; private set; }

        public decimal? MarkupFee { get; private set; }
        public Currency MarkupFeeCurrency { get; private set; }

        public InternalTransferStatus Status { get; private set; }

        /// <summary>
        /// Set only by Failed; otherwise it stays null.
        /// </summary>
        public string Error { get; private set; }

        /// <summary>
        /// Navigation properties; the constructor fills only the id columns, not these.
        /// </summary>
        public virtual omUser FromAccount { get; private set; }

        public virtual omUser ToAccount { get; private set; }

        /// <summary>
        /// No state check: a transfer in any status, including Failed, becomes Completed.
        /// </summary>
        public void Completed()
        {
            Status = InternalTransferStatus.Completed;
            ModifiedAt = DateTime.UtcNow;
        }

        /// <summary>
        /// Stores the message in Error and marks the transfer Failed, whatever its current status.
        /// </summary>
        public void Failed(string message)
        {
            Status = InternalTransferStatus.Failed;
            Error = message;
            ModifiedAt = DateTime.UtcNow;
        }

        /// <summary>
        /// Only a Created transfer may start. A second call, or a call after Completed or Failed,
        /// throws and leaves the status unchanged.
        /// </summary>
        public void InProgress()
        {
            if (Status.Equals(InternalTransferStatus.Created))
            {
                Status = InternalTransferStatus.InProgress;
                ModifiedAt = DateTime.UtcNow;
            }
            else
            {
                throw new BrireToException($"Transfer is not in a valid state for make ({Status}).");
            }
        }

        public override string GetIdAsString()
        {
            return Id.ToString();
        }
    }

    /// <summary>
    /// Each status is stored as its own name, for example "InProgress".
    /// </summary>
    public sealed class InternalTransferStatus : SmartEnum<InternalTransferStatus, string>
    {
        private InternalTransferStatus(string name, string value) : base(name, value)
        {
        }
                    
        public static readonly InternalTransferStatus Created = new InternalTransferStatus(nameof(Created), "Created");

        public static readonly InternalTransferStatus InProgress = new InternalTransferStatus(nameof(InProgress), "InProgress");

        public static readonly InternalTransferStatus Completed = new InternalTransferStatus(nameof(Completed), "Completed");

        public static readonly InternalTransferStatus Failed = new InternalTransferStatus(nameof(Failed), "Failed");
    }
}
