namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Variable assigned in a module, a function or a block.
    /// </summary>
    public class PythonLocalVariableSymbol : PythonSymbol, IPythonLocalVariableSymbol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PythonLocalVariableSymbol"/> class.
        /// </summary>
        /// <param name="name">Variable name.</param>
        /// <param name="containingSymbol">The containing symbol.</param>
        public PythonLocalVariableSymbol(string name, IPythonSymbol containingSymbol)
            : base(name, containingSymbol)
        {
            SymbolKind = PythonSymbolKind.LocalVar;
        }

        /// <inheritdoc/>
        public IPythonTypeSymbol VariableType { get; set; }

        /// <inheritdoc/>
        public override string GetDataType() => VariableType?.Name ?? string.Empty;
    }
}
