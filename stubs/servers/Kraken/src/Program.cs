// Stand-in for Kraken's REST and WebSocket services, which cannot be reached from here: a small
// working program on 127.0.0.1 that answers the asset pairs, checks API keys and their HMAC-SHA512
// signatures, hands out socket tokens, keeps each key's balances, quotes its pairs on a random walk
// (spread, trades and a book) and fills or cancels the orders it is sent over the socket.
using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace KrakenServer
{
    public class Settings
    {
        public int Port { get; set; } = 2070;
        public int QuoteIntervalMs { get; set; } = 500;
        public string KeysFile { get; set; } = "KrakenServer.keys.txt";
        public string PairsFile { get; set; } = "KrakenServer.pairs.txt";

        /// <summary>
        /// "--port N", "--interval MS", "--keys FILE" and "--pairs FILE"; relative files are found
        /// beside the program.
        /// </summary>
        public static Settings Load(string[] args)
        {
            var options = Enumerable.Range(0, args.Length / 2).ToDictionary(i => args[2 * i], i => args[2 * i + 1]);
            var unknown = options.Keys.Except(new[] { "--port", "--interval", "--keys", "--pairs" }).FirstOrDefault();
            if (unknown != null)
                throw new ArgumentException("Unknown option " + unknown);
            var settings = new Settings();
            settings.Port = options.TryGetValue("--port", out var port) ? int.Parse(port) : settings.Port;
            settings.QuoteIntervalMs = options.TryGetValue("--interval", out var interval) ? int.Parse(interval) : settings.QuoteIntervalMs;
            settings.KeysFile = options.TryGetValue("--keys", out var keys) ? keys : settings.KeysFile;
            settings.PairsFile = options.TryGetValue("--pairs", out var pairs) ? pairs : settings.PairsFile;
            return settings;
        }

        internal static string Resolve(string file) => Path.Combine(Path.GetDirectoryName(typeof(Settings).Assembly.Location), file);
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            var server = new Server(Settings.Load(args));
            server.Start();
            Console.WriteLine("Kraken stand-in listening on 127.0.0.1:" + server.Port + " (REST /0/..., WebSocket on any other path)");
            // Runs until killed or Ctrl+C.
            var stopped = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                server.Stop();
                stopped.Set();
            };
            stopped.WaitOne();
            return 0;
        }
    }
}
