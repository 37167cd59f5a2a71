/*
 * Records one KYC status and level assignment for a user, together with the id of the user who
 * made it. The public constructor requires both ids to be non-empty and both enum values to be
 * non-null. It then stamps a fresh Guid and the UTC creation time. Properties have private setters
 * and no method changes them.
 */
using EnsureThat;
using System;

namespace BrireTo.Model.Entities.Registration
{
    public class KYCInfo
    {
        public KYCInfo(string userId, string editedByUserId, KYCStatus kycStatus, KYCLevel kycLevel)
        {
            EnsureArg.IsNotNullOrEmpty(userId, nameof(userId));
            EnsureArg.IsNotNullOrEmpty(editedByUserId, nameof(editedByUserId));

            EnsureArg.IsNotNull(kycStatus, nameof(kycStatus));
            EnsureArg.IsNotNull(kycLevel, nameof(kycLevel));

            Id = Guid.NewGuid();
            UserId = userId;
            EditedByUserId = editedByUserId;
            KYCStatus = kycStatus;
            KYCLevel = kycLevel;
            CreatedAt = DateTime.UtcNow;
        }

        protected KYCInfo()
        {

        }

        public Guid Id { get; private set; }

        public DateTime CreatedAt { get; private set; }

        public string UserId { get; private set; }

        public string EditedByUserId { get; private set; }

        public KYCStatus KYCStatus { get; private set; }

        public KYCLevel KYCLevel { get; private set; }
    }
}
