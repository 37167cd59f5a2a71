/*
 * The root folder of a package, named at construction. It gives typed lookups of the entries every
 * package uses: the startup assembly file, the configuration file and named solution folders.
 */
using System.IO.Compression;

namespace BrireTo.Shared.QuantTrader
{
    public class Package : PackageFolder
    {
        #region Constants

        /// <summary>
        /// These are the package file extension and the fixed entry names for the startup assembly
        /// and configuration XML, which are looked up at the package root.
        /// </summary>
        public const string FILE_EXTENSION = ".qtp2";
        public const string FILE_STARTUP_ASSEMBLY = "startupAssemblyFile.xml";
        public const string FILE_CONFIGURATION = "configurationFile.xml";

        #endregion

        #region Constructors

        public Package(string name)
        {
            // Initialize
            base.Name = name;
        }

        #endregion

        #region Properties

        public string PackageName
        {
            get { return base.Name; }
        }

        #endregion

        #region Methods

        public SolutionFolder GetSolutionFolder(string folderName)
        {
            return GetEntry<SolutionFolder>(folderName);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Both lookups go through GetEntry with the fixed root-level names, asking for the typed
        /// entry class.
        /// </summary>
        public StartupAssebmlyFile StartupAssembly
        {
            get { return GetEntry<StartupAssebmlyFile>(FILE_STARTUP_ASSEMBLY); }
        }

        public ConfigurationFile ConfigurationFile
        {
            get { return GetEntry<ConfigurationFile>(FILE_CONFIGURATION); }
        }

        #endregion
    }
}
