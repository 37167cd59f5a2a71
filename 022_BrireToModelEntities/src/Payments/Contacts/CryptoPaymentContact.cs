/*
 * A payment contact identified by a wallet address, which must contain a non-whitespace character.
 * The base PaymentContact constructor runs first and checks the name, company flag and currency.
 */
using EnsureThat;

namespace BrireTo.Model.Entities.Payments.Contacts
{

    public class CryptoPaymentContact : PaymentContact
    {
        public CryptoPaymentContact(string userId, string firstName, string lastName, string legalName,
            bool isCompany, Currency currency, string walletAddress)
            : base(userId, firstName, lastName, legalName, isCompany, currency)
        {
            EnsureArg.IsNotNullOrWhiteSpace(walletAddress, nameof(walletAddress));

            WalletAddress = walletAddress;
        }

        protected CryptoPaymentContact()
        {
            // Required by EntityFramework
        }

        public string WalletAddress { get; private set; }
    }
}
