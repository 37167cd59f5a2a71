/*
 * Domain event naming a transfer by its order id and raise time; a null or empty id throws.
 */
using System;
using EnsureThat;

namespace BrireTo.Model.Entities.Transfers.Events
{
    public class TransferCreated : DomainEvent
    {
        public TransferCreated(string transferId, DateTime raisedAt) : base(raisedAt)
        {
            EnsureArg.IsNotNullOrEmpty(transferId);
            TransferId = transferId;
        }
        
        public string TransferId { get; private set; }
    }
}
