/*
 * Carries one fill as plain settable properties with no checks or conversions. Time and Side stay
 * strings. This fill's Shares and Price sit beside CumQty and AvgPrice, and nothing here derives
 * one from the other.
 */
namespace BrireTo.IB.Messages
{
    /// <summary>
    /// One fill of an order.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    class Execution
    {
        public int OrderId { get; set; }
        public int ClientId { get; set; }
        public string ExecId { get; set; }
        public string Time { get; set; }
        public string AcctNumber { get; set; }
        public string Exchange { get; set; }
        public string Side { get; set; }
        public int Shares { get; set; }
        public double Price { get; set; }
        public int PermId { get; set; }
        public int Liquidation { get; set; }
        public int CumQty { get; set; }
        public double AvgPrice { get; set; }
        public string OrderRef { get; set; }
        public string EvRule { get; set; }
        public double EvMultiplier { get; set; }
    }
}
