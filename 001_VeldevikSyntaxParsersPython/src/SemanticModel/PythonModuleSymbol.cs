using System.Collections.Generic;

namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Python module symbol: the classes, functions and variables of one file.
    /// </summary>
    public class PythonModuleSymbol : PythonClassSymbol, IPythonModuleSymbol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PythonModuleSymbol"/> class.
        /// </summary>
        /// <param name="fileName">File which defines the module.</param>
        /// <param name="name">Module name.</param>
        /// <param name="containingSymbol">The containing symbol.</param>
        /// <param name="classifier">Classifier of the parser that read the file.</param>
        public PythonModuleSymbol(string fileName, string name, IPythonSymbol containingSymbol, IPythonClassifier classifier)
            : base(name, containingSymbol)
        {
            FileName = fileName;
            Classifier = classifier;
            SymbolKind = PythonSymbolKind.Module;
        }

        /// <summary>
        /// Gets the classifier of the parser that read the file.
        /// </summary>
        public IPythonClassifier Classifier { get; }

        /// <inheritdoc/>
        public string FileName { get; set; }

        /// <inheritdoc/>
        public bool IsGlobal { get; set; }

        /// <inheritdoc/>
        public IList<IPythonImportSymbol> Imports { get; } = new List<IPythonImportSymbol>();

        /// <inheritdoc/>
        public IDictionary<string, IPythonSymbol> GlobalVariables { get; } = new Dictionary<string, IPythonSymbol>();

        /// <inheritdoc/>
        public IList<IPythonTypeSymbol> GlobalTypes { get; } = new List<IPythonTypeSymbol>();

        /// <inheritdoc/>
        public IPythonSymbol FindGlobalVariable(string name)
        {
            return GlobalVariables.TryGetValue(name, out var symbol) ? symbol : null;
        }

        /// <inheritdoc/>
        public void AddGlobalVariable(IPythonSymbol symbol)
        {
            if (!GlobalVariables.ContainsKey(symbol.Name))
                GlobalVariables.Add(symbol.Name, symbol);
        }

        /// <inheritdoc/>
        public override string GetDataType() => string.Empty;
    }
}
