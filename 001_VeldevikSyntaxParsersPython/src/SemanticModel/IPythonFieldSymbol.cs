namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Representing a class or struct field.
    /// </summary>
    public interface IPythonFieldSymbol : IPythonSymbol
    {
        /// <summary>
        /// Gets or sets the field type.
        /// </summary>
        IPythonTypeSymbol FieldType
        {
            // This may be null when the field's type has not been resolved.
            get;
            set;
        }
    }
}
