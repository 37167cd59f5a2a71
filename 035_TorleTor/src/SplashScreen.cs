using DevExpress.XtraEditors;
using BrireTo.Installation;
using BrireTo.Shared;
using BrireTo.Shared.QuantController;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TorleTor
{
    class SplashScreen : BrireTo.Shared.Startup.SplashScreen
    {
        public SplashScreen()
        {
            InitializeComponent();

            // Tasks run in the order they are added; loggers need the framework, which needs its
            // assembly and data installed first.
            AddTask("Installing application data...", Task_InstallAppData);
            AddTask("Installing samples...", Task_InstallDocuments);
            AddTask("Installing framework assembly", Task_InstallFrameworkAssembly);
            AddTask("Initializing framework...", Task_InitFramework);
            AddTask("Loading providers...", Task_AddProviders);
            AddTask("Loading loggers...", Task_AddLoggers);
            AddTask("Setting environment variables...", Task_SetEnvironmentVariables);
        }

        private void Task_InstallAppData()
        {
            // Config and data come from separate setup subfolders and go to separate targets.
            InstallFiles(
                new DirectoryInfo(Path.Combine(Global.Setup.Folders.AppDataSetup.ToString(), "config")),
                Global.Setup.Folders.Config
            );
            InstallFiles(
                new DirectoryInfo(Path.Combine(Global.Setup.Folders.AppDataSetup.ToString(), "data")),
                CommonAppDataFolders.Data
            );
        }

        private void Task_InstallDocuments()
        {
            InstallFiles(Global.Setup.Folders.DocumentsSetup, Global.Setup.Folders.Documents);
        }

        private void Task_InstallFrameworkAssembly()
        {
            // The framework and license assemblies are copied next to the user solutions so
            // solutions build against them.
            var files = new[] { "BrireTo.dll", "License.dll" }.Select(p => new FileInfo(Global.Setup.Folders.Base.FullName + "\\" + p)).ToArray();
            // Overwrite keeps the copies in Solutions the same as the installed assemblies after
            // an upgrade.
            InstallFiles(files, Global.Setup.Folders.Solutions, overwrite: true);
        }

        private void Task_InitFramework()
        {
            Global.Framework = new BrireTo.Framework("BrireTo", BrireTo.FrameworkMode.Normal, true, "BriretoDB.exe", false);
            // Stays non-disposable while the application runs; Program turns it back on at exit.
            Global.Framework.IsDisposable = false;
        }

        /// <summary>
        /// Registers the stream provider (47) with its saved settings; the stream server's host and
        /// port in the program's settings, when given, point it at that server.
        /// </summary>
        private void Task_AddProviders()
        {
            var stream = new BrireTo.ST.BriretoStream(Global.Framework);
            Global.Framework.ProviderManager.LoadSettings(stream);
            if (!string.IsNullOrEmpty(Global.AppSettings.StreamHost))
                stream.Host = Global.AppSettings.StreamHost;
            if (Global.AppSettings.StreamPort > 0)
                stream.Port = Global.AppSettings.StreamPort;
            Global.Framework.ProviderManager.AddProvider(stream);

            // IB (4) beside it, with its saved settings; the TWS host and port in the program's
            // settings, when given, point it at that TWS.
            var ib = new BrireTo.IB.IBTWS(Global.Framework);
            Global.Framework.ProviderManager.LoadSettings(ib);
            if (!string.IsNullOrEmpty(Global.AppSettings.TwsHost))
                ib.Host = Global.AppSettings.TwsHost;
            if (Global.AppSettings.TwsPort > 0)
                ib.Port = Global.AppSettings.TwsPort;
            Global.Framework.ProviderManager.AddProvider(ib);

            // Kraken (70) and DriveWealth REST (81) with their saved settings; the first start saves
            // those of Setup/AppData/providers (the stand-ins start.sh starts).
            InstallFiles(new DirectoryInfo(Path.Combine(Global.Setup.Folders.AppDataSetup.FullName, "providers")), AppDataFolders.Config);
            foreach (var provider in new BrireTo.IProvider[] { new BrireTo.KRN.Kraken(Global.Framework), new BrireTo.DW.REST.DriveWealth(Global.Framework) })
            {
                Global.Framework.ProviderManager.LoadSettings(provider);
                Global.Framework.ProviderManager.AddProvider(provider);
            }

            // The stream's multi providers: data and execution each on a session of its own.
            foreach (var multi in new BrireTo.ST.BriretoSTREAMmulti[] { new BrireTo.ST.BriretoSTREAMmulti(Global.Framework), new BrireTo.ST.Providers.BriretoStream1(Global.Framework), new BrireTo.ST.Providers.BriretoStream2(Global.Framework) })
            {
                Global.Framework.ProviderManager.LoadSettings(multi);
                Global.Framework.ProviderManager.AddProvider(multi);
            }

            // The Bloomberg API (74), on its session library.
            var bloomberg = new BrireTo.BBG.API.Bloomberg(Global.Framework);
            Global.Framework.ProviderManager.LoadSettings(bloomberg);
            Global.Framework.ProviderManager.AddProvider(bloomberg);

            // The financial data (68), indicators (67) and Livex (76) APIs.
            AddProviderWithAppSettings(new BrireTo.FIN.FinancialsAPI(Global.Framework));
            AddProviderWithAppSettings(new BrireTo.SI.StatisticalIndicatorAPI(Global.Framework));
            AddProviderWithAppSettings(new BrireTo.LVX.Livex(Global.Framework));
        }

        /// <summary>
        /// Adds the provider with the App.config settings "provider.{id}.{property}" (the stand-ins'
        /// addresses and keys) under its saved settings, which win.
        /// </summary>
        private void AddProviderWithAppSettings(BrireTo.Provider provider)
        {
            var prefix = "provider." + provider.Id + ".";
            var settings = System.Configuration.ConfigurationManager.AppSettings;
            foreach (var key in settings.AllKeys.Where(p => p.StartsWith(prefix)))
            {
                var property = provider.GetType().GetProperty(key.Substring(prefix.Length));
                property?.SetValue(provider, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(settings[key]));
            }
            Global.Framework.ProviderManager.LoadSettings(provider);
            Global.Framework.ProviderManager.AddProvider(provider);
        }

        private void Task_AddLoggers()
        {
            Global.QuantControllerManager = new QuantControllerManager(
                "BrireTo",
                new FileInfo(Path.Combine(Global.Setup.Folders.Config.FullName, "quantcontroller.xml")));
            // The logger forwards framework events to the controller client made just above, so
            // that client must exist first.
            Global.Framework.EventLoggerManager.Add(new BrireTo.PCC.CONTROLLERLogger(Global.Framework, Global.QuantControllerManager.Client));
        }

        private void Task_SetEnvironmentVariables()
        {
            string sdkVersion = Global.AppSettings.SDKVersion;

            bool sdkFound = false;
            // The SDK folder of the dotnet command on the path, the one that builds the solutions.
            var dotnetDir = GetSdkDirectory();
            if (dotnetDir != null && dotnetDir.Exists)
            {
                // The version setting is used as a search pattern, and the highest matching
                // version wins: with a pattern such as 3.1.*, folders 3.1.201 and 3.1.426 give
                // 3.1.426. A folder name that is not a version is skipped.
                var sdkDir = dotnetDir
                    .GetDirectories(sdkVersion, SearchOption.TopDirectoryOnly)
                    .Where(p => Version.TryParse(p.Name, out _))
                    .OrderByDescending(p => new Version(p.Name)).FirstOrDefault();
                if (sdkDir != null && sdkDir.Exists)
                {
                    string msbuildPath = Path.Combine(sdkDir.FullName, "MSBuild.dll");
                    if (File.Exists(msbuildPath))
                    {
                        // MSBUILD_EXE_PATH points MSBuild-based tooling in this process at the
                        // chosen SDK.
                        Environment.SetEnvironmentVariable(@"MSBUILD_EXE_PATH", msbuildPath);
                        Global.MSBuildOptions.SDKVersion = sdkDir.Name;
                        sdkFound = true;
                    }
                }
            }

            // A missing SDK only warns; startup goes on, since only opening and building solutions
            // need it.
            if (!sdkFound)
            {
                // Tasks do not run on the UI thread, so the dialog goes through InvokeUIAction.
                InvokeUIAction(() =>
                {
                    XtraMessageBox.Show(
                        this,
                        $".NET SDK version {sdkVersion} is not installed on the PC.{Environment.NewLine}" +
                        $"You won't be able to open, build and run the solutions.{Environment.NewLine}{Environment.NewLine}" +
                        $"Please, download and install appropriate SDK from https://aka.ms/dotnet-download",
                        "Warning",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning
                    );
                });
            }
        }

        /// <summary>
        /// The folder that dotnet --list-sdks names ("10.0.401 [/usr/share/dotnet/sdk]"); null
        /// when there is no dotnet command or it lists no SDK.
        /// </summary>
        private static DirectoryInfo GetSdkDirectory()
        {
            try
            {
                var info = new ProcessStartInfo("dotnet", "--list-sdks") { UseShellExecute = false, RedirectStandardOutput = true, CreateNoWindow = true };
                using (var process = Process.Start(info))
                {
                    string line = process.StandardOutput.ReadLine();
                    process.WaitForExit();
                    int start = line == null ? -1 : line.IndexOf('[');
                    return start < 0 ? null : new DirectoryInfo(line.Substring(start + 1).TrimEnd(']'));
                }
            }
            catch (Win32Exception)
            {
                return null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "Brireto";
            this.IconOptions.SvgImage = BrireTo.Shared.Properties.Resources.brireto;
        }

        private IContainer components;
    }
}
