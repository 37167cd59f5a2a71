namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Representing a method parameter symbol.
    /// </summary>
    public interface IPythonParameterSymbol : IPythonSymbol
    {
        /// <summary>
        /// Gets or sets the type of the parameter.
        /// </summary>
        IPythonTypeSymbol ParameterType { get; set; }

        /// <summary>
        /// Gets or sets value indicating if this is optionak parameter.
        /// </summary>
        bool IsOptional
        {
            // This is a per-parameter flag. The owning method's OptionalParameter index should
            // agree with it.
            get; set;
        }
    }
}
