/*
 * Adds a MarketDepth setting to the session info, either the full book or top of book. The
 * constructor sets it to FullBook, which matches the DefaultValue attribute property editors read.
 */
using BrireTo.FIXApplication;
using QuickFix.Fields;
using System.ComponentModel;

namespace BrireTo.FIXProvider
{
    public enum MarketDepthMode
    {
        FullBook = 0,
        TopOfBook = 1
    }

    public class FIXSessionInfo : SessionInfo
    {
        private const MarketDepthMode DEFAULT_MARKET_DEPTH = MarketDepthMode.FullBook;

        [Category("Behavior")]
        [DefaultValue(MarketDepthMode.FullBook)]
        public MarketDepthMode MarketDepth
        {
            get;
            set;
        }

        public FIXSessionInfo()
        {
            MarketDepth = DEFAULT_MARKET_DEPTH;
        }
    }
}
