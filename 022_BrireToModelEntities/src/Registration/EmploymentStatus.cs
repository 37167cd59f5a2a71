/*
 * Employment status options, each with a risk score from 0 to 5: full-time employment scores
 * highest at 5 and Unemployed lowest at 0. JSON uses the display name.
 */
using Ardalis.SmartEnum;
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;

namespace BrireTo.Model.Entities.Registration
{
    [JsonConverter(typeof(SmartEnumNameConverter<EmploymentStatus, string>))]
    public sealed class EmploymentStatus : RiskScoreEnum<EmploymentStatus>
    {
        private EmploymentStatus(string name, string value, int riskScore) : base(name, value, riskScore)
        {
        }

        public static readonly EmploymentStatus EmployedFulltime = new EmploymentStatus("Employed full-time", "EmployedFulltime", 5);

        public static readonly EmploymentStatus EmployedParttime = new EmploymentStatus("Employed part-time", "EmployedParttime", 2);

        public static readonly EmploymentStatus SoleProprietor = new EmploymentStatus("Sole-proprietor or sole-trader", "SoleProprietor", 4);

        public static readonly EmploymentStatus Freelancer = new EmploymentStatus("Freelancer", "Freelancer", 3);

        public static readonly EmploymentStatus Retired = new EmploymentStatus("Retired", "Retired", 3);

        /// <summary>
        /// Selecting this makes EmploymentV1 skip the sector and sector free-text checks.
        /// </summary>
        public static readonly EmploymentStatus Unemployed = new EmploymentStatus("Unemployed", "Unemployed", 0);
    }
}
