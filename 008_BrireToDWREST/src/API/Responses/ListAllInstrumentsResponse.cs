/*
 * Typed reply to ListAllInstrumentsRequest; the generic base passes the body to JsonSerializer as
 * an Instrument array.
 */
namespace BrireTo.DW.REST.API.Responses
{
    using Enums;
    using Items;
    using Requests;

    internal class ListAllInstrumentsResponse : REST.Items.Response<ListAllInstrumentsRequest, Instrument[]>
    {
        public override ApiMessageType Type => ApiMessageType.ListAllInstruments;
    }
}
