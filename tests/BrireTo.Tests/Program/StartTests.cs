using System;
using System.Linq;
using System.Reflection;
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
        /// The splash screen's framework and provider tasks, then the main form: it opens the six
        /// default windows and connects provider 47 to the stream server stand-in.
        /// </summary>
        [Fact]
        public void MainFormOpensTheDefaultWindowsWithTheStreamProviderConnected()
        {
            var server = new Server(new Settings { Port = 0, QuoteIntervalMs = 50 });
            server.Start();
            MainForm form = null;
            try
            {
                TorleTor.Global.Setup = new TorleTor.SetupInfo();
                TorleTor.Global.AppSettings = new AppSettings { StreamHost = "127.0.0.1", StreamPort = server.Port };
                TorleTor.Global.MSBuildOptions = new MSBuildOptions();
                System.IO.Directory.CreateDirectory(TorleTor.Global.Setup.Folders.Config.FullName);
                var splash = new TorleTor.SplashScreen();
                foreach (var task in new[] { "Task_InitFramework", "Task_AddProviders" })
                    typeof(TorleTor.SplashScreen).GetMethod(task, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(splash, null);
                splash.Dispose();

                form = new MainForm();
                form.Show();
                Assert.True(ShellTestSupport.WaitFor(() => TorleTor.Global.DockManager != null && TorleTor.Global.DockManager.GetDockControls().Length >= 6, 30));

                var windows = TorleTor.Global.DockManager.GetDockControls().Select(p => p.GetType().Name).ToArray();
                Assert.Equal(new[] { "BriretoStream", "InstrumentListWindow", "OrderManagerWindow", "PersistentPortfolioWindow", "ProviderListWindow", "StartPageWindow" },
                    windows.OrderBy(p => p, StringComparer.Ordinal));
                Assert.Equal(ProviderStatus.Connected, TorleTor.Global.Framework.ProviderManager.GetProvider(47).Status);
                var providers = (ProviderListWindow)TorleTor.Global.DockManager.GetDockControls().Single(p => p is ProviderListWindow);
                Assert.True(ShellTestSupport.WaitFor(() => providers.GetStatusText(47) == "Connected", 5));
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
            }
        }
    }
}
