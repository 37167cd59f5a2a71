using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace BrireTo.PCC
{
    /// <summary>
    /// A line of text with its time: the payload of a controller command.
    /// </summary>
    public class TextInfo
    {
        public TextInfo(DateTime dateTime, string content)
        {
            DateTime = dateTime;
            Content = content;
        }

        public DateTime DateTime { get; private set; }
        public string Content { get; private set; }

        public override string ToString()
        {
            return Content;
        }
    }

    /// <summary>
    /// A command sent to (or by) a controlled program: its payload, id and destination.
    /// </summary>
    public class CommandEvent
    {
        public CommandEvent(object obj, int id, int destinationId)
        {
            Obj = obj;
            Id = id;
            DestinationId = destinationId;
        }

        public object Obj { get; private set; }
        public int Id { get; private set; }
        public int DestinationId { get; private set; }
    }

    public class CommandEventArgs : EventArgs
    {
        public CommandEventArgs(CommandEvent command)
        {
            Command = command;
        }

        public CommandEvent Command { get; private set; }
    }

    public class CONTROLLEREventArgs : EventArgs
    {
        public CONTROLLEREventArgs(CONTROLLERClient client)
        {
            Client = client;
        }

        public CONTROLLERClient Client { get; private set; }
    }

    /// <summary>
    /// Receives the text of the controller's commands (see CONTROLLERClient.Monitor).
    /// </summary>
    public abstract class QuantControllerMonitorBase
    {
        public abstract void OnCommand(string command);
    }

    /// <summary>
    /// The client of the remote controller. Once started (Connect, or AutoConnect set) it keeps a
    /// TCP connection to Host:Port, logging in again after a break, reports its status every
    /// UpdateStatusInterval seconds, sends the events given to Send, and raises OnCommand for the
    /// commands the controller sends.
    /// Lines exchanged (UTF-8, one message a line, fields split by tabs):
    /// client: LOGIN user password product series createSeries | STATUS time | EVENT typeId time text | LOGOUT
    /// server: OK | ERROR message | COMMAND id destinationId text
    /// </summary>
    public class CONTROLLERClient
    {
        private readonly object sync = new object();
        private Thread thread;
        private volatile bool started;
        private TcpClient tcp;
        private StreamWriter writer;
        private bool autoConnect;

        public CONTROLLERClient()
        {
            Host = "127.0.0.1";
            Port = 2012;
            Username = string.Empty;
            Password = string.Empty;
            UpdateStatusInterval = 5;
        }

        public string Host { get; set; }
        public int Port { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string ProductName { get; set; }
        public string SeriesName { get; set; }
        public bool CreateSeries { get; set; }

        /// <summary>
        /// Seconds between two status reports.
        /// </summary>
        public int UpdateStatusInterval { get; set; }

        /// <summary>
        /// Setting it on starts the client.
        /// </summary>
        public bool AutoConnect
        {
            get { return autoConnect; }
            set
            {
                autoConnect = value;
                if (value)
                    Connect();
            }
        }

        public bool IsStarted => started;

        /// <summary>
        /// Logged in to the controller now.
        /// </summary>
        public bool IsConnected
        {
            get { lock (sync) return writer != null; }
        }

        /// <summary>
        /// Receives each command's text as well, when set.
        /// </summary>
        public QuantControllerMonitorBase Monitor { get; set; }

        public event EventHandler<CommandEventArgs> OnCommand;
        public event EventHandler<CONTROLLEREventArgs> Started;
        public event EventHandler<CONTROLLEREventArgs> Stopped;
        public event EventHandler<CONTROLLEREventArgs> Connected;

        public void Connect()
        {
            lock (sync)
            {
                if (started)
                    return;
                started = true;
                thread = new Thread(Run) { Name = "CONTROLLERClient", IsBackground = true };
                thread.Start();
            }
            Started?.Invoke(this, new CONTROLLEREventArgs(this));
        }

        public void Disconnect()
        {
            Thread running;
            lock (sync)
            {
                if (!started)
                    return;
                started = false;
                running = thread;
                thread = null;
                TrySend("LOGOUT");
                tcp?.Close();
            }
            running?.Join(2000);
            Stopped?.Invoke(this, new CONTROLLEREventArgs(this));
        }

        /// <summary>
        /// Sends an event to the controller; false when not logged in.
        /// </summary>
        public bool Send(Event e)
        {
            string time = e is DataObject data ? data.DateTime.ToString("o") : DateTime.Now.ToString("o");
            lock (sync)
                return TrySend(string.Join("\t", "EVENT", e.TypeId.ToString(), time, Escape(e.ToString())));
        }

        /// <summary>
        /// Sends a command for another controlled program (COMMAND id destinationId text); false
        /// when not logged in.
        /// </summary>
        public bool SendCommand(CommandEvent command)
        {
            lock (sync)
                return TrySend(string.Join("\t", "COMMAND", command.Id.ToString(), command.DestinationId.ToString(), Escape(Convert.ToString(command.Obj))));
        }

        private bool TrySend(string line)
        {
            if (writer == null)
                return false;
            try
            {
                writer.WriteLine(line);
                writer.Flush();
                return true;
            }
            catch (Exception)
            {
                writer = null;
                return false;
            }
        }

        private static string Escape(string text)
        {
            return (text ?? string.Empty).Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
        }

        private void Run()
        {
            while (started)
            {
                try
                {
                    Session();
                }
                catch (Exception)
                {
                    // connection refused or broken: try again below
                }
                lock (sync)
                {
                    writer = null;
                    tcp?.Close();
                    tcp = null;
                }
                for (int i = 0; i < 10 && started; i++)
                    Thread.Sleep(100);
            }
        }

        private void Session()
        {
            var client = new TcpClient();
            lock (sync)
                tcp = client;
            client.Connect(Host, Port);
            var stream = client.GetStream();
            var reader = new StreamReader(stream, new UTF8Encoding(false));
            var output = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\n" };
            output.WriteLine(string.Join("\t", "LOGIN", Escape(Username), Escape(Password), Escape(ProductName), Escape(SeriesName), CreateSeries.ToString()));
            output.Flush();
            string answer = reader.ReadLine();
            if (answer == null || !answer.StartsWith("OK"))
                throw new IOException("Controller refused the login: " + answer);
            lock (sync)
                writer = output;
            Connected?.Invoke(this, new CONTROLLEREventArgs(this));

            // status reports go out on a timer while the session lasts; reads block
            int period = Math.Max(1, UpdateStatusInterval) * 1000;
            using (new Timer(state => { lock (sync) TrySend(string.Join("\t", "STATUS", DateTime.Now.ToString("o"))); }, null, 0, period))
            {
                string line;
                while (started && (line = reader.ReadLine()) != null)
                    OnLine(line);
            }
        }

        private void OnLine(string line)
        {
            string[] fields = line.Split(new[] { '\t' }, 4);
            if (fields[0] != "COMMAND" || fields.Length < 4)
                return;
            int.TryParse(fields[1], out int id);
            int.TryParse(fields[2], out int destinationId);
            var command = new CommandEvent(new TextInfo(DateTime.Now, fields[3]), id, destinationId);
            OnCommand?.Invoke(this, new CommandEventArgs(command));
            Monitor?.OnCommand(fields[3]);
        }
    }

    /// <summary>
    /// Forwards the framework's events to the controller through the client.
    /// </summary>
    public class CONTROLLERLogger : EventLogger
    {
        public CONTROLLERLogger(Framework framework, CONTROLLERClient client) : base(framework, "CONTROLLER")
        {
            Client = client;
        }

        public CONTROLLERClient Client { get; private set; }

        public override void OnEvent(Event e)
        {
            if (Client.IsConnected)
                Client.Send(e);
        }
    }
}
