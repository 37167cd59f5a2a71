#nullable enable

namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Semantic info of a class: the members declared in its body.
    /// </summary>
    public class PythonClassContext : PythonContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PythonClassContext"/> class for a class declaration;
        /// a class no scope declared gets a symbol of its own.
        /// </summary>
        public PythonClassContext(IPythonSemanticModel model, ISyntaxNode? node, IPythonSymbol? symbol, IPythonSymbol? containingSymbol)
            : base(model, node, symbol ?? (node != null ? new PythonClassSymbol(node.Name, containingSymbol!) { Location = node.GetNamePosition() } : null))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PythonClassContext"/> class for the members of a
        /// class reached through an instance or the class.
        /// </summary>
        public PythonClassContext(IPythonSemanticModel model, IPythonClassSymbol symbol)
            : base(model, null, symbol)
        {
        }

        /// <inheritdoc/>
        protected override void Declare(IPythonSymbol symbol)
        {
            if (Symbol is IPythonClassSymbol classSymbol && FindSymbol(symbol.Name) == null)
                classSymbol.Members.Add(symbol);
        }

        /// <inheritdoc/>
        protected override IPythonSymbol? FindSymbol(string name) => (Symbol as IPythonClassSymbol)?.FindMember(name);
    }
}
