/*
 * Extends the shared FIX session settings with a password that is shown masked under Logon and
 * starts empty.
 */
using System.ComponentModel;

using BrireTo.FIXApplication;

namespace BrireTo.TT.FIX
{
	internal class TTSessionInfo : SessionInfo
	{
		[Category("Logon")]
		[Description("Password as associated with this FIX session")]
		[PasswordPropertyText(true)]
		public string Password { get; set; }

		public TTSessionInfo()
		{
			Password = string.Empty;
		}
	}
}
