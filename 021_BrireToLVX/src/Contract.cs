/*
 * Immutable holder for a contract's LWIN, contract type and currency, all set once through the
 * constructor with no validation.
 */
namespace BrireTo.LVX
{
    internal class Contract
    {
        public Contract(string lwin, string contractType, string currency)
        {
            this.LWIN = lwin;

            this.ContractType = contractType;

            this.Currency = currency;
        }

        public string LWIN { get; }

        public string ContractType { get; }

        public string Currency { get; }
    }
}
