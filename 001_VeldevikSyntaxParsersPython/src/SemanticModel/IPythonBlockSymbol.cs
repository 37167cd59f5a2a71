using System.Collections.Generic;

namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Represents a symbol that can contains a block.
    /// A block is everything that is enclosed by curly braces or a single statement if there
    /// are no curly braces.
    /// </summary>
    public interface IPythonBlockSymbol : IPythonSymbol
    {
        /// <summary>
        /// List of members.
        /// </summary>
        IList<IPythonSymbol> BlockMembers { get; set; }
    }
}
