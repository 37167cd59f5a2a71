using System;
using System.IO;
using System.Threading;

namespace FixVenue
{
    public static class Program
    {
        /// <summary>
        /// FixVenue [--port N] [--sessions file] [--instruments file]: runs until
        /// Ctrl+C.
        /// </summary>
        public static void Main(string[] args)
        {
            var folder = AppContext.BaseDirectory;
            int port = 5201;
            string sessionsFile = Path.Combine(folder, "FixVenue.sessions.txt");
            string instrumentsFile = Path.Combine(folder, "FixVenue.instruments.txt");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--sessions": sessionsFile = args[i + 1]; break;
                    case "--instruments": instrumentsFile = args[i + 1]; break;
                }
            }
            using (var venue = new Venue(port, sessionsFile, instrumentsFile, folder))
            {
                venue.Start();
                Console.WriteLine("FixVenue listening on 127.0.0.1:" + port);
                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
        }
    }
}
