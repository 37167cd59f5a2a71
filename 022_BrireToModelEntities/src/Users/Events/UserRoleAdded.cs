/*
 * Domain event pairing a user id with the UserRoles value that was added; a null or empty id or a
 * null role throws.
 */
using System;
using EnsureThat;

namespace BrireTo.Model.Entities.Users.Events
{
    public class UserRoleAdded : DomainEvent
    {
        public UserRoleAdded(string userId, UserRoles role, DateTime raisedAt) : base(raisedAt)
        {
            EnsureArg.IsNotNullOrEmpty(userId);
            EnsureArg.IsNotNull(role);
            
            UserId = userId;
            Role = role;
        }

        public string UserId { get; private set; }
        public UserRoles Role { get; private set; }
    }
}
