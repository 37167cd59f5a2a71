using System;

namespace BrireTo.SI
{
	/// <summary>
	/// Holds one dated value of an indicator series. Date and value may be null.
	/// </summary>
	internal struct RspWBIndicatorHistorical
	{
		public string Symbol;
		public DateTime? Date;
		public double? Value;
    }
}
