/*
 * A payment contact identified by a further user id and a numeric account id; the name and
 * currency checks run first in the base constructor.
 */
using EnsureThat;

namespace BrireTo.Model.Entities.Payments.Contacts
{
    public class InternalPaymentContact : PaymentContact
    {
        public InternalPaymentContact(string userId, string firstName, string lastName, string legalName,
            bool isCompany, Currency currency, string internalUserId, int internalAccountId)
            : base(userId, firstName, lastName, legalName, isCompany, currency)
        {
            EnsureArg.IsNotNullOrWhiteSpace(internalUserId, nameof(internalUserId));
            // Account ids of 0 or below are refused, so for example 0 throws while 1 passes.
            EnsureArg.IsGt(internalAccountId, 0, nameof(internalAccountId));

            InternalUserId = internalUserId;
            InternalAccountId = internalAccountId;
        }

        protected InternalPaymentContact()
        {
            //Required by Entity Framework
        }

        public string InternalUserId { get; private set; }
        public int InternalAccountId { get; private set; }
    }
}
