using System.Collections.Generic;

namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Defines base type for block symbols, i.e. for statements block which can have own members.
    /// </summary>
    public class PythonBlockSymbol : PythonSymbol, IPythonBlockSymbol
    {
        /// <summary>
        /// The list is created only when it is first read through BlockMembers, so blocks without
        /// members allocate nothing.
        /// </summary>
        private IList<IPythonSymbol>? blockMembers;

        /// <summary>
        /// Initializes a new instance of the <see cref="PythonBlockSymbol"/> class.
        /// </summary>
        /// <param name="name">Block name.</param>
        /// <param name="containingSymbol">Symbol which contains this symbol.</param>
        public PythonBlockSymbol(string name, IPythonSymbol containingSymbol)
            : base(name, containingSymbol)
        {
            SymbolKind = PythonSymbolKind.Block;
        }

        /// <inheritdoc />
        public IList<IPythonSymbol> BlockMembers
        {
            get
            {
                if (blockMembers == null)
                    blockMembers = new List<IPythonSymbol>();

                return blockMembers;
            }

            set
            {
                blockMembers = value;
            }
        }

        /// <summary>
        /// Gets value indicating whether <see cref="BlockMembers"/> contain symbol with the specified name.
        /// </summary>
        /// <param name="name">Name of the symbol to find.</param>
        /// <returns><see langword="true" /> if a symbol with the specified name is in the <see cref="BlockMembers"/>, otherwise <see langword="false" />.</returns>
        protected bool HasMember(string name)
        {
            // HasMember reads the field directly so that a lookup does not create an empty list.
            // Names are compared exactly, with case.
            if (blockMembers == null)
                return false;

            foreach (var member in blockMembers)
            {
                if (member.Name == name)
                    return true;
            }

            return false;
        }
    }
}
