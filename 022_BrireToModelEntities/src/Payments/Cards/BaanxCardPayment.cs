/*
 * A card payment that adds a required reference id and a raw JSON payload to the base payment. It
 * builds the base payment from the card account's user id and account id, with the Card payment
 * type and null as the fifth base argument.
 */
namespace BrireTo.Model.Entities.Payments.Cards
{
    using BrireTo.Exceptions;
    using BrireTo.Model.Entities.Users;
    using EnsureThat;

    public class BaanxCardPayment : Payment, IWithReferenceId
    {
        public BaanxCardPayment(
            omUser cardAccount,
            Money money,
            string description,
            string orderId,
            string referenceId,
            string payloadJson)
            : base(cardAccount.AspNetUserId, cardAccount.Id, PaymentType.Card, money, null, description, orderId)
        {
            EnsureArg.IsNotNullOrEmpty(referenceId, nameof(referenceId));
            EnsureArg.IsNotNullOrEmpty(payloadJson, nameof(payloadJson));

            ReferenceId = referenceId;
            PayloadJson = payloadJson;
        }

        protected BaanxCardPayment()
        {
            // Required by EntityFramework
        }

        public string ReferenceId { get; private set; }
        public string PayloadJson { get; private set; }
        
        /// <summary>
        /// Allowed only from Created, so calling it a second time, or after any other status
        /// change, throws.
        /// </summary>
        public void SetAwaitingConfirmation()
        {
            if (PaymentStatus != PaymentStatus.Created)
            {
                throw new BrireToException("Payment is not in a valid state.");
            }

            PaymentStatus = PaymentStatus.AwaitingConfirmation;
        }
    }
}
