using System;

namespace BrireTo.SI
{
	/// <summary>
	/// Holds a country's credit rating. TE is a numeric score, and the other fields give several
	/// agencies' ratings, each paired with an outlook.
	/// </summary>
	internal struct RspRating
	{
		public string Country;
		public byte? TE;
		public DateTime? Date;
		public string Agency, Rating, Outlook;
		public string TE_Outlook;
		public string SP, SP_Outlook;
		public string Moodys, Moodys_Outlook;
		public string Fitch, Fitch_Outlook;
		public string DBRS, DBRS_Outlook;
	}
}
