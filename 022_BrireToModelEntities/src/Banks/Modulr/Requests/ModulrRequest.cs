/*
 * Logs one call made to Modulr for a user, with its type, URL, optional reference, request and
 * response JSON, and error text. The caller supplies the Guid id, and the record starts
 * InProgress.
 */
using System;

namespace BrireTo.Model.Entities.Banks.Modulr.Requests
{
    public class ModulrRequest
    {
        protected ModulrRequest()
        {
        }

        public ModulrRequest(
            string userId,
            Guid requestId,
            ModulrRequestType type,
            string url,
            string reference = null)
        {
            EnsureThat.EnsureArg.IsNotNullOrWhiteSpace(userId, nameof(userId));
            EnsureThat.EnsureArg.IsNotNull(type, nameof(type));

            // Id is the caller's requestId, not a new Guid; url and reference are stored unchecked
            // and may be null.
            Id = requestId;
            CreatedAt = DateTime.UtcNow;
            UserId = userId;
            Status = ModulrRequestStatus.InProgress;
            Type = type;
            Url = url;
            Reference = reference;
        }

        public Guid Id { get; private set; }

        public DateTime CreatedAt { get; private set; }

        public string UserId { get; private set; }

        public ModulrRequestType Type { get; private set; }

        public string Url { get; private set; }

        public string Reference { get; private set; }

        /// <summary>
        /// Status and the JSON and error fields have public setters, and there is no ModifiedAt, so
        /// updates leave no timestamp.
        /// </summary>
        public ModulrRequestStatus Status { get; set; }

        public string RequestJson { get; set; }

        public string ResponseJson { get; set; }
        
        public string Error { get; set; }
    }
}
