/*
 * Builds an EmploymentV1 from employment answers, where earlier answers decide which later ones
 * are required. Status is always required. Any status except Unemployed also needs a sector, and
 * sector Other also needs free text. Checks stop at the first failure and return a one-entry
 * dictionary keyed by field.
 */
using CSharpFunctionalExtensions;
using EnsureThat;
using BrireTo.Model.Entities.Users;
using System;
using System.Collections.Generic;

namespace BrireTo.Model.Entities.Registration
{
    public class EmploymentV1 : WebSubmittedTrackableEntity
    {
        private EmploymentV1(string userId, string ipAddress, string userAgent, string fingerprint) : base(userId, ipAddress, userAgent, fingerprint)
        {
        }

        protected EmploymentV1()
        {
        }
        
        public static Result<EmploymentV1, IReadOnlyDictionary<string, string>> Create(
            User user,
            string ipAddress,
            string userAgent,
            string fingerprint,
            string employmentStatus,
            string employmentSector,
            string employmentSectorOther,
            string employmentPosition)
        {
            // A null user throws instead of returning a Failure.
            EnsureArg.IsNotNull(user, nameof(user));

            var employment = new EmploymentV1(user.Id, ipAddress, userAgent, fingerprint);

            if (string.IsNullOrWhiteSpace(employmentStatus) || !EmploymentStatus.TryFromValue(employmentStatus, out var employmentStatusValue))
                return Result.Failure<EmploymentV1, IReadOnlyDictionary<string, string>>(new Dictionary<String, string> { { "EmploymentStatus", "Please provide your employment status." } });

            employment.EmploymentStatus = employmentStatusValue;

            // For Unemployed, the sector and its free text are never read and stay null.
            if (employment.EmploymentStatus != EmploymentStatus.Unemployed)
            {
                if (string.IsNullOrWhiteSpace(employmentSector) || !EmploymentSector.TryFromValue(employmentSector, out var employmentSectorValue))
                    return Result.Failure<EmploymentV1, IReadOnlyDictionary<string, string>>(new Dictionary<String, string> { { "EmploymentSector", "Please provide your employment sector." } });

                employment.EmploymentSector = employmentSectorValue;

                if (employment.EmploymentSector == EmploymentSector.Other)
                {
                    if (string.IsNullOrWhiteSpace(employmentSectorOther))
                        return Result.Failure<EmploymentV1, IReadOnlyDictionary<string, string>>(new Dictionary<String, string> { { "EmploymentSectorOther", "Please provide your employment sector." } });

                    // The limit is 256 characters, counted on the raw input.
                    if (employmentSectorOther.Length > 256)
                        return Result.Failure<EmploymentV1, IReadOnlyDictionary<string, string>>(new Dictionary<String, string> { { "EmploymentSectorOther", "Employment sector (other) is too long." } });

                    employment.EmploymentSectorOther = employmentSectorOther;
                }
            }

            // This test also sees the null sector left by Unemployed. Null differs from Other, so
            // an unemployed applicant must still give a valid position. Only sector Other skips
            // the check and leaves EmploymentPosition null. Example: status "Unemployed" with
            // position "Junior" succeeds; with no position it fails on EmploymentPosition.
            if (employment.EmploymentSector != EmploymentSector.Other)
            {
                if (string.IsNullOrWhiteSpace(employmentPosition) || !EmploymentPosition.TryFromValue(employmentPosition, out var employmentPositionValue))
                    return Result.Failure<EmploymentV1, IReadOnlyDictionary<string, string>>(new Dictionary<String, string> { { "EmploymentPosition", "Please provide your employment position." } });

                employment.EmploymentPosition = employmentPositionValue;
            }

            return employment;
        }

        public EmploymentStatus EmploymentStatus { get; private set; }

        public EmploymentSector EmploymentSector { get; private set; }

        public string EmploymentSectorOther { get; private set; }

        public EmploymentPosition EmploymentPosition { get; private set; }
    }
}
