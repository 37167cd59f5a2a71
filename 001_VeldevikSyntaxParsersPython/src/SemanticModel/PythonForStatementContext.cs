#nullable enable

namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Represents a <b>for</b> loop semantic info.
    /// </summary>
    public class PythonForStatementContext : PythonBlockContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PythonForStatementContext"/> class.
        /// </summary>
        /// <param name="model">Semantic model to associate with this semantic context.</param>
        /// <param name="node">Syntax node to associate with this context.</param>
        /// <param name="containingSymbol">Symbol that contains this context.</param>
        public PythonForStatementContext(
            IPythonSemanticModel model,
            ISyntaxNode node,
            IPythonSymbol containingSymbol)
            : base(model, node, containingSymbol)
        {
        }

        /// <inheritdoc/>
        protected override void LoadDeclarations()
        {
            // Without a syntax node there is nothing to scan, so the context keeps no
            // declarations.
            if (Node is null)
            {
                return;
            }

            LoadForInitializer(Node);
        }

        /// <summary>
        /// Loads all declarations of the for statement initializer.
        /// </summary>
        /// <param name="node">A <see cref="PythonNonterminal.ForStatement"/>
        /// syntax node to use.</param>
        protected virtual void LoadForInitializer(ISyntaxNode node)
        {
            // A for statement with no children has no initializer and declares nothing.
            if (!node.HasChildren)
            {
                return;
            }

            // Every initializer child is loaded, so more than one would add the names of each;
            // other children such as the loop body are skipped here.
            foreach (ISyntaxNode n in node.ChildList)
            {
                switch (n.NodeType)
                {
                    // Only names in the loop header are declared by this context.
                    case (int)PythonNonterminal.ForInitializer:
                        LoadLocalVariables(n);
                        break;
                }
            }
        }
    }
}
