/*
 * Links an internal user id to a Modulr user id, together with that user's type, legal entity,
 * status and verification status. All values are fixed at construction except Status, which only
 * ChangeStatus alters, refreshing ModifiedAt as it does. Accounts and User are virtual reference
 * and collection properties with private setters, and the constructor leaves them unset.
 */
using System;
using System.Collections.Generic;
using BrireTo.Model.Entities.Banks.Modulr.Accounts;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.Entities.Banks.Modulr.Users
{
    public class ModulrUser
    {
        protected ModulrUser()
        {
        }

        public ModulrUser(
            string userId,
            string modulrUserId,
            ModulrUserType type,
            ModulrUserLegalEntity legalEntity,
            ModulrUserStatus status,
            ModulrUserVerificationStatus verificationStatus)
        {
            EnsureThat.EnsureArg.IsNotNullOrWhiteSpace(userId, nameof(userId));
            EnsureThat.EnsureArg.IsNotNullOrWhiteSpace(modulrUserId, nameof(modulrUserId));
            EnsureThat.EnsureArg.IsNotNull(type, nameof(type));
            EnsureThat.EnsureArg.IsNotNull(legalEntity, nameof(legalEntity));
            // status is the one argument not checked against null, so a user can be created
            // without a status.
            EnsureThat.EnsureArg.IsNotNull(verificationStatus, nameof(verificationStatus));

            // CreatedAt and ModifiedAt read the clock separately and may differ by a few ticks.
            CreatedAt = DateTime.UtcNow;
            ModifiedAt = DateTime.UtcNow;
            UserId = userId;
            ModulrUserId = modulrUserId;
            Type = type;
            LegalEntity = legalEntity;
            Status = status;
            VerificationStatus = verificationStatus;
        }

        public DateTime CreatedAt { get; private set; }

        public DateTime ModifiedAt { get; private set; }

        public string UserId { get; private set; }

        public string ModulrUserId { get; private set; }

        public ModulrUserType Type { get; private set; }

        public ModulrUserLegalEntity LegalEntity { get; private set; }

        public ModulrUserStatus Status { get; private set; }

        public ModulrUserVerificationStatus VerificationStatus { get; private set; }

        public virtual ICollection<ModulrAccount> Accounts { get; private set; }

        public virtual User User { get; private set; }

        public void ChangeStatus(ModulrUserStatus status)
        {
            Status = status;
            ModifiedAt = DateTime.UtcNow;
        }
    }
}
