/*
 * Models one account: login identity, role and claim membership, and identity-verification (KYC)
 * progress, with personal and compliance data kept in the related Details object. State changes go
 * through methods that check their arguments with EnsureArg and, for key transitions, queue domain
 * events through RaiseEvent from EntityWithEvents. Callbacks from two verification providers set
 * status fields and failed-attempt counters, and add or remove the Level1 and Wallet user-role
 * claims. Monthly deposit and withdrawal totals are compared against admin limits to flag EDD or
 * Level 3 checks. Most methods read or write Details, which Create fills in but the parameterless
 * constructor leaves null.
 */
using EnsureThat;
using BrireTo.Exceptions;
using BrireTo.Model.Claims;
using BrireTo.Model.Entities.Banks.Modulr.Users;
using BrireTo.Model.Entities.Cards.Baanx;
using BrireTo.Model.Entities.Cards.Stylopay.DomainEvents;
using BrireTo.Model.Entities.Confirmation;
using BrireTo.Model.Entities.Registration;
using BrireTo.Model.Entities.Registration.Client;
using BrireTo.Model.Entities.Registration.Idenfy;
using BrireTo.Model.Entities.Registration.Railsr;
using BrireTo.Model.Entities.Registration.SumSub;
using BrireTo.Model.Entities.Settings;
using BrireTo.Model.Entities.Users.Events;
using BrireTo.Model.Services.Cryptography;
using BrireTo.Model.Utils;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;

namespace BrireTo.Model.Entities.Users
{
    public class User : EntityWithEvents
    {
        public const int MinPasswordLength = 8;
        public const int ScaPinLength = 6;

        /// <summary>
        /// Lower bound enforced by SetDateOfBirth; any earlier birth date makes that method throw.
        /// </summary>
        public static readonly DateTime MinDateOfBirth = DateTime.Parse("1900-01-01");

        private static readonly ILogger Logger = Log.ForContext<User>();

        /// <summary>
        /// Shared generator used only to make the random bytes of security stamps.
        /// </summary>
        private static readonly RandomNumberGenerator Rng = RandomNumberGenerator.Create();

        // https://support.sumsub.com/hc/en-us/articles/360007391813-SumSub-message-body-fields
        private static readonly TimeSpan SumSubCallbackMaxTtl = TimeSpan.FromDays(1);

        /// <summary>
        /// If a final rejection carries any of these labels, the SumSub callback sets BlackListed
        /// instead of counting toward a retry. The set uses the default case-sensitive string
        /// comparison, so labels must match exactly.
        /// </summary>
        private static readonly HashSet<string> FraudRejectLabels = new HashSet<string>
        {
            "FORGERY",
            "SELFIE_MISMATCH",
            "BLACKLIST",
            "INCONSISTENT_PROFILE",
            "FRAUDULENT_PATTERNS",
            "COMPROMISED_PERSONS",
            "BLOCKLIST",
        };

        /// <summary>
        /// Granted together after a successful SumSub review and removed together by
        /// RevokePermissions after a rejection; Trading is handled separately.
        /// </summary>
        private static readonly UserRoles[] VerifiedUserPermissions = new[]
        {
            UserRoles.Level1,
            UserRoles.Wallet,
        };

        /// <summary>
        /// Collections start empty so that role and claim lookups work on a new instance. Actions
        /// and PersonalDetails are not set here and start as null. Details is also left null, so
        /// Details-based methods need an instance from Create or one with Details loaded.
        /// </summary>
        public User()
        {
            this.Claims = new HashSet<UserClaim>();
            Logins = new HashSet<UserLogin>();
            Roles = new HashSet<UserRole>();
            AuthProviderValues = new HashSet<ExternalAuthProviderValue>();
            IdentityVerificationCallbacks = new HashSet<IdentityVerificationCallback>();

            ClientCategory = ClientCategory.None;
        }

        public string Id { get; private set; }

        public string UserName { get; private set; }

        public string NormalizedUserName { get; private set; }

        public string Email { get; private set; }

        public string NormalizedEmail { get; private set; }

        public bool EmailConfirmed { get; private set; }

        public string PasswordHash { get; private set; }

        public string SecurityStamp { get; private set; }

        public string ConcurrencyStamp { get; private set; }

        public string PhoneNumber { get; private set; }

        public bool PhoneNumberConfirmed { get; private set; }

        public bool TwoFactorEnabled { get; private set; }

        public bool LockoutEnabled { get; private set; }

        public DateTimeOffset? LockoutEnd { get; private set; }

        public int AccessFailedCount { get; private set; }

        public ClientCategory ClientCategory { get; private set; }

        /// <summary>
        /// Foreign-key value for ConfigurationGroup; SetConfigurationGroup assigns only the
        /// navigation property, not this value.
        /// </summary>
        public int? ConfigurationGroupId { get; private set; }
        public virtual ConfigurationGroup ConfigurationGroup { 
            get; 
            private set; 
        }
        public bool IsTerminated { get; private set; }

        /// <summary>
        /// Holds names, KYC statuses, attempt counters, monthly totals and the hashed PIN that most
        /// methods below read or write.
        /// </summary>
        public virtual UserDetails Details { get; private set; }

