/*
 * Describes an indicator for a country and category, with its latest and previous values and their
 * dates, source, unit, frequency, adjustment and historical symbol.
 */
using System;

namespace BrireTo.SI
{
	internal struct RspIndicator
	{
		public string Country, Category, Title;
		public DateTime? LatestValueDate;
		public double? LatestValue;
		public string Source;
		public string Unit;
		public string URL;
		public string CategoryGroup;
		public string Adjustment;
		public string Frequency;
		public string HistoricalDataSymbol;
		public DateTime? CreateDate;
		public double? PreviousValue;
		public DateTime? PreviousValueDate;
    }
}
