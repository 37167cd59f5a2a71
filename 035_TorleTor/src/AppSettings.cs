using System.Configuration;

namespace TorleTor
{
    /// <summary>
    /// The program's settings from the appSettings of TorleTor.exe.config; a missing key leaves
    /// the default.
    /// </summary>
    class AppSettings
    {
        public AppSettings()
        {
            var settings = ConfigurationManager.AppSettings;
            SDKVersion = settings["SDKVersion"] ?? SDKVersion;
            StreamHost = settings["StreamHost"];
            if (int.TryParse(settings["StreamPort"], out int port))
                StreamPort = port;
            TwsHost = settings["TwsHost"];
            if (int.TryParse(settings["TwsPort"], out int twsPort))
                TwsPort = twsPort;
        }

        /// <summary>
        /// The .NET SDK folder pattern the splash screen looks for, e.g. 10.0.*.
        /// </summary>
        public string SDKVersion { get; set; } = "10.0.*";

        /// <summary>
        /// Host and port of the stream server (provider 47); null and 0 leave the provider's own.
        /// </summary>
        public string StreamHost { get; set; }
        public int StreamPort { get; set; }

        /// <summary>
        /// Host and port of TWS (provider 4); null and 0 leave the provider's own.
        /// </summary>
        public string TwsHost { get; set; }
        public int TwsPort { get; set; }
    }
}
