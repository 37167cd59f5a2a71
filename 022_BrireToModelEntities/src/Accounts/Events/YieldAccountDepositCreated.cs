using System;
using EnsureThat;

namespace BrireTo.Model.Entities.Accounts.Events
{
    /// <summary>
    /// Domain event for when a new yield account deposit was created
    /// </summary>
    public class YieldAccountDepositCreated : DomainEvent
    {
        /// <summary>
        /// Constructor that initializes a YieldAccountDepositCreated instance
        /// </summary>
        /// <param name="yieldAccountDepositId">Id of created yield account deposit</param>
        /// <param name="raisedAt">Timestamp when the event was raised</param>
        public YieldAccountDepositCreated(Guid yieldAccountDepositId, DateTime raisedAt) : base(raisedAt)
        {
            // Rejects Guid.Empty so handlers never receive an event that points at no deposit.
            EnsureArg.IsNotDefault(yieldAccountDepositId, nameof(yieldAccountDepositId));

            YieldAccountDepositId = yieldAccountDepositId;
        }

        /// <summary>
        /// Id of created yield account deposit
        /// </summary>
        public Guid YieldAccountDepositId { get; private set; }
    }
}
