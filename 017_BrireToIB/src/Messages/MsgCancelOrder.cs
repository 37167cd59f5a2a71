/*
 * Serializes an order cancellation: the base writes the message id and header version 1, then the
 * order id is the only body field for every server version.
 */
namespace BrireTo.IB.Messages
{
    [System.Reflection.Obfuscation(Exclude = true)]
    class MsgCancelOrder : OutgoingMessage
    {
        public MsgCancelOrder()
            : base((int)OutgoingMessageId.CancelOrder, 1)
        { }

        /// <summary>
        /// Id of the order to cancel
        /// </summary>
        public int Id { get; set; }

        protected override void OnWriteData(SocketStreamWriter writer, int serverVersion)
        {
            writer.Write(this.Id);
        }
    }
}
