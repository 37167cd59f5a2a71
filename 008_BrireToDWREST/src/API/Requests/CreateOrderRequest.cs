/*
 * Places an order with an HTTP POST whose only path parameter is "orders"; the order details sit
 * in DataMember fields, and CreateOrderResponse takes an ExecutionReport as its object type.
 */
using BrireTo.DW.REST.API.Responses;
using System.Net.Http;
using System.Runtime.Serialization;

namespace BrireTo.DW.REST.API.Requests
{
    using BrireTo.DW.REST.API.Enums;

    /// <summary>
    /// Each field is bound to the JSON key in its DataMember attribute, so the Name strings, not
    /// the C# names, fix the keys these values carry.
    /// </summary>
    [DataContract]
    internal class CreateOrderRequest : REST.Items.Request<CreateOrderResponse>
    {
        [DataMember(Name = "accountID")] public string AccountId;
        [DataMember(Name = "accountNo")] public string AccountNo;
        [DataMember(Name = "userID")] public string UserId;
        [DataMember(Name = "accountType")] public AccountType AccountType;
        [DataMember(Name = "ordType")] public OrderType OrdType;
        [DataMember(Name = "side")] public string Side;
        [DataMember(Name = "instrumentID")] public string InstrumentId;
        /// <summary>
        /// OrderQty is decimal while Price, LimitPrice and AmountCash are double, as in Order.
        /// </summary>
        [DataMember(Name = "orderQty")] public decimal OrderQty;
        [DataMember(Name = "price")] public double Price;
        [DataMember(Name = "limitPrice")] public double LimitPrice;
        [DataMember(Name = "amountCash")] public double AmountCash;
        [DataMember(Name = "comment")] public string Comment;
        [DataMember(Name = "autoStop")] public int AutoStop;

        public CreateOrderRequest() : base(HttpMethod.Post) {}

        public override ApiMessageType Type => ApiMessageType.CreateOrder;

        protected override string[] PathParameters => new[]
                                                      {
                                                          "orders"
                                                      };
    }
}
