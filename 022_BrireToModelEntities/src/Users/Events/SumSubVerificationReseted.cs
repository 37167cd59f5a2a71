/*
 * Domain event keyed by user id with a raise time; null or empty ids are refused at construction.
 */
using System;
using EnsureThat;

namespace BrireTo.Model.Entities.Users.Events
{
    public class SumSubVerificationReseted : DomainEvent
    {
        public SumSubVerificationReseted(string userId, DateTime raisedAt) : base(raisedAt)
        {
            EnsureArg.IsNotNullOrEmpty(userId);
            UserId = userId;
        }

        public string UserId { get; private set; }
    }
}
