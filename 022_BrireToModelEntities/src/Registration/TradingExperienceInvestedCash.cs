/*
 * Invested-cash bands as risk-scored string enums whose values are lowercase codes such as
 * "plus10k"; RiskScore runs from 3 for the largest band down to 0.
 */
using Ardalis.SmartEnum;
using CSharpFunctionalExtensions;
using EnsureThat;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.Entities.Registration;

public sealed class TradingExperienceInvestedCash : RiskScoreEnum<TradingExperienceInvestedCash>
{
    public static readonly TradingExperienceInvestedCash Plus10K = new(
        "More than €10,000", "plus10k", 3);

    /// <summary>
    /// The leading underscore is needed because C# identifiers cannot start with a digit.
    /// </summary>
    public static readonly TradingExperienceInvestedCash _2andhalfkto10k = new(
        "Between €2,500 to €10,000", "2andhalfkto10k", 2);

    public static readonly TradingExperienceInvestedCash _500to2andhalfk = new(
        "Between €500 to €2,500", "500to2andhalfk", 1);

    public static readonly TradingExperienceInvestedCash Less500 = new(
        "Less than €500", "less500", 0);

    private TradingExperienceInvestedCash(string name, string value, int riskScore) : base(name, value, riskScore)
    {
    }
}
