/*
 * Reads the pipe-separated quote reply to MarketDataRequest by hand rather than through
 * JsonSerializer.
 */
namespace BrireTo.DW.REST.API.Responses
{
    using Enums;
    using Items;
    using Requests;
    using System;
    using System.Linq;
    using Error = Items.Error;

    internal class MarketDataResponse : REST.Items.Response<MarketDataRequest, string[]>
    {
        public override ApiMessageType Type => ApiMessageType.MarketData;

        /// <summary>
        /// The text before the first '|' becomes the timestamp when it parses; with no '|' (index
        /// -1) or unparsable text, the base value, the current local time, is used.
        /// </summary>
        protected override DateTime GetDateTime() => Raw.IndexOf('|') is int index &&
                                                     index >= 0 &&
                                                     DateTime.TryParse(Raw.Substring(0, index),
                                                                       out DateTime result)
                                                     ? result
                                                     : base.GetDateTime();

        /// <summary>
        /// Drops the first ten pipe-separated fields: a reply of twelve fields yields two, and one
        /// of ten or fewer yields an empty array.
        /// </summary>
        protected override object GetApiObject() => Raw.Split('|')
                                                       .Skip(10)
                                                       .ToArray();

        /// <summary>
        /// Returns a blank Error without reading the body.
        /// </summary>
        protected override Error GetApiError() => new Error();
    }
}
