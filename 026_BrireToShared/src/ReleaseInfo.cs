/*
 * Holds the data of one release: version, date, notes and two download URIs, Url86 and Url64,
 * which only code in this assembly can create or set.
 */
using System;

namespace BrireTo.Shared
{
    public class NoteInfo
    {
        internal NoteInfo()
        {
        }

        public string Text { get; internal set; }
    }

    public class ReleaseInfo
    {
        internal ReleaseInfo()
        {
        }

        public Version Version { get; internal set; }
        public DateTime Date { get; internal set; }

        public NoteInfo[] Notes { get; internal set; }

        public Uri Url86 { get; internal set; }
        public Uri Url64 { get; internal set; }
    }
}