        public virtual ModulrUser ModulrUser { get; private set; }

        /// <summary>
        /// Claims attached directly to this user; user roles and admin roles are stored here as
        /// claims of UserClaimTypes.UserRole and UserClaimTypes.AdminRole.
        /// </summary>
        public virtual ICollection<UserClaim> Claims { get; private set; }

        public virtual ICollection<UserLogin> Logins { get; private set; }

        /// <summary>
        /// Links to Role entities; each link's Role must be loaded, because role lookups and
        /// GetAllClaims read link.Role.Name.
        /// </summary>
        public virtual ICollection<UserRole> Roles { get; private set; }

        public virtual ICollection<ExternalAuthProviderValue> AuthProviderValues { get; private set; }
        public virtual ICollection<IdentityVerificationCallback> IdentityVerificationCallbacks { get; private set; }
        public virtual ICollection<ActionToConfirm> Actions { get; private set; }
        public virtual ICollection<PersonalDetailsV1> PersonalDetails { get; private set; }

        /// <summary>
        /// True only while lockout is enabled and its end lies in the future.
        /// </summary>
        public bool IsBanned
        {
            get
            {
                if (LockoutEnabled)
                {
                    // Check if banned
                    var now = (DateTimeOffset?)DateTime.UtcNow;
                    // A null LockoutEnd makes the lifted comparison false, so lockout enabled
                    // without an end date does not count as banned.
                    return LockoutEnd > now;
                }
                return false;
            }
        }

        public override string GetIdAsString() => Id;

        /// <summary>
        /// Replaces the stamp with 20 fresh random bytes (160 bits) encoded in Base32, so every
        /// call yields a new, unrelated value.
        /// </summary>
        public void RefreshSecurityStamp()
        {
            SecurityStamp = newSecurityStamp();

            string newSecurityStamp()
            {
                byte[] bytes = new byte[20];
                Rng.GetBytes(bytes);

                return Base32.ToBase32(bytes);
            }
        }

        public string GetFullName() =>
            Details.FirstName + " " + Details.LastName;

        /// <summary>
        /// Null or whitespace arguments leave the matching name unchanged, so one name can be
        /// updated without the other; values are written only when they differ.
        /// </summary>
        public void SetName(string firstName, string lastName)
        {
            if (!String.IsNullOrWhiteSpace(firstName) && Details.FirstName != firstName)
            {
                Details.FirstName = firstName;
            }

            if (!String.IsNullOrWhiteSpace(lastName) && Details.LastName != lastName)
            {
                Details.LastName = lastName;
            }
        }

        /// <summary>
        /// Throws for dates before MinDateOfBirth and writes only when the value changes.
        /// </summary>
        public void SetDateOfBirth(DateTime dateOfBirth)
        {
            EnsureArg.IsGte(dateOfBirth, MinDateOfBirth);

            if (Details.DateOfBirth != dateOfBirth)
            {
                Details.DateOfBirth = dateOfBirth;
            }
        }

        public void SetPasswordHash(string passwordHash)
        {
            EnsureArg.IsNotNullOrWhiteSpace(passwordHash);

            PasswordHash = passwordHash;
        }

        public void SetClientCategory(ClientCategory clientCategory)
        {
            EnsureArg.IsNotNull(clientCategory);

            ClientCategory = clientCategory;
        }

        /// <summary>
        /// The end must not lie in the past. The first call also enables lockout; later calls only
        /// move the end date.
        /// </summary>
        public void SetLockout(DateTimeOffset lockoutEnd)
        {
            EnsureArg.IsGte(lockoutEnd, DateTimeOffset.UtcNow);

            if (!LockoutEnabled)
            {
                LockoutEnabled = true;
            }

            LockoutEnd = lockoutEnd;
        }

        /// <summary>
        /// Clears every stored document-image reference, including proof of residence, so
        /// AreAllRequiredDocumentImagesUploaded returns false until new images are stored.
        /// </summary>
        public void ResetSumSubDocs()
        {
            Details.SumSubBackSideImageFileRecordId = null;
            Details.SumSubFaceImageFileRecordId = null;
            Details.SumSubFrontSideImageFileRecordId = null;
            Details.SumSubProofOfResidenceImageFileRecordId = null;
        }
        public void RefreshLastLoginDate()
        {
            Details.LastLoginDate = DateTime.UtcNow;
        }
        /// <summary>
        /// Raises EddRequested only on the switch from not required to required, with the current
        /// monthly totals; repeated calls return false and raise nothing.
        /// </summary>
        public bool TryRequestEDD()
        {
            if (!Details.IsEddRequired)
            {
                Details.IsEddRequired = true;

                RaiseEvent(new EddRequested(Id, Details.TotalMonthlyDepositAmount, Details.TotalMonthlyWithdrawalAmount, DateTime.UtcNow));

                return true;
            }
            return false;
        }
        /// <summary>
        /// Clears both the EDD and Level 3 flags in one call and reports whether either was set; no
        /// event is raised.
        /// </summary>
        public bool ApproveEDD()
        {
            bool changed = false;
            if (Details.IsEddRequired)
            {
                Details.IsEddRequired = false;
                changed = true;
            }
            if (Details.IsLevel3Required)
            {
                Details.IsLevel3Required = false;
                changed = true;
            }
            return changed;
        }
        /// <summary>
        /// Same pattern as TryRequestEDD for the Level 3 flag: the event is raised once per
        /// transition.
        /// </summary>
        public bool TryRequestLevel3()
        {
            if (!Details.IsLevel3Required)
            {
                Details.IsLevel3Required = true;

                RaiseEvent(new Level3Requested(Id, Details.TotalMonthlyDepositAmount, Details.TotalMonthlyWithdrawalAmount, DateTime.UtcNow));

                return true;
            }
            return false;
        }
        /// <summary>
        /// Matches role names case-insensitively with invariant culture, so "admin" and "Admin"
        /// count as the same role.
        /// </summary>
        public bool HasRole(string roleName)
        {
            EnsureArg.IsNotNullOrEmpty(roleName);

            return Roles.Any
            (
                link => String.Compare(link.Role.Name, roleName, StringComparison.InvariantCultureIgnoreCase) == 0
            );
        }

