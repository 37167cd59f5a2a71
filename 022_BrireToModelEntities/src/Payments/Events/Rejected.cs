/*
 * Domain event raised by Payment.Reject, holding the payment's Guid and the time it was raised. An
 * empty Guid is rejected.
 */
using System;
using BrireTo.Exceptions;
using EnsureThat;

namespace BrireTo.Model.Entities.Payments.Events
{
    public class Rejected : DomainEvent
    {
        public Rejected(Guid paymentId, DateTime raisedAt) : base(raisedAt)
        {
            EnsureArg.IsNotDefault(paymentId, nameof(paymentId));
            PaymentId = paymentId;
        }

        public Guid PaymentId { get; private set; }
    }
}
