/*
 * Lists instruments filtered by trade status with an HTTP GET to "instruments" and one tradeStatus
 * query value; ListAllInstrumentsResponse takes an Instrument array as its object type.
 */
namespace BrireTo.DW.REST.API.Requests
{
    using Enums;
    using Responses;
    using System.Collections.Generic;
    using System.Net.Http;

    class ListAllInstrumentsRequest : REST.Items.Request<ListAllInstrumentsResponse>
    {
        /// <summary>
        /// Left unset it holds the enum's zero value, which is still sent.
        /// </summary>
        public InstrumentTradeStatus TradeStatus;
        
        public ListAllInstrumentsRequest() : base(HttpMethod.Get) {}
        
        public override ApiMessageType Type => ApiMessageType.ListAllInstruments;

        protected override string[] PathParameters => new[]
                                                      {
                                                          "instruments"
                                                      };

        /// <summary>
        /// The enum is cast to int, so the query carries its number rather than its name: a member
        /// with underlying value 2 is sent as tradeStatus=2.
        /// </summary>
        protected override Dictionary<string, string> QueryParameters => new Dictionary<string, string>
                                                                         {
                                                                             {
                                                                                 "tradeStatus",
                                                                                 ((int) TradeStatus).ToString()
                                                                             }
                                                                         };
    }
}
