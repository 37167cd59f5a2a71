using System;

namespace BrireTo.SI
{
	/// <summary>
	/// Holds one dated rating change: agency, rating and outlook for a country.
	/// </summary>
	internal struct RspRatingHistorical
	{
		public string Country;
		public DateTime? Date;
		public string Agency, Rating, Outlook;
    }
}
