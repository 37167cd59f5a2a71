using System;

namespace BrireTo.SI
{
	/// <summary>
	/// Holds one currency quote with the same layout as the commodity record: prices, close date,
	/// change figures, day range, past reference levels and metadata. Absent values stay null.
	/// </summary>
	internal struct RspCurrency
	{
		public string Symbol, Ticker, Name, Country;
		public DateTime? Date;
		public string State;
		public double? Last, Close;
		public DateTime? CloseDate;
		public string Group;
		public string URL;
		public int? Importance;
		public double? DailyChange, DailyPercentualChange,
			WeeklyChange, WeeklyPercentualChange,
			MonthlyChange, MonthlyPercentualChange,
			YearlyPercentualChange,
			YearlyChange, YTDChange, YTDPercentualChange,
			day_high, day_low,
			yesterday, lastWeek, lastMonth, lastYear, startYear,
			decimals;
		public string unit, frequency;
		public DateTime? LastUpdate;
	}
}
