/*
 * Reads a package from a ZIP archive stream. Read walks the archive's entries in order, skips
 * directory entries, reads each file's full contents into a byte array, normalises its path and
 * adds it to a Package named after the archive file. Close closes the stream opened by the
 * constructor.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace BrireTo.Shared.QuantTrader
{
    public class ZipPackageReader : PackageReader
    {
        private Stream input;
        private string packageName;

        #region Constructors

        private ZipPackageReader(Stream input)
        {
            // Initialize
            this.input = input;
            this.packageName = null;
        }

        /// <summary>
        /// Opens the file read-only and takes the package name from the file name without its
        /// extension. For example, "Trend.qtp2" gives a package named "Trend".
        /// </summary>
        public ZipPackageReader(FileInfo file) : this(new FileStream(file.FullName, FileMode.Open, FileAccess.Read))
        {
            // Get package name
            this.packageName = Path.GetFileNameWithoutExtension(file.Name);
        }

        #endregion

        #region Methods

        public override Package Read()
        {
            // Create package
            Package package = new Package(this.packageName);

            // Create ZIP input stream
            ZipInputStream zipStream = new ZipInputStream(this.input);

            // Get entry
            ZipEntry entry = null;
            while ((entry = zipStream.GetNextEntry()) != null)
            {
                // Check if it's a file
                if (!entry.IsDirectory)
                {
                    // Read entry data
                    byte[] data = new byte[entry.Size];
                    // The loop asks for the remaining byte count until Read returns 0. For
                    // example, with size 10, reads of 6 and then 4 give index 10 and total 0, and
                    // the next read returns 0 and ends the loop.
                    int index = 0;
                    int total = data.Length;
                    int bytes;
                    do
                    {
                        bytes = zipStream.Read(data, index, total);
                        index += bytes;
                        total -= bytes;
                    }
                    while (bytes > 0);

                    // Fix file path
                    string path = entry.Name;
                    // ZIP names use '/'. Converting to '\' and trimming leading and trailing
                    // separators keeps AddEntry from producing empty folder or file names at the
                    // ends.
                    path = path.Replace('/', '\\');
                    path = path.Trim('\\');

                    // Create entry
                    AddEntry(package, path, data);
                }
            }

            // Return package
            return package;
        }

        public override void Close()
        {
            this.input.Close();
        }

        #endregion
    }
}
