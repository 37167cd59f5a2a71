namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents Python import declarations.
    /// </summary>
    public interface IPythonImportSymbol : IPythonSymbol
    {
        /// <summary>
        /// Gets or sets the name of the module.
        /// </summary>
        string ModuleName
        {
            // This is the module named after 'import' or 'from'. Declarations holds the names
            // imported from it.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the alias for the imported name.
        /// For example if Foo imported as Bar then "Bar".
        /// </summary>
        string Alias
        {
            // This applies to the module as a whole ('import Foo as Bar'). Aliases for individual
            // names are stored as values in Declarations.
            get;
            set;
        }

        /// <summary>
        /// Gets declerations specified in import declaration. 
        /// For example if imported in the from module import ... statement.
        /// "..." - specified import declarations. Keys in dictionary
        /// are import declarations, values are aliases for the declarations.
        /// For example from Bar import Foo as Baz
        /// ... import Foo as Baz - declaration Foo with alias Baz.
        /// </summary>
        IDictionary<string, string> Declarations
        {
            // Only a getter is exposed, so entries are added through AddDeclaration. For 'from Bar
            // import Foo as Baz' the entry has key "Foo" and value "Baz".
            get;
        }

        /// <summary>
        /// Gets module symbol contained in this import declaration. If there
        /// are only 'import ..' or 'from module import ...' statement.
        /// Symbol of the imported module. Otherwise null.
        /// </summary>
        IPythonModuleSymbol Module
        {
            // This is null unless the statement is a plain 'import ..' or 'from module import
            // ...'.
            get;
            set;
        }

        /// <summary>
        /// Gets declaration symbol for the given reference. For example,
        /// for the Alias.Foo (Alias declared as alias name) reference returns symbol of 
        /// the Foo declaration. For the Foo aliased as Bar - for the Bar
        /// - returns symbol of the Foo. For just Bar - returns null.
        /// </summary>
        /// <param name="reference">The reference name.</param>
        /// <returns>The symbol of the declartion.</returns>
        IPythonSymbol FindDeclaration(string reference);

        /// <summary>
        /// Adds the declaration for the import.
        /// </summary>
        /// <param name="declration">The declration.</param>
        /// <param name="alias">The alias.</param>
        void AddDeclaration(string declration, string alias);
    }
}
