/*
 * Registers a FIX 4.2 data and execution taker provider that pairs the shared taker base with
 * FastMatchApplication and sets its id, display strings and dictionary path.
 */
using BrireTo.FIXBaseProviders;

namespace BrireTo.FM
{
    public class EuronextFX : FixTakerProvider<FastMatchApplication, FastMatchSessionInfo>, IDataProvider, IExecutionProvider
    {
        public EuronextFX(Framework framework) : base(framework, new FastMatchApplication())
        {
            id = 83;
            name = "Euronext FX";
            description = "Euronext FX FIX Adapter";
            url = "https://www.euronextfx.com/";
            BeginString = "FIX.4.2";
            DataDictionary = "FIX\\FIX42_FM.xml";
        }
    }
}
