namespace BrireTo.IB.Messages
{
    /// <summary>
    /// The state of an open order as TWS reports it, with the margin a what-if order would take.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    class OrderState
    {
        public string Status { get; set; }
        public string InitMargin { get; set; }
        public string MaintMargin { get; set; }
        public string EquityWithLoan { get; set; }
        public double Commission { get; set; }
        public double MinCommission { get; set; }
        public double MaxCommission { get; set; }
        public string CommissionCurrency { get; set; }
        public string WarningText { get; set; }
    }
}
