/*
 * Models a money transfer from one account, optionally to another, and the status values it can
 * carry. The constructor validates the order id, the source account and a positive amount, then
 * splits each Money argument into a decimal and a Currency field. Optional amounts go through the
 * same setters callers use later, so a null Money leaves both halves null. Each setter also moves
 * ModifiedAt to the current UTC time, and GetIdAsString identifies the transfer by its order id.
 */
using System;
using Ardalis.SmartEnum;
using CSharpFunctionalExtensions;
using EnsureThat;
using JetBrains.Annotations;
using BrireTo.Model.Entities.Payments;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.Entities.Transfers
{
    /// <summary>
    /// Each status uses its own name as its string value; new transfers start with NotApplicable.
    /// </summary>
    public sealed class TransferOptionalStatus : SmartEnum<TransferOptionalStatus, string>
    {
        private TransferOptionalStatus(string name, string value) : base(name, value)
        {
        }

        public static readonly TransferOptionalStatus NotApplicable =
            new TransferOptionalStatus(nameof(NotApplicable), nameof(NotApplicable));

        public static readonly TransferOptionalStatus Created =
            new TransferOptionalStatus(nameof(Created), nameof(Created));

        public static readonly TransferOptionalStatus InProgress =
            new TransferOptionalStatus(nameof(InProgress), nameof(InProgress));

        public static readonly TransferOptionalStatus Completed =
            new TransferOptionalStatus(nameof(Completed), nameof(Completed));

        public static readonly TransferOptionalStatus Failed =
            new TransferOptionalStatus(nameof(Failed), nameof(Failed));
    }
    
    [PublicAPI]
    public class Transfer : EntityWithEvents
    {
        protected Transfer()
        {
        }
        
        public Transfer(string orderId,
            omUser fromAccount, 
            omUser toAccount, 
            Money amount,
            Money amountInDefaultCurrency,
            Money convertedAmount,
            decimal? conversionRate,
            Money conversionFee, 
            Money inclusiveFee,
            Money markupFee)
        {
            // Whitespace-only order ids throw as well as null or empty ones.
            EnsureArg.IsNotNullOrWhiteSpace(orderId);
            EnsureArg.IsNotNull(fromAccount);
            // Reads amount.Amount directly, so amount is required; 0 throws, while 0.01 passes.
            EnsureArg.IsGt(amount.Amount, decimal.Zero);

            OrderId = orderId;
            FromUserId = fromAccount.AspNetUserId;
            FromAccountId = fromAccount.Id;

            // With no destination both fields become null; ToAccountId is int? to hold that, while
            // FromAccountId is int.
            ToUserId = toAccount?.AspNetUserId;
            ToAccountId = toAccount?.Id;
            
            Amount = amount.Amount;
            Currency = amount.Currency;

            AmountInDefaultCurrency = amountInDefaultCurrency.Amount;
            DefaultCurrency = amountInDefaultCurrency.Currency;

            // Each of these calls also sets ModifiedAt; the assignment below overwrites it.
            SetConvertedAmount(convertedAmount, conversionRate);            
            SetConversionFee(conversionFee);            
            SetInclusiveFee(inclusiveFee);           
            SetMarkupFee(markupFee);
            
            // One clock read feeds both fields, so a new transfer has CreatedAt equal to
            // ModifiedAt.
            CreatedAt = ModifiedAt = System.DateTime.UtcNow;
            OptionalStatus = TransferOptionalStatus.NotApplicable;
        }

        public string OrderId { get; private set; }

        public DateTime CreatedAt { get; private set; }
        /// <summary>
        /// The protected setter lets subclasses' SetData methods update it.
        /// </summary>
        public DateTime ModifiedAt { get; protected set; }

        public string Type { get; protected set; }

        public string FromUserId { get; private set; }
        public int FromAccountId { get; private set; }

        public string ToUserId { get; private set; }
        public int? ToAccountId { get; private set; }

        public decimal Amount { get; private set; }
        public Currency Currency { get; private set; }
        
        public decimal AmountInDefaultCurrency { get; private set; }
        public Currency DefaultCurrency { get; private set; }

        public decimal? ConvertedAmount { get; private set; }
        public Currency ConvertedCurrency { get; private set; }
        public decimal? ConversionRate { get; private set; }
        
        public decimal? ConversionFee { get; private set; }
        public Currency ConversionFeeCurrency { get; private set; }
        
        public decimal? InclusiveFee { get; private set; }
        public Currency InclusiveFeeCurrency { get; private set; }

        public decimal? MarkupFee { get; private set; }
        public Currency MarkupFeeCurrency { get; private set; }

        public TransferOptionalStatus OptionalStatus { get; protected set; }

        public string Error { get; protected set; }

        /// <summary>
        /// Navigation references are not assigned in the constructor; only the id fields above are.
        /// </summary>
        public virtual omUser FromAccount { get; private set; }
        public virtual omUser ToAccount { get; private set; }
        

        /// <summary>
        /// AmountInDefaultCurrency is not nullable, so this setter reads money.Amount with no null
        /// check, unlike the fee setters.
        /// </summary>
        public void SetAmountInDefaultCurrency(Money money)
        {
            AmountInDefaultCurrency = money.Amount;
            DefaultCurrency = money.Currency;
            ModifiedAt = System.DateTime.UtcNow;
        }
        
        /// <summary>
        /// The rate is stored as given even when money is null, so a rate can exist without a
        /// converted amount.
        /// </summary>
        public void SetConvertedAmount(Money money, decimal? conversionRate)
        {
            ConvertedAmount = money?.Amount;
            ConvertedCurrency = money?.Currency;
            ConversionRate = conversionRate;
            ModifiedAt = System.DateTime.UtcNow;
        }

        public void SetConversionFee(Money money)
        {
            ConversionFee = money?.Amount;
            ConversionFeeCurrency = money?.Currency;
            ModifiedAt = System.DateTime.UtcNow;
        }

        public void SetInclusiveFee(Money money)
        {
            InclusiveFee = money?.Amount;
            InclusiveFeeCurrency = money?.Currency;
            ModifiedAt = System.DateTime.UtcNow;
        }

        public void SetMarkupFee(Money money)
        {
            MarkupFee = money?.Amount;
            MarkupFeeCurrency = money?.Currency;
            ModifiedAt = System.DateTime.UtcNow;
        }

        /// <summary>
        /// Passing null clears a stored error and still updates ModifiedAt.
        /// </summary>
        public void SetError(string error)
        {
            Error = error;
            ModifiedAt = System.DateTime.UtcNow;
        }
        
        /// <summary>
        /// Any status replaces the current one; no transition order is checked here.
        /// </summary>
        public void SetStatus(TransferOptionalStatus status)
        {
            OptionalStatus = status;
            ModifiedAt = System.DateTime.UtcNow;
        }

        /// <summary>
        /// Returns OrderId, not a number, as the string form of this entity's id.
        /// </summary>
        public override string GetIdAsString()
        {
            return OrderId;
        }
    }
}
