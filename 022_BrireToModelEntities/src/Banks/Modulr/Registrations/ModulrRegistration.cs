/*
 * Tracks one user's registration with Modulr. It starts Pending with a fresh Guid, then moves
 * through status changes, TcsVersion, error and pending account details, and each mutator method
 * refreshes ModifiedAt.
 */
using System;

namespace BrireTo.Model.Entities.Banks.Modulr.Registrations
{
    public class ModulrRegistration
    {
        protected ModulrRegistration()
        {
        }

        public ModulrRegistration(
            string userId)
        {
            EnsureThat.EnsureArg.IsNotNullOrWhiteSpace(userId, nameof(userId));

            Id = Guid.NewGuid();
            // The chained assignment reads the clock once, so CreatedAt and ModifiedAt start
            // identical.
            CreatedAt = ModifiedAt = DateTime.UtcNow;
            UserId = userId;
            Status = ModulrRegistrationStatus.Pending;
        }

        public Guid Id { get; private set; }

        public DateTime CreatedAt { get; private set; }

        public DateTime ModifiedAt { get; private set; }

        public string UserId { get; private set; }

        /// <summary>
        /// Null until SetTcsVersion is called.
        /// </summary>
        public int? TcsVersion { get; private set; }

        public ModulrRegistrationStatus Status { get; private set; }

        /// <summary>
        /// Assigning Error directly leaves Status and ModifiedAt unchanged; SetError also marks the
        /// registration Failed.
        /// </summary>
        public string Error { get; set; }

        public string PendingAccountCurrency { get; set; }

        public string PendingAccountName { get; set; }

        public void ChangeStatus(ModulrRegistrationStatus status)
        {
            Status = status;
            ModifiedAt = DateTime.UtcNow;
        }

        public void SetTcsVersion(int tcsVersion)
        {
            TcsVersion = tcsVersion;
            ModifiedAt = DateTime.UtcNow;
        }

        /// <summary>
        /// Any error text, even null or empty, forces Status to Failed.
        /// </summary>
        public void SetError(string error)
        {
            Error = error;
            Status = ModulrRegistrationStatus.Failed;
            ModifiedAt = DateTime.UtcNow;
        }

        public void SetPendingAccount(string currency, string name)
        {
            PendingAccountCurrency = currency;
            PendingAccountName = name;
            ModifiedAt = DateTime.UtcNow;
        }
    }
}
