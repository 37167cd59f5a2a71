/*
 * Sets up a FIX provider that serves as data, execution and instrument provider. The constructor
 * hands the base class the application object that handles the broker protocol, then sets FIX 4.4
 * defaults, a data dictionary path and a 30-second heartbeat. SessionInfoType tells the base which
 * settings class to create for each session.
 */
using BrireTo;
using BrireTo.FIXProvider;
using System;
using System.ComponentModel;

namespace BrireTo.FXCM
{
    public class FXCMFIX : FIXProvider.FIXProvider, IDataProvider, IExecutionProvider, IInstrumentProvider
    {
        #region Constructors
        public FXCMFIX(Framework framework)
            : base(framework, new FXCMFIXApplication())
        {
            id = 58;
            name = "FXCM_TS";
            description = "Forex Capital Markets FIX Adapter";
            url = "https://www.fxcm.com/";

            // Default values
            BeginString = "FIX.4.4";
            DataDictionary = "FIX\\FIXFXCM10.xml";
            HeartBtInt = TimeSpan.FromSeconds(30);
        }
        #endregion

        #region Properties
        protected override Type SessionInfoType { get { return typeof(FXCM.FXCMFIXSessionInfo); } }

        /// <summary>
        /// Index into an instrument's Fields array where ParseSecurityList stores each symbol's
        /// contract multiplier; when unset, the int default 0 is used.
        /// </summary>
        [Category("Settings - Storage")]
        [Description("Number of instrument's field which will be used to store multiplier")]
        [DefaultValue(DefaultMultipierFieldNum)]
        public int MultipierFieldNum { get; set; }

        const int DefaultMultipierFieldNum = 0;
        #endregion
    }
}
