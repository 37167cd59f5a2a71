/*
 * Holds a position's starting quantity, fixed at construction, an empty ContractInfo to fill in,
 * and last price and shares that callers update.
 */
namespace BrireTo.TT.FIX
{
    class PositionInfo
    {
        public readonly ContractInfo Contract;
        public readonly int InitialQty;
        public double LastPx;
        public int LastShares;

        public PositionInfo(int initialQty)
        {
            Contract = new ContractInfo();
            InitialQty = initialQty;
        }
    }
}
