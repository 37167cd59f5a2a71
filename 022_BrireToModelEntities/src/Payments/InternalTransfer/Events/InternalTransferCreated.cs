/*
 * Domain event raised by the InternalTransfer constructor, holding the new transfer's Guid and the
 * time it was raised. Guid.Empty is rejected, so the event always names a set id.
 */
using System;
using BrireTo.Exceptions;
using EnsureThat;

namespace BrireTo.Model.Entities.Payments.InternalTransfer.Events
{
    public class InternalTransferCreated : DomainEvent
    {
        public InternalTransferCreated(Guid internalTransferId, DateTime raisedAt) : base(raisedAt)
        {
            EnsureArg.IsNotDefault(internalTransferId, nameof(internalTransferId));
            InternalTransferId = internalTransferId;
        }

        public Guid InternalTransferId { get; private set; }
    }
}
