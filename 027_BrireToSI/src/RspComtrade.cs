/*
 * Describes one trade series between two countries, with type, category, title, link and update
 * time.
 */
using System;

namespace BrireTo.SI
{
	internal struct RspComtrade
	{
		public string Symbol;
		public string Country1, Country2;
		public string Type, Category;
		public string URL;
		public string Title;
		public DateTime? LastUpdate;
    }
}
