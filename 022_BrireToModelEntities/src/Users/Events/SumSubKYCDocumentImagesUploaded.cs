/*
 * Domain event holding only a user id and raise time; a null or empty user id throws.
 */
using System;
using EnsureThat;

namespace BrireTo.Model.Entities.Users.Events
{
    public class SumSubKYCDocumentImagesUploaded : DomainEvent
    {
        public SumSubKYCDocumentImagesUploaded(string userId, DateTime raisedAt) : base(raisedAt)
        {
            EnsureArg.IsNotNullOrEmpty(userId);
            UserId = userId;
        }

        public string UserId { get; private set; }
    }
}
