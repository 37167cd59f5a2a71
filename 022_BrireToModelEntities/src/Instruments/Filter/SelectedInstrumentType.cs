/*
 * Names an instrument type and holds a set of selected symbols for it, exposed only as a read-only
 * collection.
 */
using System.Collections.Generic;
using EnsureThat;

namespace BrireTo.Model.Entities.Instruments.Filter
{
    public class SelectedInstrumentType
    {
        private readonly HashSet<SelectedInstrumentSymbol> symbols;

        public SelectedInstrumentType(string type)
        {
            EnsureArg.IsNotNullOrEmpty(type, nameof(type));

            Type = type;
            symbols = new HashSet<SelectedInstrumentSymbol>();
        }

		/// <summary>
		/// Both constructors create the set, so Symbols is never null, even for an instance built
		/// without a type.
		/// </summary>
		protected SelectedInstrumentType()
		{
			symbols = new HashSet<SelectedInstrumentSymbol>();
		}

        public string Type { get; private set; }

        public virtual IReadOnlyCollection<SelectedInstrumentSymbol> Symbols => symbols;
    }
}
