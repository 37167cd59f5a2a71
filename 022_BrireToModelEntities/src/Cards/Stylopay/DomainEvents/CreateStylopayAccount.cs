/*
 * Domain event carrying a user id and an admin flag. The constructor rejects a null or whitespace
 * user id and passes the raise time to the DomainEvent base.
 */
using System;
using EnsureThat;

namespace BrireTo.Model.Entities.Cards.Stylopay.DomainEvents
{
    public class CreateStylopayAccount : DomainEvent
    {
        public CreateStylopayAccount(string userId, bool fromAdmin, DateTime raisedAt)
            : base(raisedAt)
        {
            EnsureArg.IsNotNullOrWhiteSpace(userId, nameof(userId));

            UserId = userId;
            FromAdmin = fromAdmin;
        }

        public string UserId { get; private set; }
        public bool FromAdmin { get; private set; }
    }
}
