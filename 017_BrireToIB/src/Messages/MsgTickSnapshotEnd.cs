/*
 * Parses an incoming snapshot-end notice whose body is a single integer, read into ReqId for every
 * server version.
 */
namespace BrireTo.IB.Messages
{
    [System.Reflection.Obfuscation(Exclude = true)]
    class MsgTickSnapshotEnd : IncomingMessage
    {
        public MsgTickSnapshotEnd()
            : base((int)IB.IncomingMessageType.TickSnapshotEnd)
        { }

        public int ReqId { get; private set; }

        protected override void OnReadData(SocketStreamReader reader, int serverVersion)
        {
            this.ReqId = reader.ReadInt32();
        }
    }
}
