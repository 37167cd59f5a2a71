namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Representing the Python property symbol.
    /// </summary>
    public interface IPythonPropertySymbol : IPythonSymbol
    {
        /// <summary>
        /// Gets type of the property.
        /// </summary>
        IPythonTypeSymbol PropertyType
        {
            // This may be null when the property type has not been resolved.
            get;
            set;
        }
    }
}
