using System.Drawing;

using Veldevik.Common;

namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Python symbol base class.
    /// </summary>
    public class PythonSymbol : IPythonSymbol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PythonSymbol"/> class.
        /// </summary>
        /// <param name="name">Symbol name.</param>
        /// <param name="containingSymbol">The containing symbol.</param>
        public PythonSymbol(string name, IPythonSymbol containingSymbol)
        {
            // Description starts empty rather than null, so display code can concatenate it
            // without a null check.
            Name = name;
            Description = string.Empty;
            ContainingSymbol = containingSymbol;
            // A symbol directly inside a module takes that module; deeper symbols take their
            // parent's module. A root symbol with no container gets null, and code using
            // ContainingModule must allow for that.
            ContainingModule = (containingSymbol as IPythonModuleSymbol)
                               ?? containingSymbol?.ContainingModule;
        }

        /// <inheritdoc/>
        public string Name { get; set; }

        /// <inheritdoc/>
        public string Description { get; set; }

        /// <inheritdoc/>
        public PythonSymbolKind SymbolKind { get; set; }

        /// <inheritdoc/>
        public IPythonSymbol ContainingSymbol { get; }

        /// <inheritdoc/>
        public IPythonModuleSymbol ContainingModule { get; }

        /// <inheritdoc/>
        public Point Location { get; set; }

        /// <inheritdoc/>
        public bool IsStatic => (Scope & PythonScope.Static) != 0;

        /// <inheritdoc/>
        public virtual PythonScope Scope { get; set; } = PythonScope.Instance;

        /// <inheritdoc/>
        public virtual string GetDisplayName() => Name;

        /// <inheritdoc/>
        public virtual string GetDataType() => string.Empty;
    }
}
