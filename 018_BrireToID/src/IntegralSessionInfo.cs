/*
 * Extends the base session settings with three logon fields grouped under the Logon category, and
 * adds a check that reports one error for each of them left blank or whitespace.
 */
using BrireTo.FIXApplication;
using System.ComponentModel;

namespace BrireTo.ID
{
    internal class IntegralSessionInfo : SessionInfo
    {
        public IntegralSessionInfo()
        {
            // All three start as empty strings rather than null, so a new instance fails
            // verification until each one is filled in.
            Username = string.Empty;
            Password = string.Empty;
            SenderSubID = string.Empty;
        }

        [Category("Logon")]
        public string Username { get; set; }

        [Category("Logon")]
        [PasswordPropertyText(true)]
        public string Password { get; set; }

        [Category("Logon")]
        public string SenderSubID { get; set; }

        public override void VerifySettings(SettingErrorList errors)
        {
            base.VerifySettings(errors);

            if (string.IsNullOrWhiteSpace(Username)) AddError(errors, "Username is not set");
            if (string.IsNullOrWhiteSpace(Password)) AddError(errors, "Password is not set");
            if (string.IsNullOrWhiteSpace(SenderSubID)) AddError(errors, "SenderSubID is not set");
        }
    }
}
