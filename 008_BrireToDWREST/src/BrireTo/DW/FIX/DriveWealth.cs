/*
 * Defines a DriveWealth execution provider that connects over FIX as the initiator and hands a new
 * DriveWealthApplication to the taker base class to handle its messages.
 */
using BrireTo.FIXBaseProviders;
using BrireTo.FIXBaseProviders.Constants;

namespace BrireTo.DW.FIX
{
    /// <summary>
    /// DriveWealth FIX execution provider.
    /// </summary>
    public class DriveWealth : FixTakerProvider<DriveWealthApplication, DriveWealthSessionInfo>, IExecutionProvider, IProvider
    {
        #region {Constructor(s)}

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="framework">Framework</param>
        public DriveWealth(Framework framework)
            : base(framework, new DriveWealthApplication(), FixConnectionType.Initiator)
        {
            this.name = "DriveWealth_FIX";
            this.description = "Drive Wealth FIX Adapter";
            this.url = "https://drivewealth.com/";
            // This version string pairs with the FIX 4.2 data dictionary path on the next line.
            this.BeginString = "FIX.4.2";
            this.DataDictionary = "FIX\\FIX42_DW.xml";
        }

        #endregion
    }
}
