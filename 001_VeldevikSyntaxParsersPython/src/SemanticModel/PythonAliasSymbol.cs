namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Represents an alias to symbol.
    /// </summary>
    public class PythonAliasSymbol : PythonSymbol, IPythonAliasSymbol
    {
        private IPythonSymbol referenceSymbol;

        /// <summary>
        /// Initializes a new instance of the <see cref="PythonAliasSymbol"/> class.
        /// </summary>
        /// <param name="name">Alias name.</param>
        /// <param name="containingSymbol">Symbol which contains this symbol.</param>
        /// <param name="referenceSymbol">Refrence symbol.</param>
        public PythonAliasSymbol(string name, IPythonSymbol containingSymbol, IPythonSymbol referenceSymbol)
            : base(name, containingSymbol)
        {
            // Description, kind and scope are copied from the target when the alias is built, so
            // later changes to the target are not reflected here. Display name and data type are
            // always forwarded to the target.
            Name = name;
            Description = referenceSymbol.Description;
            SymbolKind = referenceSymbol.SymbolKind;
            Scope = referenceSymbol.Scope;

            this.referenceSymbol = referenceSymbol;
        }

        /// <summary>
        /// Gets symbol referenced by alias.
        /// </summary>
        public IPythonSymbol ReferenceSymbol => referenceSymbol;

        /// <summary>
        /// Returns symbol display name.
        /// </summary>
        /// <returns>Symbol display name.</returns>
        public override string GetDisplayName()
        {
            return referenceSymbol.GetDisplayName();
        }

        /// <summary>
        /// Returns data type, corresponding to the current symbol.
        /// </summary>
        /// <returns>A string that represents data type.</returns>
        public override string GetDataType()
        {
            return referenceSymbol.GetDataType();
        }
    }
}
