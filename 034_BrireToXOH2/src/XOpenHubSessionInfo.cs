/*
 * Adds a password to the taker session settings; the application sends it in the outgoing Logon.
 */
using System.ComponentModel;
using BrireTo.FIXBaseProviders.Sessions;

namespace BrireTo.XOH2
{
    public class XOpenHubSessionInfo : TakerSessionInfo
    {        
        [Category("Connection")]
        [PasswordPropertyText(true)]
        public string Password { get; set; }
        public XOpenHubSessionInfo()
        {
            // An empty default means the Logon is sent without a Password field.
            Password = string.Empty;
        }        
    }
}
