/*
 * Holds one intraday open, high, low and close bar with its timestamp.
 */
using System;

namespace BrireTo.SI
{
	internal struct RspMarketIntraday
	{
		public string Symbol;
		public DateTime? Date;
		public double? Open, High, Low, Close;
	}
}
