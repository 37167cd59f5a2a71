/*
 * Risk-appetite answers as risk-scored string enums, where accepting more risk gives a higher
 * RiskScore: 5, then 3, then 0.
 */
namespace BrireTo.Model.Entities.Registration;

public sealed class RiskAppetite : RiskScoreEnum<RiskAppetite>
{
    /// <summary>
    /// The only negative score. RiskScoreEnum allows it because the value equals UnknownValue; any
    /// other value paired with -1 would throw during type initialization.
    /// </summary>
    public static readonly RiskAppetite Unknown =
        new(nameof(Unknown), UnknownValue, -1);

    public static readonly RiskAppetite Highrisk = new(
        "I accept a high risk of losing a part or all of my invested funds.",
        "highrisk",
        5
    );

    public static readonly RiskAppetite Mediumrtohighrisk = new(
        "I accept a medium to high risk of losing a part of my invested funds.",
        "mediumrtohighrisk",
        3
    );

    public static readonly RiskAppetite Lowrisk = new(
        "Every loss would be very significant to my current Financial Situation, this is why I accept medium to low risk.",
        "lowrisk",
        0
    );

    private RiskAppetite(string name, string value, int riskScore) : base(name, value, riskScore)
    {
    }
}
