/*
 * Leverage answers as risk-scored string enums with codes such as "50xto100x" as values. RiskScore
 * is 3 for the two highest bands, 4 for the three lower ones and 0 for no leverage.
 */
using Ardalis.SmartEnum;
using CSharpFunctionalExtensions;
using EnsureThat;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.Entities.Registration;

public sealed class TradingExperienceLeverageUsed : RiskScoreEnum<TradingExperienceLeverageUsed>
{
    public static readonly TradingExperienceLeverageUsed _100x = new(
        "More than 1:100 (100x)", "100x", 3);

    public static readonly TradingExperienceLeverageUsed _50xto100x = new(
        "Between 1:50 - 1:100", "50xto100x", 3);

    public static readonly TradingExperienceLeverageUsed _25xto50x = new(
        "Between 1:25 - 1:50", "25xto50x", 4);

    public static readonly TradingExperienceLeverageUsed _10xto25x = new(
        "Between 1:10 - 1:25", "10xto25x", 4);

    public static readonly TradingExperienceLeverageUsed Less10x = new(
        "Up to 1:10", "less10x", 4);

    /// <summary>
    /// The -1 goes to ScorePro, not RiskScore, so the base class's non-negative check does not
    /// apply to it; no other member sets ScorePro.
    /// </summary>
    public static readonly TradingExperienceLeverageUsed Noleverage = new(
        "I never used leverage", "noleverage", 0, -1);

    public int? ScorePro { get; }

    private TradingExperienceLeverageUsed(string name, string value, int riskScore, int? scorePro = default) : base(
        name, value, riskScore)
    {
        ScorePro = scorePro;
    }
}
