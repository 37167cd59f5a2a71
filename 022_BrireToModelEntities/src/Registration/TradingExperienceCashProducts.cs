/*
 * Cash-product trading-frequency answers as risk-scored string enums. Each value is the member
 * name, which TradingExperienceV1.Create matches, and RiskScore falls from 5 for frequent trading
 * through 4 and 1 to 0.
 */
using Ardalis.SmartEnum;
using CSharpFunctionalExtensions;
using EnsureThat;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.Entities.Registration;

public sealed class TradingExperienceCashProducts : RiskScoreEnum<TradingExperienceCashProducts>
{
    public static readonly TradingExperienceCashProducts Frequently = new(
        "Frequently (over 100 trades per year)", nameof(Frequently), 5);

    public static readonly TradingExperienceCashProducts Regularly = new(
        "Regularly (between 25 to 100 trades per year)", nameof(Regularly), 4);

    public static readonly TradingExperienceCashProducts Occasionally = new(
        "Occasionally (up to 25 trades per year)", nameof(Occasionally), 1);

    /// <summary>
    /// The value is written out as a literal here instead of using nameof, but it still equals the
    /// member name.
    /// </summary>
    public static readonly TradingExperienceCashProducts NeverOrRarely = new("Never or rarely", "NeverOrRarely", 0);

    private TradingExperienceCashProducts(string name, string value, int riskScore) : base(name, value, riskScore)
    {
    }
}
