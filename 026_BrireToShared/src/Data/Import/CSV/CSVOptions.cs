using System;
using System.Globalization;

namespace BrireTo.Shared.Data.Import.CSV
{
	/// <summary>
	/// Type of separators
	/// </summary>
	enum Separator
	{
		Tab,
		Space, 
		Comma,
		Semicolon
    };

	/// <summary>
	/// Options for importing CSV files.
	/// </summary>
	class CSVOptions
	{
        /// <summary>
        /// Constructor
        /// </summary>
		public CSVOptions()
		{
            // The defaults are a comma separator and no header lines.
            separator = Separator.Comma;
            // en-US is fixed so that parsing does not depend on the machine's culture, e.g. "1.5"
            // reads as one and a half.
            headerLineCount = 0;

            // Initialize with the default culture info
            cultureInfo = new CultureInfo("en-US");
        }

        /// <summary>
        /// Gets/sets the type of separator to use when importing data
        /// </summary>
        public Separator Separator
        {
            set { separator = value; }
            get { return separator; }
        }

        /// <summary>
        /// Gets/sets the number of header lines in the CSV file
        /// </summary>
        public int HeaderLineCount
        {
            // Any int is stored as given; no range is enforced here.
            set { headerLineCount = value; }
            get { return headerLineCount; }
        }

        /// <summary>
        /// Gets/sets the cultureinfo to use
        /// </summary>
        public CultureInfo CultureInfo
        {
            get { return cultureInfo; }
            // The setter stores whatever is passed, including null.
            set { cultureInfo = value; }
        }

        /// <summary>
        /// Type of separator to use when importing the file
        /// </summary>
        private Separator separator;
        /// <summary>
        /// Number of header lines in the imported file
        /// </summary>
        private int headerLineCount;
        /// <summary>
        /// Cultureinfo of imported file
        /// </summary>
        private CultureInfo cultureInfo;
    }
}
