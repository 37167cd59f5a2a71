/*
 * Runs the program's start-up the way the splash screen does and checks that it registers the
 * IBTWS provider as provider 4, beside provider 47, with the host and port from the application
 * settings. It then connects to a TwsServer server running on a port the system picks. Global
 * state is set beforehand and torn down in finally, whatever the outcome.
 */
using System.IO;
using System.Reflection;
using BrireTo.IB;
using TorleTor;
using Xunit;

namespace BrireTo.Tests.IB
{
    /// <summary>
    /// Tests in the Shell collection share TorleTor.Global and do not run in parallel with each
    /// other.
    /// </summary>
    [Collection("Shell")]
    public class ProgramTests
    {
        /// <summary>
        /// The splash screen registers provider 4 beside 47, pointed by the program's settings at
        /// the TWS, and it connects there.
        /// </summary>
        [Fact]
        public void SplashScreenRegistersTheIBProviderPointedAtTheSettingsTws()
        {
            var server = new TwsServer.Server(new TwsServer.Settings { Port = 0 });
            server.Start();
            try
            {
                // The config folder has to exist before the splash tasks run.
                TorleTor.Global.Setup = new TorleTor.SetupInfo();
                TorleTor.Global.AppSettings = new AppSettings { TwsHost = "127.0.0.1", TwsPort = server.Port };
                Directory.CreateDirectory(TorleTor.Global.Setup.Folders.Config.FullName);
                var splash = new TorleTor.SplashScreen();
                foreach (var task in new[] { "Task_InitFramework", "Task_AddProviders" })
                    typeof(TorleTor.SplashScreen).GetMethod(task, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(splash, null);
                splash.Dispose();

                var provider = (IBTWS)TorleTor.Global.Framework.ProviderManager.GetProvider(4);
                Assert.Equal(("127.0.0.1", server.Port), (provider.Host, provider.Port));
                Assert.NotNull(TorleTor.Global.Framework.ProviderManager.GetProvider(47));
                Assert.True(provider.Connect(5000));
            }
            finally
            {
                if (TorleTor.Global.Framework != null)
                {
                    // IsDisposable is set before Dispose is called on the global framework.
                    TorleTor.Global.Framework.IsDisposable = true;
                    TorleTor.Global.Framework.Dispose();
                }
                server.Stop();
            }
        }
    }
}
