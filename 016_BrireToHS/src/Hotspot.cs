/*
 * Declares the Hotspot provider by pairing the QuickFIX base with a HotspotApplication and giving
 * it HotspotSessionInfo as its session settings type; the constructor fills in the identity
 * fields.
 */
using BrireTo.FIXApplication;
using System;

namespace BrireTo.HS
{
    public class Hotspot : QuickFIXProvider, IExecutionProvider, IProvider, IInstrumentProvider, IDataProvider
    {
        public Hotspot(Framework framework)
            : base(framework, new HotspotApplication())
        {
            this.id = 26;
            this.name = "Hotspot";
            this.description = "Hotspot FX";
            this.url = "http://www.hotspotfx.com/";
        }

        protected override Type SessionInfoType
        {
            get { return typeof(HotspotSessionInfo); }
        }
    }
}
