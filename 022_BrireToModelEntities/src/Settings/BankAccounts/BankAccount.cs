/*
 * Holds a configured bank account with its currency, a minimum deposit and its breach message, an
 * area and a soft-delete flag. The constructor takes the id from the caller and stamps both times.
 * Update rewrites every field except Id and CreatedAt and refreshes ModifiedAt.
 */
using System;
using BrireTo.Model.Entities.Payments;

namespace BrireTo.Model.Entities.Settings.BankAccounts
{
    public class BankAccount
    {
        protected BankAccount()
        {
        }

        public BankAccount(Guid id, Currency currency, decimal minDeposit, string minDepositBreachMessage, 
            string name, string details, BankAccountArea area, bool isDeleted)
        {
            Id = id;
            // Each timestamp reads the clock separately, so CreatedAt and ModifiedAt can differ by
            // a few ticks.
            CreatedAt = DateTime.UtcNow;
            ModifiedAt = DateTime.UtcNow;
            Currency = currency;
            MinDeposit = minDeposit;
            MinDepositBreachMessage = minDepositBreachMessage;
            Name = name;
            Area = area;
            Details = details;
            IsDeleted = isDeleted;
        }

        public Guid Id { get; private set; }
        public DateTime CreatedAt { get; private set; }
        public DateTime ModifiedAt { get; private set; }
        public Currency Currency { get; private set; }
        public decimal MinDeposit { get; private set; }
        public string MinDepositBreachMessage { get; private set; }
        public string Name { get; private set; }
        public string Details { get; private set; }
        public BankAccountArea Area { get; private set; }
        public bool IsDeleted { get; private set; }

        /// <summary>
        /// isDeleted is set from the argument, so an update can also clear the flag and restore the
        /// account. Values are stored without checks, so a negative MinDeposit is kept as given.
        /// </summary>
        public void Update(Currency currency, decimal minDeposit, string minDepositBreachMessage, string name,
            string details, BankAccountArea area, bool isDeleted)
        {
            ModifiedAt = DateTime.UtcNow;
            Currency = currency;
            MinDeposit = minDeposit;
            MinDepositBreachMessage = minDepositBreachMessage;
            Name = name;
            Details = details;
            Area = area;
            IsDeleted = isDeleted;
        }
    }
}
