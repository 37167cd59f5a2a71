/*
 * Carries one scanner row. The constructor creates Contract, and its private setter means callers
 * fill that ContractDetails in place, so Contract is never null while the string fields start
 * null.
 */
namespace BrireTo.IB.Messages
{
    /// <summary>
    /// One row of a market scanner answer.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    class ScannerDataElement
    {
        public ScannerDataElement()
        {
            this.Contract = new ContractDetails();
        }

        public int Rank { get; set; }
        public ContractDetails Contract { get; private set; }
        public string Distance { get; set; }
        public string Benchmark { get; set; }
        public string Projection { get; set; }
        public string LegsStr { get; set; }
    }
}
