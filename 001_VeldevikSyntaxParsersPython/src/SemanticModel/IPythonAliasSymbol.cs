using Veldevik.Common.Python;

namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Represents a symbol associated with an alias name.
    /// </summary>
    public interface IPythonAliasSymbol : IPythonSymbol
    {
        /// <summary>
        /// Gets the symbol being aliased.
        /// </summary>
        IPythonSymbol? ReferenceSymbol
        {
            // Null when the alias does not resolve to any symbol.
            get;
        }
    }
}
