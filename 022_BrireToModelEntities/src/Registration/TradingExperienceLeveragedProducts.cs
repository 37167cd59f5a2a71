/*
 * Leveraged-product trading-frequency answers as risk-scored string enums whose values are the
 * member names, which TradingExperienceV1.Create matches; RiskScore is 5, 4, 1 and 0 from most to
 * least frequent.
 */
using Ardalis.SmartEnum;
using CSharpFunctionalExtensions;
using EnsureThat;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.Entities.Registration;

public sealed class TradingExperienceLeveragedProducts : RiskScoreEnum<TradingExperienceLeveragedProducts>
{
    public static readonly TradingExperienceLeveragedProducts Frequently = new(
        "Frequently (over 100 trades per year)", nameof(Frequently),
        5, 1);

    public static readonly TradingExperienceLeveragedProducts Regularly = new(
        "Regularly (between 25 to 100 trades per year)", nameof(Regularly), 4);

    public static readonly TradingExperienceLeveragedProducts Occasionally = new(
        "Occasionally (up to 25 trades per year)", nameof(Occasionally), 1);

    /// <summary>
    /// The value is a literal that equals the member name.
    /// </summary>
    public static readonly TradingExperienceLeveragedProducts NeverOrRarely = new("Never or rarely", "NeverOrRarely", 0);

    /// <summary>
    /// Set to 1 only for Frequently and null for the rest; it bypasses the base class's
    /// non-negative check.
    /// </summary>
    public int? ScorePro { get; }

    private TradingExperienceLeveragedProducts(string name, string value, int riskScore, int? scorePro = default) : base(
        name, value, riskScore)
    {
        ScorePro = scorePro;
    }
}
