/*
 * Names each kind of REST call: session, instrument, market data and order operations.
 */
namespace BrireTo.DW.REST.API.Enums
{
    internal enum ApiMessageType
    {
        CreateSession,
        CancelSession,
        ListAllInstruments,
        SearchInstruments,
        MarketData,
        CreateOrder,
        CancelOrder,
        OrderStatus,
    }
}
