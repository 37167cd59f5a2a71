/*
 * Untagged FX quote row in which every price field and the date are nullable.
 */
using BrireTo.EL2.Package;
using BrireTo.EL2.Time;

namespace BrireTo.FIN
{

	internal struct RspFXPrice
	{
		public string ticker;
		public decimal? bid;
		public decimal? ask;
		public decimal? open;
		public decimal? low;
		public decimal? high;
		public decimal? changes;
		public System.DateTime? date;

	}

}
