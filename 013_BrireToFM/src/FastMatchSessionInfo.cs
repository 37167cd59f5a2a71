/*
 * Adds a password to the taker session settings, shown masked under Connection; it defaults to
 * empty, so no Password field is sent.
 */
using BrireTo.FIXBaseProviders.Sessions;
using System.ComponentModel;

namespace BrireTo.FM
{
    public class FastMatchSessionInfo : TakerSessionInfo
    {
        [PasswordPropertyText(true)]
        [Category("Connection")]
        public string Password { get; set; }


        public FastMatchSessionInfo()
        {
            Password = string.Empty;
        }
    }
}
