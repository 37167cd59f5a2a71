/*
 * Holds the settings of one FIX session: logon credentials, the trading account, and market-data
 * depth and update type. They are grouped by category for a property editor, with defaults of full
 * book and incremental refresh. Validation adds an error when the username or password is empty.
 */
using BrireTo.FIXApplication;
using System.ComponentModel;

namespace BrireTo.XF
{
    /// <summary>
    /// Values are cast to int and sent as the FIX MarketDepth, where 0 asks for the full book and 1
    /// for top of book.
    /// </summary>
    enum MarketDepthMode
    {
        FullBook = 0,
        TopOfBook = 1
    }

    /// <summary>
    /// Values are cast to int and sent as the FIX MDUpdateType: 0 for full refresh, 1 for
    /// incremental.
    /// </summary>
    enum UpdateType
    {
        FullRefresh = 0,
        IncrementalRefresh = 1
    }

    class XFFIXSessionInfo : SessionInfo
    {
        public const string CATEGORY_ACCOUNT = "Account";
        const MarketDepthMode DEFAULT_MARKET_DEPTH = MarketDepthMode.FullBook;
        const UpdateType DEFAULT_UPDATE_TYPE = UpdateType.IncrementalRefresh;

        [Category("Logon")]
        public string Username { get; set; }

        [Category("Logon")]
        [PasswordPropertyText(true)]
        public string Password { get; set; }

        [Category(CATEGORY_ACCOUNT)]
        public string Account { get; set; }

        [Category("Behavior")]
        [DefaultValue(DEFAULT_MARKET_DEPTH)]
        public MarketDepthMode MarketDepth { get; set; }

        [Category("Behavior")]
        [DefaultValue(DEFAULT_UPDATE_TYPE)]
        public UpdateType UpdateType { get; set; }

        /// <summary>
        /// Strings start empty rather than null, so the validation and trimming checks never meet a
        /// null.
        /// </summary>
        public XFFIXSessionInfo() : base()
        {
            Username = string.Empty;
            Password = string.Empty;
            Account = string.Empty;
            MarketDepth = DEFAULT_MARKET_DEPTH;
            UpdateType = DEFAULT_UPDATE_TYPE;
        }

        public override void VerifySettings(SettingErrorList errors)
        {
            base.VerifySettings(errors);
            if (string.IsNullOrEmpty(Username))
            {
                AddError(errors, $"Username is not set");
            }
            if (string.IsNullOrEmpty(Password))
            {
                AddError(errors, $"Password is not set");
            }
        }
    }
}
