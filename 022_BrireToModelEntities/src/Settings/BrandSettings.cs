/*
 * Holds branding values: a long and a short brand name, and four host URLs. Only the two names and
 * AppHostUrl are null-checked; the primary, secondary and tertiary URLs may be null.
 */
using EnsureThat;
#pragma warning disable 8632

namespace BrireTo.Model.Entities.Settings
{
    public record BrandSettings
    {
        public BrandSettings(
            string brandNameLong,
            string brandNameShort,
            string appHostUrl,
            string appHostUrlPrimary,
            string appHostUrlSecondary,
            string appHostUrlTertiary)
        {
            EnsureArg.IsNotNull(brandNameLong, nameof(brandNameLong));
            EnsureArg.IsNotNull(brandNameShort, nameof(brandNameShort));
            EnsureArg.IsNotNull(appHostUrl, nameof(appHostUrl));

            this.BrandNameLong = brandNameLong;
            this.BrandNameShort = brandNameShort;
            this.AppHostUrl = appHostUrl;
            this.AppHostUrlPrimary = appHostUrlPrimary;
            this.AppHostUrlSecondary = appHostUrlSecondary;
            this.AppHostUrlTertiary = appHostUrlTertiary;
        }

        /// <summary>
        /// Leaves every property at its default, null for these strings.
        /// </summary>
        protected BrandSettings() { }

        public string BrandNameLong { get; private set; }

        public string BrandNameShort { get; private set; }

        public string AppHostUrl { get; private set; }

        /// <summary>
        /// Not guarded in the constructor, so this and the two URLs below can be null even on a
        /// populated instance.
        /// </summary>
        public string AppHostUrlPrimary { get; private set; }

        public string AppHostUrlSecondary { get; private set; }

        public string AppHostUrlTertiary { get; private set; }
    }
}
