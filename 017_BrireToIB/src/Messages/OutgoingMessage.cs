/*
 * WriteData writes Id, Version, then the subclass body from OnWriteData into a memory buffer, and
 * copies it to the target stream only at the end, so an exception while serializing leaves that
 * stream unwritten.
 */
using System.IO;

namespace BrireTo.IB.Messages
{
    abstract class OutgoingMessage : Message
    {
        protected OutgoingMessage(int id, int version)
            : base(MessageDirection.Out, id, version)
        { }

        public void WriteData(Stream stream, int serverVersion)
        {
            MemoryStream client_dataStream = new MemoryStream();
            SocketStreamWriter writer = new SocketStreamWriter(client_dataStream);
            writer.Write(this.Id);
            writer.Write(this.Version);
            this.OnWriteData(writer, serverVersion);
            client_dataStream.WriteTo(stream);
        }

        protected abstract void OnWriteData(SocketStreamWriter writer, int serverVersion);
    }
}
