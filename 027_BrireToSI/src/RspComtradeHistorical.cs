/*
 * Holds one dated value of a trade series. Both date and value may be null.
 */
using System;

namespace BrireTo.SI
{
	internal struct RspComtradeHistorical
	{
		public string Symbol;
		public DateTime? Date;
		public double? Value;
    }
}
