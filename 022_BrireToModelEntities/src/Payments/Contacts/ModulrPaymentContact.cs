/*
 * Base for payment contacts that also carry a Modulr account id and beneficiary id, plus an
 * optional default reference and beneficiary address. Unlike the other contact fields, these all
 * have public setters, and the constructor stores the two ids without any check.
 */
namespace BrireTo.Model.Entities.Payments.Contacts
{
    public abstract class ModulrPaymentContact : PaymentContact
    {
        public ModulrPaymentContact(
            string userId, 
            string firstName, 
            string lastName, 
            string legalName,
            bool isCompany, 
            Currency currency,
            string modulrAccountId,
            string modulrBeneficiaryId
        )
            : base(userId, firstName, lastName, legalName, isCompany, currency)
        {
            ModulrAccountId = modulrAccountId;
            ModulrBeneficiaryId = modulrBeneficiaryId;
        }

        protected ModulrPaymentContact()
        {
            // Required by EntityFramework
        }

        public string ModulrBeneficiaryId { get; set; }
        public string ModulrAccountId { get; set; }
        public string DefaultReference { get; set; }
        public string BeneficiaryCountry { get; set; }
        public string BeneficiaryAddressLine1 { get; set; }
        public string BeneficiaryAddressLine2 { get; set; }
        public string BeneficiaryCity { get; set; }
        public string BeneficiaryPostCode { get; set; }

        /// <summary>
        /// Replaces the default reference with the given value, including null.
        /// </summary>
        public void SetDefaultReference(string defaultReference) => DefaultReference = defaultReference;

        /// <summary>
        /// Overwrites all five address parts together, so any part passed as null clears its
        /// earlier value. Neither this method nor SetDefaultReference touches ModifiedAt, unlike
        /// Delete and SetEnabled in the base class.
        /// </summary>
        public void SetBeficiaryAddress(string country, string addressLine1, string addressLine2, string city, string postCode)
        {
            BeneficiaryCountry = country;
            BeneficiaryAddressLine1 = addressLine1;
            BeneficiaryAddressLine2 = addressLine2;
            BeneficiaryCity = city;
            BeneficiaryPostCode = postCode;
        }
    }
}
