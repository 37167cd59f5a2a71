/*
 * FIX provider built on the QuickFIX base class. The constructor wires in XFFIXApplication and
 * sets the provider id and display text, then InitSettings selects FIX 4.4, the FIX44_XF.xml data
 * dictionary and a 30-second heartbeat. Sessions use XFFIXSessionInfo.
 */
using System;
using BrireTo.FIXApplication;

namespace BrireTo.XF
{
    public class XFFIX : QuickFIXProvider, IDataProvider, IProvider, IExecutionProvider, IInstrumentProvider
    {
        public const int FeatureSetVersion = 93635;
        public const int Currency2 = 9362;
        public const int PipSize = 9361;

        public XFFIX(Framework framework) : base(framework, new XFFIXApplication())
        {
            id = 57;
            name = "Xenfin FIX";
            description = "Xenfin FIX";
            url = "http://www.xenfin.com/";
            InitSettings();
        }

        protected override Type SessionInfoType => typeof(XFFIXSessionInfo);

        private void InitSettings()
        {
            BeginString = "FIX.4.4";
            DataDictionary = "FIX44_XF.xml";

            HeartBtInt = TimeSpan.FromSeconds(30);
        }
    }
}
