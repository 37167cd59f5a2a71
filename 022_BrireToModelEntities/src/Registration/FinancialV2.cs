/*
 * Extends the financial answers with an estimated monthly turnover and offers two ways to build
 * one. Create validates raw answers the same way FinancialV1.Create does and then checks the
 * turnover. ConvertFromV1 upgrades an existing V1 record with a supplied turnover. Both paths fill
 * the same properties; on conversion, the file id collection is carried over from the V1 record.
 */
using CSharpFunctionalExtensions;
using EnsureThat;
using BrireTo.Model.Entities.Files;
using BrireTo.Model.Entities.Users;
using System;
using System.Collections.Generic;

namespace BrireTo.Model.Entities.Registration
{
    public class FinancialV2 : FinancialV1
    {
        private FinancialV2(
            string userId,
            string ipAddress,
            string userAgent,
            string fingerprint) : base(userId, ipAddress, userAgent, fingerprint)
        {
            // Repeats the base set-up, so the object starts with its own empty id set.
            ProofOfFundsFileRecordIds = new HashSet<Guid>();
        }

        protected FinancialV2()
        {
            ProofOfFundsFileRecordIds = new HashSet<Guid>();
        }

        public static Result<FinancialV2, IReadOnlyDictionary<string, string>> Create(
            User user,
            string ipAddress,
            string userAgent,
            string fingerprint,
            string sourceOfFunds,
            string netWorth,
            string estimatedDeposit,
            string riskHorizon,
            string riskAppetite,
            decimal estimatedMonthlyTurnover)
        {
            EnsureArg.IsNotNull(user, nameof(user));

            var financial = new FinancialV2(user.Id, ipAddress, userAgent, fingerprint);

            if (string.IsNullOrWhiteSpace(sourceOfFunds) || !SourceOfFunds.TryFromValue(sourceOfFunds, out var sourceOfFundsValue))
                return Result.Failure<FinancialV2, IReadOnlyDictionary<string, string>>(new Dictionary<String, string> { { "SourceOfFunds", "Please provide your source of funds." } });

            financial.SourceOfFunds = sourceOfFundsValue;

            if (string.IsNullOrWhiteSpace(netWorth) || !NetWorth.TryFromValue(netWorth, out var netWorthValue))
                return Result.Failure<FinancialV2, IReadOnlyDictionary<string, string>>(new Dictionary<String, string> { { "NetWorth", "Please provide value of your Savings and Investments." } });

            financial.NetWorth = netWorthValue;

            if (string.IsNullOrWhiteSpace(estimatedDeposit) || !EstimatedDeposit.TryFromValue(estimatedDeposit, out var estimatedDepositValue))
                return Result.Failure<FinancialV2, IReadOnlyDictionary<string, string>>(new Dictionary<String, string> { { "EstDeposit", "Please provide estimated deposit." } });

            financial.EstimatedDeposit = estimatedDepositValue;

            if (string.IsNullOrWhiteSpace(riskHorizon) || !RiskHorizon.TryFromValue(riskHorizon, out var riskHorizonValue))
                riskHorizonValue = RiskHorizon.Unknown;

            financial.RiskHorizon = riskHorizonValue;

            if (string.IsNullOrWhiteSpace(riskAppetite) || !RiskAppetite.TryFromValue(riskAppetite, out var riskAppetiteValue))
                riskAppetiteValue = RiskAppetite.Unknown;

            financial.RiskAppetite = riskAppetiteValue;

            // Turnover is checked last, so a bad enum answer is reported before a bad turnover.
            // Zero and negative values fail.
            if (estimatedMonthlyTurnover <= 0)
                return Result.Failure<FinancialV2, IReadOnlyDictionary<string, string>>(new Dictionary<String, string> { { "EstMonthlyTurnover", "Estimated monthly turnover should be greater than zero." } });

            // Math.Round uses banker's rounding: 1500.5 becomes 1500 and 1501.5 becomes 1502. A
            // value such as 0.4 passes the check above but is stored as 0. Values beyond the int
            // range make the cast throw OverflowException.
            financial.EstimatedMonthlyTurnover = (int)Math.Round(estimatedMonthlyTurnover);

            return financial;
        }

        /// <summary>
        /// Copies the V1 request details and answers into a new FinancialV2 without validation, and
        /// the turnover is taken as given. A null financialV1 throws NullReferenceException at its
        /// first member access.
        /// </summary>
        public static FinancialV2 ConvertFromV1(FinancialV1 financialV1, int estimatedMonthlyTurnover)
        {
            // The initializer runs after the constructor and replaces its empty set with the
            // collection returned by the V1 record, not a copy of its ids.
            return new FinancialV2(financialV1.UserId, financialV1.IpAddress, financialV1.UserAgent, financialV1.Fingerprint)
            {
                ProofOfFundsFileRecordIds = financialV1.ProofOfFundsFileRecordIds,
                NetWorth = financialV1.NetWorth,
                RiskAppetite = financialV1.RiskAppetite,
                RiskHorizon = financialV1.RiskHorizon,
                EstimatedDeposit = financialV1.EstimatedDeposit,
                SourceOfFunds = financialV1.SourceOfFunds,
                EstimatedMonthlyTurnover = estimatedMonthlyTurnover
            };
        }

        public int EstimatedMonthlyTurnover { get; protected set; }
    }
}
