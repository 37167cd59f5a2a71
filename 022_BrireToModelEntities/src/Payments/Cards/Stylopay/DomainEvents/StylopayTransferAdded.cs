/*
 * Domain event that carries the id of a transfer and passes the time it was raised to the base
 * event.
 */
namespace BrireTo.Model.Entities.Payments.Cards.Stylopay.DomainEvents
{
    using System;
    using MediatR;

    public class StylopayTransferAdded : DomainEvent
    {
        public StylopayTransferAdded(long transferId, DateTime raisedAt) : base(raisedAt)
        {
            TransferId = transferId;
        }

        public long TransferId { get; private set; }
    }
}
