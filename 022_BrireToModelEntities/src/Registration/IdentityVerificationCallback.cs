/*
 * Base type for stored identity verification callbacks. The constructor rejects a null or empty
 * user id or payload, then stamps a new Guid and the current UTC time. Subclasses supply the
 * concrete kind.
 */
using EnsureThat;
using System;

namespace BrireTo.Model.Entities.Registration
{
    public abstract class IdentityVerificationCallback
    {
        protected IdentityVerificationCallback(string userId, string payload)
        {
            EnsureArg.IsNotNullOrEmpty(userId, nameof(userId));
            EnsureArg.IsNotNullOrEmpty(payload, nameof(payload));

            Id = Guid.NewGuid();
            CreatedAt = DateTime.UtcNow;
            UserId = userId;
            Payload = payload;
        }

        protected IdentityVerificationCallback()
        {
        }

        public Guid Id { get; private set; }

        public DateTime CreatedAt { get; private set; }

        public string UserId { get; private set; }

        public string Payload { get; private set; }
    }
}
