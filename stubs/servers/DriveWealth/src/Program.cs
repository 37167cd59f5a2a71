// Stand-in for DriveWealth's REST service, which cannot be reached from here: a small working
// program on 127.0.0.1 that logs users in (session keys), lists and searches its instruments, quotes
// them on a random walk, and takes market, limit and stop orders that it fills, cancels or rejects
// (an account short of cash), answering status requests from the state it keeps.
using System;
using System.Threading;

namespace DriveWealthServer
{
    public class Settings
    {
        public int Port { get; set; } = 2081;
        public int QuoteIntervalMs { get; set; } = 500;
        public string UsersFile { get; set; } = "DriveWealthServer.users.txt";
        public string InstrumentsFile { get; set; } = "DriveWealthServer.instruments.txt";
    }

    public static class Program
    {
        /// <summary>
        /// Arguments: [port [quote interval in ms]].
        /// </summary>
        public static int Main(string[] args)
        {
            var settings = new Settings();
            if (args.Length > 0)
                settings.Port = int.Parse(args[0]);
            if (args.Length > 1)
                settings.QuoteIntervalMs = int.Parse(args[1]);
            var server = new Server(settings);
            server.Start();
            Console.WriteLine("DriveWealth stand-in listening on " + server.BaseAddress);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
