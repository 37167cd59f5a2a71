/*
 * Holds Stylopay identifiers, card and admin balances and raw request and response JSON, next to a
 * single-account transfer type. The transfer's constructor passes amounts, conversion and fees to
 * Transfer with no destination and then stores the given type string.
 */
using System;
using CSharpFunctionalExtensions;
using EnsureThat;
using JetBrains.Annotations;
using BrireTo.Model.Entities.Payments;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.Entities.Transfers
{
    [PublicAPI]
    public class StylopayTransferData
    {
        public string StylopayUserId { get; set; }
        public string StylopayAccountId { get; set; }
        public string StylopayUserToAdminContactId { get; set; }
        public string StylopayAdminToUserContactId { get; set; }

        /// <summary>
        /// Balances are nullable, so a snapshot that was not taken stays null rather than 0.
        /// </summary>
        public decimal? CardBalanceBefore { get; set; }
        public decimal? CardBalanceAfter { get; set; }
        public decimal? AdminAccountBalanceBefore { get; set; }

        public string RequestJson { get; set; }
        public string ResponseJson { get; set; }
        
    }
    
    [PublicAPI]
    public class StylopayTransfer_ : Transfer
    {
        protected StylopayTransfer_()
        {
        }
        
        public StylopayTransfer_(
            string orderId,
            string type, 
            omUser account, 
            Money amount,
            Money amountInBaseCurrency,
            Money convertedAmount,
            decimal? conversionRate,
            Money conversionFee, 
            Money inclusiveFee,
            Money markupFee) : base(
                orderId,
                account, 
                null, 
                amount, 
                amountInBaseCurrency,
                convertedAmount,
                conversionRate,
                conversionFee, 
                inclusiveFee,
                markupFee)
        {
            // Set after the base constructor, since Type has a protected setter on Transfer and no
            // base parameter.
            Type = type;
        }
    }
}
