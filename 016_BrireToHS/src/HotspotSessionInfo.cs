/*
 * Session settings adding logon credentials for every session and a SenderSubID for trading
 * sessions, which HotspotApplication copies into Logon messages.
 */
using BrireTo.FIXApplication;
using System;
using System.ComponentModel;

namespace BrireTo.HS
{
    class HotspotSessionInfo : SessionInfo
    {
        public HotspotSessionInfo()
            : base()
        {
            this.Username = string.Empty;
            this.Password = string.Empty;
            this.SenderCompID = string.Empty;
        }

        /// <summary>
        /// Category groups these under Logon in a property grid; PasswordPropertyText masks the
        /// password.
        /// </summary>
        [Category("Logon")]
        public string Username { get; set; }

        [Category("Logon")]
        [PasswordPropertyText(true)]
        public string Password { get; set; }

        [Category("Logon")]
        public string SenderSubID { get; set; }

        /// <summary>
        /// Null or empty values count as missing; SenderSubID is required only for trading
        /// sessions, the only ones that send it.
        /// </summary>
        public override void VerifySettings(SettingErrorList errors)
        {
            base.VerifySettings(errors);
            if (string.IsNullOrEmpty(this.Username))
                this.AddError(errors, "Username is not set", new object[0]);

            if (string.IsNullOrEmpty(this.Password))
                this.AddError(errors, "Password is not set", new object[0]);

            if (this.Type == SessionType.Trading && string.IsNullOrEmpty(this.SenderSubID))
                this.AddError(errors, "SenderSubID is not set", new object[0]);
        }
    }
}
