// Stand-in for the remote controller server (not in the repository) that the platform's
// controller client (BrireTo.PCC.CONTROLLERClient, set up by 026 QuantControllerManager from
// quantcontroller.xml) logs in to. Listens on 127.0.0.1 only; the port comes from the first
// argument or CONTROLLER_PORT (default 2012).
// Protocol, one message a line, fields split by tabs:
//   client:   LOGIN user password product series createSeries -> OK | ERROR message
//             STATUS time | EVENT typeId time text | LOGOUT
//   server:   COMMAND id destinationId text
//   operator: OPERATOR -> OK, then SEND series text -> OK id | ERROR message,
//             EVENTS series -> count<TAB>last event text, CLIENTS -> series names
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ControllerServer
{
    public class Server
    {
        private readonly TcpListener listener;
        private readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
        private int commandId;

        public Server(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public void Start()
        {
            listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "ControllerServer" }.Start();
        }

        public void Stop()
        {
            listener.Stop();
            lock (sessions)
                foreach (var session in sessions.Values)
                    session.Client.Close();
        }

        /// <summary>
        /// The series names of the logged-in clients.
        /// </summary>
        public string[] Clients
        {
            get { lock (sessions) return sessions.Keys.OrderBy(p => p).ToArray(); }
        }

        /// <summary>
        /// Sends a text command to the client logged in with that series; returns its id, or -1
        /// when no such client is logged in.
        /// </summary>
        public int Send(string series, string text)
        {
            Session session;
            lock (sessions)
                if (!sessions.TryGetValue(series, out session))
                    return -1;
            int id = Interlocked.Increment(ref commandId);
            lock (session)
            {
                session.Writer.WriteLine(string.Join("\t", "COMMAND", id.ToString(), "0", Clean(text)));
                session.Writer.Flush();
            }
            return id;
        }

        /// <summary>
        /// How many events the client of that series has sent, and the text of the last one.
        /// </summary>
        public Tuple<int, string> GetEvents(string series)
        {
            lock (sessions)
                return sessions.TryGetValue(series, out Session session) ? Tuple.Create(session.EventCount, session.LastEvent) : Tuple.Create(0, (string)null);
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            Session session = null;
            try
            {
                var stream = client.GetStream();
                var reader = new StreamReader(stream, new UTF8Encoding(false));
                var writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\n" };
                string line = reader.ReadLine();
                if (line == null)
                    return;
                string[] fields = line.Split('\t');
                if (fields[0] == "OPERATOR")
                {
                    Reply(writer, "OK");
                    Operate(reader, writer);
                    return;
                }
                if (fields[0] != "LOGIN" || fields.Length < 5 || fields[1].Length == 0)
                {
                    Reply(writer, "ERROR login expected: LOGIN user password product series createSeries");
                    return;
                }
                session = new Session { Client = client, Writer = writer, Series = fields[4].Length > 0 ? fields[4] : fields[1] };
                lock (sessions)
                    sessions[session.Series] = session;
                lock (session)
                    Reply(writer, "OK");
                while ((line = reader.ReadLine()) != null)
                {
                    fields = line.Split(new[] { '\t' }, 4);
                    if (fields[0] == "LOGOUT")
                        break;
                    if (fields[0] == "STATUS" && fields.Length > 1)
                        session.LastStatus = fields[1];
                    if (fields[0] == "EVENT" && fields.Length == 4)
                    {
                        lock (sessions)
                        {
                            session.EventCount++;
                            session.LastEvent = fields[3];
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (session != null)
                    lock (sessions)
                        if (sessions.TryGetValue(session.Series, out Session current) && current == session)
                            sessions.Remove(session.Series);
                client.Close();
            }
        }

        private void Operate(StreamReader reader, StreamWriter writer)
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                string[] fields = line.Split(new[] { '\t' }, 3);
                switch (fields[0])
                {
                    case "SEND":
                        int id = fields.Length == 3 ? Send(fields[1], fields[2]) : -1;
                        Reply(writer, id < 0 ? "ERROR no such client" : "OK\t" + id);
                        break;
                    case "EVENTS":
                        var events = GetEvents(fields.Length > 1 ? fields[1] : string.Empty);
                        Reply(writer, events.Item1 + "\t" + events.Item2);
                        break;
                    case "CLIENTS":
                        Reply(writer, string.Join("\t", Clients));
                        break;
                    default:
                        Reply(writer, "ERROR unknown request");
                        break;
                }
            }
        }

        private static void Reply(StreamWriter writer, string line)
        {
            writer.WriteLine(line);
            writer.Flush();
        }

        private static string Clean(string text)
        {
            return (text ?? string.Empty).Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
        }

        private class Session
        {
            public TcpClient Client;
            public StreamWriter Writer;
            public string Series;
            public int EventCount;
            public string LastEvent;
            public string LastStatus;
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            string setting = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("CONTROLLER_PORT");
            int port = int.TryParse(setting, out int value) ? value : 2012;
            var server = new Server(port);
            server.Start();
            Console.WriteLine("Controller stand-in listening on 127.0.0.1:{0}", server.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
