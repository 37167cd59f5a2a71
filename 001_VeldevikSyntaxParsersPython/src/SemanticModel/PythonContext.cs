using System.Collections.Generic;
using System.Drawing;

#nullable enable

namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Semantic info of one scope while the model binds a tree: the symbol of the scope and the
    /// declarations made in it. Load reads the declarations once; FindDeclaration looks a name up
    /// among them.
    /// </summary>
    public abstract class PythonContext
    {
        private bool loaded;

        /// <summary>
        /// Initializes a new instance of the <see cref="PythonContext"/> class.
        /// </summary>
        /// <param name="model">Semantic model to associate with this semantic context.</param>
        /// <param name="node">Syntax node of the scope, or null for a scope known only by its symbol.</param>
        /// <param name="symbol">Symbol of the scope.</param>
        protected PythonContext(IPythonSemanticModel model, ISyntaxNode? node, IPythonSymbol? symbol)
        {
            Model = model;
            Node = node;
            Symbol = symbol;
        }

        /// <summary>
        /// Gets the semantic model.
        /// </summary>
        public IPythonSemanticModel Model { get; }

        /// <summary>
        /// Gets the syntax node of the scope.
        /// </summary>
        public ISyntaxNode? Node { get; }

        /// <summary>
        /// Gets the symbol of the scope.
        /// </summary>
        public IPythonSymbol? Symbol { get; protected set; }

        /// <summary>
        /// Gets or sets whether a name not found here is not looked for in outer scopes.
        /// </summary>
        public bool IsLocal { get; set; }

        /// <summary>
        /// Gets or sets whether the scope is reached through a type rather than an instance.
        /// </summary>
        public bool IsStatic { get; set; }

        /// <summary>
        /// Reads the declarations of the scope, once.
        /// </summary>
        public void Load()
        {
            if (loaded)
                return;
            loaded = true;
            LoadDeclarations();
        }

        /// <summary>
        /// Finds the symbol declared in this scope under the node's name.
        /// </summary>
        /// <param name="node">Node that names the symbol.</param>
        /// <param name="position">Position of the name.</param>
        /// <returns>The symbol, or null.</returns>
        public virtual IPythonSymbol? FindDeclaration(ISyntaxNode node, Point position)
        {
            return string.IsNullOrEmpty(node.Name) ? null : FindSymbol(node.Name);
        }

        /// <summary>
        /// Reads the declarations made directly in the scope's node.
        /// </summary>
        protected virtual void LoadDeclarations()
        {
            if (Node is null)
                return;

            foreach (ISyntaxNode n in Node.ChildList)
            {
                switch (n.NodeType)
                {
                    case (int)PythonNodeType.Class:
                        Declare(new PythonClassSymbol(n.Name, Symbol!)
                        {
                            Location = n.GetNamePosition(),
                            Description = n.GetDescription() ?? string.Empty,
                        });
                        break;
                    case (int)PythonNodeType.Method:
                        Declare(PythonMethodContext.CreateMethodSymbol(n, Symbol!));
                        break;
                    case (int)PythonNodeType.AssignmentStatement:
                        // The targets are the first child; a parenthesized tuple declares nothing.
                        if (n.HasChildren && n.ChildList[0].NodeType != (int)PythonNodeType.TupleExpression)
                            LoadLocalVariables(n.ChildList[0]);
                        break;
                    case (int)PythonNodeType.Imports:
                        // 'import a, b' declares the modules it names ('from a import b' has the name a).
                        if (n.Name.Length == 0)
                            foreach (ISyntaxNode import in n.ChildList)
                                Declare(new PythonImportSymbol(import.Name, Symbol!) { Location = import.Position });
                        break;
                }
            }
        }

        /// <summary>
        /// Declares the variables among the children of the node.
        /// </summary>
        /// <param name="node">Node whose children name variables.</param>
        protected virtual void LoadLocalVariables(ISyntaxNode node)
        {
            foreach (ISyntaxNode n in node.ChildList)
            {
                if (n.NodeType == (int)PythonNodeType.LocalVariable)
                {
                    Declare(new PythonLocalVariableSymbol(n.Name, Symbol!) { Location = n.Position });
                }
            }
        }

        /// <summary>
        /// Adds the symbol to the scope unless one of its name is there already.
        /// </summary>
        /// <param name="symbol">Declared symbol.</param>
        protected virtual void Declare(IPythonSymbol symbol)
        {
        }

        /// <summary>
        /// Finds a symbol of the scope by name.
        /// </summary>
        /// <param name="name">Name of the symbol.</param>
        /// <returns>The symbol, or null.</returns>
        protected virtual IPythonSymbol? FindSymbol(string name) => null;

        /// <summary>
        /// The first of the symbols with the name.
        /// </summary>
        protected static IPythonSymbol? FindByName(IEnumerable<IPythonSymbol> symbols, string name)
        {
            foreach (var symbol in symbols)
            {
                if (symbol.Name == name)
                    return symbol;
            }

            return null;
        }
    }
}
