/*
 * Holds a mobile app's settings: two association strings, two store strings, and a major, minor
 * and build version. Values are set once through the validating constructor and can afterwards be
 * read by anyone but written only from inside the record.
 */
using EnsureThat;

namespace BrireTo.Model.Entities.Settings
{
    public record MobileSettings
    {
        public MobileSettings(string appleAssociation, string googleAssociation, string appleStore, string googleStore,
                              int appVersionMinor, int appVersionMajor, int appBuild)
        {
            // Each string must be non-null and not whitespace. A failed check throws before any
            // property is assigned, so no half-filled instance results.
            EnsureArg.IsNotNullOrWhiteSpace(appleAssociation, nameof(appleAssociation));
            EnsureArg.IsNotNullOrWhiteSpace(googleAssociation, nameof(googleAssociation));
            EnsureArg.IsNotNullOrWhiteSpace(appleStore, nameof(appleStore));
            EnsureArg.IsNotNullOrWhiteSpace(googleStore, nameof(googleStore));

            AppleAssociation = appleAssociation;
            GoogleAssociation = googleAssociation;
            AppleStore = appleStore;
            GoogleStore = googleStore;
            AppVersionMinor = appVersionMinor;
            AppVersionMajor = appVersionMajor;
            AppBuild = appBuild;
        }

        /// <summary>
        /// Runs no checks and leaves the strings null and the numbers zero. Only derived types or
        /// reflection-based tools can call it.
        /// </summary>
        protected MobileSettings()
        {
        }

        public string AppleAssociation { get; private set; }
        public string GoogleAssociation { get; private set; }
        public string AppleStore { get; private set; }
        public string GoogleStore { get; private set; }
        public int AppVersionMinor { get; private set; }
        public int AppVersionMajor { get; private set; }
        public int AppBuild { get; private set; }
    }
}
