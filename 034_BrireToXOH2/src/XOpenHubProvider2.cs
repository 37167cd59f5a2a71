/*
 * Registers the adapter with the framework as a data and execution provider. It sets the
 * provider's identity, the FIX 4.4 BeginString, and the paths of the session config and data
 * dictionary.
 */
using System.ComponentModel;
using BrireTo.FIXBaseProviders;
using BrireTo.FIXBaseProviders.Constants;

namespace BrireTo.XOH2
{
    public class XOpenHubProvider2 : FixTakerProvider<XOpenHubApplication, XOpenHubSessionInfo>, IDataProvider, IProvider, IExecutionProvider
    {
        /// <summary>
        /// Index into an instrument's Fields that holds the quantity multiplier; outgoing order
        /// quantities are divided by it and incoming quantities multiplied by it.
        /// </summary>
        [Category("Behavior")]
        public int QtyMultInstrFieldNum { get; set; }

        public XOpenHubProvider2(Framework framework) : base(framework, new XOpenHubApplication(), FixConnectionType.Both)
        {
            id = 88;
            name = "XOpenHub2";
            description = "XOpenHub FIX 4.4 Adapter";
            url = "http://www.xopenhub.pro/";



            BeginString = "FIX.4.4";
            ConfigFile = "FIX\\FIX44_XOH.cfg";
            DataDictionary = "FIX\\FIX44_XOH.xml";
        }
    }
}
