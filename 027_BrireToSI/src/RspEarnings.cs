/*
 * Holds one earnings entry, with actual and forecast figures, fiscal and calendar references,
 * country, currency and session.
 */
using System;

namespace BrireTo.SI
{
	internal struct RspEarnings
	{
		public DateTime? Date;
		public string Symbol, Type, Name;
		public double? Actual, Forecast;
		public string FiscalTag, FiscalReference, CalendarReference;
		public string Country, Currency;
		public int? Session;
		public DateTime? LastUpdate;
	}
}
