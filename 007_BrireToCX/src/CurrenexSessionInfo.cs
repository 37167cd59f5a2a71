/*
 * Adds a logon password, empty by default, which ToAdmin writes onto each outgoing Logon.
 */
using BrireTo.FIXApplication;
using System.ComponentModel;

namespace BrireTo.CX
{
    class CurrenexSessionInfo : SessionInfo
    {
        public CurrenexSessionInfo()
        {
            Password = string.Empty;
        }

        [Category("Logon")]
        [PasswordPropertyText(true)]
        public string Password { get; set; }
    }
}
