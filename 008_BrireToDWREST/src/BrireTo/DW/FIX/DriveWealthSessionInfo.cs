using System;
using System.Collections.Generic;
using System.ComponentModel;

using BrireTo.FIXBaseProviders.Sessions;

namespace BrireTo.DW.FIX
{
    /// <summary>
    /// DriveWealth session info
    /// </summary>
    public class DriveWealthSessionInfo : TakerSessionInfo
    {
        #region {Properties - Attributes}

        /// <summary name="Account">
        /// Provides Account to be used for all Taker messages.
        /// </summary>
        [Category("Settings")]
        public string Account { get; set; }

        /// <summary name="UserId">
        /// Provides UserId to be used for all Taker messages.
        /// </summary>
        [Category("Settings")]
        public string UserId { get; set; }
        #endregion


        #region {Constructor(s)}

        /// <summary>
        /// Class constructor.
        /// </summary>
        public DriveWealthSessionInfo()
            : base()
        {
            // Empty defaults keep the properties non-null; VerifySettings still reports an empty
            // Account as an error.
            this.Account = String.Empty;
            this.UserId = String.Empty;
        }

        #endregion


        #region {Base Overrides}

        /// <summary>
        /// Performs setting verification in order to ensure that applied values are valid
        /// </summary>
        /// <returns></returns>
        public override string[] VerifySettings()
        {
            List<string> errors = new List<string>();

            // Base setting errors come first, then the adapter's own errors.
            errors.AddRange(base.VerifySettings());

            // UserId is optional and is not checked here.
            if (String.IsNullOrEmpty(this.Account)) { errors.Add("Account is not set"); }

            return errors.ToArray();
        }
        #endregion
    }
}
