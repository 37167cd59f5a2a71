// Stand-in for Interactive Brokers' Trader Workstation API socket, which provider 4 (017_BrireToIB)
// connects to and which is not in the repository: a small working program on 127.0.0.1 that speaks
// the same NUL-separated protocol and computes its answers from what it is sent: quotes on a random
// walk, orders it fills against them, accounts and positions those fills move, historical bars and
// contract details of the contracts it knows, errors for what it refuses.
using System;
using System.IO;
using System.Threading;

namespace TwsServer
{
    public class Settings
    {
        public int Port { get; set; } = 7496;
        public int QuoteIntervalMs { get; set; } = 200;
        public string Accounts { get; set; } = "DU100001";
        public string ContractsFile { get; set; } = "TwsServer.contracts.txt";

        /// <summary>
        /// "--port N", "--interval MS", "--accounts A,B" and "--contracts FILE"; a relative file is
        /// found beside the program.
        /// </summary>
        public static Settings Load(string[] args)
        {
            var settings = new Settings();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": settings.Port = int.Parse(args[i + 1]); break;
                    case "--interval": settings.QuoteIntervalMs = int.Parse(args[i + 1]); break;
                    case "--accounts": settings.Accounts = args[i + 1]; break;
                    case "--contracts": settings.ContractsFile = args[i + 1]; break;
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
            Console.WriteLine("TWS stand-in listening on 127.0.0.1:" + server.Port);
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
