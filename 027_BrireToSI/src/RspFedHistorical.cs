/*
 * Holds one dated value of a series. Both date and value may be null.
 */
using System;

namespace BrireTo.SI
{
	internal struct RspFedHistorical
	{
		public string Symbol;
		public DateTime? Date;
		public double? Value;
    }
}
