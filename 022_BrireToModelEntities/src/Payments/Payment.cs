/*
 * Base aggregate for money movements on an account. The constructor validates the input and starts
 * every payment in Created with a new Guid. Approve works only from Created or
 * AwaitingConfirmation and raises Approved. Reject and Fail change the status from any state, and
 * only Reject raises an event. CreateWithdrawalFeePayment derives a linked negative Fee payment
 * whose order id is the original's with "_fee" appended.
 */
using System;
using MediatR;
using BrireTo.Exceptions;
using BrireTo.Model.Entities.Payments.Events;
using BrireTo.Model.Entities.Users;
using EnsureThat;

namespace BrireTo.Model.Entities.Payments
{
    public class Payment : EntityWithEvents
    {
        public Payment(string userId, int accountId, PaymentType paymentType, Money money, decimal? depositAmount, string description, string orderId)
        {
            EnsureArg.IsNotNullOrEmpty(userId, nameof(userId));
            EnsureArg.IsNotDefault(accountId, nameof(accountId));
            EnsureArg.IsNotDefault(paymentType, nameof(paymentType));
            EnsureArg.IsNotNull(money, nameof(money));
            // A zero amount is refused, but a negative one passes; CreateWithdrawalFeePayment
            // needs this for its negative fee amount.
            EnsureArg.IsNotDefault(money.Amount, nameof(money.Amount));
            // Deposits need a positive DepositAmount. Deposit with null or 0 makes the inner
            // expression true, so IsFalse throws. Deposit with 50, or any other payment type,
            // passes.
            Ensure.That(paymentType == PaymentType.Deposit && (!depositAmount.HasValue || depositAmount.Value <= 0), nameof(depositAmount)).IsFalse();
            EnsureArg.IsNotNullOrEmpty(description, nameof(description));
            EnsureArg.IsNotNullOrEmpty(orderId, nameof(orderId));

            Id = Guid.NewGuid();
            UserId = userId;
            AccountId = accountId;
            PaymentType = paymentType;
            PaymentStatus = PaymentStatus.Created;
            Amount = money.Amount;
            Currency = money.Currency;
            DepositAmount = depositAmount;
            Description = description;
            OrderId = orderId;
            CreatedAt = DateTime.UtcNow;
            ModifiedAt = DateTime.UtcNow;
        }

        protected Payment()
        {
        }

        public Guid Id { get; private set; }

        public DateTime CreatedAt { get; private set; }

        /// <summary>
        /// ModifiedAt and PaymentStatus have protected setters so that subclasses such as
        /// PayPalPayment can update them.
        /// </summary>
        public DateTime ModifiedAt { get; protected set; }

        public string UserId { get; private set; }

        public int AccountId { get; private set; }

        public PaymentType PaymentType { get; private set; }

        public PaymentStatus PaymentStatus { get; protected set; }

        public decimal Amount { get; private set; }

        public Currency Currency { get; private set; }

        public decimal? DepositAmount { get; private set; }

        public string Description { get; private set; }

        public string OrderId { get; private set; }

        /// <summary>
        /// Rebuilt from the stored Amount and Currency on every read.
        /// </summary>
        public Money Money => new Money(Amount, Currency);

        /// <summary>
        /// Null when no deposit amount is stored; otherwise uses the payment's own currency.
        /// </summary>
        public Money DepositMoney => DepositAmount.HasValue ? new Money(DepositAmount.Value, Currency) : null;

        /// <summary>
        /// Absolute-value view: a fee stored as -2.50 reads as 2.50.
        /// </summary>
        public Money MoneyAbs => new Money(Math.Abs(Amount), Currency);

        public virtual omUser Account { get; private set; }

        public bool IsInInitialStatus => PaymentStatus == PaymentStatus.Created
                                         || PaymentStatus == PaymentStatus.AwaitingConfirmation;

        public void Approve()
        {
            if (!IsInInitialStatus)
            {
                throw new BrireToException($"Payment is not in a valid state for approval ({PaymentStatus}).");
            }
            PaymentStatus = PaymentStatus.Approved;

            ModifiedAt = DateTime.UtcNow;

            // Raised only after the status check has passed and the status has changed.
            RaiseEvent(new Approved(Id, DateTime.UtcNow));
        }

        /// <summary>
        /// Unlike Reject, Fail raises no event.
        /// </summary>
        public void Fail()
        {
            PaymentStatus = PaymentStatus.Failed;

            ModifiedAt = DateTime.UtcNow;
        }

        public void Reject()
        {
            PaymentStatus = PaymentStatus.Rejected;

            ModifiedAt = DateTime.UtcNow;

            RaiseEvent(new Rejected(Id, DateTime.UtcNow));
        }

        public override string GetIdAsString()
        {
            return Id.ToString();
        }

        public string GetFeeOrderId()
        {
            return OrderId + "_fee";
        }

        /// <summary>
        /// A fee of 3 on a payment with OrderId "W1" gives a Fee payment of -3 on the same account,
        /// in the same currency, with OrderId "W1_fee". A feeAmount of 0 or less throws.
        /// </summary>
        public Payment CreateWithdrawalFeePayment(decimal feeAmount)
        {
            EnsureArg.IsGt(feeAmount, 0, nameof(feeAmount));
            return new Payment(UserId, AccountId, PaymentType.Fee,
                money: new Money(-feeAmount, Currency),
                depositAmount: null, $"Withdrawal fee (for payment {Id})",
                orderId: GetFeeOrderId());
        }
    }
}
