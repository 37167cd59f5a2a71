/*
 * Data objects mirroring the API's JSON, read and written by Newtonsoft.Json through public fields
 * whose names are the JSON property names. Request payloads such as bidOfferObj, myPositionsObj,
 * addOrderObj and deleteOrderObj go out. Replies nest downward, for example bidOfferResponseObj to
 * marketObj to depthObj to bidsObj or offersObj to priceObj. Nullable fields stay null when a
 * value is missing, while plain value fields fall back to zero or false and reject an explicit
 * JSON null.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BrireTo.LVX
{
    /// <summary>
    /// Account balance, limits and contact details; dates such as dueDate and membershipRenewalDate
    /// stay raw strings with no parsing.
    /// </summary>
    [JsonObject("accountStatus")]
    internal class accountStatusObj
    {

        public string currency;

        public System.Nullable<decimal> currentBalance;

        public System.Nullable<decimal> netAmountDue;

        public string dueDate;

        public System.Nullable<decimal> overdueAmount;

        public string membershipPackageName;

        public System.Nullable<decimal> membershipChargeAmount;

        public string membershipChargePeriod;

        public string membershipRenewalDate;

        public string accountStatus;

        public string tradingPrivilege;

        public System.Nullable<bool> releaseAllowed;

        public System.Nullable<decimal> marginDeposit;

        public System.Nullable<decimal> availableBuyingHeadroom;

        public System.Nullable<decimal> availableBuyingLimit;

        public System.Nullable<decimal> availableSellingHeadroom;

        public System.Nullable<decimal> availableSellingLimit;

        public string availableEPs;

        public string emName;

        public string emTelephone;

        public string emEmail;

        public string vmName;

        public string vmTelephone;

        public string vmEmail;

        public errorsObj errors;
    }

    /// <summary>
    /// One order to place. Price and quantity are plain values, so they are always written, as 0
    /// when never set, and quantity takes only whole units.
    /// </summary>
    [JsonObject("addOrder")]
    internal class addOrderObj : orderBaseObj
    {

        public string contractType;

        public string orderType;

        public string orderStatus;

        public string lwin;

        public string currency;

        public decimal price;

        public int quantity;
    }

    [JsonObject("apiInfo")]
    internal class apiInfoObj
    {

        public string version;

        public long timestamp;

        public string provider;
    }

    /// <summary>
    /// Payload of a change query, with priceType listing several price kinds in one request for a
    /// single currency.
    /// </summary>
    [JsonObject("bidOfferChangeSince")]
    internal class bidOfferChangeSinceObj
    {

        public string changeSince;

        public string[] priceType;

        public string currency;
    }

    /// <summary>
    /// One changed entry, tagged with its change and price types, with its price details in
    /// orderDetails.
    /// </summary>
    [JsonObject("bidOfferChangeSinceResponse")]
    internal class bidOfferChangeSinceResponseObj
    {

        public string changeType;

        public string priceType;

        public orderDetailsObj orderDetails;
    }

    /// <summary>
    /// Bid/offer query payload; each of the four boolean flags left unset is sent as false.
    /// </summary>
    [JsonObject("bidOffer")]
    internal class bidOfferObj
    {

        public bool includeBid;

        public bool includeOffer;

        [JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
        public string[] contractType;

        public bool includeMarketPrice;

        public bool includeLastTrade;

        [JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
        public string currency;

        public string[] lwin;
    }

    [JsonObject("bidOfferResponse")]
    internal class bidOfferResponseObj
    {

        public marketObj[] market;
    }

    [JsonObject("bids")]
    internal class bidsObj
    {

        public priceObj[] bid;
    }

    /// <summary>
    /// Rates for one currency; bidRate and offerRate are non-nullable, unlike lastUpdateTime.
    /// </summary>
    [JsonObject("currency")]
    internal class currencyObj
    {

        public string currency;

        public System.Nullable<long> lastUpdateTime;

        public decimal bidRate;

        public decimal offerRate;
    }

    /// <summary>
    /// Names orders to remove by GUID; the array lets one entry cover several orders.
    /// </summary>
    [JsonObject("deleteOrder")]
    internal class deleteOrderObj : orderBaseObj
    {

        public System.Guid[] orderGUID;
    }

    [JsonObject("depth")]
    internal class depthObj
    {

        public bidsObj bids;

        public offersObj offers;
    }

    [JsonObject("error")]
    internal class errorObj
    {

        public string code;

        public string message;
    }

    /// <summary>
    /// Maps the error list to the JSON property error.
    /// </summary>
    [JsonObject("errors")]
    internal class errorsObj
    {

        [JsonProperty("error")]
        public errorObj[] error;
    }

    /// <summary>
    /// Bid and offer sides for one lwin.
    /// </summary>
    [JsonObject("market")]
    internal class marketObj
    {

        public string lwin;

        public depthObj depth;
    }

    [JsonObject("myPosition")]
    internal class myPositionObj
    {

        public statusObj[] status;
    }

    [JsonObject("myPositions")]
    internal class myPositionsObj
    {

        public string currency;
    }

    [JsonObject("offers")]
    internal class offersObj
    {

        public priceObj[] offer;
    }

    /// <summary>
    /// Empty abstract base that lets ReqOrders hold both addOrderObj and deleteOrderObj; Newtonsoft
    /// writes the fields of each element's runtime type.
    /// </summary>
    [JsonObject("order")]
    internal abstract class orderBaseObj
    {
    }

    /// <summary>
    /// Same price, quantity and priceDate fields as priceObj, plus the lwin they belong to, without
    /// priceType.
    /// </summary>
    [JsonObject("orderDetails")]
    internal class orderDetailsObj
    {

        public string lwin;

        public decimal price;

        public decimal quantity;

        public long priceDate;
    }

    /// <summary>
    /// Order update pushed by the API. Field names are snake_case to match the push payload, and
    /// every field is nullable or a string, so absent values read as null.
    /// </summary>
    [JsonObject("orderPush")]
    internal class orderPushObj
    {

        public System.Nullable<System.Guid> order_guid;

        public string merchant_ref;

        public string push_type;

        [JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
        public string contract_type;

        [JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
        public string order_type;

        [JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
        public string order_status;

        public System.Nullable<System.DateTime> expiry_date;

        public string lwin;

        public System.Nullable<decimal> price;

        public System.Nullable<decimal> qty;

        public System.Nullable<System.DateTime> order_update_date;
    }

    /// <summary>
    /// Result for one submitted order, pairing merchantRef with orderGUID, orderPlaceDate and any
    /// errors for that order.
    /// </summary>
    [JsonObject("orderResponse")]
    internal class orderResponseObj
    {

        public string merchantRef;

        public System.Nullable<System.Guid> orderGUID;

        public System.Nullable<long> orderPlaceDate;

        public errorsObj errors;
    }

    [JsonObject("ordersResponse")]
    internal class ordersResponseObj
    {

        [JsonProperty("order")]
        public orderResponseObj[] order;
    }

    [JsonObject("pageInfo")]
    internal class pageInfoObj
    {

        public int totalResults;

        public int limit;

        public int offset;
    }

    /// <summary>
    /// One price entry; Quote keeps one of these for its bid and one for its ask.
    /// </summary>
    [JsonObject("price")]
    internal class priceObj
    {

        public string priceType;

        public decimal price;

        public decimal quantity;

        public long priceDate;
    }

    /// <summary>
    /// One position entry from the positions reply, identified by lwin and orderGuid.
    /// </summary>
    [JsonObject("status")]
    internal class statusObj
    {

        public string lwin;

        public System.Nullable<decimal> price;

        public System.Nullable<decimal> quantity;

        public System.Nullable<System.Guid> orderGuid;

        public string orderType;

        public string orderStatus;
    }

    /// <summary>
    /// Trade fill pushed by the API. OrderRecord.Add ignores a repeated trade_id and reads qty and
    /// unit_price with .Value, so both must be present.
    /// </summary>
    [JsonObject("tradePush")]
    internal class tradePushObj
    {

        public System.Nullable<System.Guid> order_guid;

        public string merchant_ref;

        public string trade_id;

        public System.Nullable<decimal> qty;

        public System.Nullable<System.DateTime> trade_date;

        public string lwin;

        public string currency;

        public System.Nullable<decimal> unit_price;

        public System.Nullable<decimal> trade_commission_value;

        public System.Nullable<decimal> trade_settlement_value;
    }
}
