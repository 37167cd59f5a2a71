namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Provides the ability to create Python tuple type symbol.
    /// </summary>
    public class PythonTupleTypeSymbol : PythonClassSymbol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PythonTupleTypeSymbol"/> class.
        /// </summary>
        /// <param name="name">Symbol name.</param>
        public PythonTupleTypeSymbol(string name) : base(name, null)
        {
        }

        /// <inheritdoc/>
        protected override void AddTypeMembers()
        {
            // Python tuples expose only count and index. Both take one value of any type and
            // return an int.
            Members.Add(new PythonMethodSymbol("count", this, PythonPrimitiveTypeSymbol.IntType, new[] { "value" },
                new[] { PythonObjectTypeSymbol.ObjectType }));
            Members.Add(new PythonMethodSymbol("index", this, PythonPrimitiveTypeSymbol.IntType, new[] { "value" },
                new[] { PythonObjectTypeSymbol.ObjectType }));
            // The base members are added after the tuple-specific ones, keeping count and index
            // first in the list.
            base.AddTypeMembers();
        }
    }
}
