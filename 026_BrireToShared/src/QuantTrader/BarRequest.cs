/*
 * A market-data request that also carries a bar type and bar size. It always passes data type 6 to
 * Request, which is the value MarketDataFile checks when it rebuilds a BarRequest.
 */
namespace BrireTo.Shared.QuantTrader
{
    public class BarRequest : Request
    {
        #region Constructors

        public BarRequest(BarType barType, long barSize) : base(6)
        {
            BarType = barType;
            BarSize = barSize;
        }

        #endregion

        #region Properties

        public BarType BarType { get; private set; }
        public long BarSize { get; private set; }

        #endregion
    }
}
