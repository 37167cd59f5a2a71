namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Parameter of a method, a function or a lambda.
    /// </summary>
    public class PythonParameterSymbol : PythonSymbol, IPythonParameterSymbol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PythonParameterSymbol"/> class.
        /// </summary>
        /// <param name="name">Parameter name.</param>
        /// <param name="containingSymbol">The method the parameter belongs to.</param>
        public PythonParameterSymbol(string name, IPythonSymbol containingSymbol)
            : base(name, containingSymbol)
        {
            SymbolKind = PythonSymbolKind.Parameter;
        }

        /// <inheritdoc/>
        public IPythonTypeSymbol ParameterType { get; set; }

        /// <inheritdoc/>
        public bool IsOptional { get; set; }

        /// <inheritdoc/>
        public override string GetDataType() => ParameterType?.Name ?? string.Empty;
    }
}
