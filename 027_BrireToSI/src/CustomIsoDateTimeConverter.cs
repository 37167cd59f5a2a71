/*
 * Makes Json.NET convert dates with a format string chosen by the caller.
 */
using System;

using Newtonsoft.Json.Converters;

namespace BrireTo.SI {
    internal class CustomIsoDateTimeConverter : IsoDateTimeConverter {
        public CustomIsoDateTimeConverter(String format) {
            // Json.NET uses this format both when writing dates and when parsing them.
            DateTimeFormat = format;
        }
    }
}
