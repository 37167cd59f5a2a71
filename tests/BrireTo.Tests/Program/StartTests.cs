using System;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BrireTo.Installation;
using BrireTo.Shared;
using BrireTo.Tests.Shell;
using StreamServer;
using TorleTor;
using Xunit;

namespace BrireTo.Tests.Program
{
    [Collection("Shell")]
    public class StartTests
    {
        /// <summary>
        /// The splash screen's install, framework and provider tasks, then the main form: it opens
        /// the six default windows of the installed layout, connects provider 47 to the stream
        /// server stand-in, and the Stream window, restored before the connection, shows quotes of
        /// its saved instrument.
        /// </summary>
        [Fact]
        public void MainFormOpensTheDefaultWindowsWithTheStreamProviderConnected()
        {
            var server = new Server(new Settings { Port = 0, QuoteIntervalMs = 50 });
            server.Start();
            MainForm form = null;
            // a user's config folder of its own (Mono takes ApplicationData from XDG_CONFIG_HOME),
            // so that no settings, layout or monitor file of an earlier run is read
            string configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ShellTestSupport.NewTempFolder().FullName);
            try
            {
                TorleTor.Global.Setup = new TorleTor.SetupInfo();
                TorleTor.Global.AppSettings = new AppSettings { StreamHost = "127.0.0.1", StreamPort = server.Port };
                TorleTor.Global.MSBuildOptions = new MSBuildOptions();
                Directory.CreateDirectory(Path.Combine(TorleTor.Global.Setup.Folders.AppDataSetup.FullName, "data"));
                var splash = new TorleTor.SplashScreen();
                foreach (var task in new[] { "Task_InstallAppData", "Task_InitFramework", "Task_AddProviders" })
                    typeof(TorleTor.SplashScreen).GetMethod(task, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(splash, null);
                splash.Dispose();
                // Kraken (70) and DriveWealth REST (81) start with the settings the first start saves: the stand-ins'
                var providers70and81 = new[] { 70, 81 }.Select(TorleTor.Global.Framework.ProviderManager.GetProvider).ToArray();
                Assert.Equal("http://127.0.0.1:2070/0", ((BrireTo.KRN.Kraken)providers70and81[0]).BaseUrl);
                Assert.Equal(("http://127.0.0.1:2081/v1/", false), (((BrireTo.DW.REST.DriveWealth)providers70and81[1]).Host, ((BrireTo.DW.REST.DriveWealth)providers70and81[1]).LookupIpAddress));
                var instruments = TorleTor.Global.Framework.InstrumentManager;
                Assert.IsType<DatabaseInstrumentServer>(instruments.Server);
                if (instruments.Get("GBPUSD") == null)
                    instruments.Add(new Instrument(InstrumentType.FX, "GBPUSD"));
                Directory.CreateDirectory(AppDataFolders.Config.FullName);
                File.WriteAllText(Path.Combine(AppDataFolders.Config.FullName, "QuoteMonitor_Brireto Stream.txt"), "GBPUSD");

                form = new MainForm();
                form.Show();
                Assert.True(ShellTestSupport.WaitFor(() => TorleTor.Global.DockManager != null && TorleTor.Global.DockManager.GetDockControls().Length >= 6, 30));

                var windows = TorleTor.Global.DockManager.GetDockControls().Select(p => p.GetType().Name).ToArray();
                Assert.Equal(new[] { "BriretoStream", "InstrumentListWindow", "OrderManagerWindow", "PersistentPortfolioWindow", "ProviderListWindow", "StartPageWindow" },
                    windows.OrderBy(p => p, StringComparer.Ordinal));
                Assert.Equal(ProviderStatus.Connected, TorleTor.Global.Framework.ProviderManager.GetProvider(47).Status);
                var providers = (ProviderListWindow)TorleTor.Global.DockManager.GetDockControls().Single(p => p is ProviderListWindow);
                Assert.True(ShellTestSupport.WaitFor(() => providers.GetStatusText(47) == "Connected", 5));
                var stream = (ListView)TorleTor.Global.DockManager.GetDockControls().Single(p => p is TorleTor.QuoteMonitors.BriretoStream).Control.Controls[0];
                Assert.True(ShellTestSupport.WaitFor(() => stream.Items.Count == 1 && stream.Items[0].SubItems[2].Text != "", 10));
                // its row menu offers no Remove: the stream window does not remove instruments
                stream.Items[0].Selected = true;
                stream.ContextMenuStrip.Show(stream, System.Drawing.Point.Empty);
                Assert.Equal(new[] { "Order Book", "Chart", "New Order" }, stream.ContextMenuStrip.Items.Cast<ToolStripItem>().Where(p => p.Visible).Select(p => p.Text));
                stream.ContextMenuStrip.Close();
            }
            finally
            {
                form?.Close();
                form?.Dispose();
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
