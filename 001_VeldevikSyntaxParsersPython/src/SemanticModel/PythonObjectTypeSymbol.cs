namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Predefined Python object types: object and the built-in containers.
    /// </summary>
    public class PythonObjectTypeSymbol : PythonClassSymbol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PythonObjectTypeSymbol"/> class.
        /// </summary>
        /// <param name="name">Type name.</param>
        public PythonObjectTypeSymbol(string name) : base(name, null)
        {
        }

        public static IPythonClassSymbol ObjectType { get; } = new PythonObjectTypeSymbol("object");
        public static IPythonClassSymbol TupleType { get; } = new PythonTupleTypeSymbol("tuple");
        public static IPythonClassSymbol ListType { get; } = new PythonObjectTypeSymbol("list");
        public static IPythonClassSymbol DictType { get; } = new PythonObjectTypeSymbol("dict");
        public static IPythonClassSymbol SetType { get; } = new PythonObjectTypeSymbol("set");
        public static IPythonClassSymbol RangeType { get; } = new PythonObjectTypeSymbol("range");
        public static IPythonClassSymbol FunctionType { get; } = new PythonObjectTypeSymbol("function");
        public static IPythonClassSymbol IterableType { get; } = new PythonObjectTypeSymbol("iterable");

        /// <summary>
        /// Gets whether the symbol is one of the predefined object types.
        /// </summary>
        public static bool ContainsType(IPythonSymbol symbol) =>
            symbol == ObjectType || symbol == TupleType || symbol == ListType || symbol == DictType ||
            symbol == SetType || symbol == RangeType || symbol == FunctionType || symbol == IterableType;
    }
}
