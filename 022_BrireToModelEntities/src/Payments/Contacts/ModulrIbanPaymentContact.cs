/*
 * A Modulr payment contact identified by an IBAN, which must contain a non-whitespace character;
 * the BIC is stored as given and may be null or empty.
 */
using EnsureThat;

namespace BrireTo.Model.Entities.Payments.Contacts
{
    public class ModulrIbanPaymentContact : ModulrPaymentContact
    {
        public ModulrIbanPaymentContact(string userId, string firstName, string lastName, string legalName,
            bool isCompany, Currency currency, string iban, string bic, string modulrAccountId, string modulrBeneficiaryId)
            : base(userId, firstName, lastName, legalName, isCompany, currency, modulrAccountId, modulrBeneficiaryId)
        {
            EnsureArg.IsNotNullOrWhiteSpace(iban, nameof(iban));

            Iban = iban;
            // There is no check here, unlike for Iban, so a contact can carry an IBAN without a
            // BIC.
            Bic = bic;
        }

        protected ModulrIbanPaymentContact()
        {
            // Required by EntityFramework
        }

        public string Iban { get; private set; }
        public string Bic { get; private set; }
    }
}
