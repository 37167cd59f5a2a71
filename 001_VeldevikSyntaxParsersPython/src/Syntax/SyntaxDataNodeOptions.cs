using Veldevik.Syntax;

namespace Veldevik.Syntax.Parsers.Python.Syntax
{
    /// <summary>
    /// Node options the Python code reads under its own names.
    /// </summary>
    public static class SyntaxDataNodeOptions
    {
        /// <summary>
        /// The node names a symbol of this file: the parser marks such nodes as references.
        /// </summary>
        public const SyntaxNodeOptions LocalReference = SyntaxNodeOptions.Reference;
    }
}
