using System.Drawing;
using Veldevik.Common;

namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Describes source code location for declaration or reference.
    /// </summary>
    public class SymbolReference
    {
        /// <summary>
        /// Gets or sets the location for symbol reference in source code.
        /// </summary>
        public SymbolLocation Location { get; set; }

        /// <summary>
        /// Gets or sets source code range of syntax node which corresponds to symbol reference.
        /// </summary>
        public IRange Span { get; set; }

        /// <summary>
        /// Gets or sets syntax node representing the symbol reference, or <see langword="null"/> if undefined.
        /// </summary>
        public ISyntaxNode Node { get; set; }

        /// <summary>
        /// Gets location of name for symbol reference.
        /// </summary>
        /// <returns>Range of symbol reference name in source code.</returns>
        public IRange GetNameSpan()
        {
            // Without a node, the name span is rebuilt from the location, and its length is the
            // length of the symbol name. For example, 'foo' at column 4 on line 2 gives a span
            // from (4, 2) to (7, 2).
            if (Node != null)
            {
                return Node.GetNameRange();
            }

            var pos = new Point(Location.Column, Location.Line);
            // A symbol that is not a Python symbol gives a zero-length span.
            var len = Location.Symbol is IPythonSymbol pythonSymbol ? pythonSymbol.Name.Length : 0;
            return new Range(pos, new Point(pos.X + len, pos.Y));
        }
    }
}
