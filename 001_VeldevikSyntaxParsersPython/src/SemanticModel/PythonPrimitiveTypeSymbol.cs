namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Predefined Python primitive types: int, float, bool and str.
    /// </summary>
    public class PythonPrimitiveTypeSymbol : PythonClassSymbol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PythonPrimitiveTypeSymbol"/> class.
        /// </summary>
        /// <param name="name">Type name.</param>
        public PythonPrimitiveTypeSymbol(string name) : base(name, null)
        {
        }

        public static IPythonClassSymbol IntType { get; } = new PythonPrimitiveTypeSymbol("int");
        public static IPythonClassSymbol FloatType { get; } = new PythonPrimitiveTypeSymbol("float");
        public static IPythonClassSymbol BoolType { get; } = new PythonPrimitiveTypeSymbol("bool");
        public static IPythonClassSymbol StringType { get; } = new PythonStringTypeSymbol("str");

        /// <summary>
        /// Gets whether the symbol is one of the primitive types.
        /// </summary>
        public static bool ContainsType(IPythonSymbol symbol) =>
            symbol == IntType || symbol == FloatType || symbol == BoolType || symbol == StringType;
    }
}
