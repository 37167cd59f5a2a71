using System;

namespace BrireTo.SI
{
	/// <summary>
	/// Holds one currency-cross quote with the same layout as the commodity and currency records.
	/// All numeric and date fields are nullable, so missing data stays null.
	/// </summary>
	internal struct RspCurrencyCross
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
