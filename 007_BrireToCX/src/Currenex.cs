/*
 * Exposes a FIX 4.2 session application to the framework as both a market-data and an execution
 * provider. The constructor hands a new CurrenexApplication to the base class, sets the provider's
 * identity fields, and then assigns the data and execution defaults. SessionInfoType tells the
 * base class which session-info type to use.
 */
using System;
using System.ComponentModel;

using QuickFix.Transport;
using QuickFix.Fields;
using QuickFix.FIX42;

using BrireTo;
using BrireTo.FIXApplication;


namespace BrireTo.CX
{
    public class Currenex : QuickFIXProvider, IDataProvider, IExecutionProvider
    {
        const MarketDepthMode DEFAULT_MARKET_DEPTH = MarketDepthMode.FullBook;

        public Currenex(Framework framework)
            : base(framework, new CurrenexApplication())
        {
            id = 28;
            name = "Currenex";
            description = "Currenex FIX Adapter";
            url = "http://www.currenex.com";

            // data config
            InitDataProvider();

            // execution config
            InitExecutionProvider();
        }

        /// <summary>
        /// The base class reads this to learn the concrete session-info type.
        /// </summary>
        protected override Type SessionInfoType
        {
            get
            {
                return typeof(CurrenexSessionInfo);
            }
        }

        #region IDataProvider Members
        /// <summary>
        /// The DefaultValue matches what InitDataProvider assigns, so a property grid treats
        /// FullBook as unchanged.
        /// </summary>
        [Category("Market Data (defaults)")]
        [DefaultValue(DEFAULT_MARKET_DEPTH)]
        public MarketDepthMode MarketDepth { get; set; }

        private void InitDataProvider()
        {
            MarketDepth = DEFAULT_MARKET_DEPTH;
        }
        #endregion IDataProvider Members

        #region IExecutionProvider Members
        [Category("Execution (defaults)")]
        public string Account { get; set; }

        [Category("Execution (defaults)")]
        public string ClientID { get; set; }

        [Category("Execution (defaults)")]
        [Description("It is used as default value when TimeInForce=GoodForSeconds")]
        [DefaultValue(DEFAULT_EXPIRE_SECONDS)]
        public int ExpireSeconds { get; set; }

        const int DEFAULT_EXPIRE_SECONDS = 5;
        
        /// <summary>
        /// Account and ClientID start as empty strings rather than null, and ExpireSeconds starts
        /// at 5, matching its DefaultValue.
        /// </summary>
        private void InitExecutionProvider()
        {
            Account = string.Empty;
            ClientID = string.Empty;
            ExpireSeconds = DEFAULT_EXPIRE_SECONDS;
        }
        #endregion
    }
}
