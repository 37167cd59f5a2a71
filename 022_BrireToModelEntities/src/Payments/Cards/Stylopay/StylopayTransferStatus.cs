/*
 * Five string-valued transfer statuses, each using its own name as its value. StylopayTransfer
 * starts at Created, can move to Waiting and then InProgress, and can be set to Completed or
 * Failed. The transition checks live in StylopayTransfer, not here.
 */
namespace BrireTo.Model.Entities.Payments.Cards.Stylopay
{
    using Ardalis.SmartEnum;

    public sealed class StylopayTransferStatus : SmartEnum<StylopayTransferStatus, string>
    {
        private StylopayTransferStatus(string name, string value) 
            : base(name, value)
        {
        }

        public static readonly StylopayTransferStatus Created = new StylopayTransferStatus(nameof(Created), "Created");
        public static readonly StylopayTransferStatus Waiting = new StylopayTransferStatus(nameof(Waiting), "Waiting");
        public static readonly StylopayTransferStatus InProgress = new StylopayTransferStatus(nameof(InProgress), "InProgress");
        public static readonly StylopayTransferStatus Completed = new StylopayTransferStatus(nameof(Completed), "Completed");
        public static readonly StylopayTransferStatus Failed = new StylopayTransferStatus(nameof(Failed), "Failed");
    }
}