        public bool HasRole(Role role)
        {
            EnsureArg.IsNotNull(role);

            return HasRole(role.Name);
        }

        /// <summary>
        /// A role whose name already matches an existing link, in any letter case, is not added
        /// again and the method returns false.
        /// </summary>
        public bool TryAddRole(Role role)
        {
            EnsureArg.IsNotNull(role);

            if (HasRole(role.Name))
            {
                return false;
            }

            var link = new UserRole(this, role);
            Roles.Add(link);

            return true;
        }

        public bool TryRemoveRole(Role role)
        {
            EnsureArg.IsNotNull(role);

            return TryRemoveRole(role.Name);
        }

        public bool TryRemoveRole(string roleName)
        {
            EnsureArg.IsNotNullOrEmpty(roleName);

            var link = Roles.FirstOrDefault
            (
                link => String.Compare(link.Role.Name, roleName, StringComparison.InvariantCultureIgnoreCase) == 0
            );

            // Only the first link whose name matches is removed; false if none matches or the
            // collection refuses the removal.
            return link is not null && Roles.Remove(link);
        }

        /// <summary>
        /// Checks the full claim set from GetAllClaims, not only direct claims, so a claim supplied
        /// through a role, or the name and identifier claims, counts as present.
        /// </summary>
        public bool HasClaim(Claim claim)
        {
            EnsureArg.IsNotNull(claim);

            return GetAllClaims().Contains(claim, new ClaimComparer());
        }

        /// <summary>
        /// Builds the claim set in order: name identifier and user name first, then for each role a
        /// role-name claim followed by that role's own claims, then the direct user claims. The
        /// result is copied into an array, so later changes to the collections do not affect it.
        /// </summary>
        public IReadOnlyCollection<Claim> GetAllClaims()
        {
            var rolesClaims = Roles.SelectMany
            (
                userRole =>
                {
                    var roleClaims = userRole.Role.RoleClaims.Select(roleClaim => roleClaim.ToClaim());

                    return new[]
                    {
                        new Claim(ClaimTypes.Role, userRole.Role.Name),
                    }.Concat(roleClaims);
                }
            );

            return new[]
            {
                new Claim(ClaimTypes.NameIdentifier, Id),
                new Claim(ClaimTypes.Name, UserName),
            }
            .Concat(rolesClaims)
            .Concat(Claims.Select(userClaim => userClaim.ToClaim()))
            .ToArray();
        }

        /// <summary>
        /// Only the direct claims, without identity or role-derived claims.
        /// </summary>
        public IReadOnlyCollection<Claim> GetUserOnlyClaims()
        {
            return Claims.Select(userClaim => userClaim.ToClaim()).ToArray();
        }

        /// <summary>
        /// Because HasClaim also looks at role-derived claims, a claim that a role already supplies
        /// is not duplicated as a direct claim, and the method returns false.
        /// </summary>
        public bool AddClaimIfNotExists(Claim claim)
        {
            EnsureArg.IsNotNull(claim);

            if (HasClaim(claim))
            {
                return false;
            }

            var userClaim = new UserClaim(claim);

            Claims.Add(userClaim);

            return true;
        }

        public bool RemoveClaimIfExists(Claim claim)
        {
            EnsureArg.IsNotNull(claim);

            var claimComparer = new ClaimComparer();

            // Searches only the direct claims, so a claim supplied through a role cannot be
            // removed here and the method returns false for it.
            var userClaim = Claims.FirstOrDefault(userClaim => claimComparer.Equals(userClaim.ToClaim(), claim));
            if (userClaim is null)
            {
                return false;
            }

            Claims.Remove(userClaim);

            return true;
        }

        /// <summary>
        /// User roles are stored as claims, not Role links; e.g. Level1 becomes a claim of type
        /// UserClaimTypes.UserRole holding Level1's Value.
        /// </summary>
        public bool HasUserRole(UserRoles role)
        {
            EnsureArg.IsNotNull(role);

            var claim = new Claim(UserClaimTypes.UserRole, role.Value);

            return HasClaim(claim);
        }

