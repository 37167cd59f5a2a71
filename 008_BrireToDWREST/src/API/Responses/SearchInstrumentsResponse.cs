/*
 * Typed reply to SearchInstrumentsRequest; the generic base passes the body to JsonSerializer as
 * an Instrument array.
 */
namespace BrireTo.DW.REST.API.Responses
{
    using Enums;
    using Items;
    using Requests;

    class SearchInstrumentsResponse : REST.Items.Response<SearchInstrumentsRequest, Instrument[]>
    {
        public override ApiMessageType Type => ApiMessageType.SearchInstruments;
    }
}
