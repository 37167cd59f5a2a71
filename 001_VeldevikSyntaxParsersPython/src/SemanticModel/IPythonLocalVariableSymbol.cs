namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Representing a local variable in the method body.
    /// </summary>
    public interface IPythonLocalVariableSymbol : IPythonSymbol
    {
        /// <summary>
        /// Gets or sets the local variable type.
        /// </summary>
        IPythonTypeSymbol VariableType
        {
            // Only the symbol type is fixed by this contract. This may stay null when no type
            // could be inferred for the variable.
            get;
            set;
        }
    }
}