        /// <summary>
        /// UserRoleAdded is raised only when the claim was actually added, so repeated grants queue
        /// no duplicate events.
        /// </summary>
        public bool AddUserRoleIfNotExists(UserRoles role)
        {
            EnsureArg.IsNotNull(role);

            var claim = new Claim(UserClaimTypes.UserRole, role.Value);

            var roleAdded = AddClaimIfNotExists(claim);
            if (roleAdded)
            {
                RaiseEvent(new UserRoleAdded(Id, role, DateTime.UtcNow));
            }

            return roleAdded;
        }

        /// <summary>
        /// Removal raises no event, unlike AddUserRoleIfNotExists.
        /// </summary>
        public bool RemoveUserRoleIfExists(UserRoles role)
        {
            EnsureArg.IsNotNull(role);

            var claim = new Claim(UserClaimTypes.UserRole, role.Value);

            return RemoveClaimIfExists(claim);
        }

        public bool HasAdminRole(AdminRoles role)
        {
            EnsureArg.IsNotNull(role);

            var claim = new Claim(UserClaimTypes.AdminRole, role.Value);

            return HasClaim(claim);
        }

        /// <summary>
        /// Admin-role claims can be added only to users linked to the Admin role entity; removal
        /// below has no such check.
        /// </summary>
        public bool AddAdminRoleIfNotExists(AdminRoles role)
        {
            EnsureArg.IsNotNull(role);

            if (!HasRole(Role.KnownRoleNames.Admin))
            {
                throw new BrireToException($"User must have '{Role.KnownRoleNames.Admin}' role.");
            }

            var claim = new Claim(UserClaimTypes.AdminRole, role.Value);

            return AddClaimIfNotExists(claim);
        }

        public bool RemoveAdminRoleIfExists(AdminRoles role)
        {
            EnsureArg.IsNotNull(role);

            var claim = new Claim(UserClaimTypes.AdminRole, role.Value);

            return RemoveClaimIfExists(claim);
        }

        /// <summary>
        /// Looks at direct claims only, matching the place where AddAdminRoleIfNotExists stores
        /// admin-role claims.
        /// </summary>
        public bool HasAnyAdminClaims()
        {
            var userClaims = GetUserOnlyClaims();

            return userClaims.Any(claim => claim.Type == UserClaimTypes.AdminRole);
        }

        /// <summary>
        /// Storing a token also moves the Idenfy status to TokenGenerated, whatever it was before.
        /// </summary>
        public void SetIdenfyTokenInfo(TokenInfo tokenInfo)
        {
            EnsureArg.IsNotNull(tokenInfo);

            Details.IdenfyTokenInfo = tokenInfo;
            Details.IdenfyStatus = IdenfyStatus.TokenGenerated;
        }

        public void SetIdenfyStatus(IdenfyStatus status)
        {
            EnsureArg.IsNotNull(status);
            // Empty is refused here; the status returns to Empty only through ResetIdenfy.
            Ensure.That(status != IdenfyStatus.Empty).IsTrue();

            Details.IdenfyStatus = status;
        }

        /// <summary>
        /// The counter is increased before the comparison. With a maximum of 3, the first and
        /// second failures (count 1 and 2) reset the flow for a retry, and the third (count 3) sets
        /// Failed. A maximum of 0 sets Failed on the first call, because a count of 1 is never
        /// below 0.
        /// </summary>
        public void TrySetIdenfyFailed(int maxNumberOfAttempts)
        {
            Details.IdenfyFailedAttemptsCount += 1;

            if (Details.IdenfyFailedAttemptsCount < maxNumberOfAttempts)
            {
                Logger.Information("Idenfy failed attempts count: {IdenfyFailedAttemptsCount}", Details.IdenfyFailedAttemptsCount);
                ResetIdenfy();
            }
            else
            {
                Logger.Information("Setting Idenfy status to Failed");
                Details.IdenfyStatus = IdenfyStatus.Failed;
            }
        }

        /// <summary>
        /// Same counting as TrySetIdenfyFailed, but the final status is Unverified instead of
        /// Failed; both methods share one counter.
        /// </summary>
        public void TrySetIdenfyUnverified(int maxNumberOfAttempts)
        {
            Details.IdenfyFailedAttemptsCount += 1;

            if (Details.IdenfyFailedAttemptsCount < maxNumberOfAttempts)
            {
                Logger.Information("Unverified - Idenfy failed attempts count: {IdenfyFailedAttemptsCount}", Details.IdenfyFailedAttemptsCount);
                ResetIdenfy();
            }
            else
            {
                Logger.Information("Setting Idenfy status to Unverified");
                Details.IdenfyStatus = IdenfyStatus.Unverified;
            }
        }

        /// <summary>
        /// Clears the token and status but keeps the failed-attempt counter, so attempts add up
        /// across retries.
        /// </summary>
        private void ResetIdenfy()
        {
            Details.IdenfyTokenInfo = null;
            Details.IdenfyStatus = IdenfyStatus.Empty;
        }

