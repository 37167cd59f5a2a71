namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Python structure symbol.
    /// </summary>
    public class PythonStructSymbol : PythonClassSymbol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PythonStructSymbol"/> class.
        /// </summary>
        /// <param name="name">Symbol name.</param>
        /// <param name="containingSymbol">The containing symbol.</param>
        public PythonStructSymbol(string name, IPythonSymbol containingSymbol)
            : base(name, containingSymbol) => SymbolKind = PythonSymbolKind.Struct;
    }
}
