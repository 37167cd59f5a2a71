/*
 * Tree node labelled with an instrument's symbol that keeps the instrument, which InstrumentsNode
 * uses to match nodes by Id and to key settings by symbol.
 */
namespace BrireTo.Controls
{
    // *************************************************************************//
    //                             InstrumentNode
    // *************************************************************************//
    class InstrumentNode : ObjectNode
    {
        public InstrumentNode(Instrument instrument)
            : base(instrument.Symbol, 2)
        {
            Instrument = instrument;
        }

        public Instrument Instrument { get; private set; }
    }
}
