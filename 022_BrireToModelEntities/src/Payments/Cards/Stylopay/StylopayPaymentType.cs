/*
 * Closed set of two Stylopay transfer directions, adding to a card or withdrawing from it, each
 * using its own name as its string value.
 */
namespace BrireTo.Model.Entities.Payments.Cards.Stylopay
{
    using Ardalis.SmartEnum;

    public sealed class StylopayPaymentType : SmartEnum<StylopayPaymentType, string>
    {
        private StylopayPaymentType(string name, string value) : base(name, value)
        {
        }

        public static readonly StylopayPaymentType AddToCard = new StylopayPaymentType(nameof(AddToCard), "AddToCard");
        public static readonly StylopayPaymentType WithdrawFromCard = new StylopayPaymentType(nameof(WithdrawFromCard), "WithdrawFromCard");
    }
}
