/*
 * Holds one historical indicator point. Its date field is named DateTime, the same as its type.
 */
using System;

namespace BrireTo.SI
{
	internal struct RspIndicatorHistorical
	{
		public string Country, Category;
		public DateTime? DateTime;
		public double? Value;
		public string Frequency;
		public string HistoricalDataSymbol;
		public DateTime? LastUpdate;
    }
}
