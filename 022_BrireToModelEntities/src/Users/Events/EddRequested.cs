/*
 * Domain event carrying a user id and that user's monthly deposit and withdrawal totals. Both
 * totals must be zero or more, so 0 is accepted and -0.01 throws; once built they are read-only.
 */
using System;
using EnsureThat;

namespace BrireTo.Model.Entities.Users.Events
{
    public sealed class EddRequested : DomainEvent
    {
        public EddRequested(string userId, decimal totalMonthlyDepositAmount, decimal totalMonthlyWithdrawalAmount, DateTime raisedAt) : base(raisedAt)
        {
            EnsureArg.IsNotNullOrEmpty(userId);
            EnsureArg.IsGte(totalMonthlyDepositAmount, decimal.Zero);
            EnsureArg.IsGte(totalMonthlyWithdrawalAmount, decimal.Zero);
            UserId = userId;
            TotalMonthlyDepositAmount = totalMonthlyDepositAmount;
            TotalMonthlyWithdrawalAmount = totalMonthlyWithdrawalAmount;
        }

        public string UserId { get; private set; }
        public decimal TotalMonthlyDepositAmount { get; }
        public decimal TotalMonthlyWithdrawalAmount { get; }
    }
}
