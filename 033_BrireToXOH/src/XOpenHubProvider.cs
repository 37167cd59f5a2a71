/*
 * Configures the FIX 4.3 initiator provider with its identity, data dictionary and
 * quantity-multiplier setting.
 */
using BrireTo.FIXBaseProviders;
using BrireTo.FIXBaseProviders.Constants;
using System.ComponentModel;

namespace BrireTo.XOH
{
    public class XOpenHubProvider : FixTakerProvider<XOpenHubApplication, XOpenHubSessionInfo>, IDataProvider, IExecutionProvider
    {
        [Category("Behavior")]
        public int QtyMultInstrFieldNum { get; set; }

        public XOpenHubProvider(Framework framework) : base(framework, new XOpenHubApplication(), FixConnectionType.Initiator)
        {
            // Id 82 is reported as the source in ProviderError objects.
            id = 82;
            name = "XOpenHub";
            description = "X Open Hub FIX Adapter";
            url = "http://www.xopenhub.pro/";
            BeginString = "FIX.4.3";
            DataDictionary = @"FIX\FIX43.xml";
        }
    }
}
