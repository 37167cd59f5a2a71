// Stand-in for the platform's stream server, which is not in the repository: a small working
// program that logs users in, serves instruments, accounts and quotes, fills orders and answers the
// admin client, computing every answer from what it is sent and the state it keeps.
using System;
using System.Configuration;
using System.IO;
using System.Threading;

namespace StreamServer
{
    public class Settings
    {
        public int Port { get; set; } = 2001;
        public int QuoteIntervalMs { get; set; } = 200;
        public string UsersFile { get; set; } = "StreamServer.users.txt";
        public string InstrumentsFile { get; set; } = "StreamServer.instruments.txt";

        /// <summary>
        /// The App.config settings, then "--port N", "--interval MS", "--users FILE" and
        /// "--instruments FILE" from the command line. Relative files are found beside the program.
        /// </summary>
        public static Settings Load(string[] args)
        {
            var settings = new Settings();
            var app = ConfigurationManager.AppSettings;
            if (int.TryParse(app["Port"], out int port))
                settings.Port = port;
            if (int.TryParse(app["QuoteIntervalMs"], out int interval))
                settings.QuoteIntervalMs = interval;
            settings.UsersFile = app["Users"] ?? settings.UsersFile;
            settings.InstrumentsFile = app["Instruments"] ?? settings.InstrumentsFile;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": settings.Port = int.Parse(args[i + 1]); break;
                    case "--interval": settings.QuoteIntervalMs = int.Parse(args[i + 1]); break;
                    case "--users": settings.UsersFile = args[i + 1]; break;
                    case "--instruments": settings.InstrumentsFile = args[i + 1]; break;
                    default: throw new ArgumentException("Unknown option " + args[i]);
                }
            }
            return settings;
        }

        internal static string Resolve(string file)
        {
            return Path.IsPathRooted(file) ? file : Path.Combine(Path.GetDirectoryName(typeof(Settings).Assembly.Location), file);
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            var server = new Server(Settings.Load(args));
            server.Start();
            Console.WriteLine("Stream server listening on 127.0.0.1:" + server.Port);
            // Runs until killed; Ctrl+C stops the listener first.
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
