/*
 * Shapes for streamed JSON messages. MsgGeneric reads only topic, and MsgMarketStreaming carries
 * nullable quote fields, with dt read through a custom Unix-time converter.
 */
using Newtonsoft.Json;
using System;

namespace BrireTo.SI
{
	internal struct MsgGeneric
	{
		public string topic;
	}

	internal struct MsgMarketStreaming
	{
		public string s, i;
		public double? pch, nch, bid, ask, price;
		[JsonConverter(typeof(CustomUnixDateTimeConverter))] public DateTime? dt;
		public string state, type;
		public double? dhigh, dlow, o, prev;

		public string topic;
	}
}
