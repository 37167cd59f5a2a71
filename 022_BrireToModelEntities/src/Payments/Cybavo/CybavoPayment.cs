/*
 * Payment subtype for Cybavo transfers that adds an external reference id and allows only the
 * withdrawal or deposit payment type.
 */
using BrireTo.Model.Entities.Users;
using EnsureThat;

namespace BrireTo.Model.Entities.Payments.Cybavo
{
    public class CybavoPayment : Payment, IWithReferenceId
    {
        public CybavoPayment(string userId, int accountId, PaymentType paymentType, Money money, decimal? depositAmount, string description, string orderId, string referenceId) 
            : base(userId, accountId, paymentType, money, depositAmount, description, orderId)
        {
            // Runs after the base constructor, so the base checks, such as a positive deposit
            // amount for deposits, fire first; any other payment type throws here.
            Ensure.That(paymentType == PaymentType.Withdrawal || paymentType == PaymentType.Deposit, nameof(paymentType)).IsTrue();

            ReferenceId = referenceId;
        }
        
        protected CybavoPayment()
        {
        }

        public string ReferenceId { get; private set; }
    }
}
