/*
 * Investment-horizon answers as risk-scored string enums; RiskScore grows with the horizon, from 1
 * for short term, through 3, to 5 for long term.
 */
namespace BrireTo.Model.Entities.Registration;

public sealed class RiskHorizon : RiskScoreEnum<RiskHorizon>
{
    /// <summary>
    /// Uses UnknownValue, the only value for which RiskScoreEnum accepts the negative score -1.
    /// </summary>
    public static readonly RiskHorizon Unknown = new(nameof(Unknown), UnknownValue, -1);

    public static readonly RiskHorizon ShortTerm = new(
        "Short term (a few days or weeks) investments in assets for speculative and/or hedging purposes.",
        "shortterm", 1);

    public static readonly RiskHorizon MediumTerm = new(
        "Medium term (a few months) investments in assets for moderate capital appreciation and/or hedging.",
        "mediumterm", 3);

    public static readonly RiskHorizon LongTerm = new(
        "Long term (a few years) or Buy and Hold investments in assets for low capital appreciation.",
        "longterm", 5);

    private RiskHorizon(string name, string value, int riskScore) : base(name, value, riskScore)
    {
    }
}
