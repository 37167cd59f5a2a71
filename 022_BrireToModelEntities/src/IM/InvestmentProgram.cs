/*
 * Investment program attached to one account, holding its creation time, an optional quantity
 * multiplier, and management and performance fee parameters. The public constructor accepts only
 * accounts whose UserType is IM or Investment. It also requires both fee objects and copies the
 * account id. No member here changes the values afterwards.
 */
using System;
using EnsureThat;
using BrireTo.Exceptions;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.Entities.IM
{
    public class InvestmentProgram
    {
        public InvestmentProgram(
            omUser account,
            DateTime createdAt,
            decimal? qtyMultiplier,
            FeeParameters managementFee,
            FeeParameters performanceFee
        )
        {

            EnsureArg.IsNotNull(account, nameof(account));
            // Any other account type throws BrireToException with the type in the message, before
            // the fee arguments are checked.
            if (account.UserType != AccountType.IM && account.UserType != AccountType.Investment)
            {
                throw new BrireToException($"Invalid account type - {account.UserType}");
            }

            EnsureArg.IsNotNull(managementFee, nameof(managementFee));
            EnsureArg.IsNotNull(performanceFee, nameof(performanceFee));

            AccountId = account.Id;
            CreatedAt = createdAt;
            // Null is allowed here and is stored as given.
            QtyMultiplier = qtyMultiplier;
            ManagementFee = managementFee;
            PerformanceFee = performanceFee;
        }

        protected InvestmentProgram()
        {

        }

        public int Id { get; private set; }
        public int AccountId { get; private set; }
        public DateTime CreatedAt { get; private set; }
        public decimal? QtyMultiplier { get; private set; }
        public virtual FeeParameters ManagementFee { get; private set; }
        public virtual FeeParameters PerformanceFee { get; private set; }
    }
}
