/*
 * Holds one session's network address and login for the multi provider, starting from localhost
 * and port 2001. Its inherited Type decides whether these values go to the data connection or the
 * execution connection.
 */
using System.Collections.Generic;
using System.ComponentModel;
using BrireTo.Multi;

namespace BrireTo.ST {
    public class SessionInfo : TypedSessionInfo {
        #region Constants
        public const string CATEGORY_NETWORK = "Network";
        public const string CATEGORY_LOGIN = "Login";

        public const string DEFAULT_HOST = "localhost";
        public const int DEFAULT_PORT = 2001;
        #endregion

        public SessionInfo() {
            Host = DEFAULT_HOST;
            Port = DEFAULT_PORT;
        }

        #region Properties
        [Category(CATEGORY_NETWORK), DefaultValue(DEFAULT_HOST)]
        public string Host { get; set; }

        [Category(CATEGORY_NETWORK), DefaultValue(DEFAULT_PORT)]
        public int Port { get; set; }

        [Category(CATEGORY_LOGIN)]
        public string Username { get; set; }

        [Category(CATEGORY_LOGIN), PasswordPropertyText(true)]
        public string Password { get; set; }
        #endregion

        public override List<string> VerifySettings() {
            List<string> errors = new List<string>();

            // Valid ports are 1 to 65535, so 0 or 70000 adds one error. Host and credentials are
            // not checked, and an empty list means the settings pass.
            if (Port < 1 || Port > 0xFFFF) {
                errors.Add("Wrong port number.");
            }

            return errors;
        }

        public override string ToString() {
            return ToString(Username);
        }
    }
}
