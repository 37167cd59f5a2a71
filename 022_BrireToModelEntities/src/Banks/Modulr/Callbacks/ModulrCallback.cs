/*
 * Records one incoming event notification and keeps its id, name, time and raw payload text
 * unchanged after creation. The constructor rejects blank strings and a default EventTime, and
 * starts AttemptCount at 1. The linking ids, SentAt, AttemptCount and Error have public setters,
 * so later processing fills or updates them without touching the event data.
 */
using System;

namespace BrireTo.Model.Entities.Banks.Modulr.Callbacks
{
    public class ModulrCallback
    {
        
        public ModulrCallback(string eventId, string eventName, DateTime eventTime, string payload)
        {
            EnsureThat.EnsureArg.IsNotNullOrWhiteSpace(eventId, nameof(eventId));
            EnsureThat.EnsureArg.IsNotNullOrWhiteSpace(eventName, nameof(eventName));
            EnsureThat.EnsureArg.IsNotDefault(eventTime, nameof(eventTime));
            EnsureThat.EnsureArg.IsNotNullOrWhiteSpace(payload, nameof(payload));
            
            CreatedAt = System.DateTime.UtcNow;
            EventId = eventId;
            EventName = eventName;
            EventTime = eventTime;
            Payload = payload;
            AttemptCount = 1;
        }

        protected ModulrCallback() {}
        
        public System.DateTime CreatedAt { get; private set; }
        /// <summary>
        /// Null until a caller sets it; the class itself never assigns it.
        /// </summary>
        public System.DateTime? SentAt { get; set; }
        public string EventId { get; private set; }
        public string EventName { get; private set; }
        public System.DateTime EventTime { get; private set; }
        public string Payload { get; private set; }
        public string UserId { get; set; }
        public string ModulrUserId { get; set; }
        public string ModulrAccountId { get; set; }
        public string ModulrPaymentId { get; set; }
        public int AttemptCount { get; set; }
        public string Error { get; set; }
    }
}
