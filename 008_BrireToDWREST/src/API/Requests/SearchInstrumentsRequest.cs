/*
 * Searches instruments by symbol, name or tag with an HTTP GET to "instruments", adding to the
 * query only the filters that are set; SearchInstrumentsResponse takes an Instrument array as its
 * object type.
 */
namespace BrireTo.DW.REST.API.Requests
{
    using Enums;
    using Responses;
    using System.Collections.Generic;
    using System.Net.Http;

    class SearchInstrumentsRequest : REST.Items.Request<SearchInstrumentsResponse>
    {
        public List<string> Symbols;
        public string Name;
        public string Tag;
        
        /// <summary>
        /// Symbols starts as an empty list, which QueryParameters reads through Count.
        /// </summary>
        public SearchInstrumentsRequest() : base(HttpMethod.Get)
        {
            Symbols = new List<string>();
        }

        public override ApiMessageType Type => ApiMessageType.SearchInstruments;

        protected override string[] PathParameters => new[]
                                                      {
                                                          "instruments"
                                                      };

        protected override Dictionary<string, string> QueryParameters
        {
            get
            {
                var result = new Dictionary<string, string>();

                // One symbol goes under the key symbol, two or more are joined under symbols, so
                // ["A","B"] gives symbols=A,B; an empty list adds neither key.
                if (Symbols.Count > 0)
                {
                    if (Symbols.Count == 1) result.Add("symbol", Symbols[0]);
                    else result.Add("symbols", string.Join(",", Symbols));
                }

                if (!string.IsNullOrEmpty(Name))
                    result.Add("name", Name);
                
                if (!string.IsNullOrEmpty(Tag))
                    result.Add("tag", Tag);
                
                // With nothing set the result is an empty dictionary.
                return result;
            }
        }
    }
}
