namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    using System.Collections.Generic;

    /// <summary>
    /// Representing a module symbol.
    /// </summary>
    public interface IPythonModuleSymbol : IPythonClassSymbol
    {
        /// <summary>
        /// Gets or sets the name of the file which defines symbols. If it is global module
        /// then file contains root namespace. If it is user's module then file contains
        /// all user's classes (namespaces).
        /// </summary>
        string FileName
        {
            // For a global module the file holds the root namespace; for a user module it holds
            // the user's classes.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating if is global module. Symbols of the global
        /// modules are always visible. Separate symbols, for example user symbols
        /// can be visible, only if declared as imported by the user code.
        /// </summary>
        bool IsGlobal
        {
            // Symbols in a global module are always visible. Symbols in a non-global module are
            // visible only where user code imports them.
            get;
            set;
        }

        /// <summary>
        /// Gets list imports named in this module.
        /// </summary>
        IList<IPythonImportSymbol> Imports
        {
            // This is get-only, so imports are added to the returned list in place.
            get;
        }

        /// <summary>
        /// Gets the global variables defined in the module. 
        /// Keys are names of the variables.
        /// Values are IPythonSymbol or null if variable is not defined.
        /// </summary>
        IDictionary<string, IPythonSymbol> GlobalVariables
        {
            // A key can be present with a null value, which means the name is known but the
            // variable is not defined. Check the value, not just ContainsKey.
            get;
        }

        /// <summary>
        /// Gets all global type symbols.
        /// </summary>
        IList<IPythonTypeSymbol> GlobalTypes
        {
            // This list is separate from GlobalVariables, so a type symbol is not found through
            // FindGlobalVariable unless it is also added there.
            get;
        }

        /// <summary>
        /// Finds the global variable with the name.
        /// </summary>
        /// <param name="name">The name of the global variable.</param>
        /// <returns>The instance of IPythonSymbol or null.</returns>
        IPythonSymbol FindGlobalVariable(string name);

        /// <summary>
        /// Adds a symbol.
        /// </summary>
        /// <param name="symbol">The resolved symbol.</param>
        void AddGlobalVariable(IPythonSymbol symbol);
    }
}
