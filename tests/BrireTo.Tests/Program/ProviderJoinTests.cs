/*
 * Runs the splash screen's framework and provider tasks through reflection against a local
 * LivexServer, with an empty config folder. It then checks the providers registered and their
 * settings. Provider 76's settings are saved between the two tasks, so the provider task finds
 * them. The framework, server and environment are put back in finally, even when an assertion
 * fails.
 */
using System;
using System.IO;
using System.Reflection;
using BrireTo.LVX;
using BrireTo.Tests.Shell;
using ProviderServers;
using TorleTor;
using Xunit;

namespace BrireTo.Tests.Program
{
    [Collection("Shell")]
    public class ProviderJoinTests
    {
        /// <summary>
        /// The splash screen adds providers 68, 67 and 76 beside 47, each with the App.config
        /// settings under its saved ones; provider 76 then connects to its stand-in.
        /// </summary>
        [Fact]
        public void TheSplashAddsTheProvidersWithAppConfigSettingsUnderSavedOnes()
        {
            var server = new LivexServer(0, 0, "BrireTo", "BrireTo", new Market());
            server.Start();
            string configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            // The old value is kept and restored in finally, so settings saved here reach neither
            // other runs nor the user's own folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ShellTestSupport.NewTempFolder().FullName);
            try
            {
                TorleTor.Global.Setup = new TorleTor.SetupInfo();
                TorleTor.Global.AppSettings = new AppSettings { StreamHost = "127.0.0.1", StreamPort = 1 };
                var splash = new TorleTor.SplashScreen();
                typeof(TorleTor.SplashScreen).GetMethod("Task_InitFramework", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(splash, null);
                var manager = TorleTor.Global.Framework.ProviderManager;
                // Saved after Task_InitFramework has made the framework and before
                // Task_AddProviders runs. Key and the server's address come from here.
                // QuoteUpdateInterval, not set here, is expected to be 300.
                manager.SaveSettings(new Livex(TorleTor.Global.Framework) { BaseURI = "http://127.0.0.1:" + server.Port, OrderPushServicePort = server.PushPort, Key = "BrireTo", Secret = "BrireTo" });
                typeof(TorleTor.SplashScreen).GetMethod("Task_AddProviders", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(splash, null);
                splash.Dispose();

                Assert.IsType<BrireTo.FIN.FinancialsAPI>(manager.GetProvider(68));
                Assert.Equal("http://127.0.0.1:1/", Assert.IsType<BrireTo.SI.StatisticalIndicatorAPI>(manager.GetProvider(67)).RestURL);
                var livex = Assert.IsType<Livex>(manager.GetProvider(76));
                Assert.Equal("BrireTo", livex.Key);
                Assert.Equal(300, livex.QuoteUpdateInterval);
                // Succeeds only if the saved BaseURI and push port reach the running server.
                Assert.True(livex.Connect(5000));
            }
            finally
            {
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
