/*
 * Answer options for an EUR/USD direction question, serialized to JSON by display name and looked
 * up in EducationV1 by value. Only LongEURUSD carries a risk score, 3. ShortEURUSD and None both
 * score 0, so choosing either adds nothing.
 */
using Ardalis.SmartEnum;
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;

namespace BrireTo.Model.Entities.Registration
{
    [JsonConverter(typeof(SmartEnumNameConverter<EducationFXProduct, string>))]
    public sealed class EducationFXProduct : RiskScoreEnum<EducationFXProduct>
    {
        private EducationFXProduct(string name, string value, int riskScore) : base(name, value, riskScore)
        {
        }

        public static readonly EducationFXProduct LongEURUSD = new EducationFXProduct("Buy Euro against the US Dollars (ie. Go “long” EUR/USD) with the intention of selling it later at a higher price.", "LongEURUSD", 3);
        
        public static readonly EducationFXProduct ShortEURUSD = new EducationFXProduct("Sell Euro against the US Dollars (ie. Go “Short” EUR/USD) with the intention of buying it later at a lower price.", "ShortEURUSD", 0);
        
        public static readonly EducationFXProduct None = new EducationFXProduct("Neither option is correct", "None", 0);
    }
}
