#nullable enable

namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Semantic info of a block of statements: the variables, functions and classes declared in it,
    /// held by a block symbol inside the containing symbol.
    /// </summary>
    public class PythonBlockContext : PythonContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PythonBlockContext"/> class.
        /// </summary>
        /// <param name="model">Semantic model to associate with this semantic context.</param>
        /// <param name="node">Syntax node to associate with this context.</param>
        /// <param name="containingSymbol">Symbol that contains this context.</param>
        public PythonBlockContext(IPythonSemanticModel model, ISyntaxNode node, IPythonSymbol? containingSymbol)
            : base(model, node, new PythonBlockSymbol(string.Empty, containingSymbol!) { Location = node.Position })
        {
        }

        /// <inheritdoc/>
        protected override void Declare(IPythonSymbol symbol)
        {
            if (Symbol is IPythonBlockSymbol block && FindSymbol(symbol.Name) == null)
                block.BlockMembers.Add(symbol);
        }

        /// <inheritdoc/>
        protected override IPythonSymbol? FindSymbol(string name) =>
            Symbol is IPythonBlockSymbol block ? FindByName(block.BlockMembers, name) : null;
    }
}
