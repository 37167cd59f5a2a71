using BrireTo.Model.Entities.Users;
using EnsureThat;

namespace BrireTo.Model.Entities.Payments.InternalTransfer
{
    /// <summary>
    /// Has only a protected constructor, so instances are only materialised, not created in code.
    /// </summary>
    public class InternalTransferPayment : Payment, IWithReferenceId
    {
        protected InternalTransferPayment()
        {
        }
        
        public string ReferenceId { get; private set; }
    }
}
