/*
 * Asks for an order to be cancelled with an HTTP DELETE whose path parameters are "orders" then
 * OrderId; CancelOrderResponse is its typed reply.
 */
namespace BrireTo.DW.REST.API.Requests
{
    using Enums;
    using Responses;
    using System.Net.Http;

    internal class CancelOrderRequest : REST.Items.Request<CancelOrderResponse>
    {
        /// <summary>
        /// PathParameters builds a new array on each read and takes this field's value at that
        /// moment.
        /// </summary>
        public string OrderId;
        
        public CancelOrderRequest() : base(HttpMethod.Delete) {}
        
        public override ApiMessageType Type => ApiMessageType.CancelOrder;
        
        protected override string[] PathParameters => new[]
                                                      {
                                                          "orders",
                                                          OrderId
                                                      };
    }
}
