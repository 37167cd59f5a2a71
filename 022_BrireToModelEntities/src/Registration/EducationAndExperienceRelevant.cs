/*
 * Lists the answer options for a finance education and experience question, each carrying a risk
 * score passed to RiskScoreEnum. The attribute makes JSON use the long display name, while
 * EducationV1 looks options up by the short value string.
 */
using Ardalis.SmartEnum;
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;

namespace BrireTo.Model.Entities.Registration
{
    [JsonConverter(typeof(SmartEnumNameConverter<EducationAndExperienceRelevant, string>))]
    public sealed class EducationAndExperienceRelevant : RiskScoreEnum<EducationAndExperienceRelevant>
    {
        private EducationAndExperienceRelevant(string name, string value, int riskScore, int? scorePro = null) : base(name, value, riskScore)
        {
            ScorePro = scorePro;
        }
        
        /// <summary>
        /// Null for every option except ExperienceRelevantPro, which passes 1 as an extra argument
        /// alongside its risk score of 5.
        /// </summary>
        public int? ScorePro {get;}
        
        public static readonly EducationAndExperienceRelevant QualifiedProfessionalFinance = new EducationAndExperienceRelevant("I hold a professional qualification in finance/economics (e.g. CFA, ACCA, or similar).", "QualifiedProfessionalFinance", 3);

        public static readonly EducationAndExperienceRelevant HigherEducationFinance = new EducationAndExperienceRelevant("I received higher education/training in finance and/or financial services and/or economics and/or accounting/audit and/or risk management and/or business administration", "HigherEducationFinance", 2);

        public static readonly EducationAndExperienceRelevant ExperienceRelevantPro = new EducationAndExperienceRelevant("In the last 3 years, I worked in a role relevant to trading derivatives for more than 1 year", "ExperienceRelevantPro", 5, 1);

        public static readonly EducationAndExperienceRelevant None = new EducationAndExperienceRelevant("None of the above", "None", 0);
    }
}
