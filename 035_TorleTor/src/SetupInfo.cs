/*
 * Setup info built on this program's SetupFolders, exposing them typed so Solutions and Templates
 * are reachable.
 */
using BrireTo.Installation;
using BrireTo.Shared;

namespace TorleTor
{
    class SetupInfo : BrireTo.Shared.SetupInfo
    {
        public SetupInfo() : base(new SetupFolders())
        {
        }

        public new SetupFolders Folders => (SetupFolders)base.Folders;
    }
}
