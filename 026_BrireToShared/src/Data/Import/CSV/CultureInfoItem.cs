using System.Globalization;

namespace BrireTo.Shared.Data.Import.CSV
{
    /// <summary>
    /// Represents a loaded culture info
    /// </summary>
    class CultureInfoItem
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cultureInfo">Information about the culture</param>
        public CultureInfoItem(CultureInfo cultureInfo)
        {
            // Initialize
            this.cultureInfo = cultureInfo;
        }

        /// <summary>
        /// Gets information about the culture
        /// </summary>
        public CultureInfo CultureInfo
        {
            get
            {
                return cultureInfo;
            }
        }

        /// <summary>
        /// Returns a string representation of this object
        /// </summary>
        public override string ToString()
        {
            // Windows Forms lists and combo boxes show items through ToString, so this is the text
            // the user sees. A null culture throws here.
            return cultureInfo.DisplayName;
        }

        /// <summary>
        /// Information about the culture
        /// </summary>
        private CultureInfo cultureInfo;
    }
}
