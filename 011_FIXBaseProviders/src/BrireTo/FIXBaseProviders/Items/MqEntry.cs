/*
 * Immutable quote entry holding an ID and optional bid and offer sizes and spot rates; any of
 * these four amounts may be null.
 */
using System;

namespace BrireTo.FIXBaseProviders.Items
{
	public class MqEntry
	{
		public MqEntry(string quoteEntryID, Decimal? bidSize, Decimal? offerSize, Decimal? bidSpotRate, Decimal? offerSpotRate)
		{
			QuoteEntryID = quoteEntryID;
			BidSize = bidSize;
			OfferSize = offerSize;
			BidSpotRate = bidSpotRate;
			OfferSpotRate = offerSpotRate;
		}

		public string QuoteEntryID { get; }
		public decimal? BidSize { get; }
		public decimal? OfferSize { get; }
		public decimal? BidSpotRate { get; }
		public decimal? OfferSpotRate { get; }
	}
}
