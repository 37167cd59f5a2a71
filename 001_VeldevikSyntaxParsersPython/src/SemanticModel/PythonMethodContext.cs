#nullable enable

namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Semantic info of a method or function: its parameters.
    /// </summary>
    public class PythonMethodContext : PythonContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PythonMethodContext"/> class; a method no scope
        /// declared (a lambda) gets a symbol of its own.
        /// </summary>
        public PythonMethodContext(IPythonSemanticModel model, ISyntaxNode node, IPythonSymbol? symbol, IPythonSymbol? containingSymbol)
            : base(model, node, symbol ?? new PythonMethodSymbol(node.Name, containingSymbol!, null) { Location = node.Position })
        {
        }

        /// <summary>
        /// Creates the symbol of a method declaration with its parameters.
        /// </summary>
        /// <param name="node">Method node.</param>
        /// <param name="containingSymbol">Symbol of the scope that declares the method.</param>
        /// <returns>Method symbol.</returns>
        public static IPythonMethodSymbol CreateMethodSymbol(ISyntaxNode node, IPythonSymbol containingSymbol)
        {
            var symbol = new PythonMethodSymbol(node.Name, containingSymbol, null) { Location = node.GetNamePosition() };
            // The docstring is read while the body is the open node, so it is the body's attribute.
            string? description = node.GetDescription();
            foreach (ISyntaxNode n in node.ChildList)
            {
                if (n.NodeType == (int)PythonNodeType.BlockStatement && description == null)
                    description = n.GetDescription();
            }

            symbol.Description = description ?? string.Empty;
            LoadParameters(node, symbol);
            return symbol;
        }

        /// <summary>
        /// Adds the parameters of the method node's parameter list to the symbol.
        /// </summary>
        protected static void LoadParameters(ISyntaxNode node, IPythonMethodSymbol symbol)
        {
            foreach (ISyntaxNode list in node.ChildList)
            {
                if (list.NodeType != (int)PythonNodeType.Parameters)
                    continue;

                foreach (ISyntaxNode n in list.ChildList)
                {
                    if (n.NodeType != (int)PythonNodeType.Parameter)
                        continue;

                    // A parameter with a default value has it as its child.
                    var parameter = new PythonParameterSymbol(n.Name, symbol) { Location = n.Position, IsOptional = n.HasChildren };
                    if (parameter.IsOptional && symbol.OptionalParameter < 0)
                        symbol.OptionalParameter = symbol.Parameters.Count;
                    if (n.Name.StartsWith("*"))
                        symbol.OpenArgs = true;
                    symbol.Parameters.Add(parameter);
                }
            }
        }

        /// <inheritdoc/>
        protected override void LoadDeclarations()
        {
            if (Node is not null && Symbol is IPythonMethodSymbol symbol && symbol.Parameters.Count == 0)
                LoadParameters(Node, symbol);
        }

        /// <inheritdoc/>
        protected override IPythonSymbol? FindSymbol(string name) =>
            Symbol is IPythonMethodSymbol symbol ? FindByName(symbol.Parameters, name) : null;
    }
}
