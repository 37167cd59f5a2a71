/*
 * Response bodies read from the API. ResponseBase carries the status, HTTP code, message, internal
 * error code and API info that every reply shares. ResponseWithPagination adds page info for list
 * results, and each subclass adds one payload field named after its JSON property.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BrireTo.LVX
{
    [JsonObject("response")]
    internal class ResponseBase
    {
        public string status;

        public int httpCode;

        public string message;

        public string internalErrorCode;

        public apiInfoObj apiInfo;
    }

    [JsonObject("responseWithPagination")]
    internal class ResponseWithPagination : ResponseBase
    {
        public pageInfoObj pageInfo;
    }

    [JsonObject("rspAccountStatus")]
    internal class RspAccountStatus : ResponseBase
    {
        public accountStatusObj accountStatus;
    }

    [JsonObject("rspBidOffer")]
    internal class RspBidOffer : ResponseWithPagination
    {
        public bidOfferResponseObj[] bidOfferResponse;
    }

    [JsonObject("rspBidOfferChangeSince")]
    internal class RspBidOfferChangeSince : ResponseWithPagination
    {
        public bidOfferChangeSinceResponseObj[] bidOfferChangeSince;
    }

    [JsonObject("rspForexSpread")]
    internal class RspForexSrpead : ResponseBase
    {
        /// <summary>
        /// Per-currency bid and offer rates, the same shape that CurrencyRate holds.
        /// </summary>
        public currencyObj[] currencies;
    }

    [JsonObject("rspHeartbeat")]
    internal class RspHeartbeat : ResponseBase
    {
    }

    [JsonObject("rspMyPositions")]
    internal class RspMyPositions : ResponseBase
    {
        public myPositionObj[] myPositions;

        public errorsObj errors;
    }

    [JsonObject("rspOrders")]
    internal class RspOrders : ResponseBase
    {
        /// <summary>
        /// A single wrapper object whose order array holds one result per submitted order.
        /// </summary>
        public ordersResponseObj orders;
    }
}
