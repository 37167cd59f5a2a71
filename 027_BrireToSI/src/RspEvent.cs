using System;

namespace BrireTo.SI
{
	/// <summary>
	/// Holds one calendar event. Actual, Previous, Forecast and TEForecast are strings, not
	/// numbers, so the text is kept as received.
	/// </summary>
	internal struct RspEvent
	{
		public DateTime? Date;
		public string Country, Category, Event;
		public string Reference, Source;
		public string Actual, Previous, Forecast, TEForecast;
		public string URL;
		public byte? DateSpan;
		public byte? Importance;
		public DateTime? LastUpdate;
		public string Revised;

		public string OCountry;
		public string OCategory;
		public string Ticker, Symbol;
		public string CalendarID;
	}
}
