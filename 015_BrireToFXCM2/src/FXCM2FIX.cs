/*
 * Builds a FIX 4.4 provider by passing a custom application to the base provider and naming its
 * session info type. The application drops execution reports whose order status is filled and
 * passes all others to the inherited parser.
 */
using BrireTo.FIXApplication;
using BrireTo.FIXProvider;
using BrireTo.FXCM;
using System;

namespace BrireTo.FXCM2
{
    public class FXCM2FIX : FIXProvider.FIXProvider, IDataProvider, IExecutionProvider, IInstrumentProvider
    {
        public FXCM2FIX(Framework framework) : base(framework, new FXCM2FIXApplication())
        {
            id = 80;
            name = "FXCM_TS2";
            description = "Forex Capital Markets FIX Adapter";
            url = "https://www.fxcm.com/";

            // Session settings are the FIX version, a relative data dictionary path and a
            // 30-second heartbeat interval.
            BeginString = "FIX.4.4";
            DataDictionary = @"FIX\FIXFXCM10.xml";
            HeartBtInt = TimeSpan.FromSeconds(30);
        }

        protected override Type SessionInfoType => typeof(FXCMFIXSessionInfo);
    }

    class FXCM2FIXApplication : FXCMFIXApplication
    {
        protected override ExecutionReport ParseExecutionReport(QuickFix.Message message)
        {
            // Skip execution reports of filled orders
            if (message.GetChar(QuickFix.Fields.Tags.OrdStatus) == QuickFix.Fields.OrdStatus.FILLED)
            {
                return null;
            }

            // Every order status other than filled goes through the inherited parsing logic
            // unchanged.
            return base.ParseExecutionReport(message);
        }
    }
}
