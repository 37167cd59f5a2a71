/*
 * Derivatives trading-frequency answers as risk-scored string enums, matched by member-name value
 * in TradingExperienceV1.Create, with RiskScore 5, 4, 1 and 0 from most to least frequent.
 */
using Ardalis.SmartEnum;
using CSharpFunctionalExtensions;
using EnsureThat;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.Entities.Registration;

public sealed class TradingExperienceDerivatives : RiskScoreEnum<TradingExperienceDerivatives>
{
    public static readonly TradingExperienceDerivatives Frequently = new(
        "Frequently (over 100 trades per year)", nameof(Frequently),
        5, 1);

    public static readonly TradingExperienceDerivatives Regularly = new(
        "Regularly (between 25 to 100 trades per year)", nameof(Regularly), 4);

    public static readonly TradingExperienceDerivatives Occasionally = new(
        "Occasionally (up to 25 trades per year)", nameof(Occasionally), 1);

    public static readonly TradingExperienceDerivatives NeverOrRarely = new("Never or rarely", "NeverOrRarely", 0);

    /// <summary>
    /// Only Frequently sets it, to 1; the other members leave it null.
    /// </summary>
    public int? ScorePro { get; }

    /// <summary>
    /// scorePro is stored separately and is not subject to the base class's non-negative check.
    /// </summary>
    private TradingExperienceDerivatives(string name, string value, int riskScore, int? scorePro = default) : base(
        name, value, riskScore)
    {
        ScorePro = scorePro;
    }
}
