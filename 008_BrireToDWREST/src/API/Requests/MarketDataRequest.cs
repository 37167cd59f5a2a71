/*
 * Requests quotes for a set of symbols with an HTTP GET to "quotes", passing them as one
 * comma-separated symbols query value; MarketDataResponse parses the pipe-separated reply.
 */
namespace BrireTo.DW.REST.API.Requests
{
    using Enums;
    using Responses;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;

    class MarketDataRequest : REST.Items.Request<MarketDataResponse>
    {
        /// <summary>
        /// The array's order is kept in the joined query value.
        /// </summary>
        public string[] Symbols;
        
        public MarketDataRequest() : base(HttpMethod.Get) {}
        
        public override ApiMessageType Type => ApiMessageType.MarketData;

        protected override string[] PathParameters => new[]
                                               {
                                                   "quotes"
                                               };

        /// <summary>
        /// Symbols {"A","B"} gives "A,B"; a null array is treated as empty, so the symbols key is
        /// still sent with an empty value.
        /// </summary>
        protected override Dictionary<string, string> QueryParameters => new Dictionary<string, string>
                                                                            {
                                                                                {
                                                                                    "symbols",
                                                                                    string.Join(",", Symbols ?? new string[0])
                                                                                }
                                                                            };
    }
}
