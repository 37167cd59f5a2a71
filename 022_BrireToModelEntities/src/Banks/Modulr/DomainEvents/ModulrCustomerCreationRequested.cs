/*
 * Domain event carrying the user whose customer creation was requested and whether the request
 * came from an admin; the raise time goes to the DomainEvent base.
 */
using System;

namespace BrireTo.Model.Entities.Banks.Modulr.DomainEvents
{
    public class ModulrCustomerCreationRequested : DomainEvent
    {
        public ModulrCustomerCreationRequested(string userId, bool fromAdmin, DateTime raisedAt) : base(raisedAt)
        {
            EnsureThat.EnsureArg.IsNotNullOrWhiteSpace(userId, nameof(userId));

            UserId = userId;
            FromAdmin = fromAdmin;
        }
        
        public string UserId { get; private set; }
        public bool FromAdmin { get; private set; }
    }
}
