/*
 * Serializes an executions request: the base writes the message id and header version 3, then this
 * body adds a request id slot and the client id depending on the server version.
 */
namespace BrireTo.IB.Messages
{
    [System.Reflection.Obfuscation(Exclude = true)]
    class MsgRequestExecutions : OutgoingMessage
    {
        public MsgRequestExecutions() : base((int)OutgoingMessageId.ReqExecutions, 3) { }

        public int ClientId { get; set; }

        protected override void OnWriteData(SocketStreamWriter writer, int serverVersion)
        {
            if (serverVersion >= 42)
            {
                // The request id is always written as the literal zero, starting at server version
                // 42.
                writer.Write(0);	// reqId
            }
            if (serverVersion >= 9)
            {
                writer.Write(ClientId);
                writer.Write((string)null);
                writer.Write((string)null);
                writer.Write((string)null);
                writer.Write((string)null);
                writer.Write((string)null);
                writer.Write((string)null);
            }
        }
    }
}
