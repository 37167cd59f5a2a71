/*
 * Holds one per-leg price that MsgPlaceOrder sends for BAG orders.
 */
namespace BrireTo.IB.Messages
{
    [System.Reflection.Obfuscation(Exclude = true)]
    class OrderComboLeg
    {
        public OrderComboLeg()
        { }

        public double Price { get; set; }
    }
}
