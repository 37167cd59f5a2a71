using BrireTo.FIXBaseProviders.Sessions;
using System.ComponentModel;

namespace BrireTo.XOH
{
    /// <summary>
    /// Adds a logon password to the taker session settings.
    /// </summary>
    public class XOpenHubSessionInfo : TakerSessionInfo
    {
        [Category("Connection")]
        [PasswordPropertyText(true)]
        public string Password { get; set; }

        public XOpenHubSessionInfo()
        {
            // Starting empty means the logon carries no Password field until one is set.
            Password = string.Empty;
        }
    }
}
