/*
 * Sets up a FIX taker execution provider that runs as an initiator, pairing BloombergApplication
 * with BloombergSessionInfo and naming its session configuration file and data dictionary.
 */
using BrireTo.FIXBaseProviders;
using BrireTo.FIXBaseProviders.Constants;

namespace BrireTo.BBG.FIX
{
    public class Bloomberg : FixTakerProvider<BloombergApplication, BloombergSessionInfo>, IExecutionProvider
    {
        public Bloomberg(Framework framework) : base(framework, new BloombergApplication(), FixConnectionType.Initiator)
        {
            id = 73;
            name = "Bloomberg FIX";
            description = "Bloomberg FIX Taker";
            url = "https://www.bloomberg.com";

            ConfigFile = @"FIX\FIX44_BBG.cfg";
            DataDictionary = @"FIX\FIX44_BBG.xml";
        }
    }
}
