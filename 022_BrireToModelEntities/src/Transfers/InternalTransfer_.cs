/*
 * Moves money between two accounts. Unlike the other shown transfers, it hands Transfer a
 * destination account, so ToUserId and ToAccountId get filled. Every argument, including
 * conversion and fee amounts, passes to the base constructor unchanged, and all checks happen
 * there.
 */
using CSharpFunctionalExtensions;
using EnsureThat;
using JetBrains.Annotations;
using BrireTo.Model.Entities.Payments;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.Entities.Transfers
{
    [PublicAPI]
    public class InternalTransfer_ : Transfer
    {
        protected InternalTransfer_()
        {
        }
        
        public InternalTransfer_(string orderId, 
            omUser fromAccount, 
            omUser toAccount, 
            Money amount,
            Money amountInBaseCurrency,
            Money convertedAmount,
            decimal? conversionRate,
            Money conversionFee, 
            Money inclusiveFee,
            Money markupFee) : base(
                orderId,
                fromAccount, 
                toAccount, 
                amount, 
                amountInBaseCurrency, 
                convertedAmount, 
                conversionRate,
                conversionFee, 
                inclusiveFee,
                markupFee)
        {
        }
    }
}
