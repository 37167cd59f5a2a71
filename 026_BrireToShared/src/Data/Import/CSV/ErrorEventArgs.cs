/*
 * Read-only payload describing one parse error: the file, the raw line text, a message, and the
 * row and column where it arose. Every value is fixed by the constructor and exposed through
 * getters only.
 */
using System;
using System.IO;

namespace BrireTo.Shared.Data.Import.CSV
{
    internal class ErrorEventArgs : EventArgs
    {
        private FileInfo file;
        private string line;
        private string message;
        private int row;
        private int column;

        /// <summary>
        /// Values are stored exactly as given without any checks, so a null file, line or message
        /// passes straight through to handlers.
        /// </summary>
        public ErrorEventArgs(FileInfo file, string line, string message, int row, int column)
        {
            this.file = file;
            this.line = line;
            this.message = message;
            this.row = row;
            this.column = column;
        }

        public FileInfo File
        {
            get
            {
                return file;
            }
        }

        public string Line
        {
            get
            {
                return line;
            }
        }

        public string Message
        {
            get
            {
                return message;
            }
        }

        public int Row
        {
            get
            {
                return row;
            }
        }

        public int Column
        {
            get
            {
                return column;
            }
        }
    }
}