        /// <summary>
        /// Only the status is reset; the SumSub attempt counter and stored document references stay
        /// as they are.
        /// </summary>
        public void ResetSumSub()
        {
            Details.SumSubStatus = SumSubStatus.Empty;
        }

        public bool HasCompletedIdenfy() => Details.IdenfyStatus.IsCompleted();
        public bool HasCompletedSumSub() => Details.SumSubStatus.IsCompleted();

        /// <summary>
        /// The only shown path that creates Details. String fields are set to empty strings, and
        /// the user name and email are upper-cased with the current culture to form the normalized
        /// values used for lookups.
        /// </summary>
        public static User Create(
            string id,
            string name,
            string email,

            string passwordHash)
        {
            EnsureArg.IsNotNullOrEmpty(id);
            EnsureArg.IsNotNullOrEmpty(name);
            EnsureArg.IsNotNullOrEmpty(email);
            EnsureArg.IsNotNullOrEmpty(passwordHash);

            return new User
            {
                Id = id,
                UserName = name,
                NormalizedUserName = name.ToUpper(),
                Email = email,
                NormalizedEmail = email.ToUpper(),
                PasswordHash = passwordHash,
                Details = new UserDetails(id)
                {
                    Brand = String.Empty,
                    BrandLong = String.Empty,
                    Country = String.Empty,
                    CountryCode = String.Empty,
                    FirstName = String.Empty,
                    LastName = String.Empty,
                    Phone = String.Empty,
                }
            };
        }

        /// <summary>
        /// Returns true only when the callback changed the outcome to approved or counted a
        /// failure. A Reviewing callback still changes the status to Unverified but returns false.
        /// </summary>
        public bool HandleIdenfyCallback(IdenfyCallback callback, int maxNumberOfAttempts)
        {
            EnsureArg.IsNotNull(callback);

            // Once the status is completed, later callbacks are ignored, so a final result cannot
            // be overwritten.
            if (Details.IdenfyStatus.IsCompleted())
            {
                Logger.Error("Idenfy is in final status {IdenfyStatus}. Cannot handle callback", Details.IdenfyStatus);
                return false;
            }

            // Non-final and ACTIVE callbacks leave the state untouched, so only terminal results
            // move the status.
            var payloadModel = callback.ParsePayloadModel();

            if (!payloadModel.Final)
            {
                Logger.Information("Callback is not final, skipping");
                return false;
            }

            var callbackStatus = IdentificationStatus.FromValue(payloadModel.Status.Overall);

            if (callbackStatus == IdentificationStatus.Active)
            {
                Logger.Information("Callback is in ACTIVE status, skipping");
                return false;
            }

            if (callbackStatus == IdentificationStatus.Reviewing)
            {
                Logger.Information("Callback is being reviewed by a human, setting Unverified");
                Details.IdenfyStatus = IdenfyStatus.Unverified;
                return false;
            }

            // Approval sets Succeeded and grants Level1 and Wallet; each newly added role raises
            // its own UserRoleAdded event.
            if (callbackStatus == IdentificationStatus.Approved)
            {
                Logger.Information("User verification is approved, adding claims");
                Details.IdenfyStatus = IdenfyStatus.Succeeded;

                AddUserRoleIfNotExists(UserRoles.Level1);
                AddUserRoleIfNotExists(UserRoles.Wallet);
            }
            else
            {
                // The logged count is the value before this failure is added.
                Logger.Information("Callback is considered FAILED ({CallbackStatus}), incrementing failed attempts count {FailedAttemptsCount}",
                    callbackStatus, Details.IdenfyFailedAttemptsCount);

                Details.IdenfyFailedAttemptsCount += 1;

                // A maximum of 0 means unlimited retries here. With a maximum of 3 and a previous
                // count of 2, the count becomes 3, which is not below 3, so the status becomes
                // Failed.
                if (maxNumberOfAttempts == 0 || Details.IdenfyFailedAttemptsCount < maxNumberOfAttempts)
                {
                    ResetIdenfy();
                }
                else
                {
                    Details.IdenfyStatus = IdenfyStatus.Failed;
                }
            }

            return true;
        }

