namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    using Veldevik.Common.Python;
    using System.Collections.Generic;

    /// <summary>
    /// Provides performing semantic analysis of the syntax tree.
    /// </summary>
    public interface IPythonSemanticModel
    {
        /// <summary>
        /// Gets the user's code environment.
        /// </summary>
        ICodeEnvironment CodeEnvironment { get; set; }

        /// <summary>
        /// Gets the Python predefined and user's symbols.
        /// </summary>
        IPythonModuleSymbol ModuleSymbol { get; }

        /// <summary>
        /// Gets or sets the value indicating if the symbol to assign is global.
        /// </summary>
        bool IsGlobal
        {
            // This flag is model-wide state rather than an argument. It must be set before an
            // assignment is processed and applies until it is changed again.
            get;
            set;
        }

        /// <summary>
        /// Return the symbol for the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>Found symbol or null.</returns>
        IPythonSymbol GetSymbol(ISyntaxNode node);

        /// <summary>
        /// Gets all references to the specified symbols.
        /// </summary>
        /// <param name="symbol">The symbol to find references.</param>
        /// <returns>List of references to the specified symbol or null.</returns>
        IList<SymbolReference> GetReferences(IPythonSymbol symbol);

        /// <summary>
        /// Gets the type of the symbol for the node.
        /// For instance, for the a.b.Method return method's return type.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>
        /// Found symbol or null.
        /// </returns>
        IPythonTypeSymbol GetSymbolType(ISyntaxNode node);

        /// <summary>
        /// Gets the type of the symbol for the node. For instance, for the a.b.Method
        /// return method's return type.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="isStatic">
        /// If found symbol is static then true. Otherwise false.
        /// </param>
        /// <returns>
        /// Found symbol or null.
        /// </returns>
        IPythonTypeSymbol GetSymbolType(ISyntaxNode node, out bool isStatic);

        /// <summary>
        /// Gets the type of the symbol for the specifoed symbol or identifier.
        /// For instance for the IPythonSymbol representing a type declaration
        /// returns instance of the declared type.
        /// </summary>
        /// <param name="symbol">The symbol.</param>
        /// <param name="isStatic">
        /// If found symbol is static then true. Otherwise false.
        /// </param>
        /// <returns>
        /// Found symbol or null.
        /// </returns>
        IPythonTypeSymbol GetSymbolType(IPythonSymbol symbol, out bool isStatic);

        /// <summary>
        /// Starts semantic analysis of the syntax tree.
        /// </summary>
        /// <param name="parser">The instance of the Python parser.</param>
        void Build(PythonParser parser);
    }
}
