namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    using System.Drawing;

    /// <summary>
    /// Represents Python symbol for the method, namespace, type, field etc.
    /// </summary>
    public interface IPythonSymbol
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        string Name
        {
            // The name is used as the key for lookups such as FindMember and FindGlobalVariable,
            // so renaming a symbol already added elsewhere can leave stale keys.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the kind of the symbol.
        /// </summary>
        PythonSymbolKind SymbolKind
        {
            // This is settable independently of the interface the symbol implements, so code
            // should not assume SymbolKind and runtime type always agree.
            get;
            set;
        }

        /// <summary>
        /// Gets symbol containing this symbol. For example a class
        /// can be declared inside namespace. Then containing symbol
        /// for the class symbol is namespace.
        /// </summary>
        IPythonSymbol ContainingSymbol
        {
            // This is get-only. It is null or a namespace, class or module, depending on where the
            // symbol was declared.
            get;
        }

        /// <summary>
        /// Gets symbol of the containing module for this symbol.
        /// </summary>
        IPythonModuleSymbol ContainingModule
        {
            // This is get-only and can differ from ContainingSymbol when the symbol is nested
            // inside a class.
            get;
        }

        /// <summary>
        /// Gets or sets the location of the symbol in text.
        /// </summary>
        Point Location
        {
            // Point is a struct, so the getter returns a copy. To move a symbol, assign a whole
            // new Point rather than changing X or Y on the returned value.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets symbol scope.
        /// </summary>
        PythonScope Scope
        {
            // PythonScope is a [Flags] enum, so this can combine Instance and Static. None (0)
            // means neither is set; test bits with HasFlag or a mask.
            get;
            set;
        }

        /// <summary>
        /// Gets if symbol is static.
        /// </summary>
        bool IsStatic
        {
            // This has only a getter. It is reported separately from Scope, so the two values are
            // not tied by this contract.
            get;
        }

        /// <summary>
        /// Returns symbol name with the description.
        /// </summary>
        /// <returns>
        /// Name of the symbol.
        /// </returns>
        string GetDisplayName();

        /// <summary>
        /// Gets the data type of the symbol.
        /// </summary>
        /// <returns>
        /// String with the symbol data type.
        /// </returns>
        string GetDataType();
    }
}
