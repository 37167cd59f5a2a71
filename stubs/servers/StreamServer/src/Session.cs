// Part of the stream server stand-in (see Program.cs): one client connection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using BrireTo;
using BrireTo.Users.Admin;

namespace StreamServer
{
    /// <summary>
    /// A connection. The first event must be a login. A login with a product name opens a stream
    /// session, whose events go out in frames (an Int32 count, then the events); a login without
    /// one opens an admin session, whose events go out one by one, as the admin client reads them.
    /// The client's events come in one by one either way.
    /// </summary>
    public class Session
    {
        private static int lastId;

        private readonly Server server;
        private readonly TcpClient client;
        private readonly NetworkStream stream;
        private readonly object writeSync = new object();

        public Session(Server server, TcpClient client)
        {
            this.server = server;
            this.client = client;
            stream = client.GetStream();
            Id = System.Threading.Interlocked.Increment(ref lastId);
            Address = client.Client.RemoteEndPoint?.ToString();
        }

        public int Id { get; }
        public string Address { get; }
        public User User { get; set; }
        public Account Account { get; set; }
        public string ProductName { get; set; }
        public DateTime LoginTime { get; set; }

        /// <summary>Whether the client asked for each change of its user's orders (command 49).</summary>
        public bool OrderInfoSubscribed { get; set; }
        public bool IsAdmin { get; set; }
        public bool IsLoggedIn => User != null;

        /// <summary>
        /// Subscriptions by request id; the instrument is null for a subscription without a symbol.
        /// </summary>
        public Dictionary<int, Subscription> Subscriptions { get; } = new Dictionary<int, Subscription>();

        public void Run()
        {
            try
            {
                var reader = new BinaryReader(stream);
                while (client.Connected)
                {
                    var e = (Event)server.Streamer.Deserialize(reader);
                    if (e != null)
                        server.OnEvent(this, e);
                }
            }
            catch (Exception e)
            {
                if (!(e is EndOfStreamException) && !(e is IOException) && !(e is ObjectDisposedException))
                    Console.WriteLine("Session " + Id + ": " + e.Message);
            }
            finally
            {
                Close();
            }
        }

        public void Send(params Event[] events)
        {
            lock (writeSync)
            {
                try
                {
                    var buffer = new MemoryStream();
                    var writer = new BinaryWriter(buffer);
                    if (!IsAdmin)
                        writer.Write(events.Length);
                    foreach (var e in events)
                        server.Streamer.Serialize(writer, e);
                    writer.Flush();
                    stream.Write(buffer.GetBuffer(), 0, (int)buffer.Length);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Session " + Id + " send failed: " + e.Message);
                    Close();
                }
            }
        }

        /// <summary>
        /// Sends a logout with its reason and ends the session; the connection closes once the
        /// client, having read the logout, closes its side.
        /// </summary>
        public void Logout(string reason)
        {
            Send(new OnLoggedOut { Reason = reason });
            try
            {
                client.Client.Shutdown(SocketShutdown.Send);
            }
            catch (Exception)
            {
            }
            server.Remove(this);
        }

        public void Close()
        {
            client.Close();
            server.Remove(this);
        }
    }
}
