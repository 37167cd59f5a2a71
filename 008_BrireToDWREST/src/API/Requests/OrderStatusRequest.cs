/*
 * Fetches one order with an HTTP GET whose path parameters are "orders" then OrderId;
 * OrderStatusResponse takes an Order as its object type.
 */
using BrireTo.DW.REST.API.Enums;
using BrireTo.DW.REST.API.Responses;
using System.Net.Http;

namespace BrireTo.DW.REST.API.Requests
{
    internal class OrderStatusRequest : REST.Items.Request<OrderStatusResponse>
    {
        /// <summary>
        /// Taken into a fresh path array each time PathParameters is read.
        /// </summary>
        public string OrderId;
        
        public OrderStatusRequest() : base(HttpMethod.Get) {}
        
        public override ApiMessageType Type => ApiMessageType.OrderStatus;

        protected override string[] PathParameters => new[]
                                                      {
                                                          "orders",
                                                          OrderId
                                                      };
    }
}
