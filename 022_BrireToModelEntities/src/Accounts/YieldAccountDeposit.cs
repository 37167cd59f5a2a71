using System;
using EnsureThat;
using BrireTo.Exceptions;
using BrireTo.Model.Entities.Accounts.Events;
using BrireTo.Model.Entities.Payments;
using BrireTo.Model.Entities.Users;
using BrireTo.Model.Utils;

namespace BrireTo.Model.Entities.Accounts
{
    /// <summary>
    /// Represents a yield account deposit
    /// </summary>
    public class YieldAccountDeposit : EntityWithEvents
    {
        /// <summary>
        /// Parameterless constructor without validation, for creating instances outside the checked
        /// constructor.
        /// </summary>
        protected YieldAccountDeposit() { }

        /// <summary>
        /// Constructor that initializes a YieldAccountDeposit instance
        /// </summary>
        /// <param name="sourceAccount">Source account</param>
        /// <param name="yieldAccount">Yield account</param>
        /// <param name="depositAmount">Amount to deposit</param>
        public YieldAccountDeposit(omUser sourceAccount, omUser yieldAccount, decimal depositAmount)
        {
            EnsureArg.IsNotNull(sourceAccount, nameof(sourceAccount));
            EnsureArg.IsNotNull(yieldAccount, nameof(yieldAccount));
            EnsureArg.IsGt(depositAmount, decimal.Zero, nameof(depositAmount));

            // Both accounts must share one owner, which is recorded as UserId below.
            if (sourceAccount.AspNetUserId != yieldAccount.AspNetUserId)
            {
                throw new BrireToException("Accounts do not belong to the same user.");
            }

            // The target must be a yield account and the source must not be, so deposits cannot
            // move between two yield accounts.
            if (yieldAccount.UserType != AccountType.Yield)
            {
                throw new BrireToException($"Invalid yield account {yieldAccount.Id}.");
            }

            if (sourceAccount.UserType == AccountType.Yield)
            {
                throw new BrireToException($"Source account {sourceAccount.Id} cannot be yield.");
            }

            // Currency is taken from the source account below, which is only correct because both
            // currencies match here.
            if (sourceAccount.GetCurrency() != yieldAccount.GetCurrency())
            {
                throw new BrireToException("Accounts do not have same currency.");
            }

            var maturityPeriodStr = yieldAccount.GetItemOrDefault("Yield Maturity");
            // A missing, blank, non-numeric, zero or negative maturity setting stops the deposit
            // instead of producing a maturity date at or before creation.
            if (string.IsNullOrWhiteSpace(maturityPeriodStr) || !int.TryParse(maturityPeriodStr, out var maturityPeriod) || maturityPeriod <= 0)
            {
                throw new BrireToException("Could not get yield account's maturity period.");
            }

            Id = Guid.NewGuid();
            // CreatedAt and ModifiedAt take the same timestamp read so a new deposit starts
            // unmodified.
            CreatedAt = ModifiedAt = DateTime.UtcNow;
            UserId = sourceAccount.AspNetUserId;
            SourceAccountId = sourceAccount.Id;
            YieldAccountId = yieldAccount.Id;
            DepositAmount = depositAmount;
            Currency = sourceAccount.GetCurrency();
            // Maturity is a whole number of days after creation, in UTC. Created at 10:00 on the
            // 1st with a period of 30 gives 10:00 on the 31st.
            MaturityDate = CreatedAt.AddDays(maturityPeriod);

            // Raised last, after Id is assigned, because the event carries the deposit's Id.
            RaiseEvent(new YieldAccountDepositCreated(Id, DateTime.UtcNow));
        }

        /// <summary>
        /// Unique identity of this deposit
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// The date and time of when this entity was created
        /// </summary>
        public DateTime CreatedAt { get; private set; }

        /// <summary>
        /// The date and time of when this entity was last modified
        /// </summary>
        public DateTime ModifiedAt { get; private set; }

        /// <summary>
        /// Id of user to which this payment belongs to
        /// </summary>
        public string UserId { get; private set; }

        /// <summary>
        /// Id of account balance that was decreased (source account)
        /// </summary>
        public int SourceAccountId { get; private set; }

        /// <summary>
        /// Id of account balance that was increased (yield account)
        /// </summary>
        public int YieldAccountId { get; private set; }

        /// <summary>
        /// Amount that was deposited into the yield account
        /// </summary>
        public decimal DepositAmount { get; private set; }

        /// <summary>
        /// Currency of account balances that were affected in this yield account deposit
        /// </summary>
        public Currency Currency { get; private set; }

        /// <summary>
        /// Date after which funds can be withdrawn from this yield account
        /// </summary>
        public DateTime MaturityDate { get; private set; }

        /// <summary>
        /// The amount that was withdrawn at a later time.
        /// Will be null until a withdrawal happens.
        /// </summary>
        public decimal? WithdrawalAmount { get; private set; }

        /// <summary>
        /// The date at which a withdrawal was done for this deposit.
        /// Will be null until a withdrawal happens.
        /// </summary>
        public DateTime? WithdrawalDate { get; private set; }

        /// <summary>
        /// User that created the deposit
        /// </summary>
        public virtual User User { get; private set; }

        /// <summary>
        /// Account that sent the deposit to the yield account
        /// </summary>
        public virtual omUser SourceAccount { get; private set; }

        /// <summary>
        /// Yield account that received the deposit
        /// </summary>
        public virtual omUser YieldAccount { get; private set; }

        /// <summary>
        /// Sets the withdrawal amount when the yield account had a withdrawal
        /// </summary>
        /// <param name="amount">Amount that was withdrawn</param>
        /// <param name="date">Date at which the withdrawal happened</param>
        public void SetWithdrawal(decimal amount, DateTime date)
        {
            // No checks on amount, date or an earlier withdrawal here; calling again overwrites
            // the previous withdrawal.
            WithdrawalAmount = amount;
            WithdrawalDate = date;
            ModifiedAt = DateTime.UtcNow;
        }

        /// <inheritdoc />
        public override string GetIdAsString()
        {
            return Id.ToString();
        }
    }
}
