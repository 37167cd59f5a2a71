/*
 * Job seniority options used by EmploymentV1, each with a name equal to its value. Director,
 * Management and Senior share a risk score of 2, and Junior scores 1. The attribute serializes
 * them to JSON by name.
 */
using Ardalis.SmartEnum;
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;

namespace BrireTo.Model.Entities.Registration
{
    [JsonConverter(typeof(SmartEnumNameConverter<EmploymentPosition, string>))]
    public sealed class EmploymentPosition : RiskScoreEnum<EmploymentPosition>
    {
        private EmploymentPosition(string name, string value, int riskScore) : base(name, value, riskScore)
        {
        }

        public static readonly EmploymentPosition Director = new EmploymentPosition("Director", "Director", 2);

        public static readonly EmploymentPosition Management = new EmploymentPosition("Management", "Management", 2);

        public static readonly EmploymentPosition Senior = new EmploymentPosition("Senior", "Senior", 2);

        public static readonly EmploymentPosition Junior = new EmploymentPosition("Junior", "Junior", 1);
    }
}
