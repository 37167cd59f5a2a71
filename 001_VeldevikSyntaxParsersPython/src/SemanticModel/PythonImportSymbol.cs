using System.Collections.Generic;

namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// A module an import statement names; the semantic model loads the module when it binds the
    /// statement.
    /// </summary>
    public class PythonImportSymbol : PythonSymbol, IPythonImportSymbol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PythonImportSymbol"/> class.
        /// </summary>
        /// <param name="moduleName">Name of the imported module, which the symbol takes.</param>
        /// <param name="containingSymbol">The containing symbol.</param>
        public PythonImportSymbol(string moduleName, IPythonSymbol containingSymbol)
            : base(moduleName, containingSymbol)
        {
            ModuleName = moduleName;
            SymbolKind = PythonSymbolKind.Module;
        }

        /// <inheritdoc/>
        public string ModuleName { get; set; }

        /// <inheritdoc/>
        public string Alias { get; set; } = string.Empty;

        /// <inheritdoc/>
        public IDictionary<string, string> Declarations { get; } = new Dictionary<string, string>();

        /// <inheritdoc/>
        public IPythonModuleSymbol Module { get; set; }

        /// <inheritdoc/>
        public IPythonSymbol FindDeclaration(string reference)
        {
            return Declarations.TryGetValue(reference, out string name) ? Module?.FindMember(name) : null;
        }

        /// <inheritdoc/>
        public void AddDeclaration(string declration, string alias)
        {
            Declarations[alias] = declration;
        }
    }
}
