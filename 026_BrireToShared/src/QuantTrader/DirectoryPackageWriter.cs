/*
 * Writes a Package out to a folder on disk, recreating its folder tree. Write walks each
 * PackageFolder depth-first, creating a subdirectory per folder entry and a file per file entry.
 * Every entry name is first resolved against its target directory, and names that would land
 * outside it stop the write with an IOException. Subclasses can skip entries by overriding
 * FilterEntry.
 */
using System;
using System.IO;

namespace BrireTo.Shared.QuantTrader
{
    public class DirectoryPackageWriter : PackageWriter
    {
        private DirectoryInfo directory;

        #region Constructors

        public DirectoryPackageWriter(DirectoryInfo directory)
        {
            this.directory = directory;
        }

        #endregion

        #region Methods

        public override void Write(Package package)
        {
            Write(this.directory, package);
        }

        public override void Close()
        {
            // Don't do anything
        }

        /// <summary>
        /// Returning true skips the entry. For a folder, that skips everything beneath it too. By
        /// default nothing is skipped.
        /// </summary>
        protected virtual bool FilterEntry(PackageEntry entry)
        {
            return false;
        }

        private void Write(DirectoryInfo directory, PackageFolder folder)
        {
            foreach (PackageEntry entry in folder.GetEntries())
            {
                if (FilterEntry(entry))
                    continue;

                // Check if it's a folder
                if (entry is PackageFolder)
                {
                    // The returned path is unused. The call runs only for its check, so a folder
                    // name such as "..\x" throws before CreateSubdirectory can make a directory
                    // outside the target.
                    GetEntryPath(directory, entry.Name);
                    DirectoryInfo subDirectory = directory.CreateSubdirectory(entry.Name);
                    Write(subDirectory, (PackageFolder)entry);
                }

                // Check if it's a file
                if (entry is PackageFile)
                    File.WriteAllBytes(GetEntryPath(directory, entry.Name), ((PackageFile)entry).Data);
            }
        }

        /// <summary>
        /// Resolves name under directory and rejects anything that leaves it. For example, base
        /// C:\out with "a.txt" gives C:\out\a.txt, but "..\b.txt" resolves to C:\b.txt, which does
        /// not start with "C:\out\" and throws.
        /// </summary>
        private static string GetEntryPath(DirectoryInfo directory, string name)
        {
            string basePath = Path.GetFullPath(directory.FullName);
            // The trailing separator keeps a sibling such as C:\outside from passing the prefix
            // test for base C:\out. A base that already ends in a separator, such as a drive root,
            // is used as is.
            string prefix = basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? basePath : basePath + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(basePath, name));

            if (!fullPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                throw new IOException($"Package entry '{name}' resolves outside of the target folder.");

            return fullPath;
        }

        #endregion
    }
}
