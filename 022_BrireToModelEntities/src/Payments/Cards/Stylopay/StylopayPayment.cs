/*
 * A payment with a reference id that is read-only from outside; it declares no public constructor.
 */
namespace BrireTo.Model.Entities.Payments.Cards.Stylopay
{
    using BrireTo.Model.Entities.Users;

    public class StylopayPayment : Payment, IWithReferenceId
    {
        protected StylopayPayment()
        {
            // Required by EntityFramework
        }

        public string ReferenceId { get; private set; }
    }
}
