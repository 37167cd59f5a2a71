/*
 * Plain property bag with no behaviour beyond the constructor, which gives every contract an empty
 * leg list.
 */
using System.Collections.Generic;

namespace BrireTo.IB.Messages
{
    /// <summary>
    /// The instrument an order or request is for, as TWS names it.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    class Contract
    {
        public Contract()
        {
            this.ComboLegs = new List<ComboLeg>();
        }

        public int ConId { get; set; }
        public string Symbol { get; set; }
        public string SecType { get; set; }
        public string Expiry { get; set; }
        public double Strike { get; set; }
        public string Right { get; set; }
        public string Multiplier { get; set; }
        public string Exchange { get; set; }
        public string PrimaryExch { get; set; }
        public string Currency { get; set; }
        public string LocalSymbol { get; set; }
        public bool IncludeExpired { get; set; }
        public string SecIdType { get; set; }
        public string SecId { get; set; }
        public string ComboLegsDescrip { get; set; }
        /// <summary>
        /// Never null, since it is created in the constructor and settable only here; callers add
        /// legs to it rather than replace it.
        /// </summary>
        public List<ComboLeg> ComboLegs { get; private set; }
        /// <summary>
        /// Starts null.
        /// </summary>
        public UnderComp UnderComp { get; set; }
    }
}
