using Veldevik.Syntax;

#nullable enable

namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Represents a simple <b>lambda</b> function semantic info.
    /// </summary>
    public class PythonLambdaContext : PythonMethodContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PythonLambdaContext"/> class.
        /// </summary>
        /// <param name="model">Semantic model to associate with this semantic context.</param>
        /// <param name="node">Syntax node to associate with this context.</param>
        /// <param name="containingSymbol">Symbol that contains this context.</param>
        public PythonLambdaContext(
            IPythonSemanticModel model,
            ISyntaxNode node,
            IPythonSymbol containingSymbol)
            : base(model, node, null, containingSymbol)
        {
        }

        /// <inheritdoc/>
        protected override void LoadDeclarations()
        {
            if (Node is null)
            {
                return;
            }

            // Parameters are added to the method symbol, so a context whose symbol is not a method
            // symbol collects none.
            IPythonMethodSymbol? symbol = Symbol as IPythonMethodSymbol;
            if (symbol is null)
            {
                return;
            }

            // FindNode locates the parameter list; a lambda without one, or with an empty one,
            // declares no parameters.
            ISyntaxNode? node = Node.FindNode((int)PythonNonterminal.LambdaParameters);
            if (node is null || !node.HasChildren)
            {
                return;
            }

            foreach (ISyntaxNode n in node.ChildList)
            {
                // Reset on each child so a non-name child, such as a separator, never re-adds the
                // previous parameter.
                IPythonParameterSymbol? parameter = null;
                switch (n.NodeType)
                {
                    // Only plain names become parameters; any other child kind is ignored.
                    case (int)Python.PythonNonterminal.ValidName:
                        parameter = new PythonParameterSymbol(n.Name, symbol);
                        break;
                }

                if (parameter is not null)
                {
                    // The name node's position is kept so completion and navigation can jump to
                    // where the parameter is written.
                    parameter.Location = n.Position;
                    symbol.Parameters.Add(parameter);
                }
            }
        }
    }
}
