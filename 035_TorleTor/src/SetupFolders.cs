/*
 * Adds a Solutions folder under Documents and a Templates folder under Base to the shared setup
 * folders; each access builds a new DirectoryInfo.
 */
using System.IO;
using BrireTo.Installation;
using BrireTo.Shared;

namespace TorleTor
{
    class SetupFolders : BrireTo.Shared.SetupFolders
    {
        public DirectoryInfo Solutions => new DirectoryInfo(Path.Combine(Documents.FullName, "Solutions"));
        public DirectoryInfo Templates => new DirectoryInfo(Path.Combine(Base.FullName, "Templates"));
    }
}
