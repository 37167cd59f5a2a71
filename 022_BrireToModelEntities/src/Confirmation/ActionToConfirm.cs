/*
 * Abstract base for user actions that wait for confirmation. It stamps a new Guid, the owning user
 * id, Created status and the UTC creation time, and keeps the action's details as a JSON string.
 * Subclasses store a payload through SetPayloadJson in their constructor and read it back with
 * GetPayload. Once confirmed, CreateCommand turns the action into a command.
 */
using System;
using EnsureThat;
using Newtonsoft.Json;
using BrireTo.Exceptions;
using BrireTo.Model.Entities.Confirmation.Commands;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.Entities.Confirmation
{
    public abstract class ActionToConfirm
    {
        public static readonly TimeSpan MaxActionLifetime = TimeSpan.FromMinutes(10);
        
        protected ActionToConfirm(User user)
        {
            EnsureArg.IsNotNull(user, nameof(user));

            Id = Guid.NewGuid();
            UserId = user.Id;
            Status = ActionStatus.Created;
            CreatedAt = DateTime.UtcNow;
        }

        protected ActionToConfirm()
        {
            // For EF
        }

        public Guid Id { get; private set; }
        public DateTime CreatedAt { get; private set; }
        public string UserId { get; private set; }
        public ActionStatus Status { get; set; }
        public string PayloadJson { get; private set; }
        
        public bool IsBrandNew  => Status == ActionStatus.Created;
        public bool IsAwaiting  => Status == ActionStatus.WaitingConfirmation;
        public bool IsConfirmed => Status == ActionStatus.Confirmed;
        
        /// <summary>
        /// Complete means a terminal status. Created, WaitingConfirmation and Executing are all not
        /// complete.
        /// </summary>
        public bool IsComplete
               => Status == ActionStatus.Expired
               || Status == ActionStatus.Confirmed
               || Status == ActionStatus.Failed;

        protected void SetPayloadJson<T>(T payload)
            where T : class
        {
            PayloadJson = JsonConvert.SerializeObject(payload);
        }

        /// <summary>
        /// Throws BrireToException when no payload has been stored. A stored JSON literal null
        /// would deserialize to null instead of throwing.
        /// </summary>
        protected T GetPayload<T>() 
            where T : class
        {
            if (string.IsNullOrEmpty(PayloadJson))
            {
                throw new BrireToException("Payload JSON is not set.");
            }

            return JsonConvert.DeserializeObject<T>(PayloadJson);
        }

        /// <summary>
        /// Numeric id of the concrete action kind, e.g. 100 for WithdrawFromWallet.
        /// </summary>
        public abstract int TypeId { get; }
        public abstract ExecuteConfirmedAction CreateCommand();
    }
}
