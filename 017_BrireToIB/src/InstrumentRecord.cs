/*
 * Base record holding one Instrument; the protected constructor allows creation only through
 * subclasses.
 */
namespace BrireTo.IB
{
    internal class InstrumentRecord
    {
        protected InstrumentRecord(Instrument instrument)
        {
            this.Instrument = instrument;
        }

        public Instrument Instrument { get; private set; }
    }
}
