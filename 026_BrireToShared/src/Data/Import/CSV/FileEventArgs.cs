/*
 * Read-only event payload reporting one file's status together with an object count. All three
 * values are set once in the constructor and exposed only through getters.
 */
using System;
using System.IO;

namespace BrireTo.Shared.Data.Import.CSV
{
    internal class FileEventArgs : EventArgs
    {
        private FileInfo file;
        private FileStatus status;
        /// <summary>
        /// The count is whatever the caller supplied; nothing here ties it to Status.
        /// </summary>
        private int objectCount;

        public FileEventArgs(FileInfo file, FileStatus status, int objectCount)
        {
            this.file = file;
            this.status = status;
            this.objectCount = objectCount;
        }

        public FileInfo File
        {
            get
            {
                return file;
            }
        }

        public FileStatus Status
        {
            get
            {
                return status;
            }
        }

        public int ObjectCount
        {
            get
            {
                return objectCount;
            }
        }
    }
}
