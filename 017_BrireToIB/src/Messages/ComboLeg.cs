/*
 * Plain property bag for one entry of Contract.ComboLegs; it has no behaviour, and every property
 * starts at zero or null.
 */
namespace BrireTo.IB.Messages
{
    [System.Reflection.Obfuscation(Exclude = true)]
    class ComboLeg
    {
        public int ConId { get; set; }
        public int Ratio { get; set; }
        public string Action { get; set; }
        public string Exchange { get; set; }
        public int OpenClose { get; set; }
        public int ShortSaleSlot { get; set; }
        public string DesignatedLocation { get; set; }
        public int ExemptCode { get; set; }
    }
}
