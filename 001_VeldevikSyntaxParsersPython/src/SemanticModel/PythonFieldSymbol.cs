namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Field of a class.
    /// </summary>
    public class PythonFieldSymbol : PythonSymbol, IPythonFieldSymbol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PythonFieldSymbol"/> class.
        /// </summary>
        /// <param name="name">Field name.</param>
        /// <param name="containingSymbol">The class of the field.</param>
        public PythonFieldSymbol(string name, IPythonSymbol containingSymbol)
            : base(name, containingSymbol)
        {
            SymbolKind = PythonSymbolKind.Field;
        }

        /// <inheritdoc/>
        public IPythonTypeSymbol FieldType { get; set; }

        /// <inheritdoc/>
        public override string GetDataType() => FieldType?.Name ?? string.Empty;
    }
}
