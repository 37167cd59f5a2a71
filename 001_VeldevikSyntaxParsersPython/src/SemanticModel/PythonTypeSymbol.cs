namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Python type symbol base class.
    /// </summary>
    public class PythonTypeSymbol : PythonSymbol, IPythonTypeSymbol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PythonTypeSymbol"/> class.
        /// </summary>
        /// <param name="name">Symbol name.</param>
        /// <param name="containingSymbol">The containing symbol.</param>
        public PythonTypeSymbol(string name, IPythonSymbol containingSymbol) :
            base(name, containingSymbol)
        {
        }
    }
}
