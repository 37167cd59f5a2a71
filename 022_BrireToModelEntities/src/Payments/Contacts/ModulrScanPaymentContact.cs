/*
 * A Modulr payment contact identified by a sort code and account number, both of which must
 * contain a non-whitespace character. The base constructors run first, so name and currency
 * failures are raised before these two are checked. The Modulr ids pass through to
 * ModulrPaymentContact unchecked.
 */
namespace BrireTo.Model.Entities.Payments.Contacts
{
    using EnsureThat;

    public class ModulrScanPaymentContact : ModulrPaymentContact
    {
        public ModulrScanPaymentContact(
            string userId,
            string firstName,
            string lastName,
            string legalName,
            bool isCompany,
            Currency currency,
            string sortCode,
            string accountNumber,
            string modulrAccountId,
            string modulrBeneficiaryId)
			: base(userId, firstName, lastName, legalName, isCompany, currency, modulrAccountId, modulrBeneficiaryId)
		{
            EnsureArg.IsNotNullOrWhiteSpace(sortCode, nameof(sortCode));
            EnsureArg.IsNotNullOrWhiteSpace(accountNumber, nameof(accountNumber));

            SortCode = sortCode;
            AccountNumber = accountNumber;
        }

        protected ModulrScanPaymentContact()
        {
            // Required by EntityFramework
        }

        public string SortCode { get; private set; }
        public string AccountNumber { get; private set; }
    }
}
