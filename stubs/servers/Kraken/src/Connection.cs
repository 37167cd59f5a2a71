// Part of the Kraken stand-in (see Program.cs): one TCP connection, either a plain HTTP request
// (answered and closed) or a WebSocket (RFC 6455: the client's frames are masked, ours are not).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;

namespace KrakenServer
{
    public class HttpRequest
    {
        public string Method;
        public string Path;
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public string Body = string.Empty;

        public string Header(string name) => Headers.TryGetValue(name, out var value) ? value : null;
    }

    public class Connection
    {
        private readonly TcpClient client;
        private readonly Stream stream;
        private readonly object writeSync = new object();

        public Connection(TcpClient client)
        {
            this.client = client;
            stream = client.GetStream();
        }

        /// <summary>
        /// The request line and headers, read a byte at a time so that nothing after them is
        /// taken from the stream, then a body of Content-Length bytes. Null when the peer closed.
        /// </summary>
        public HttpRequest ReadRequest()
        {
            var head = new StringBuilder();
            while (!head.ToString().EndsWith("\r\n\r\n"))
            {
                int b = stream.ReadByte();
                if (b < 0)
                    return null;
                head.Append((char)b);
            }
            var lines = head.ToString().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            var first = lines[0].Split(' ');
            var request = new HttpRequest { Method = first[0], Path = first[1] };
            for (int i = 1; i < lines.Length; i++)
            {
                int colon = lines[i].IndexOf(':');
                if (colon > 0)
                    request.Headers[lines[i].Substring(0, colon).Trim()] = lines[i].Substring(colon + 1).Trim();
            }
            // The body is read only by Content-Length; a chunked request body is not decoded here,
            // unlike a full HTTP/1.1 server.
            if (int.TryParse(request.Header("Content-Length"), out int length) && length > 0)
                request.Body = Encoding.UTF8.GetString(ReadExactly(length));
            return request;
        }

        public void WriteResponse(int code, string reason, string json)
        {
            var body = Encoding.UTF8.GetBytes(json);
            var head = Encoding.ASCII.GetBytes($"HTTP/1.1 {code} {reason}\r\nContent-Type: application/json\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
            stream.Flush();
        }

        public void AcceptWebSocket(HttpRequest request)
        {
            // Only Sec-WebSocket-Key is used; Upgrade, Connection and Sec-WebSocket-Version are
            // not checked and no subprotocol or extension is negotiated, whereas RFC 6455 has a
            // server reject a handshake that lacks these headers.
            string accept;
            using (var sha1 = SHA1.Create())
                accept = Convert.ToBase64String(sha1.ComputeHash(Encoding.ASCII.GetBytes(request.Header("Sec-WebSocket-Key") + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
            var head = Encoding.ASCII.GetBytes($"HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: {accept}\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Flush();
        }

        /// <summary>
        /// The next text or binary message (fragments joined; pings answered), or null once the
        /// peer closes.
        /// </summary>
        public string ReadMessage()
        {
            var message = new MemoryStream();
            while (true)
            {
                var header = ReadExactly(2);
                bool fin = (header[0] & 0x80) != 0;
                int opcode = header[0] & 0x0F;
                long length = header[1] & 0x7F;
                if (length == 126)
                {
                    var ext = ReadExactly(2);
                    length = (ext[0] << 8) | ext[1];
                }
                else if (length == 127)
                {
                    var ext = ReadExactly(8);
                    length = 0;
                    foreach (var b in ext)
                        length = (length << 8) | b;
                }
                // An unmasked client frame is read like a masked one, whereas RFC 6455 requires
                // the server to close the connection when a client sends an unmasked frame.
                var mask = (header[1] & 0x80) != 0 ? ReadExactly(4) : null;
                var payload = ReadExactly((int)length);
                if (mask != null)
                    for (int i = 0; i < payload.Length; i++)
                        payload[i] ^= mask[i % 4];
                switch (opcode)
                {
                    case 8:
                        WriteFrame(8, payload);
                        return null;
                    case 9:
                        WriteFrame(10, payload);
                        continue;
                    case 10:
                        continue;
                }
                message.Write(payload, 0, payload.Length);
                if (fin)
                    return Encoding.UTF8.GetString(message.ToArray());
            }
        }

        public void Send(string text) => WriteFrame(1, Encoding.UTF8.GetBytes(text));

        private void WriteFrame(int opcode, byte[] payload)
        {
            var frame = new MemoryStream();
            frame.WriteByte((byte)(0x80 | opcode));
            if (payload.Length < 126)
                frame.WriteByte((byte)payload.Length);
            else if (payload.Length <= ushort.MaxValue)
            {
                frame.WriteByte(126);
                frame.WriteByte((byte)(payload.Length >> 8));
                frame.WriteByte((byte)payload.Length);
            }
            else
            {
                frame.WriteByte(127);
                for (int shift = 56; shift >= 0; shift -= 8)
                    frame.WriteByte((byte)((long)payload.Length >> shift));
            }
            frame.Write(payload, 0, payload.Length);
            lock (writeSync)
            {
                stream.Write(frame.GetBuffer(), 0, (int)frame.Length);
                stream.Flush();
            }
        }

        private byte[] ReadExactly(int count)
        {
            var buffer = new byte[count];
            for (int read = 0; read < count;)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                    throw new EndOfStreamException();
                read += n;
            }
            return buffer;
        }

        public void Close() => client.Close();
    }
}
