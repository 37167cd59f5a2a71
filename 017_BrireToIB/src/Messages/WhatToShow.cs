using System.Collections.Generic;
using System.Reflection;


namespace BrireTo.IB.Messages
{
    /// <summary>
    /// String constants naming historical data kinds. GetValues lists them by reflection, so any
    /// public constant added here becomes a returned value, including those marked as no longer
    /// supported.
    /// </summary>
    class WhatToShow
    {
        /// <summary>
        /// Get the data from historical Time&amp;Sales data. 
        /// </summary>
	    public const string TRADES = "TRADES";

        /// <summary>
        /// Get the data from the midpoint of the NBBO.
        /// <p>
        /// NOTE: Available for some FX currency pairs (see WSH page) and available for streaming data queries 
        /// from March 2014 onwards for all FX pairs. Historical requests available for FX currency pairs (see 
        /// WSH page); pre March 2014 requests are thus historically limited to dates when these currency pairs
        /// were available.
        /// </p>
        /// </summary>
	    public const string MIDPOINT = "MIDPOINT";

        /// <summary>
        /// Get the data from the NBB (Natinal Best Bid) quote
        /// </summary>
	    public const string BID = "BID";

        /// <summary>
        /// Get the data from the NBO (National Best Offer) quote
        /// </summary>
	    public const string ASK = "ASK";

        /// <summary>
        /// Get the data from the BID_ASK indicator. A {@link RealTimeBar.Field.Open Open} value of 1.0 
        /// signifies the ask is higher than the bid while a value of 2.0 signifies the bid is higher than 
        /// the ask. <code>High</code> represents the ask price, <code>Low</code> represents the bid price. 
        /// <code>Close</code> and <code>Volume</code> represent values of 0 and can be ignored.
        /// </summary>
        /// <remarks> {@link RealTimeBar.Field.Open} 1.0 signifies the ask is higher than the 
        /// bid while a value of 2.0 signifies the bid is higher than the ask. <code>High</code> 
        /// represents the ask price, <code>Low</code> represents the bid price. <code>Close</code> 
        /// and <code>Volume</code> represent values of 0 and can be ignored.
        /// </remarks>
	    public const string BIDASK = "BID_ASK";

        /// <summary>
        /// Get the data from the last time of the midpoint on the exchange's official auction
        /// </summary>
	    public const string ADJUSTED_LAST = "ADJUSTED_LAST";

        /// <summary>
        /// Get historical volatility data
        /// </summary>
	    public const string HISTORICAL_VOLATILITY = "HISTORICAL_VOLATILITY";

        /// <summary>
        /// Get historical implied volatility data
        /// </summary>
	    public const string OPTION_IMPLIED_VOLATILITY = "OPTION_IMPLIED_VOLATILITY";
	
        /// <summary>
        /// Not supported anymore.
        /// </summary>
	    public const string REBATE_RATE = "REBATE_RATE";

        /// <summary>
        /// Not supported anymore.
        /// </summary>
	    public const string FEE_RATE = "FEE_RATE";

        /// <summary>
        /// Dividend yield defined as a Bid/Price less expected Dividend/Price = Ask Yield.
        /// </summary>
	    public const string YIELD_BID = "YIELD_BID";

        /// <summary>
        /// Dividend yield defined as an Ask/Price less expected Dividend/Price = Ask Yield.
        /// </summary>
	    public const string YIELD_ASK = "YIELD_ASK";

        /// <summary>
        /// Not used in current implementation of Dividend Yield indicator.
        /// </summary>
	    public const string YIELD_BID_ASK = "YIELD_BID_ASK";

        /// <summary>
        /// Dividend yield indicator is value of last traded price less expected dividend divided by 
        /// last traded price = Last Yield.
        /// </summary>
	    public const string YIELD_LAST = "YIELD_LAST";


        /// <summary>
        /// Reflection does not promise field order, so callers must not rely on the order of the
        /// list.
        /// </summary>
        public static List<string> GetValues()
        {
            List<string> values = new List<string>();
            FieldInfo[] fields = typeof(WhatToShow).GetFields(BindingFlags.Public | BindingFlags.Static);
            foreach (FieldInfo field in fields)
            {
                // Passing null reads a static field. The cast requires every public static field
                // of this class to be a string.
                values.Add((string) field.GetValue(null));
            }
            return values;
        }

    }
}
