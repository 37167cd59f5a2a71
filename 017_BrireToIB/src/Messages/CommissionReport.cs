namespace BrireTo.IB.Messages
{
    /// <summary>
    /// The commission TWS charged for one execution.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    class CommissionReport
    {
        public string ExecId { get; set; }
        public double Commission { get; set; }
        public string Currency { get; set; }
        public double RealizedPNL { get; set; }
        public double Yield { get; set; }
        public int YieldRedemptionDate { get; set; }
    }
}
