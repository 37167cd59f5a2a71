/*
 * Builds a Package from a folder on disk. Every file below the folder, at any depth, becomes an
 * entry whose path is relative to that folder. The package takes the folder's name.
 */
using System.IO;

namespace BrireTo.Shared.QuantTrader
{
    public class DirectoryPackageReader : PackageReader
    {
        private DirectoryInfo directory;

        #region Constructors

        public DirectoryPackageReader(DirectoryInfo directory)
        {
            this.directory = directory;
        }

        #endregion

        #region Methods

        public override Package Read()
        {
            // Create package
            Package package = new Package(this.directory.Name);

            // Read files
            foreach (FileInfo file in this.directory.GetFiles("*.*", SearchOption.AllDirectories))
            {
                // The extra 1 skips the separator after the base folder. For example, base C:\pkg
                // and file C:\pkg\src\a.py give "src\a.py", which AddEntry splits into folders.
                string path = file.FullName.Substring(this.directory.FullName.Length + 1);

                // Create file
                byte[] data = File.ReadAllBytes(file.FullName);

                // Create entry
                AddEntry(package, path, data);
            }

            // Return package
            return package;
        }

        /// <summary>
        /// Read opens and closes each file itself through File.ReadAllBytes, so no handle is left
        /// for Close to release.
        /// </summary>
        public override void Close()
        {
            // Don't do anything
        }

        #endregion
    }
}
