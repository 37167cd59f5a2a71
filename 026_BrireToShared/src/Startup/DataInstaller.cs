/*
 * Copies setup data into a destination folder, either as a whole directory tree or as a flat list
 * of files. The tree form first collects every file's path relative to the source, then copies
 * each to the same relative path under the destination. It creates missing directories and never
 * replaces a file that already exists. The list form copies by file name only and can overwrite.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BrireTo.Shared.Startup
{
    public class DataInstaller
    {
        #region Constructors

        public DataInstaller()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Directories are created only when a file needs them, so empty source folders are not
        /// recreated.
        /// </summary>
        public void Install(DirectoryInfo srcDirectory, DirectoryInfo dstDirectory)
        {
            // Get files
            var fileNames = this.GetFileNames(srcDirectory, new string[0]);

            // Copy files
            foreach (var fileName in fileNames)
            {
                // Source file
                var srcFile = new FileInfo(Path.Combine(srcDirectory.FullName, fileName));

                // Destine file
                var dstFile = new FileInfo(Path.Combine(dstDirectory.FullName, fileName));

                // Check if directory exists
                if (dstFile.Directory.Exists)
                {
                    // An existing destination file is left as is. Installing again therefore keeps
                    // any edits the user made.
                    if (!dstFile.Exists)
                        File.Copy(srcFile.FullName, dstFile.FullName);
                }
                else
                {
                    // Create directory
                    dstFile.Directory.Create();

                    // Copy
                    File.Copy(srcFile.FullName, dstFile.FullName);
                }
            }
        }

        /// <summary>
        /// Each file goes directly into dstDirectory under its own name, and source subfolders are
        /// not kept. If one copy throws, ForEach stops and later files are not copied.
        /// </summary>
        public void Install(FileInfo[] srcFiles, DirectoryInfo dstDirectory, bool overwrite)
        {
            Array.ForEach(srcFiles, srcFile =>
            {
                // Destine file
                var dstFile = new FileInfo(Path.Combine(dstDirectory.FullName, srcFile.Name));

                // Check if directory exists
                if (dstFile.Directory.Exists)
                {
                    // The non-short-circuit | evaluates both sides. A copy happens when the file
                    // is missing or when overwrite is true, and passing true to File.Copy lets it
                    // replace the existing file.
                    if (!dstFile.Exists | overwrite)
                    {
                        // Copy
                        File.Copy(srcFile.FullName, dstFile.FullName, true);
                    }
                }
                else
                {
                    // Create directory
                    dstFile.Directory.Create();

                    // Copy
                    File.Copy(srcFile.FullName, dstFile.FullName);
                }
            });
        }

        /// <summary>
        /// Returns paths relative to the starting directory, built from the accumulated segments.
        /// For example, a.txt at the root and b.txt in sub give "a.txt" and "sub\b.txt". Files are
        /// listed before the contents of subfolders.
        /// </summary>
        private string[] GetFileNames(DirectoryInfo directory, string[] path)
        {
            List<string> fileNames = new List<string>();
            foreach (FileInfo file in directory.GetFiles())
            {
                // Copy path, add file name, and add it
                List<string> filePath = new List<string>(path);
                filePath.Add(file.Name);
                fileNames.Add(Path.Combine(filePath.ToArray()));
            }
            foreach (DirectoryInfo subDirectory in directory.GetDirectories())
            {
                // Copy path, add directory, and call this method recursively
                List<string> subDirectoryPath = new List<string>(path);
                subDirectoryPath.Add(subDirectory.Name);
                fileNames.AddRange(GetFileNames(subDirectory, subDirectoryPath.ToArray()));
            }

            // Normal return
            return fileNames.ToArray();
        }

        #endregion
    }
}