        /// <summary>
        /// Handles only completed applicantReviewed callbacks. Other recent callbacks return false,
        /// though they can still move an Empty status to InProgress. Apart from that first step,
        /// the current status is not checked, so each completed review sets the status again.
        /// </summary>
        public bool HandleSumSubCallback(SumSubCallback callback, KYCAdminSettings settings)
        {
            EnsureArg.IsNotNull(callback);

            var payloadModel = callback.ParsePayloadModel();
            // DateTimeOffset.Parse throws on a missing or badly formatted CreatedAt, before any
            // state is changed.
            var callbackCreatedAt = DateTimeOffset.Parse(payloadModel.CreatedAt);

            // A callback created more than one day before the current UTC time is dropped with no
            // state change; e.g. one created 25 hours ago returns false.
            if (DateTime.UtcNow - callbackCreatedAt.UtcDateTime > SumSubCallbackMaxTtl)
            {
                Logger.Information("Callback is outdated: {SumSubCallbackCreatedAt}", callbackCreatedAt);
                return false;
            }

            // The first recent callback of any type marks verification as started.
            if (Details.SumSubStatus == SumSubStatus.Empty)
            {
                Details.SumSubStatus = SumSubStatus.InProgress;
            }

            if (payloadModel.Type == "applicantReviewed" && payloadModel.ReviewStatus == "completed")
            {
                Logger.Information("Changing review status for user {UserId} and SumSub status {SumSubStatus}", Id, Details.SumSubStatus);

                var reviewResult = payloadModel.ReviewResult;
                // A completed review without a result is treated as an error and throws instead of
                // returning false.
                if (reviewResult is null)
                {
                    throw new BrireToException("Review Result is not set for final callback.");
                }

                switch (reviewResult.ReviewAnswer)
                {
                    case "RED":
                        // Only FINAL rejections count as failed attempts; other rejections set
                        // NonFinallyRejected and leave the counter unchanged.
                        if (reviewResult.ReviewRejectType == "FINAL")
                        {
                            Logger.Information("Received final FAILED verification, incrementing current failed attempts count {FailedAttemptsCount}",
                                Details.SumSubFailedAttemptsCount);

                            Details.SumSubFailedAttemptsCount += 1;

                            // A null label list gives a null result, so the rejection is counted
                            // as an ordinary failure.
                            var fraudRejectLabel = reviewResult.RejectLabels?.FirstOrDefault(label => FraudRejectLabels.Contains(label));
                            if (fraudRejectLabel is not null)
                            {
                                Logger.Warning("Fraud is reported: {SumSubFraudRejectLabel}", fraudRejectLabel);

                                Details.SumSubStatus = SumSubStatus.BlackListed;
                            }
                            else
                            {
                                // With no settings the maximum becomes 0, which the next check
                                // treats as unlimited, so the user is always reset for a retry.
                                var maximumNumberOfAttempts = settings?.IdentityVerification.MaximumNumberOfAttempts ?? 0;

                                // With a maximum of 2 and one earlier failure, the count becomes
                                // 2, which is not below 2, so the status becomes Rejected and no
                                // reset event is raised.
                                if (maximumNumberOfAttempts == 0 || Details.SumSubFailedAttemptsCount < maximumNumberOfAttempts)
                                {
                                    Logger.Information("SumSub status become reset: failed {SumSubFailedAttemptsCount} / {MaxSumSubFailedAttemptsCount}",
                                        Details.SumSubFailedAttemptsCount,
                                        maximumNumberOfAttempts);

                                    Details.SumSubStatus = SumSubStatus.Reseted;

                                    RaiseEvent(new SumSubVerificationReseted(Id, DateTime.UtcNow));
                                }
                                else
                                {
                                    Logger.Information("SumSub status become failed: failed {SumSubFailedAttemptsCount} / {MaxSumSubFailedAttemptsCount}",
                                        Details.SumSubFailedAttemptsCount,
                                        maximumNumberOfAttempts);

                                    Details.SumSubStatus = SumSubStatus.Rejected;
                                }
                            }
                        }
                        else
                        {
                            Logger.Information("Non final reject received (can be fixed)");

                            Details.SumSubStatus = SumSubStatus.NonFinallyRejected;
                        }

                        // Both FINAL and non-final rejections remove the Level1 and Wallet claims,
                        // so a later rejection takes back access granted by an earlier approval.
                        RevokePermissions();

                        break;

                    case "GREEN":
                        Logger.Information("User verification is approved by SumSub, adding claims");
                        Details.SumSubStatus = SumSubStatus.Succeeded;

                        RaiseEvent(new SumSubVerificationSucceeded(Id, DateTime.UtcNow));
                        // A null settings object grants no trading access on this path.
                        GrantPermissionsOnSuccessfulSumSubVerification(settings);
                        break;

                    // Any answer other than RED or GREEN throws, so a new answer value cannot pass
                    // silently.
                    default:
                        throw new BrireToException($"Review Answer has unknown value: '{reviewResult.ReviewAnswer}'.");
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Front side, back side and face images are required; proof of residence is not part of
        /// this check.
        /// </summary>
        public bool AreAllRequiredDocumentImagesUploaded()
        {
            return Details.SumSubFrontSideImageFileRecordId.HasValue
                && Details.SumSubBackSideImageFileRecordId.HasValue
                && Details.SumSubFaceImageFileRecordId.HasValue;
        }

        /// <summary>
        /// Records the external id and marks the user as still being created on that side.
        /// </summary>
        public void SetRailsrUserIsBeingCreated(string railsrUserId)
        {
            EnsureArg.IsNotNullOrEmpty(railsrUserId);

            Details.RailsrUserId = railsrUserId;
            Details.RailsrUserStatus = RailsrUserStatus.Creating;
        }

        public void SetRegTekClientId(int regTekClientId)
        {
            // Zero, the default int, is refused as a client id.
            EnsureArg.IsNotDefault(regTekClientId);
            Details.RegTekClientId = regTekClientId;
        }

        public void SetStylopayUserId(string stylopayUserId)
        {
            EnsureArg.IsNotNullOrEmpty(stylopayUserId);
            Details.StylopayUserId = stylopayUserId;
        }

        public void SetStylopayAccountId(string stylopayAccountId)
        {
            EnsureArg.IsNotNullOrEmpty(stylopayAccountId);
            Details.StylopayAccountId = stylopayAccountId;
        }

        public void SetStylopayUserToAdminContactId(string stylopayUserToAdminContactId)
        {
            EnsureArg.IsNotNullOrEmpty(stylopayUserToAdminContactId);
            Details.StylopayUserToAdminContactId = stylopayUserToAdminContactId;
        }

        public void SetStylopayAdminToUserContactId(string stylopayAdminToUserContactId)
        {
            EnsureArg.IsNotNullOrEmpty(stylopayAdminToUserContactId);
            Details.StylopayAdminToUserContactId = stylopayAdminToUserContactId;
        }

        /// <summary>
        /// Only queues the event; no user state changes here.
        /// </summary>
        public void RaiseCreateStylopayAccount(bool fromAdmin)
        {
            RaiseEvent(new CreateStylopayAccount(Id, fromAdmin, DateTime.UtcNow));
        }

        public void RaiseCreateModulrCustomer(bool fromAdmin)
        {
            RaiseEvent(new Banks.Modulr.DomainEvents.ModulrCustomerCreationRequested(Id, fromAdmin, DateTime.UtcNow));
        }

        /// <summary>
        /// Level1 and Wallet are granted on every success. Trading is added only when settings
        /// exist, SumSub is not used to gate trading access, and no other items are required for
        /// it.
        /// </summary>
        private void GrantPermissionsOnSuccessfulSumSubVerification(KYCAdminSettings settings)
        {
            foreach (var role in VerifiedUserPermissions)
            {
                AddUserRoleIfNotExists(role);
            }

            if (settings is not null && !settings.IdentityVerification.UseSumSubForTradingAccess && settings.RequiredItemsForTradingAccess.Count == 0)
            {
                AddUserRoleIfNotExists(UserRoles.Trading);
            }
        }

        /// <summary>
        /// Only the verified-user claims are removed, without events; a Trading claim granted
        /// earlier is kept.
        /// </summary>
        private void RevokePermissions()
        {
            foreach (var role in VerifiedUserPermissions)
            {
                RemoveUserRoleIfExists(role);
            }
        }

        public void RaiseKYCPersonalDetailsUpdatedFromSumSub()
        {
            RaiseEvent(new SumSubKYCPersonalDetailsUpdated(Id, DateTime.UtcNow));
        }

        public void RaiseKYCDocumentImagesUploadedFromSumSub()
        {
            RaiseEvent(new SumSubKYCDocumentImagesUploaded(Id, DateTime.UtcNow));
        }

        /// <summary>
        /// The state and request status code are logged on every call, but the state is written
        /// only when it differs.
        /// </summary>
        public void SetBaanxVerificationState(BaanxVerificationState state, int requestStatus)
        {
            Logger.Information("Baanx verification state become {BaanxVerificationState} by request status code {BaanxRequestStatusCode}", state, requestStatus);

            if (Details.BaanxVerificationState != state)
            {
                Details.BaanxVerificationState = state;
            }
        }

        /// <summary>
        /// EDD takes precedence: if both flags are set, the result is Level1Redirect, not
        /// Level2ShowAlert.
        /// </summary>
        public EDDResult CheckEDD(KYCAdminSettings settings)
        {
            EnsureArg.IsNotNull(settings);

            if (Details.IsEddRequired)
            {
                return EDDResult.Level1Redirect;
            }
            if (Details.IsLevel3Required)
            {
                return EDDResult.Level2ShowAlert;
            }

            return EDDResult.OK;
        }

        public decimal CurrentTotalMonthlyWithdrawalAmount 
        { 
            get
            {
                var now = DateTime.UtcNow;
                // A stored total counts only while its month matches the current UTC month; e.g. a
                // March total read in April gives zero, although the stored value stays until the
                // next update.
                if(now.Year != Details.TotalWithdrawalMonth.Year || now.Month != Details.TotalWithdrawalMonth.Month)
                {
                    return decimal.Zero;
                }
                return Details.TotalMonthlyWithdrawalAmount;
            }
        }

        public decimal CurrentTotalMonthlyDepositAmount
        {
            get
            {
                var now = DateTime.UtcNow;
                if (now.Year != Details.TotalDepositMonth.Year || now.Month != Details.TotalDepositMonth.Month)
                {
                    return decimal.Zero;
                }
                return Details.TotalMonthlyDepositAmount;
            }
        }

        /// <summary>
        /// The amount replaces the stored monthly total instead of being added to it. An update
        /// with the same amount in the same month does nothing, so it neither re-runs the EDD check
        /// nor changes the stored month.
        /// </summary>
        public void UpdateTotalMonthlyWithdrawalAmount(decimal amount, DateTime withdrawalDate, KYCAdminSettings settings)
        {
            if(Details.TotalMonthlyWithdrawalAmount == amount &&
                (Details.TotalWithdrawalMonth.Year == withdrawalDate.Year && Details.TotalWithdrawalMonth.Month == withdrawalDate.Month))
            {
                //Ignore the update
                return;
            }

            Details.TotalMonthlyWithdrawalAmount = amount;
            // The month is stored as the first day of that month, so only year and month matter
            // for later comparisons.
            Details.TotalWithdrawalMonth = new DateTime(withdrawalDate.Year, withdrawalDate.Month, 1);

            // Without settings the total is still stored, but no EDD or Level 3 request is made.
            if(settings is not null)
            {
                UpdateEDD(settings, Details.TotalMonthlyWithdrawalAmount);
            }
        }

        /// <summary>
        /// Works like UpdateTotalMonthlyWithdrawalAmount, using the deposit total and month.
        /// </summary>
        public void UpdateTotalMonthlyDepositAmount(decimal amount, DateTime depositDate, KYCAdminSettings settings)
        {
            if (Details.TotalMonthlyDepositAmount == amount &&
                (Details.TotalDepositMonth.Year == depositDate.Year && Details.TotalDepositMonth.Month == depositDate.Month))
            {
                //Ignore the update
                return;
            }

            Details.TotalMonthlyDepositAmount = amount;
            Details.TotalDepositMonth = new DateTime(depositDate.Year, depositDate.Month, 1);

            if (settings is not null)
            {
                UpdateEDD(settings, Details.TotalMonthlyDepositAmount);
            }
        }

        /// <summary>
        /// Checks one total, deposits or withdrawals, at a time; the two totals are never summed.
        /// Both checks run, so a user with both Level1 and Level2 claims can get both flags from
        /// one update.
        /// </summary>
        private void UpdateEDD(KYCAdminSettings settings, decimal totalMonthlyAmount)
        {
            // A limit of 0 turns the check off. The amount must be strictly above the limit; e.g.
            // with a limit of 10000, a total of 12000 triggers the request but 10000 does not.
            // TryRequestEDD comes last so it changes state only when every other condition holds.
            if(settings.EDD.MonthlyLimitLevel1 > decimal.Zero && 
                HasUserRole(UserRoles.Level1)&& 
                totalMonthlyAmount > settings.EDD.MonthlyLimitLevel1 &&
                TryRequestEDD())
            {
                Logger.Information("EDD auto requested for user {UserId} with Level 1. Monthly amount: {TotalMonthlyAmount}. Limit: {MonthlyLimitLevel1}",
                    Id, totalMonthlyAmount, settings.EDD.MonthlyLimitLevel1);
            }

            // Same rule for Level2 users with the second limit; TryRequestLevel3 sets the Level 3
            // flag and raises its event once.
            if (settings.EDD.MonthlyLimitLevel2 > decimal.Zero &&
                HasUserRole(UserRoles.Level2) &&
                totalMonthlyAmount > settings.EDD.MonthlyLimitLevel2 &&
                TryRequestLevel3())
            {
                Logger.Information("Level 3 requested for user {UserId} with Level 2. Monthly amount: {TotalMonthlyAmount}. Limit: {MonthlyLimitLevel2}",
                    Id, totalMonthlyAmount, settings.EDD.MonthlyLimitLevel2);
            }
        }

        /// <summary>
        /// A PIN counts as set when any hashed value is stored.
        /// </summary>
        public bool HasPinCode => !String.IsNullOrEmpty(Details.PinCodeHashed);

        public void SetPinCode(string pinCode)
        {
            EnsureArg.IsNotNullOrWhiteSpace(pinCode);

            // A PIN can be set only once; changing it requires clearing PinCodeHashed some other
            // way first.
            if (!String.IsNullOrEmpty(Details.PinCodeHashed))
            {
                throw new BrireToException("PIN code is already set.");
            }

            // The string must parse to an integer above 0 and not above 10^6; e.g. "000123" parses
            // to 123 and is accepted, while "0" and "abc" throw.
            if (!int.TryParse(pinCode, out int pin) || pin <= 0 || pin > Math.Pow(10, 6))
            {
                throw new BrireToException($"PIN \"{pinCode}\" is invalid.");
            }

            // Only the hash is stored; the entered PIN string itself is kept nowhere.
            var pinCodeHashed = new PasswordHasher().HashPassword(pinCode);

            Details.PinCodeHashed = pinCodeHashed;
        }
        /// <summary>
        /// Null is accepted and clears the navigation.
        /// </summary>
        public void SetConfigurationGroup(ConfigurationGroup group)
        {
            ConfigurationGroup = group;
        }
        /// <summary>
        /// Checks the given PIN against the stored hash using the same hasher type that SetPinCode
        /// used.
        /// </summary>
        public bool VerifyPinCode(string pinCode)
        {
            EnsureArg.IsNotNullOrWhiteSpace(pinCode);

            return new PasswordHasher().VerifyHashedPassword(Details.PinCodeHashed, pinCode);
        }
    }
}
