/*
 * Answer options for a CFD question, looked up by values such as "100usd" and serialized to JSON
 * by display name. Only the 100 USD option scores 3; the other two score 0.
 */
using Ardalis.SmartEnum;
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;

namespace BrireTo.Model.Entities.Registration
{
    [JsonConverter(typeof(SmartEnumNameConverter<EducationCFDProduct, string>))]
    public sealed class EducationCFDProduct : RiskScoreEnum<EducationCFDProduct>
    {
        private EducationCFDProduct(string name, string value, int riskScore) : base(name, value, riskScore)
        {
        }

        public static readonly EducationCFDProduct _250usd = new EducationCFDProduct("250 USD", "250usd", 0);
        
        public static readonly EducationCFDProduct _100usd = new EducationCFDProduct("100 USD", "100usd", 3);
        
        public static readonly EducationCFDProduct _50usd = new EducationCFDProduct("50 USD", "50usd", 0);
    }
}
