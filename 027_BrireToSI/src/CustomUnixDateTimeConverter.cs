/*
 * Reads JSON integer timestamps as UTC DateTime values, counting milliseconds from the Unix epoch.
 */
using System;

using Newtonsoft.Json;

namespace BrireTo.SI
{
	class CustomUnixDateTimeConverter : Newtonsoft.Json.Converters.UnixDateTimeConverter
	{
		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			object value = reader.Value;
			if (value is long)
			{
				long unixTimeStamp = (long)value;

				DateTime start = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
				// Treats the number as milliseconds, so 1500 gives 1.5 seconds after the epoch.
				return start.AddMilliseconds(unixTimeStamp);
			}

			// Any value that is not a long yields null.
			return null;
		}
	}
}
