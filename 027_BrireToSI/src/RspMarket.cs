/*
 * Describes a market instrument: symbol, name, country, type, link and frequency.
 */
namespace BrireTo.SI
{
	internal struct RspMarket
	{
		public string Symbol, Name, Country, Type;
		public string URL;
		public string Frequency;
	}
}
