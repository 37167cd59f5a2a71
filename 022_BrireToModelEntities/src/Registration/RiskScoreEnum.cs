/*
 * Base for string-valued smart enums that also carry an integer RiskScore, shared by the answer
 * types in this namespace.
 */
using Ardalis.SmartEnum;
using EnsureThat;
using JetBrains.Annotations;
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Registration;

public abstract class RiskScoreEnum<TEnum> : StringSmartEnumBase<TEnum>
    where TEnum : SmartEnum<TEnum, string>
{
    public const string UnknownValue = "unknown";

    public int RiskScore { get; }

    protected RiskScoreEnum([NotNull] string name, [NotNull] string value, int riskScore) : base(name, value)
    {
        // Any value other than "unknown" needs a score of 0 or more; for example, -1 with
        // "highrisk" would throw.
        if (value != UnknownValue)
        {
            EnsureArg.IsGte(riskScore, 0, nameof(riskScore));
        }

        RiskScore = riskScore;
    }
}
