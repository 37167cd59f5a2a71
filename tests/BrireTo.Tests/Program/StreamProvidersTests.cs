using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrireTo.Controls.TradingTools;
using BrireTo.Multi;
using BrireTo.ST;
using BrireTo.Tests.Shell;
using DevExpress.XtraEditors;
using StreamServer;
using TorleTor;
using Xunit;

namespace BrireTo.Tests.Program
{
    [Collection("Shell")]
    public class StreamProvidersTests
    {
        /// <summary>
        /// The splash screen registers the multi providers beside provider 47 with their saved
        /// sessions; provider 49 is found as a data and an execution provider, so a new order
        /// form on it shows the stream server's quotes and its order is filled.
        /// </summary>
        [Fact]
        public void SplashRegistersTheMultiProvidersAndANewOrderGoesThroughProvider49()
        {
            var server = new Server(new Settings { Port = 0, QuoteIntervalMs = 50 });
            server.Start();
            string configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ShellTestSupport.NewTempFolder().FullName);
            var host = new Form { Width = 900, Height = 700 };
            try
            {
                // provider 49's sessions as the program saved them at an earlier exit
                using (var saved = new Framework("StreamProvidersTests"))
                {
                    var sessions = new[] { SessionType.DATA, SessionType.EXECUTION }
                        .Select(p => (BrireTo.Multi.SessionInfo)new BrireTo.ST.SessionInfo { Type = p, Host = "127.0.0.1", Port = server.Port, Username = "BrireTo", Password = "BrireTo" });
                    saved.ProviderManager.SaveSettings(new BriretoSTREAMmulti(saved) { Sessions = sessions.ToArray() });
                }
                TorleTor.Global.Setup = new TorleTor.SetupInfo();
                TorleTor.Global.AppSettings = new AppSettings { StreamHost = "127.0.0.1", StreamPort = server.Port };
                var splash = new TorleTor.SplashScreen();
                foreach (var task in new[] { "Task_InitFramework", "Task_AddProviders" })
                    typeof(TorleTor.SplashScreen).GetMethod(task, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(splash, null);
                splash.Dispose();
                var framework = TorleTor.Global.Framework;
                Assert.Equal(new[] { "Brireto STREAM (multi)", "Brireto Stream 1", "Brireto Stream 2" },
                    new[] { 49, 60, 61 }.Select(p => framework.ProviderManager.GetDataProvider(p).Name));
                var multi = framework.ProviderManager.GetExecutionProvider(49);
                Assert.Same(multi, framework.ProviderManager.GetDataProvider(49));
                Assert.True(multi.Connect(5000));
                Assert.Equal(2, server.StreamSessions.Count());

                var eurusd = framework.InstrumentManager.Get("EURUSD") ?? new Instrument(InstrumentType.FX, "EURUSD");
                if (framework.InstrumentManager.Get("EURUSD") == null)
                    framework.InstrumentManager.Add(eurusd);
                var form = new NewOrderForm { Dock = DockStyle.Fill };
                host.Controls.Add(form);
                host.Show();
                form.Init(framework, null);
                form.SetArgs(new NewOrderFormEventArgs(eurusd, 49) { Qty = 1000 });
                var ask = (SimpleButton)form.Controls.Find("btnAsk", true).Single();
                Assert.True(ShellTestSupport.WaitFor(() => double.TryParse(ask.Text, out _), 10), "no ask shown");

                ask.PerformClick();

                var order = framework.OrderManager.Orders.Single(p => p.Instrument == eurusd);
                Assert.True(ShellTestSupport.WaitFor(() => order.Status == OrderStatus.Filled, 10));
                Assert.Equal((OrderSide.Buy, 1000m, 49), (order.Side, order.Qty, order.RouteId));
                multi.Disconnect();
            }
            finally
            {
                host.Dispose();
                if (TorleTor.Global.Framework != null)
                {
                    TorleTor.Global.Framework.IsDisposable = true;
                    TorleTor.Global.Framework.Dispose();
                }
                server.Stop();
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
            }
        }
    }
}
