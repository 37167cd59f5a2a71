/*
 * Holds one daily open, high, low and close bar. Date is read by a custom converter given the
 * day/month/year pattern.
 */
using Newtonsoft.Json;
using System;

namespace BrireTo.SI
{
	internal struct RspMarketHistorical
	{
		public string Symbol;
		[JsonConverter(typeof(CustomIsoDateTimeConverter), "dd/MM/yyyy")] public DateTime? Date;
		public double? Open, High, Low, Close;
    }
}
