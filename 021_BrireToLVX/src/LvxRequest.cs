/*
 * Request bodies for the API, each deriving from the empty RequestBase and carrying one payload
 * field whose name becomes its JSON property name.
 */
using Newtonsoft.Json;

namespace BrireTo.LVX
{
    [JsonObject("reqBidOffer")]
    internal class ReqBidOffer : RequestBase
    {
        public bidOfferObj bidOffer;
    }

    [JsonObject("reqBidOfferChangeSince")]
    internal class ReqBidOfferChangeSince : RequestBase
    {
        public bidOfferChangeSinceObj bidOfferChangeSince;
    }

    [JsonObject("reqMyPositions")]
    internal class ReqMyPositions : RequestBase
    {
        public myPositionsObj myPositions;
    }

    [JsonObject("ReqOrders")]
    internal class ReqOrders : RequestBase
    {
        /// <summary>
        /// Holds abstract orderBaseObj entries, so one request can mix add and delete orders.
        /// </summary>
        public orderBaseObj[] orders;
    }

    [JsonObject("request")]
    internal class RequestBase
    {

    }
}
