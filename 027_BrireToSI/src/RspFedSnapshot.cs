/*
 * Holds a series snapshot: the latest and previous values with their dates, frequency, popularity,
 * start date, unit, adjustment and link.
 */
using System;

namespace BrireTo.SI
{
	internal struct RspFedSnapshot
	{
		public string Symbol, Country, Category;
		public double? Last;
		public DateTime? Date;
		public double? Previous;
		public DateTime? PreviousDate;
		public string Frequency;
		public int? Popularity;
		public DateTime? Start;
		public string Unit, Adjustment;
		public string URL;
		public DateTime? LastUpdate;
	}
}
