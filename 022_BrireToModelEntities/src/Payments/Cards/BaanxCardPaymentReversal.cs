/*
 * A Baanx card payment that also records whether it reverses a debit or a credit, with every other
 * check and field inherited from BaanxCardPayment.
 */
namespace BrireTo.Model.Entities.Payments.Cards
{
    using BrireTo.Model.Entities.Users;
    using EnsureThat;

    public class BaanxCardPaymentReversal : BaanxCardPayment
    {
        public BaanxCardPaymentReversal(
            omUser cardAccount,
            Money money,
            string description,
            string orderId,
            string referenceId,
            string payloadJson,
            ReversalType reversalType)
            : base(cardAccount, money, description, orderId, referenceId, payloadJson)
        {
            // Null is rejected here, after the base constructor has already run its own checks.
            EnsureArg.IsNotNull(reversalType, nameof(reversalType));
            ReversalType = reversalType;
        }

        protected BaanxCardPaymentReversal()
        {
            // Required by EntityFramework
        }

        public ReversalType ReversalType { get; private set; }
    }
}
