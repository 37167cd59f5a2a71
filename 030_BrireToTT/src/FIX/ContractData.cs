/*
 * Mutable contract fields whose strings start empty rather than null.
 */
namespace BrireTo.TT.FIX
{
    class ContractData
    {
        public string Symbol;
        public string SecurityExchange;
        public string SecurityId;
        public double PriceMultiplier;

        public ContractData()
        {
            Symbol = string.Empty;
            SecurityExchange = string.Empty;
            SecurityId = string.Empty;
            // A default of 1 makes the MdTracker built from this contract leave prices unscaled.
            PriceMultiplier = 1;
        }
    }
}
