/*
 * Event payload carrying one integer progress value, set at construction.
 */
using System;

namespace BrireTo.Shared.Data.Import.CSV
{
    internal class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(int progress)
        {
            Progress = progress;
        }

        public int Progress { get; private set; }
    }
}
