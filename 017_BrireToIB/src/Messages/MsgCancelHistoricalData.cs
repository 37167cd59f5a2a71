/*
 * Serializes a cancel-historical-data request: the base writes the message id and header version
 * 1, then the body is only the ticker id, whatever the server version.
 */
namespace BrireTo.IB.Messages
{
    [System.Reflection.Obfuscation(Exclude = true)]
    class MsgCancelHistoricalData : OutgoingMessage
    {
        public MsgCancelHistoricalData()
            : base((int)OutgoingMessageId.CancelHistoricalData, 1)
        { }

        /// <summary>
        /// Ticker Id of the request to cancel
        /// </summary>
        public int TickerId { get; set; }

        protected override void OnWriteData(SocketStreamWriter writer, int serverVersion)
        {
            writer.Write(this.TickerId);
        }
    }
}
