using System;

namespace BrireTo.SI
{
	/// <summary>
	/// Holds an indicator snapshot: last and previous values with their dates, plus country,
	/// category, description, frequency, unit, title and link.
	/// </summary>
	internal struct RspWBIndicator
	{
		public string Symbol;
		public double? Last;
		public DateTime? Date;
		public double? Previous;
		public DateTime? PreviousDate;
		public string Country, Category, Description;
		public string Frequency, Unit;
		public string Title;
		public string URL;
		public DateTime? LastUpdate;
	}
}
