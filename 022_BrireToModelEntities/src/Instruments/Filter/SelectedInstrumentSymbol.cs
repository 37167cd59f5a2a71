/*
 * Pairs an instrument type with one symbol; both must be non-null and non-empty when built through
 * the public constructor, and neither can be changed from outside the class.
 */
using EnsureThat;

namespace BrireTo.Model.Entities.Instruments.Filter
{
    public class SelectedInstrumentSymbol
    {
        public SelectedInstrumentSymbol(string type, string symbol)
        {
            EnsureArg.IsNotNullOrEmpty(type, nameof(type));
            EnsureArg.IsNotNullOrEmpty(symbol, nameof(symbol));
            
            Type = type;
            Symbol = symbol;
        }

        protected SelectedInstrumentSymbol()
        {
            
        }

        public string Type { get; }
        public string Symbol { get; private set; }
    }
}
