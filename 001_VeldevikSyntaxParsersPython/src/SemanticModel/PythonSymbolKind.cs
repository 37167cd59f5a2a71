namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// The Python symbol kinds.
    /// </summary>
    public enum PythonSymbolKind
    {
        /// <summary>
        /// Empty symbol kind.
        /// </summary>
        None,

        /// <summary>
        /// Module symbol kind.
        /// </summary>
        Module,

        /// <summary>
        /// Include file symbol kind.
        /// </summary>
        Include,

        /// <summary>
        /// Class symbol kind.
        /// </summary>
        Class,

        /// <summary>
        /// Structure symbol kind.
        /// </summary>
        Struct,

        /// <summary>
        /// Local variable sumbol kind.
        /// </summary>
        LocalVar,

        /// <summary>
        /// Method symbol kind.
        /// </summary>
        Method,

        /// <summary>
        /// Method parameter symbol kind.
        /// </summary>
        Parameter,

        /// <summary>
        /// Field symbol kind.
        /// </summary>
        Field,

        /// <summary>
        /// Property symbol kind.
        /// </summary>
        Property,

        /// <summary>
        /// Event symbol kind.
        /// </summary>
        Event,

        /// <summary>
        /// Block symbol kind.
        /// </summary>
        Block,

        /// <summary>
        /// Keyword symbol kind.
        /// </summary>
        Keyword
    }
}
