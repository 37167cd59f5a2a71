using System;

namespace BrireTo.SI
{
	/// <summary>
	/// Holds one historical financial value, with category, date, report date and reference.
	/// </summary>
	internal struct RspFinancialHistorical
	{
		public string symbol;
		public int? category;
		public DateTime? date;
		public double? value;
		public DateTime? reportDate;
		public string reference;
    }
}
