/*
 * Payment subtype for PayPal orders. It requires a reference id and the JSON of the order-create
 * request, and allows only the Single or Deposit payment type. The capture request JSON is
 * recorded later through SetOrderCaptureRequestJson.
 */
using System;
using BrireTo.Model.Entities.Users;
using EnsureThat;

namespace BrireTo.Model.Entities.Payments.PayPal
{
    public class PayPalPayment : Payment, IWithReferenceId
    {
        public PayPalPayment(string userId, int accountId, PaymentType paymentType, Money money, decimal? depositAmount, string description, string orderId, string referenceId, string orderCreateRequestJson) 
            : base(userId, accountId, paymentType, money, depositAmount, description, orderId)
        {
            EnsureArg.IsNotNullOrEmpty(referenceId, nameof(referenceId));
            EnsureArg.IsNotNullOrEmpty(orderCreateRequestJson, nameof(orderCreateRequestJson));
            // Runs after the base constructor's checks, so only Single and Deposit payments that
            // also pass those checks get through.
            Ensure.That(paymentType == PaymentType.Single || paymentType == PaymentType.Deposit, nameof(paymentType)).IsTrue();

            ReferenceId = referenceId;
            OrderCreateRequestJson = orderCreateRequestJson;
        }

        protected PayPalPayment()
        {
        }

        public string ReferenceId { get; private set; }

        public string OrderCreateRequestJson { get; private set; }

        public string OrderCaptureRequestJson { get; private set; }

        /// <summary>
        /// Replaces any earlier capture JSON and stamps ModifiedAt, which is writable here because
        /// the base setter is protected. Null or empty JSON throws.
        /// </summary>
        public void SetOrderCaptureRequestJson(string json)
        {
            EnsureArg.IsNotNullOrEmpty(json, nameof(json));

            OrderCaptureRequestJson = json;
            ModifiedAt = DateTime.UtcNow;
        }
    }
}
