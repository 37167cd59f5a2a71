/*
 * Holds one user's Stylopay onboarding state: ids for the user, account, both contacts and the
 * card, cached info strings, document upload flags, and the KYC and compliance statuses. The
 * public constructor binds the record to a User and stamps the times. After that, calling code
 * sets everything directly through the public setters. The IsKYC methods combine KYCStatus and
 * ComplianceStatus into outcome checks.
 */
using System;
using EnsureThat;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.Entities.Cards.Stylopay
{
    public class StylopayRegistration
    {
        /// <summary>
        /// The two timestamps come from separate DateTime.UtcNow reads. KYCVersion starts at v2,
        /// while KYCStatus and ComplianceStatus stay unset until assigned. Nothing in this class
        /// updates ModifiedAt later.
        /// </summary>
        public StylopayRegistration(User user)
        {
            EnsureArg.IsNotNull(user, nameof(user));

            AspNetUserId = user.Id;
            CreatedAt = DateTime.UtcNow;
            ModifiedAt = DateTime.UtcNow;
            KYCVersion = StylopayKYCVersion.v2;
        }

        /// <summary>
        /// Parameterless constructor leaves every property at its default, for object
        /// materialization.
        /// </summary>
        protected StylopayRegistration()
        {
            
        }

        public long Id { get; private set; }

        public DateTime CreatedAt { get; private set; }

        public DateTime ModifiedAt { get; set; }

        public string AspNetUserId { get; private set; }

        public string LastEventSource { get; set; }
        
        public int AttemptCount { get; set; }

        public string Error { get; set; }

        public string UserId { get; set; }

        public string AccountId { get; set; }

        public string UserToAdminContactId { get; set; }

        public string AdminToUserContactId { get; set; }

        public string CardId { get; set; }


        public string UserInfo { get; set; }

        public string AccountInfo { get; set; }

        public string UserToAdminContactInfo { get; set; }

        public string AdminToUserContactInfo { get; set; }

        public string ProofOfIdentityInfo { get; set; }

        public string ProofOfResidenceInfo { get; set; }

        public bool IsProofOfIdentitySended { get; set; }

        public bool IsProofOfResidenceSended { get; set; }

        public DateTime? IdCardIssuedDate { get; set; }

        public StylopayKYCStatus KYCStatus { get; set; }

        public StylopayKYCVersion KYCVersion { get; set; }

        public StylopayComplianceStatus ComplianceStatus { get; set; }

        public string UserTitle { get; set; }

        /// <summary>
        /// Success and pending each need both statuses to agree, e.g. CLEARED together with
        /// IN_PROGRESS is neither successful nor pending.
        /// </summary>
        public bool IsKYCSuccessfully()
            => KYCStatus == StylopayKYCStatus.CLEARED && ComplianceStatus == StylopayComplianceStatus.APPROVED;

        public bool IsKYCPending()
            => KYCStatus == StylopayKYCStatus.PENDING && ComplianceStatus == StylopayComplianceStatus.IN_PROGRESS;

        /// <summary>
        /// Rejection uses OR, so either side is enough. For example, KYCStatus CLEARED with
        /// ComplianceStatus REJECTED counts as rejected and not as successful.
        /// </summary>
        public bool IsKYCRejected()
            => KYCStatus == StylopayKYCStatus.AML_REJECTED || ComplianceStatus == StylopayComplianceStatus.REJECTED;

        public bool IsKYCCompleted()
            => KYCStatus == StylopayKYCStatus.COMPLETED && ComplianceStatus == StylopayComplianceStatus.COMPLETED;

        /// <summary>
        /// Reads only ComplianceStatus and ignores KYCStatus, so this can be true while the other
        /// checks are false.
        /// </summary>
        public bool IsKYCActionRequired()
            => ComplianceStatus == StylopayComplianceStatus.ACTION_REQUIRED || ComplianceStatus == StylopayComplianceStatus.RFI_REQUESTED;
    }
}
