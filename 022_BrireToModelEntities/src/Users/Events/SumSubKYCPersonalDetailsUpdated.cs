/*
 * Domain event carrying one user id plus raise time; the constructor throws on a null or empty id.
 */
using System;
using EnsureThat;

namespace BrireTo.Model.Entities.Users.Events
{
    public class SumSubKYCPersonalDetailsUpdated : DomainEvent
    {
        public SumSubKYCPersonalDetailsUpdated(string userId, DateTime raisedAt) : base(raisedAt)
        {
            EnsureArg.IsNotNullOrEmpty(userId);
            UserId = userId;
        }

        public string UserId { get; private set; }
    }
}
