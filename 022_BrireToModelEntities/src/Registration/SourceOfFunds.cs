/*
 * Sources of funds as risk-scored string enums: 1 for employment, 2 for inheritance, pension and
 * rent, and 3 for business activities and savings.
 */
namespace BrireTo.Model.Entities.Registration;

public sealed class SourceOfFunds : RiskScoreEnum<SourceOfFunds>
{
    /// <summary>
    /// Unlike the other members, the value here contains a space, "Business activities", instead of
    /// matching the member name.
    /// </summary>
    public static readonly SourceOfFunds BusinessActivities =
        new("Business activities", "Business activities", 3);

    public static readonly SourceOfFunds Employment = new(nameof(Employment), nameof(Employment), 1);
    public static readonly SourceOfFunds Inheritance = new(nameof(Inheritance), nameof(Inheritance), 2);
    public static readonly SourceOfFunds Pension = new(nameof(Pension), nameof(Pension), 2);
    public static readonly SourceOfFunds Rent = new(nameof(Rent), nameof(Rent), 2);
    public static readonly SourceOfFunds Savings = new(nameof(Savings), nameof(Savings), 3);

    private SourceOfFunds(string name, string value, int riskScore) : base(name, value, riskScore)
    {
    }
}
