/*
 * Answer options for a leverage question. Each value is the digits without separators, such as
 * "50000" for the "50,000" label. Only the 50,000 option scores 3; the rest score 0.
 */
using Ardalis.SmartEnum;
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;

namespace BrireTo.Model.Entities.Registration
{
    [JsonConverter(typeof(SmartEnumNameConverter<EducationLeverage, string>))]
    public sealed class EducationLeverage : RiskScoreEnum<EducationLeverage>
    {
        private EducationLeverage(string name, string value, int riskScore) : base(name, value, riskScore)
        {
        }

        public static readonly EducationLeverage _10000 = new EducationLeverage("10,000", "10000", 0);
        
        public static readonly EducationLeverage _25000 = new EducationLeverage("25,000", "25000", 0);
        
        public static readonly EducationLeverage _50000 = new EducationLeverage("50,000", "50000", 3);
    }
}
