/*
 * Holds identity verification options for two providers, an attempt limit, and level names and a
 * score threshold for trading access. The constructor first requires an attempt limit of zero or
 * more. It then requires a default level name only when SumSub is enabled, and blanks that name
 * otherwise. It requires a trading access level name only when that option is on.
 * EnsureLevelIsAllowed later checks a requested level name against the stored names.
 */
using System.Collections.Generic;
using EnsureThat;
using BrireTo.Exceptions;

namespace BrireTo.Model.Entities.Settings
{
    public record IdentityVerificationSettings
    {
        public IdentityVerificationSettings(bool isIDenfyEnabled, 
            bool isSumSubEnabled,
            int maximumNumberOfAttempts, 
            string sumSubDefaultLevelName,
            bool useSumSubForTradingAccess,
            string sumSubLevelNameForTradingAccess,
            bool useSumSubScoringForTradingAccess,
            decimal minimalSumSubScoreForTradingAccess)
        {
            EnsureArg.IsGte(maximumNumberOfAttempts, 0, nameof(maximumNumberOfAttempts));

            if (isSumSubEnabled)
            {
                EnsureArg.IsNotNullOrEmpty(sumSubDefaultLevelName, nameof(sumSubDefaultLevelName));
            }
            else
            {
                // Disabling SumSub discards any supplied default name, so that name can never
                // count as an allowed level.
                sumSubDefaultLevelName = string.Empty;
            }

            // The trading access name is stored even when this flag is off, and
            // EnsureLevelIsAllowed still accepts it if it is non-empty.
            if (useSumSubForTradingAccess)
            {
                EnsureArg.IsNotNullOrEmpty(sumSubLevelNameForTradingAccess, nameof(sumSubLevelNameForTradingAccess));
            }

            IsIDenfyEnabled = isIDenfyEnabled;
            IsSumSubEnabled = isSumSubEnabled;
            MaximumNumberOfAttempts = maximumNumberOfAttempts; 
            SumSubDefaultLevelName = sumSubDefaultLevelName;
            UseSumSubForTradingAccess = useSumSubForTradingAccess;
            SumSubLevelNameForTradingAccess = sumSubLevelNameForTradingAccess;
            UseSumSubScoringForTradingAccess = useSumSubScoringForTradingAccess;
            MinimalSumSubScoreForTradingAccess = minimalSumSubScoreForTradingAccess;
        }

        public bool IsIDenfyEnabled { get; private set; }
        public bool IsSumSubEnabled { get; private set; }
        public string SumSubDefaultLevelName { get; private set; }
        public int MaximumNumberOfAttempts { get; private set; }
        public bool UseSumSubForTradingAccess { get; private set; }
        public string SumSubLevelNameForTradingAccess { get; private set; }
        public bool UseSumSubScoringForTradingAccess { get; private set; }
        public decimal MinimalSumSubScoreForTradingAccess { get; private set; }

        public void EnsureLevelIsAllowed(string levelName)
        {
            EnsureArg.IsNotNullOrEmpty(levelName, nameof(levelName));

            // The set gathers the non-empty stored names. With SumSub disabled and no trading
            // name, it stays empty and every level throws. For example, default "basic" and
            // trading "full" allow only those two, and the default string comparer makes the match
            // case-sensitive.
            var allowedLevels = new HashSet<string>();

            if (!string.IsNullOrEmpty(SumSubDefaultLevelName))
            {
                allowedLevels.Add(SumSubDefaultLevelName);
            }
            
            if (!string.IsNullOrEmpty(SumSubLevelNameForTradingAccess))
            {
                allowedLevels.Add(SumSubLevelNameForTradingAccess);
            }

            if (!allowedLevels.Contains(levelName))
            {
                throw new BrireToException($"Invalid SumSub level name '{levelName}'.");
            }
        }
    }
}
