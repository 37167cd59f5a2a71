using System.Reflection;

namespace BrireTo.IB.Messages
{
    // Call this function to request the open orders that were placed from this client. Each open order
    // will be fed back through the OpenOrder() and OrderStatus() functions on the EWrapper.
    //
    // Note: The client with a clientId of 0 will also receive the TWS-owned open orders. These
    // orders will be associated with the client and a new orderId will be generated. This association
    // will persist over multiple API and TWS sessions.

    [Obfuscation(Exclude = true)]
    internal class MsgRequestOpenOrders : OutgoingMessage
    {
        public MsgRequestOpenOrders() : base(5, 1)
        {
        }

        /// <summary>
        /// Nothing is written here because the request has no parameters of its own.
        /// </summary>
        protected override void OnWriteData(SocketStreamWriter writer, int serverVersion)
        {
        }
    }
}
