/*
 * Plain property bag whose constructor creates the nested Summary contract and an empty SecIds
 * list, so neither is ever null; everything else starts at its default.
 */
using System.Collections.Generic;

namespace BrireTo.IB.Messages
{
    /// <summary>
    /// A contract as TWS describes it in answer to a contract data request.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    class ContractDetails
    {
        public ContractDetails()
        {
            this.Summary = new Contract();
            this.SecIds = new List<TagValue>();
        }

        /// <summary>
        /// The contract itself, with its own empty ComboLegs list; callers fill it in place because
        /// it cannot be replaced.
        /// </summary>
        public Contract Summary { get; private set; }
        public string MarketName { get; set; }
        public string TradingClass { get; set; }
        /// <summary>
        /// Doubles and ints start at zero, so a zero MinTick or PriceMagnifier cannot be told apart
        /// from a value that was never set.
        /// </summary>
        public double MinTick { get; set; }
        public int PriceMagnifier { get; set; }
        public string OrderTypes { get; set; }
        public string ValidExchanges { get; set; }
        public int UnderConId { get; set; }
        public string LongName { get; set; }
        public string ContractMonth { get; set; }
        public string Industry { get; set; }
        public string Category { get; set; }
        public string Subcategory { get; set; }
        public string TimeZoneId { get; set; }
        public string TradingHours { get; set; }
        public string LiquidHours { get; set; }
        public string EvRule { get; set; }
        public double EvMultiplier { get; set; }
        /// <summary>
        /// Settable only here; ids are added to the list created in the constructor.
        /// </summary>
        public List<TagValue> SecIds { get; private set; }

        // Bond fields.
        public string Cusip { get; set; }
        public string Ratings { get; set; }
        public string DescAppend { get; set; }
        public string BondType { get; set; }
        public string CouponType { get; set; }
        /// <summary>
        /// These flags start false, so an unset flag reads the same as a reported false.
        /// </summary>
        public bool Callable { get; set; }
        public bool Putable { get; set; }
        public double Coupon { get; set; }
        public bool Convertible { get; set; }
        public string Maturity { get; set; }
        public string IssueDate { get; set; }
        public string NextOptionDate { get; set; }
        public string NextOptionType { get; set; }
        public bool NextOptionPartial { get; set; }
        public string Notes { get; set; }
    }
}
