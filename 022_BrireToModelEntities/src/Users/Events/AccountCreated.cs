/*
 * Domain event recording that a user gained a named account, with its raise time; a null or empty
 * user id or account name throws.
 */
using System;
using EnsureThat;

namespace BrireTo.Model.Entities.Users.Events
{
    public class AccountCreated : DomainEvent
    {
        public AccountCreated(string userId, string accountName, DateTime raisedAt) : base(raisedAt)
        {
            EnsureArg.IsNotNullOrEmpty(userId);
            EnsureArg.IsNotNullOrEmpty(accountName);
            
            UserId = userId;
            AccountName = accountName;
        }

        public string UserId { get; private set; }
        public string AccountName { get; private set; }
    }
}
