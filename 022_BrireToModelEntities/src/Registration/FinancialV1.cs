/*
 * Records an applicant's financial answers and the ids of proof-of-funds files attached to them.
 * Create requires source of funds, net worth and estimated deposit as valid SmartEnum values and
 * stops at the first failure. Risk horizon and risk appetite fall back to Unknown instead of
 * failing. Files are linked later through AddProofOfFundsFile, which stores only the file record
 * id.
 */
using CSharpFunctionalExtensions;
using EnsureThat;
using BrireTo.Model.Entities.Files;
using BrireTo.Model.Entities.Users;
using System;
using System.Collections.Generic;

namespace BrireTo.Model.Entities.Registration
{
    public class FinancialV1 : WebSubmittedTrackableEntity
    {
        /// <summary>
        /// Protected so FinancialV2 can build on it. It starts with an empty id set, so adding
        /// files never meets a null collection.
        /// </summary>
        protected FinancialV1(
            string userId,
            string ipAddress,
            string userAgent,
            string fingerprint) : base(userId, ipAddress, userAgent, fingerprint)
        {
            ProofOfFundsFileRecordIds = new HashSet<Guid>();
        }

        protected FinancialV1()
        {
            ProofOfFundsFileRecordIds = new HashSet<Guid>();
        }

        public static Result<FinancialV1, IReadOnlyDictionary<string, string>> Create(
            User user,
            string ipAddress,
            string userAgent,
            string fingerprint,
            string sourceOfFunds,
            string netWorth,
            string estimatedDeposit,
            string riskHorizon,
            string riskAppetite)
        {
            // A null user throws instead of returning a Failure.
            EnsureArg.IsNotNull(user, nameof(user));

            var financial = new FinancialV1(user.Id, ipAddress, userAgent, fingerprint);

            if (string.IsNullOrWhiteSpace(sourceOfFunds) || !SourceOfFunds.TryFromValue(sourceOfFunds, out var sourceOfFundsValue))
                return Result.Failure<FinancialV1, IReadOnlyDictionary<string, string>>(new Dictionary<String, string> { { "SourceOfFunds", "Please provide your source of funds." } });

            financial.SourceOfFunds = sourceOfFundsValue;

            if (string.IsNullOrWhiteSpace(netWorth) || !NetWorth.TryFromValue(netWorth, out var netWorthValue))
                return Result.Failure<FinancialV1, IReadOnlyDictionary<string, string>>(new Dictionary<String, string> { { "NetWorth", "Please provide value of your Savings and Investments." } });

            financial.NetWorth = netWorthValue;

            if (string.IsNullOrWhiteSpace(estimatedDeposit) || !EstimatedDeposit.TryFromValue(estimatedDeposit, out var estimatedDepositValue))
                return Result.Failure<FinancialV1, IReadOnlyDictionary<string, string>>(new Dictionary<String, string> { { "EstDeposit", "Please provide estimated deposit." } });

            financial.EstimatedDeposit = estimatedDepositValue;

            // A blank or unrecognised horizon is not an error: the value becomes
            // RiskHorizon.Unknown and Create continues. Appetite below is handled the same way.
            if (string.IsNullOrWhiteSpace(riskHorizon) || !RiskHorizon.TryFromValue(riskHorizon, out var riskHorizonValue))
                riskHorizonValue = RiskHorizon.Unknown;

            financial.RiskHorizon = riskHorizonValue;

            if (string.IsNullOrWhiteSpace(riskAppetite) || !RiskAppetite.TryFromValue(riskAppetite, out var riskAppetiteValue))
            {
                riskAppetiteValue = RiskAppetite.Unknown;
            }

            financial.RiskAppetite = riskAppetiteValue;

            return financial;
        }

        /// <summary>
        /// Adding the same file twice leaves a single id, because an id already present is skipped.
        /// </summary>
        public void AddProofOfFundsFile(FileRecord fileRecord)
        {
            EnsureArg.IsNotNull(fileRecord, nameof(fileRecord));

            if (!ProofOfFundsFileRecordIds.Contains(fileRecord.Id))
            {
                ProofOfFundsFileRecordIds.Add(fileRecord.Id);
            }
        }

        /// <summary>
        /// Takes one id and reports whether that exact file record is linked.
        /// </summary>
        public bool HasAttachedProofOfFundsFiles(Guid fileRecordId)
        {
            return ProofOfFundsFileRecordIds.Contains(fileRecordId);
        }

        public SourceOfFunds SourceOfFunds { get; protected set; }

        public NetWorth NetWorth { get; protected set; }

        public EstimatedDeposit EstimatedDeposit { get; protected set; }

        public RiskHorizon RiskHorizon { get; protected set; }

        public RiskAppetite RiskAppetite { get; protected set; }

        /// <summary>
        /// Holds ids, not FileRecord objects. The protected setter lets FinancialV2.ConvertFromV1
        /// hand over an existing collection.
        /// </summary>
        public virtual ICollection<Guid> ProofOfFundsFileRecordIds { get; protected set; }
    }
}
