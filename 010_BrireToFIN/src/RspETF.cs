/*
 * Untagged ETF listing row whose price is a nullable double rather than a decimal.
 */
using BrireTo.EL2.Package;
using BrireTo.EL2.Time;

namespace BrireTo.FIN
{

	internal struct RspETF
	{
		public string symbol;
		public string name;
		public double? price;
		public string exchange;

	}

}
