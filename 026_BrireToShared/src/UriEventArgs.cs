/*
 * Event arguments carrying a single Uri, set once in the constructor.
 */
using System;

namespace BrireTo.Shared
{
    public class UriEventArgs : EventArgs
    {
        #region Constructors

        public UriEventArgs(Uri uri)
        {
            Uri = uri;
        }

        #endregion

        #region Properties

        public Uri Uri { get; private set; }

        #endregion
    }
}
