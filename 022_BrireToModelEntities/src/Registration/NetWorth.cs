/*
 * Net-worth bands as risk-scored string enums. Each value is a short code such as "10kto50k", and
 * RiskScore rises from 1 to 5, with three middle bands sharing 3.
 */
namespace BrireTo.Model.Entities.Registration;

public sealed class NetWorth : RiskScoreEnum<NetWorth>
{
    public static readonly NetWorth Less10k = new("Less than 10,000", "less10k", 1);
    public static readonly NetWorth From10kto50k = new("10,000 - 50,000", "10kto50k", 2);
    public static readonly NetWorth From50kto100k = new("50,000 - 100,000", "50kto100k", 3);
    public static readonly NetWorth From100kto300k = new("100,000 - 300,000", "100kto300k", 3);
    public static readonly NetWorth From300kto500k = new("300,000 - 500,000", "300kto500k", 3);
    public static readonly NetWorth Plus500k = new("More than 500,000", "plus500k", 5, 1);

    /// <summary>
    /// Set only for Plus500k, to 1; every other band leaves it null.
    /// </summary>
    public int? ScorePro { get; }

    private NetWorth(string name, string value, int riskScore, int? scorePro = default) : base(name, value, riskScore)
    {
        ScorePro = scorePro;
    }
}
