/*
 * Writes a package as a ZIP archive. The archive is built completely in memory, finished, and then
 * copied to the output stream in one write, so nothing reaches the output until the whole package
 * has been packed. Close closes the output stream that was given to the constructor.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace BrireTo.Shared.QuantTrader
{
    public class ZipPackageWriter : PackageWriter
    {
        private Stream output;

        #region Constructors

        public ZipPackageWriter(Stream output)
        {
            // Initialize
            this.output = output;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Finish must run before WriteTo: it completes the archive's closing records in the memory
        /// stream, and without it the copied bytes would not be a complete ZIP.
        /// </summary>
        public override void Write(Package package)
        {
            // Create memory stream to write
            MemoryStream memoryStream = new MemoryStream();

            // Create ZIP output stream
            ZipOutputStream zipStream = new ZipOutputStream(memoryStream);

            // Write entries
            WriteFolder(zipStream, string.Empty, package);

            // Finish ZIP
            zipStream.Finish();

            // Copy from memory stream to output stream
            memoryStream.WriteTo(this.output);
        }

        public override void Close()
        {
            this.output.Close();
        }

        /// <summary>
        /// Each file becomes one ZIP entry under its folder path, and each folder is written by
        /// recursing with its path extended. Entries are written in the order GetEntries returns
        /// them, and an empty folder produces no entry.
        /// </summary>
        private void WriteFolder(ZipOutputStream zipStream, string path, PackageFolder folder)
        {
            foreach (PackageEntry entry in folder.GetEntries())
            {
                // Check if it's a file
                if (entry is PackageFile)
                {
                    // Put next entry
                    zipStream.PutNextEntry(new ZipEntry(CombinePath(path, entry.Name)));

                    // Write data
                    byte[] data = ((PackageFile)entry).Data;
                    zipStream.Write(data, 0, data.Length);

                    // Close entry
                    zipStream.CloseEntry();
                }

                // Check if it's a folder
                if (entry is PackageFolder)
                {
                    // Call this method
                    WriteFolder(zipStream, CombinePath(path, entry.Name), (PackageFolder)entry);
                }
            }
        }

        /// <summary>
        /// Root-level entries have no prefix. Deeper ones are joined with the platform separator,
        /// so "src" and "a.py" give "src\a.py" on Windows.
        /// </summary>
        private string CombinePath(string path, string name)
        {
            if (path == string.Empty)
                return name;

            return Path.Combine(path, name);
        }

        #endregion
    }
}
