/*
 * Serializes an FA data request as header version 1 followed by the single integer FaDataType,
 * with no server-version branches.
 */
namespace BrireTo.IB.Messages
{
    [System.Reflection.Obfuscation(Exclude = true)]
    class MsgRequestFA : OutgoingMessage
    {
        public MsgRequestFA()
            : base((int)OutgoingMessageId.ReqFa, 1)
        { }

        public int FaDataType { get; set; }

        protected override void OnWriteData(SocketStreamWriter writer, int serverVersion)
        {
            writer.Write(this.FaDataType);
        }
    }
}
