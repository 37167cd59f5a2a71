/*
 * Holds a user's profile, contact and social fields, verification state for several identity and
 * card providers, spending totals and notification ids. The public constructor requires an id,
 * sets creation time to UTC now and sets every provider status to its empty or none value.
 * Provider state, counters, totals and the hashed PIN have internal setters, so only code in the
 * same assembly can change them. Profile fields can be set from anywhere.
 */
using System;
using EnsureThat;
using BrireTo.Model.Entities.Cards.Baanx;
using BrireTo.Model.Entities.Notifications.OneSignal;
using BrireTo.Model.Entities.Registration.Idenfy;
using BrireTo.Model.Entities.Registration.Railsr;
using BrireTo.Model.Entities.Registration.SumSub;

namespace BrireTo.Model.Entities.Users
{
    public class UserDetails
    {
        /// <summary>
        /// The given user id becomes Id; null or empty throws.
        /// </summary>
        public UserDetails(string userId)
        {
            EnsureArg.IsNotNullOrEmpty(userId);
            Id = userId;
            CreationDate = DateTime.UtcNow;
            IdenfyStatus = IdenfyStatus.Empty;
            SumSubStatus = SumSubStatus.Empty;
            BaanxVerificationState = BaanxVerificationState.Empty;
            RailsrUserStatus = RailsrUserStatus.None;
        }

        /// <summary>
        /// Leaves everything at defaults, including a null Id and CreationDate.
        /// </summary>
        protected UserDetails()
        {
        }

        public string Id { get; private set; }

        public DateTime? CreationDate { get; internal set; }
        public DateTime? LastLoginDate { get; set; }
        public string IP { get; set; }
        public string IPCountry { get; internal set; }
        public string IPCity { get; internal set; }
        public string Phone { get; set; }
        public string CountryCode { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Country { get; set; }
        public string Brand { get; set; }
        public string BrandLong { get; set; }
        public DateTime? DateOfBirth { get; internal set; }
        public string Bio { get; set; }
        public string CompanyName { get; set; }
        public string WebsiteUrl { get; set; }
        public string FacebookUrl { get; set; }
        public string TwitterUsername { get; set; }
        public string InstagramUrl { get; set; }
        public string LinkedInUrl { get; set; }
        public string SkypeUsername { get; set; }
        public string GithubUsername { get; set; }

        public string AffiliatedUserId { get; set; }

        public IdenfyStatus IdenfyStatus { get; internal set; }
        public TokenInfo IdenfyTokenInfo { get; internal set; }
        /// <summary>
        /// The Idenfy and SumSub failed-attempt counters start at 0 and can only be changed inside
        /// this assembly.
        /// </summary>
        public int IdenfyFailedAttemptsCount { get; internal set; }

        public SumSubStatus SumSubStatus { get; internal set; }
        public int SumSubFailedAttemptsCount { get; internal set; }
        /// <summary>
        /// Image references are nullable, so a missing upload is null rather than an empty Guid.
        /// </summary>
        public Guid? SumSubFrontSideImageFileRecordId { get; set; }
        public Guid? SumSubBackSideImageFileRecordId { get; set; }
        public Guid? SumSubFaceImageFileRecordId { get; set; }
        public Guid? SumSubProofOfResidenceImageFileRecordId { get; set; }

        public BaanxVerificationState BaanxVerificationState { get; internal set; }
        public string BaanxRequestId { get; set; }

        /// <summary>
        /// The Railsr status starts at None while the Railsr user id starts null.
        /// </summary>
        public string RailsrUserId { get; internal set; }
        public RailsrUserStatus RailsrUserStatus { get; internal set; }

        public int? RegTekClientId { get; internal set; }

        public OneSignalPlayerIDs OneSignalPlayerIDs { get; set; }

        public string StylopayUserId { get; internal set; }
        public string StylopayAccountId { get; internal set; }
        public string StylopayUserToAdminContactId { get; internal set; }
        public string StylopayAdminToUserContactId { get; internal set; }

        /// <summary>
        /// IsInternalTransfersEnabled can be set publicly, unlike the two requirement flags beside
        /// it.
        /// </summary>
        public bool IsEddRequired { get; internal set; }
        public bool IsInternalTransfersEnabled { get; set; }
        public bool IsLevel3Required { get; internal set; }

        /// <summary>
        /// Totals start at 0 and their month fields at DateTime's default; none of them is
        /// nullable.
        /// </summary>
        public decimal TotalMonthlyWithdrawalAmount { get; internal set; }
        public DateTime TotalWithdrawalMonth { get; internal set; }
        public decimal TotalMonthlyDepositAmount { get; internal set; }
        public DateTime TotalDepositMonth { get; internal set; }

        /// <summary>
        /// Stores only a hash; the constructor leaves it null.
        /// </summary>
        public string PinCodeHashed { get; internal set; }
    }
}
