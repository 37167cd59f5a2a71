// Part of the stand-ins in this folder: a small HTTP/1.1 server on 127.0.0.1 (one request per
// connection) that also takes WebSocket upgrades, for the stand-in services to answer through.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace ProviderServers
{
    public class HttpRequest
    {
        public string Method;
        public string Path;
        public NameValueCollection Query = new NameValueCollection();
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public string Body;

        public string Header(string name) => Headers.TryGetValue(name, out var value) ? value : null;
    }

    public class HttpResponse
    {
        public int Status = 200;
        public string Body = "";

        public static HttpResponse Json(object value, int status = 200) => new HttpResponse { Status = status, Body = JsonConvert.SerializeObject(value) };
    }

    public class HttpServer
    {
        private readonly TcpListener listener;
        private readonly Func<HttpRequest, HttpResponse> handler;
        private volatile bool running;

        public HttpServer(int port, Func<HttpRequest, HttpResponse> handler)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            this.handler = handler;
        }

        /// <summary>
        /// Called for a WebSocket upgrade; answers the status to refuse it with (401), or 101 to
        /// take it, after which the socket is handed to OnWebSocketOpen.
        /// </summary>
        public Func<HttpRequest, int> OnWebSocketRequest;
        public Action<HttpRequest, WebSocketConnection> OnWebSocketOpen;

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public void Start()
        {
            listener.Start();
            running = true;
            new Thread(Accept) { IsBackground = true, Name = "http " + Port }.Start();
        }

        public void Stop()
        {
            running = false;
            listener.Stop();
        }

        private void Accept()
        {
            while (running)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (SocketException) { return; }
                catch (ObjectDisposedException) { return; }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// Only one request is served per connection. The answer carries Connection: close and the
        /// socket is closed, so an HTTP/1.1 client that expects keep-alive must reconnect for each
        /// call.
        /// </summary>
        private void Serve(TcpClient client)
        {
            try
            {
                var stream = client.GetStream();
                var request = Read(stream);
                if (request == null)
                    return;
                // When OnWebSocketOpen is not set, an upgrade request falls through to the handler
                // as an ordinary request.
                if ("websocket".Equals(request.Header("Upgrade"), StringComparison.OrdinalIgnoreCase) && OnWebSocketOpen != null)
                {
                    var status = OnWebSocketRequest?.Invoke(request) ?? 101;
                    if (status != 101)
                    {
                        Write(stream, new HttpResponse { Status = status, Body = "" });
                        return;
                    }
                    // Neither Sec-WebSocket-Version nor the Connection header is checked before
                    // the upgrade is accepted.
                    var accept = Convert.ToBase64String(SHA1.Create().ComputeHash(Encoding.ASCII.GetBytes(request.Header("Sec-WebSocket-Key") + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
                    var head = "HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n";
                    stream.Write(Encoding.ASCII.GetBytes(head), 0, head.Length);
                    OnWebSocketOpen(request, new WebSocketConnection(client));
                    return;
                }
                HttpResponse response;
                try { response = handler(request); }
                catch (Exception e) { response = HttpResponse.Json(new { error = e.Message }, 500); }
                Write(stream, response);
            }
            catch (IOException) { }
            finally
            {
                client.Close();
            }
        }

        private static HttpRequest Read(Stream stream)
        {
            var head = new StringBuilder();
            // The head is read one byte at a time, and each byte becomes one char, so header bytes
            // above ASCII are not decoded as UTF-8.
            while (!head.ToString().EndsWith("\r\n\r\n"))
            {
                var b = stream.ReadByte();
                if (b < 0)
                    return null;
                head.Append((char)b);
            }
            var lines = head.ToString().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            var first = lines[0].Split(' ');
            var request = new HttpRequest { Method = first[0] };
            var target = first[1];
            var q = target.IndexOf('?');
            request.Path = Uri.UnescapeDataString(q < 0 ? target : target.Substring(0, q)).Trim('/');
            if (q >= 0)
            {
                foreach (var pair in target.Substring(q + 1).Split('&'))
                {
                    var eq = pair.IndexOf('=');
                    if (eq > 0)
                        request.Query.Add(pair.Substring(0, eq), Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' ')));
                }
            }
            for (var i = 1; i < lines.Length; i++)
            {
                var colon = lines[i].IndexOf(':');
                if (colon > 0)
                    request.Headers[lines[i].Substring(0, colon).Trim()] = lines[i].Substring(colon + 1).Trim();
            }
            if ("100-continue".Equals(request.Header("Expect"), StringComparison.OrdinalIgnoreCase))
                stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"), 0, 25);
            var length = int.TryParse(request.Header("Content-Length"), out var n) ? n : 0;
            var body = new byte[length];
            for (var read = 0; read < length;)
            {
                var count = stream.Read(body, read, length - read);
                if (count <= 0)
                    break;
                read += count;
            }
            request.Body = Encoding.UTF8.GetString(body);
            return request;
        }

        private static void Write(Stream stream, HttpResponse response)
        {
            var body = Encoding.UTF8.GetBytes(response.Body);
            // Any status other than 200, 101, 401 and 404 gets the reason phrase "Error".
            var head = "HTTP/1.1 " + response.Status + " " + (response.Status == 200 ? "OK" : response.Status == 101 ? "Switching Protocols" : response.Status == 401 ? "Unauthorized" : response.Status == 404 ? "Not Found" : "Error") +
                "\r\nContent-Type: application/json\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
            stream.Write(Encoding.ASCII.GetBytes(head), 0, head.Length);
            stream.Write(body, 0, body.Length);
            stream.Flush();
        }
    }

    /// <summary>
    /// The server side of one WebSocket: text frames out, the client's (masked) frames in.
    /// </summary>
    public class WebSocketConnection
    {
        private readonly TcpClient client;
        private readonly Stream stream;
        private readonly object sync = new object();

        public WebSocketConnection(TcpClient client)
        {
            this.client = client;
            stream = client.GetStream();
        }

        public bool IsOpen { get; private set; } = true;

        /// <summary>
        /// The next message's text, or null once the client closes.
        /// </summary>
        public string Receive()
        {
            var message = new MemoryStream();
            while (IsOpen)
            {
                var b0 = stream.ReadByte();
                var b1 = stream.ReadByte();
                if (b0 < 0 || b1 < 0)
                    break;
                long length = b1 & 0x7F;
                if (length == 126)
                    length = (ReadByte() << 8) | ReadByte();
                else if (length == 127)
                {
                    length = 0;
                    for (var i = 0; i < 8; i++)
                        length = (length << 8) | ReadByte();
                }
                // Unmasked client frames are accepted and read as they are. RFC 6455 requires the
                // server to close the connection on such a frame.
                var mask = (b1 & 0x80) != 0 ? ReadBytes(4) : null;
                var payload = ReadBytes((int)length);
                if (mask != null)
                    for (var i = 0; i < payload.Length; i++)
                        payload[i] ^= mask[i % 4];
                var opcode = b0 & 0x0F;
                if (opcode == 8)
                {
                    lock (sync)
                        WriteFrame(0x88, new byte[0]);
                    break;
                }
                if (opcode == 9)
                {
                    lock (sync)
                        WriteFrame(0x8A, payload);
                    continue;
                }
                message.Write(payload, 0, payload.Length);
                if ((b0 & 0x80) != 0)
                    return Encoding.UTF8.GetString(message.ToArray());
            }
            Close();
            return null;
        }

        public void Send(string text)
        {
            lock (sync)
            {
                if (!IsOpen)
                    return;
                try { WriteFrame(0x81, Encoding.UTF8.GetBytes(text)); }
                catch (IOException) { Close(); }
            }
        }

        public void Close()
        {
            IsOpen = false;
            client.Close();
        }

        private void WriteFrame(byte first, byte[] payload)
        {
            var head = new List<byte> { first };
            if (payload.Length < 126)
                head.Add((byte)payload.Length);
            else if (payload.Length < 65536)
                head.AddRange(new[] { (byte)126, (byte)(payload.Length >> 8), (byte)payload.Length });
            else
            {
                head.Add(127);
                for (var i = 7; i >= 0; i--)
                    head.Add((byte)((long)payload.Length >> (8 * i)));
            }
            stream.Write(head.ToArray(), 0, head.Count);
            stream.Write(payload, 0, payload.Length);
        }

        private int ReadByte()
        {
            var b = stream.ReadByte();
            if (b < 0)
                throw new IOException("closed");
            return b;
        }

        private byte[] ReadBytes(int count)
        {
            var bytes = new byte[count];
            for (var read = 0; read < count;)
            {
                var n = stream.Read(bytes, read, count - read);
                if (n <= 0)
                    throw new IOException("closed");
                read += n;
            }
            return bytes;
        }
    }
}
