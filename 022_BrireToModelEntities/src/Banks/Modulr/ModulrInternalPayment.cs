/*
 * A Payment subtype that adds a ReferenceId; the protected, empty constructor sets nothing, and
 * the private setter means only this class or reflection can assign ReferenceId.
 */
using BrireTo.Model.Entities.Banks.Modulr.Accounts;
using BrireTo.Model.Entities.Payments;

namespace BrireTo.Model.Entities.Banks.Modulr
{
    public class ModulrInternalPayment
        : Payment,
          IWithReferenceId
    {
        protected ModulrInternalPayment()
        {
        }

        public string ReferenceId { get; private set; }
    }
}
