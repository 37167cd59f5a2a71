/*
 * Expected deposit bands, looked up by short lower-case values such as "less10k" and serialized by
 * display name. Risk scores fall as the band rises: 5 below 10,000, 3 for the two middle bands, 2
 * for 100,000 to 300,000, and 1 above that.
 */
using Ardalis.SmartEnum;
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;

namespace BrireTo.Model.Entities.Registration
{
    [JsonConverter(typeof(SmartEnumNameConverter<EstimatedDeposit, string>))]
    public sealed class EstimatedDeposit : RiskScoreEnum<EstimatedDeposit>
    {
        private EstimatedDeposit(string name, string value, int riskScore) : base(name, value, riskScore)
        {
        }

        public static readonly EstimatedDeposit Less10k = new EstimatedDeposit("Less than 10,000", "less10k", 5);
        public static readonly EstimatedDeposit From10kto50k = new EstimatedDeposit("10,000 - 50,000", "10kto50k", 3);
        public static readonly EstimatedDeposit From50kto100k = new EstimatedDeposit("50,000 - 100,000", "50kto100k", 3);
        public static readonly EstimatedDeposit From100kto300k = new EstimatedDeposit("100,000 - 300,000", "100kto300k", 2);
        public static readonly EstimatedDeposit Plus300k = new EstimatedDeposit("More than 300,000", "plus300k", 1);
    }
}
