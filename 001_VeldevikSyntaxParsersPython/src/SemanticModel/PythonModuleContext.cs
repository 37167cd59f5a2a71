#nullable enable

namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Semantic info of a module: its classes, functions and variables.
    /// </summary>
    public class PythonModuleContext : PythonClassContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PythonModuleContext"/> class for a module's file.
        /// </summary>
        public PythonModuleContext(IPythonSemanticModel model, ISyntaxNode node, IPythonModuleSymbol symbol)
            : base(model, node, symbol, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PythonModuleContext"/> class for a loaded module,
        /// or none.
        /// </summary>
        public PythonModuleContext(IPythonSemanticModel model, IPythonModuleSymbol? symbol)
            : base(model, null, symbol, null)
        {
        }

        /// <inheritdoc/>
        protected override void Declare(IPythonSymbol symbol)
        {
            base.Declare(symbol);
            if (symbol is IPythonLocalVariableSymbol && Symbol is IPythonModuleSymbol module)
                module.AddGlobalVariable(symbol);
        }
    }
}
