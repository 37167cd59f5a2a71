namespace Veldevik.Syntax.Parsers.Python
{
    /// <summary>
    /// Literal kinds the semantic model reads from a literal's "Type Specifier" attribute, which holds
    /// the literal's lexer token: each kind is the token the lexer gives it.
    /// </summary>
    public enum PythonTokenType
    {
        Int = (int)PythonLexerToken.Integer_Literal,
        Float = (int)PythonLexerToken.Double_Literal,
        Complex = (int)PythonLexerToken.Imag_Literal,
        Boolean = (int)PythonLexerToken.True,
        String = (int)PythonLexerToken.String_Literal,

        /// <summary>
        /// The lexer gives hexadecimal literals the integer token, so none carries this kind.
        /// </summary>
        Hex = (int)PythonLexerToken.Whitespace_Literal + 1,
    }

    /// <summary>
    /// Grammar names the semantic contexts read, as the node types the parser gives those nodes.
    /// </summary>
    public enum PythonNonterminal
    {
        ForStatement = (int)PythonNodeType.ForStatement,
        ForInitializer = (int)PythonNodeType.ForInitializer,
        LambdaParameters = (int)PythonNodeType.LambdaParameters,
        ValidName = (int)PythonNodeType.LambdaParameter,
    }
}
