using Ardalis.SmartEnum;
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;

namespace BrireTo.Model.Entities.Registration
{
    /// <summary>
    /// Industry sector options for EmploymentV1. Every option has a risk score of 1, so the sector
    /// chosen does not change the score. Display names differ from values, and JSON uses the
    /// display name.
    /// </summary>
    [JsonConverter(typeof(SmartEnumNameConverter<EmploymentSector, string>))]
    public sealed class EmploymentSector : RiskScoreEnum<EmploymentSector>
    {
        private EmploymentSector(string name, string value, int riskScore) : base(name, value, riskScore)
        {
        }

        public static readonly EmploymentSector AccountancyBankingFinance = new EmploymentSector("Accountancy or banking and finance", "AccountancyBankingFinance", 1);

        public static readonly EmploymentSector BusinessConsultingManagement = new EmploymentSector("Business or consulting and management", "BusinessConsultingManagement", 1);

        public static readonly EmploymentSector CharityVolunteerWork = new EmploymentSector("Charity and voluntary work", "CharityVolunteerWork", 1);

        public static readonly EmploymentSector CreativeArtsDesign = new EmploymentSector("Creative arts and design", "CreativeArtsDesign", 1);

        public static readonly EmploymentSector EnergyUtilities = new EmploymentSector("Energy and utilities", "EnergyUtilities", 1);

        /// <summary>
        /// The value stays "EnergyManufacturing" while the label reads "Engineering and
        /// manufacturing", so input must send the value.
        /// </summary>
        public static readonly EmploymentSector EnergyManufacturing = new EmploymentSector("Engineering and manufacturing", "EnergyManufacturing", 1);
        
        public static readonly EmploymentSector EnvironmentAgriculture = new EmploymentSector("Environment and agriculture", "EnvironmentAgriculture", 1);

        public static readonly EmploymentSector Healthcare = new EmploymentSector("Healthcare", "Healthcare", 1);

        /// <summary>
        /// Choosing Other makes EmploymentV1 require free text in EmploymentSectorOther and skip
        /// the position question.
        /// </summary>
        public static readonly EmploymentSector Other = new EmploymentSector("Other", "Other", 1);
    }
}
