namespace TorleTor
{
    /// <summary>
    /// The program's licence manager: from the start it watches the framework's licence and tells
    /// the user of an unlicensed copy or a licence about to expire.
    /// </summary>
    class LicenseManager : BrireTo.Shared.Licensing.LicenseManager
    {
        public LicenseManager()
        {
            EnableLicenseStatusMonitor();
        }
    }
}
