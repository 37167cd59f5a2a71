// Stand-ins for the services of three providers, which are not in the repository: the financial
// data API (provider 68, FinancialsServer), the indicators API with its stream (provider 67,
// IndicatorsServer) and the Livex exchange with its order push service (provider 76, LivexServer),
// on 127.0.0.1. Arguments: --fin PORT (2031) --si PORT (2032) --livex PORT (2033) --push PORT
// (4401) --fin-key KEY (BrireTo) --si-client USER:PASSWORD (guest:guest) --livex-key KEY
// (BrireTo) --livex-secret SECRET (BrireTo). Runs until it is stopped.
using System;
using System.Collections.Generic;
using System.Threading;

namespace ProviderServers
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var options = new Dictionary<string, string>
            {
                { "--fin", "2031" }, { "--si", "2032" }, { "--livex", "2033" }, { "--push", "4401" },
                { "--fin-key", "BrireTo" }, { "--si-client", "guest:guest" }, { "--livex-key", "BrireTo" }, { "--livex-secret", "BrireTo" },
            };
            for (var i = 0; i + 1 < args.Length; i += 2)
                options[args[i]] = args[i + 1];

            var market = new Market();
            var fin = new FinancialsServer(int.Parse(options["--fin"]), options["--fin-key"], market);
            var si = new IndicatorsServer(int.Parse(options["--si"]), options["--si-client"], market);
            var livex = new LivexServer(int.Parse(options["--livex"]), int.Parse(options["--push"]), options["--livex-key"], options["--livex-secret"], market);
            fin.Start();
            si.Start();
            livex.Start();
            Console.WriteLine("Financial data API on 127.0.0.1:{0}, indicators API on 127.0.0.1:{1}, Livex on 127.0.0.1:{2} (push {3})", fin.Port, si.Port, livex.Port, livex.PushPort);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
