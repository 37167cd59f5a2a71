/*
 * Holds the per-session settings that the FIX application reads: the TargetSubID header value, the
 * logon credentials, the Account for order messages, and the market data update mode.
 */
using BrireTo.FIXProvider;
using System.ComponentModel;

namespace BrireTo.FXCM
{
    /// <summary>
    /// Members are sent as their integer values, 0 and 1, so their order matters.
    /// </summary>
    public enum MarketDataUpdateType
    {
        FullRefresh,
        IncrementalRefresh
    }

    public class FXCMFIXSessionInfo : FIXSessionInfo
    {
        const MarketDataUpdateType DEFAULT_MD_UPDATE_MODE = MarketDataUpdateType.FullRefresh;

        #region Properties
        [Category("Session ID")]
        [PasswordPropertyText(true)]
        public string TargetSubID { get; set; }

        [Category("Logon")]
        public string Username { get; set; }

        [Category("Logon")]
        [PasswordPropertyText(true)]
        public string Password { get; set; }

        [Category("Logon")]
        public string Account { get; set; }

        /// <summary>
        /// DefaultValue only marks the default for editors; the property already starts as
        /// FullRefresh because that is the enum's zero value.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(DEFAULT_MD_UPDATE_MODE)]
        public MarketDataUpdateType MDUpdateType { get; set; }
        #endregion

        #region Constuctors
        /// <summary>
        /// Constructs default FXCMSessionInfo.
        /// </summary>
        public FXCMFIXSessionInfo()
        {
            // Default values
            TargetSubID = string.Empty;
            Username = string.Empty;
            Password = string.Empty;
        }
        #endregion
    }
}
