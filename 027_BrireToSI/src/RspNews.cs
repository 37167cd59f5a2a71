/*
 * Holds one news item: id, title, date, description, country, category, symbol and link.
 */
using System;

namespace BrireTo.SI
{
	internal struct RspNews
	{
		public string id;
		public string title;
		public DateTime? date;
		public string description;
		public string country;
		public string category;
		public string symbol;
		public string url;
	}
}
