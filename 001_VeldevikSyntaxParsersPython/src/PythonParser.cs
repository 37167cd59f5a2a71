/*
 * Turns Python source into tokens and then into a tree of syntax nodes for an editor, with styles,
 * outlining scopes, doc comments and errors attached. InitLexer registers one lexing procedure per
 * starting character and lexer state. The string states carry an unclosed triple-quoted literal
 * over to the procedures that read its continuation. ReparseText drives the passes in order:
 * ParseSyntax resets, calls MoveNext to load the first meaningful token and descends from
 * ParseUnit through class bodies, statements and a ladder of expression methods, then
 * FixupComments moves the collected comments into the tree and ParseSemantic builds the model and
 * classifier. Each parse method pushes its node on SyntaxTree while children are added and pops it
 * in a finally block. Trial parses wrap their work in SaveState and RestoreState, and node ends
 * are taken from prevPosition, which MoveNext sets before each advance.
 */
using Veldevik.Common;
using Veldevik.Common.Python;
using Veldevik.Syntax;
using Veldevik.Syntax.CodeCompletion;
using Veldevik.Syntax.Lexer;
using Veldevik.Syntax.Parsers.Python.CodeCompletion;
using Veldevik.Syntax.Parsers.Python.SemanticModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace Veldevik.Syntax.Parsers.Python
{
    /// <summary>
    /// Represents syntax parser for Python language.
    /// </summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(Advanced.Python.ToolboxImageHelper), "Images.PythonParser.Icon.bmp")]
    [DesignerCategory("Code")]
    public partial class PythonParser : SyntaxParser
    {
        /// <summary>
        /// String literal prefixes.
        /// </summary>
        protected IList<string>? prefixesStr;

        /// <summary>
        /// Byte literal prefixes.
        /// </summary>
        protected IList<string>? prefixesByte;

        /// <summary>
        /// LexSymbol procedure.
        /// </summary>
        protected LexerProc? lexSymbolProc;

        /// <summary>
        /// LexWhitespace procedure.
        /// </summary>
        protected LexerProc? lexWhitespaceProc;

        /// <summary>
        /// LexIdentifier procedure.
        /// </summary>
        protected LexerProc? lexIdentifierProc;

        /// <summary>
        /// LexNumber procedure.
        /// </summary>
        protected LexerProc? lexNumberProc;

        /// <summary>
        /// LexString procedure.
        /// </summary>
        protected LexerProc? lexStringProc;

        /// <summary>
        /// LexStringEnd procedure.
        /// </summary>
        protected LexerProc? lexStringEndProc;

        /// <summary>
        /// LexStringEnd2 procedure.
        /// </summary>
        protected LexerProc? lexStringEnd2Proc;

        /// <summary>
        /// LexComment procedure.
        /// </summary>
        protected LexerProc? lexCommentProc;

        /// <summary>
        /// Position of the previous token.
        /// </summary>
        protected Point prevPosition;

        /// <summary>
        /// Comments.
        /// </summary>
        protected ISyntaxNodes? Comments => comments;

        /// <summary>
        /// Style indexes returned by GetLexerStyle; LexTokenByte and the PythonLexToken values are
        /// returned through the same method as further style indexes.
        /// </summary>
        private const int StyleIdentifiers = 0;
        private const int StyleNumbers = 1;
        private const int StyleReswords = 2;
        private const int StyleComments = 3;
        private const int StyleSymbols = 5;
        private const int StyleWhitespace = 6;
        private const int StyleStrings = 7;

        /// <summary>
        /// Last token NextToken moved away from that was not whitespace or a comment; a
        /// LineContinuation is stored here too, although IsValidToken rejects it, which is what
        /// lets IsLineContinuation see a trailing backslash on the previous line.
        /// </summary>
        private int prevValidToken = -1;
        /// <summary>
        /// Used as character sets, with each key mapped to itself; AddXidStart and AddXidContinue
        /// fill them from InitXid during InitLexer, and IsIdentChar and the lexer registration read
        /// them.
        /// </summary>
        private IDictionary<char, char> xidStart = new Dictionary<char, char>();
        private IDictionary<char, char> xidContinue = new Dictionary<char, char>();
        /// <summary>
        /// Style indexes GetLexerStyle returns for Method_Literal and Type_Literal tokens.
        /// </summary>
        private enum PythonLexToken
        {
            MethodName = 13,
            TypeName = 14,
        }

        /// <summary>
        /// Tokens IdentifierExpected accepts; Expected names the first entry, Identifier_Literal,
        /// in the error when none of them matches.
        /// </summary>
        private PythonLexerToken[] identTokens = new PythonLexerToken[]
        {
            PythonLexerToken.Identifier_Literal,
            PythonLexerToken.Type_Literal,
            PythonLexerToken.Method_Literal,
        };
        /// <summary>
        /// Lexer states: StateNormal for ordinary text, StateString while a triple-quoted literal
        /// opened with a double quote is still open at the end of source, StateString2 for one
        /// opened with a single quote; LexStringEnd sets them and InitLexer maps each to its
        /// procedure.
        /// </summary>
        private const int StateNormal = 0;
        private const int StateString = 1;
        private const int StateString2 = 2;
        /// <summary>
        /// Column where the first of a run of string tokens started, or -1 outside such a run;
        /// IsBlockEnd uses it so that continuation lines of a multi-line string are not taken as a
        /// dedent, and MoveNext may also set it while reading doc strings.
        /// </summary>
        private int stringPos = -1;
        /// <summary>
        /// Number of parenthesized and list display expressions and argument lists whose contents
        /// are being parsed.
        /// </summary>
        private int groupDepth;
        /// <summary>
        /// Style index GetLexerStyle returns for Byte_Literal tokens.
        /// </summary>
        private const int LexTokenByte = 10;
        /// <summary>
        /// Built in ParseSemantic and swapped with another parser's model in FinishParsing.
        /// </summary>
        private IPythonSemanticModel model;
        /// <summary>
        /// Comment nodes gathered by ParseComment during the syntax pass; they stay outside the
        /// tree until FixupComments inserts them and clears the list.
        /// </summary>
        private ISyntaxNodes? comments;
        /// <summary>
        /// Decides keyword, identifier, method or type tokens for LexIdentifier and IsKeywordToken,
        /// and is rebuilt from the tree in ParseSemantic.
        /// </summary>
        private IPythonClassifier classifier;
        private ICodeEnvironment? codeEnvironment;

        /// <summary>
        /// Initializes a new instance of the <see cref='PythonParser'/> class.
        /// The default options will be used, see <see cref="SyntaxParserOptions"/>.
        /// </summary>
        public PythonParser()
        {
            // Both come from overridable factory methods, so a derived parser can supply its own
            // model and classifier; FinishParsing uses the same factories.
            model = CreateSemanticModel();
            classifier = CreateClassifier();
            // Must exist before the first parse, since ParseComment adds to it and Reset clears
            // it.
            comments = new SyntaxNodes();
        }

        /// <summary>
        /// Specifies the Python code environment to be used.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ICodeEnvironment? CodeEnvironment
        {
            set
            {
                // Only stored here; AssignParser copies it to another PythonParser.
                codeEnvironment = value;
            }

            get
            {
                return codeEnvironment;
            }
        }

        /// <summary>
        /// Gets @true if Python is case-sensitive, @false otherwise.
        /// In Python always true.
        /// </summary>
        public override bool CaseSensitive => true;

        /// <summary>
        /// Gets a semantic model of syntax tree held by the current <see cref="PythonParser"/> instance.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IPythonSemanticModel Model
        {
            get
            {
                return model;
            }

            set
            {
                model = value;
            }
        }

        /// <summary>
        /// Gets or sets a semantic classifier of syntax tree held
        /// by the current <see cref="PythonParser"/> instance.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IPythonClassifier Classifier
        {
            get
            {
                return classifier;
            }

            set
            {
                classifier = value;
            }
        }

        /// <summary>
        /// Initializes syntax formatting styles.
        /// </summary>
        protected override void InitStyles()
        {
            // Styles for Python are exactly the default ones, so both entry points share
            // InitDefaultStyles.
            InitDefaultStyles();
        }

        /// <inheritdoc />
        protected override void InitDefaultStyles()
        {
            // The base styles come first; the byte, method and type styles are added after them.
            base.InitDefaultStyles();
            AddStyle(SyntaxParserConsts.BytesInternalName, SyntaxParserConsts.DefaultByteForeColor);
            AddStyle(SyntaxParserConsts.MethodsInternalName, SyntaxParserConsts.DefaultMethodForeColor);
            AddStyle(SyntaxParserConsts.TypesInternalName, SyntaxParserConsts.DefaultTypeForeColor);
        }

        /// <summary>
        /// Initializes string and byte literal prefixes.
        /// </summary>
        protected virtual void InitPrefixes()
        {
            // LexIdentifier compares the lower-cased identifier against these lists, so entries
            // are lower case and "R" or "Rb" match too; for `rb'x'` the text "rb" is found in
            // prefixesByte and the token becomes Byte_Literal.
            prefixesStr = new List<string>();
            prefixesStr.Add("r");
            prefixesStr.Add("u");
            prefixesStr.Add("f");
            prefixesStr.Add("fr");
            prefixesStr.Add("rf");
            prefixesByte = new List<string>();
            prefixesByte.Add("b");
            prefixesByte.Add("br");
            prefixesByte.Add("rb");
        }

        /// <summary>
        /// LexSymbol.
        /// </summary>
        /// <returns></returns>
        protected virtual int LexSymbol()
        {
            // Whitespace_Literal is the fallback, so a character with no case below is consumed as
            // one whitespace token.
            int result = (int)PythonLexerToken.Whitespace_Literal;
            char startChar = source[currentPos];
            // The first character is consumed before the switch, so each CurChar() lookahead below
            // reads the character after it, and each extra currentPos++ consumes one more.
            currentPos++;
            switch (startChar)
            {
                case '{':
                    result = (int)PythonLexerToken.Open_brace;
                    break;
                case '}':
                    result = (int)PythonLexerToken.Close_brace;
                    break;
                case '[':
                    result = (int)PythonLexerToken.Open_bracket;
                    break;
                case ']':
                    result = (int)PythonLexerToken.Close_bracket;
                    break;
                case '(':
                    result = (int)PythonLexerToken.Open_parens;
                    break;
                case ')':
                    result = (int)PythonLexerToken.Close_parens;
                    break;
                case '.':
                    // An ellipsis needs two more dots; currentPos < Length - 1 keeps currentPos +
                    // 1 in range. For "..." the first dot is consumed, source[1] and source[2] are
                    // dots, and currentPos ends at 3.
                    if (currentPos < source.Length - 1 && source[currentPos] == '.' &&
                        source[currentPos + 1] == '.')
                    {
                        currentPos += 2;
                        result = (int)PythonLexerToken.Ellipsis;
                    }
                    else
                    {
                        result = (int)PythonLexerToken.Dot;
                    }

                    break;
                case ',':
                    result = (int)PythonLexerToken.Comma;
                    break;
                case ':':
                    result = (int)PythonLexerToken.Colon;
                    break;
                case ';':
                    result = (int)PythonLexerToken.Semicolon;
                    break;
                case '~':
                    result = (int)PythonLexerToken.Tilde;
                    break;
                case '`':
                    result = (int)PythonLexerToken.Cav;
                    break;
                case '$':
                    result = (int)PythonLexerToken.Dollar;
                    break;
                case '?':
                    result = (int)PythonLexerToken.Interr;
                    break;
                case '\\':
                    // A backslash counts as LineContinuation only when nothing but trailing blanks
                    // follows it: for "x = 1 \  " TrimEnd drops the blanks, so the position after
                    // the backslash equals the trimmed length; a backslash anywhere else gives
                    // IntDiv.
                    if (currentPos >= source.TrimEnd().Length)
                    {
                        result = (int)PythonLexerToken.LineContinuation;
                    }
                    else
                    {
                        result = (int)PythonLexerToken.IntDiv;
                    }

                    break;
                case '+':
                    char ch0 = CurChar();
                    if (ch0 == '=')
                    {
                        currentPos++;
                        result = (int)PythonLexerToken.Op_add_assign;
                    }
                    else
                    {
                        result = (int)PythonLexerToken.Plus;
                    }

                    break;
                case '-':
                    char ch1 = CurChar();
                    if (ch1 == '=')
                    {
                        currentPos++;
                        result = (int)PythonLexerToken.Op_sub_assign;
                    }
                    else
                    {
                        result = (int)PythonLexerToken.Minus;
                    }

                    break;

                // Five forms start with '<': "<<=", "<<", "<>" (lexed as Op_ne, the same token as
                // "!="), "<=" and "<".
                case '<':
                    char ch2 = CurChar();
                    if (ch2 == '<')
                    {
                        currentPos++;
                        if (CurChar() == '=')
                        {
                            currentPos++;
                            result = (int)PythonLexerToken.Op_shift_left_assign;
                        }
                        else
                        {
                            result = (int)PythonLexerToken.Op_shift_left;
                        }
                    }
                    else if (ch2 == '>')
                    {
                        currentPos++;
                        result = (int)PythonLexerToken.Op_ne;
                    }
                    else if (ch2 == '=')
                    {
                        currentPos++;
                        result = (int)PythonLexerToken.Op_le;
                    }
                    else
                    {
                        result = (int)PythonLexerToken.Op_lt;
                    }

                    break;
                // Four forms start with '>': ">=", ">>=", ">>" and ">".
                case '>':
                    char ch3 = CurChar();
                    if (ch3 == '=')
                    {
                        currentPos++;
                        result = (int)PythonLexerToken.Op_ge;
                    }
                    else if (ch3 == '>')
                    {
                        currentPos++;
                        if (CurChar() == '=')
                        {
                            currentPos++;
                            result = (int)PythonLexerToken.Op_shift_right_assign;
                        }
                        else
                        {
                            result = (int)PythonLexerToken.Op_shift_right;
                        }
                    }
                    else
                    {
                        result = (int)PythonLexerToken.Op_gt;
                    }

                    break;
                case '=':
                    char ch4 = CurChar();
                    if (ch4 == '=')
                    {
                        currentPos++;
                        result = (int)PythonLexerToken.Op_eq;
                    }
                    else
                    {
                        result = (int)PythonLexerToken.Assign;
                    }

                    break;

                case '!':
                    char ch5 = CurChar();
                    if (ch5 == '=')
                    {
                        currentPos++;
                        result = (int)PythonLexerToken.Op_ne;
                    }
                    else
                    {
                        result = (int)PythonLexerToken.Bang;
                    }

                    break;
                case '&':
                    char ch6 = CurChar();
                    if (ch6 == '=')
                    {
                        currentPos++;
                        result = (int)PythonLexerToken.Op_and_assign;
                    }
                    else
                    {
                        result = (int)PythonLexerToken.Bitwise_and;
                    }

                    break;
                case '|':
                    char ch7 = CurChar();
                    if (ch7 == '=')
                    {
                        currentPos++;
                        result = (int)PythonLexerToken.Op_or_assign;
                    }
                    else
                    {
                        result = (int)PythonLexerToken.Bitwise_or;
                    }

                    break;
                // Longest match first: "**=" before "**", then "*=", then a lone "*".
                case '*':
                    char ch8 = CurChar();
                    if (ch8 == '*')
                    {
                        currentPos++;
                        if (CurChar() == '=')
                        {
                            currentPos++;
                            result = (int)PythonLexerToken.Dbl_mult_assign;
                        }
                        else
                        {
                            result = (int)PythonLexerToken.DblStar;
                        }
                    }
                    else if (ch8 == '=')
                    {
                        currentPos++;
                        result = (int)PythonLexerToken.Op_mult_assign;
                    }
                    else
                    {
                        result = (int)PythonLexerToken.Star;
                    }

                    break;
                // Same longest-match order for division: "//=", "//", "/=", then "/".
                case '/':
                    char ch9 = CurChar();
                    switch (ch9)
                    {
                        case '/':
                            currentPos++;
                            if (CurChar() == '=')
                            {
                                currentPos++;
                                result = (int)PythonLexerToken.Dbl_div_assign;
                            }
                            else
                            {
                                result = (int)PythonLexerToken.DblDiv;
                            }

                            break;
                        case '=':
                            currentPos++;
                            result = (int)PythonLexerToken.Op_div_assign;
                            break;
                        default:
                            result = (int)PythonLexerToken.Div;
                            break;
                    }

                    break;
                case '%':
                    if (CurChar() == '=')
                    {
                        currentPos++;
                        result = (int)PythonLexerToken.Op_mod_assign;
                    }
                    else
                    {
                        result = (int)PythonLexerToken.Percent;
                    }

                    break;
                // '@' gives Decorator without looking at the next character.
                case '@':
                    result = (int)PythonLexerToken.Decorator;
                    break;
                case '^':
                    if (CurChar() == '=')
                    {
                        currentPos++;
                        result = (int)PythonLexerToken.Op_xor_assign;
                    }
                    else
                    {
                        result = (int)PythonLexerToken.Carret;
                    }

                    break;
                // Quotes, '#', digits and '_' have their own procedures in InitLexer; if one does
                // reach LexSymbol it is consumed as one Whitespace_Literal character.
                case '"':
                case '#':
                case '\'':
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9':
                case '_':
                default:
                    break;
            }

            return result;
        }
        /// <summary>
        /// LexNumber. Binary.
        /// </summary>
        /// <returns></returns>
        protected virtual int LexBinNumber()
        {
            // Called with currentPos just past "0b"; reads 0, 1 and '_' and stops at anything
            // else, so "0b10_12" consumes "10_1" and leaves "2". The token is Integer_Literal even
            // when no digit follows the prefix.
            int len = source.Length;
            while (currentPos < len)
            {
                char curChar = source[currentPos];
                if ((curChar < '0' || curChar > '1') && curChar != '_')
                {
                    break;
                }

                currentPos++;
            }

            return (int)PythonLexerToken.Integer_Literal;
        }

        /// <summary>
        /// LexNumber. Octodecimal.
        /// </summary>
        /// <returns></returns>
        protected virtual int LexOctNumber()
        {
            // Called with currentPos just past "0o"; reads 0 to 7 and '_', so in "0o78" the '8' is
            // left for the next token.
            int len = source.Length;
            while (currentPos < len)
            {
                char curChar = source[currentPos];
                if ((curChar < '0' || curChar > '7') && curChar != '_')
                {
                    break;
                }

                currentPos++;
            }

            return (int)PythonLexerToken.Integer_Literal;
        }

        /// <summary>
        /// LexNumber. Hexodecimal.
        /// </summary>
        /// <returns></returns>
        protected virtual int LexHexNumber()
        {
            // Called with currentPos just past "0x"; reads decimal digits, a to f in either case,
            // and '_'.
            int len = source.Length;
            while (currentPos < len)
            {
                char curChar = source[currentPos];
                if ((curChar < '0' || curChar > '9') &&
                    (curChar < 'a' || curChar > 'f') &&
                    (curChar < 'A' || curChar > 'F') && curChar != '_')
                {
                    break;
                }

                currentPos++;
            }

            return (int)PythonLexerToken.Integer_Literal;
        }

        /// <inheritdoc />
        protected override void LexNum()
        {
            // The character at currentPos is skipped unchecked, so callers must place currentPos
            // on a character they already know begins the run: the first digit, the digit after a
            // '.', or the first exponent digit.
            currentPos++;
            int len = source.Length;

            while (currentPos < len)
            {
                char ch = source[currentPos];
                if ((ch < '0' || ch > '9') && ch != '_')
                {
                    break;
                }

                currentPos++;
            }
        }

        /// <summary>
        /// LexNumber.
        /// </summary>
        /// <returns></returns>
        protected virtual int LexNumber()
        {
            // Builds the widest literal it can: for "1.5e-3j" LexNum reads "1", the '.' with digit
            // '5' gives Double_Literal, "e-3" gives Float_Literal, and the trailing 'j' gives
            // Imag_Literal, which is returned.
            char ch = source[currentPos];
            int len = source.Length;

            int result = (int)PythonLexerToken.Integer_Literal;
            // InitLexer registers '+' and '-' to LexSymbol, so this branch matters only if the
            // method is reached on a sign; a sign not followed by a digit is handed to LexSymbol,
            // otherwise LexNum steps over the sign and reads the digits.
            if (ch == '+' || ch == '-')
            {
                int temp = currentPos + 1;
                if (temp >= len || source[temp] < '0' || source[temp] > '9')
                {
                    return LexSymbol();
                }
            }

            // After a leading '0', the letter x, o or b (either case) moves currentPos past the
            // letter and hands the rest to the matching radix reader; "0x1F" returns from
            // LexHexNumber with currentPos after "1F".
            if (ch == '0')
            {
                int temp = currentPos + 1;
                if (temp < len)
                {
                    if (source[temp] == 'x' || source[temp] == 'X')
                    {
                        currentPos = temp + 1;
                        return LexHexNumber();
                    }
                }

                if (temp < len)
                {
                    if (source[temp] == 'o' || source[temp] == 'O')
                    {
                        currentPos = temp + 1;
                        return LexOctNumber();
                    }
                }

                if (temp < len)
                {
                    if (source[temp] == 'b' || source[temp] == 'B')
                    {
                        currentPos = temp + 1;
                        return LexBinNumber();
                    }
                }
            }

            // Plain decimal digits with '_' separators, starting at the current digit.
            LexNum();

            if (currentPos < len)
            {
                ch = source[currentPos];
                if (ch == '.')
                {
                    // A '.' always joins the literal: "1.5" reads the fraction, while "1." and
                    // "1.x" still give Double_Literal with only the dot consumed.
                    if (currentPos < len - 1)
                    {
                        ch = source[currentPos + 1];
                        if (ch >= '0' && ch <= '9')
                        {
                            currentPos++;
                            LexNum();
                            result = (int)PythonLexerToken.Double_Literal;
                        }
                        else
                        {
                            currentPos++;
                            result = (int)PythonLexerToken.Double_Literal;
                        }
                    }
                    else
                    {
                        currentPos++;
                        result = (int)PythonLexerToken.Double_Literal;
                    }
                }
            }

            if (currentPos < len)
            {
                ch = source[currentPos];
                // The exponent is taken only when a digit follows the optional sign; in "1e" or
                // "1e+" currentPos stays on 'e' and the token keeps its earlier kind.
                if (ch == 'E' || ch == 'e')
                {
                    int temp = currentPos + 1;
                    if (temp < len)
                    {
                        ch = source[temp];
                        if (ch == '+' || ch == '-')
                        {
                            temp++;
                        }
                    }

                    if (temp < len)
                    {
                        ch = source[temp];
                        if (ch >= '0' && ch <= '9')
                        {
                            currentPos = temp;
                            LexNum();
                            result = (int)PythonLexerToken.Float_Literal;
                        }
                    }
                }
            }

            // A trailing 'j' or 'J' makes any of the forms above an Imag_Literal, so "2j" and
            // "1.5e3J" are both imaginary.
            if (currentPos < len)
            {
                char ch2 = source[currentPos];
                if (ch2 == 'J' || ch2 == 'j')
                {
                    currentPos++;
                    result = (int)PythonLexerToken.Imag_Literal;
                }
            }

            return result;
        }

        /// <summary>
        /// LexComment.
        /// </summary>
        /// <returns></returns>
        protected virtual int LexComment()
        {
            // Everything from '#' to the end of source is one comment token.
            int len = source.Length;
            currentPos = len;
            return (int)PythonLexerToken.SingleLineComment_Literal;
        }

        /// <summary>
        /// LexString.
        /// </summary>
        /// <returns></returns>
        protected virtual int LexString(char startChar)
        {
            // Called with currentPos just after the opening quote; an unclosed literal runs to the
            // end of source and, unlike the triple-quoted form, sets no state, so the next line
            // starts afresh.
            int len = source.Length;

            bool isSlash = false;

            while (currentPos < len)
            {
                char ch = source[currentPos];
                // isSlash flips on each backslash, so a quote is escaped only after an odd run: in
                // 'a\'b' the quote after one backslash is skipped, while in 'a\\' the second
                // backslash clears the flag and the final quote closes the literal.
                if (ch == startChar && !isSlash)
                {
                    currentPos++;
                    break;
                }

                currentPos++;
                if (ch == '\\')
                {
                    isSlash = !isSlash;
                }
                else
                {
                    isSlash = false;
                }
            }

            // Literals opened with a single quote are reported as Character_Literal, all others as
            // String_Literal; GetLexerStyle and ParseSimpleExpression treat both kinds as strings.
            if (startChar != '\'')
            {
                return (int)PythonLexerToken.String_Literal;
            }
            else
            {
                return (int)PythonLexerToken.Character_Literal;
            }
        }

        /// <inheritdoc />
        protected virtual int LexString()
        {
            // currentPos is on the opening quote, either at the start of the token or right after
            // a prefix consumed by LexIdentifier.
            char startChar = source[currentPos];
            currentPos++;

            // For `"""doc"""` SkipCharNumber finds two more quotes, returns 3 and leaves
            // currentPos after them, so the triple-quoted reader takes over; for `""` it returns 1
            // and rewinds, so LexString closes the empty literal on the second quote.
            int charNumber = SkipCharNumber(startChar);
            if (charNumber == 3)
            {
                return LexStringEnd(startChar, StateNormal);
            }

            int result = LexString(startChar);
            return result;
        }

        /// <inheritdoc />
        protected virtual int LexStringEnd()
        {
            // Registered for StateString: continues on a later line a triple-quoted literal opened
            // with double quotes, returning to StateNormal once it closes.
            return LexStringEnd('\"', StateNormal);
        }

        /// <inheritdoc />
        protected virtual int LexStringEnd2()
        {
            // Registered for StateString2: the same continuation for a literal opened with single
            // quotes.
            return LexStringEnd('\'', StateNormal);
        }

        /// <summary>
        /// LexStringEnd.
        /// </summary>
        /// <param name="startChar">Start char.</param>
        /// <param name="state">State.</param>
        /// <returns></returns>
        protected virtual int LexStringEnd(char startChar, int state)
        {
            // Scans for three unescaped startChar quotes in a row, setting State to state once
            // they are found, or to the matching string state if source ends first so that the
            // next line continues the literal.
            int len = source.Length;

            bool isSlash = false;
            while (currentPos < len)
            {
                char ch = source[currentPos];
                // Quotes of the other kind do not end the literal, so `'''say "hi"'''` closes only
                // on the three single quotes.
                if ((ch == '\"' || ch == '\'') && !isSlash)
                {
                    if (ch == startChar)
                    {
                        currentPos++;
                        // The first matching quote has just been consumed and SkipCharNumber
                        // counts it as 1 plus any that follow; only a count of 3 ends the literal,
                        // with currentPos already after the third quote.
                        int charNumber = SkipCharNumber(ch);
                        if (charNumber == 3)
                        {
                            State = state;
                            return (int)PythonLexerToken.String_Literal;
                        }

                        // Fewer than three: step back onto the first quote so the shared advance
                        // below moves past exactly one character; in `a""b` each of the two quotes
                        // is then passed one at a time.
                        currentPos--;
                    }
                }

                currentPos++;

                if (ch == '\\')
                {
                    isSlash = !isSlash;
                }
                else
                {
                    isSlash = false;
                }
            }

            // No closing triple was found before the end of source; the state records which quote
            // must close the literal on a following line.
            State = (startChar == '\'') ? StateString2 : StateString;
            return (int)PythonLexerToken.String_Literal;
        }

        /// <inheritdoc />
        protected virtual int LexWhitespace()
        {
            // LexSpace reads the run of blank characters.
            LexSpace();
            return (int)PythonLexerToken.Whitespace_Literal;
        }

        /// <inheritdoc />
        protected virtual int LexIdentifier()
        {
            // LexIdent reads the word first; only afterwards is it decided whether the word is a
            // string prefix, a keyword or a name.
            LexIdent();

            // string or byte
            if (currentPos < source.Length)
            {
                // A prefix must touch the quote: in `rb"x"` the word "rb" is followed directly by
                // '"', while `rb "x"` lexes as a word and then a separate string.
                if (source[currentPos] == '\"' || source[currentPos] == '\'')
                {
                    // The returned string token covers the prefix as well, since TokenString
                    // started at the prefix; "f", "r", "u", "fr" and "rf" in any case qualify.
                    if (prefixesStr.IndexOf(TokenString.ToLower()) >= 0)
                    {
                        return LexString();
                    }

                    // The string kind from LexString is discarded; any byte prefix gives
                    // Byte_Literal, which GetLexerStyle styles apart from strings.
                    if (prefixesByte.IndexOf(TokenString.ToLower()) >= 0)
                    {
                        LexString();
                        return (int)PythonLexerToken.Byte_Literal;
                    }
                }
            }

            // Words that are not string prefixes are classified by the classifier from their
            // position and text, which may turn them into keyword, method or type tokens instead
            // of Identifier_Literal.
            Point position = TokenPosition;
            int result = classifier.ClassifyIdentifier(position.X, position.Y, TokenString);
            return result;
        }

        /// <inheritdoc />
        protected override bool IsIdentChar(char ch)
        {
            // Besides the base rule, any character in either XID table continues an identifier, so
            // names such as "café" lex as one word.
            return base.IsIdentChar(ch) || IsXidFirstChar(ch) || IsXidContinueChar(ch);
        }

        /// <summary>
        /// Determines whether a character is nonstarting Extended Identifier character.
        /// </summary>
        /// <param name="ch">Character.</param>
        /// <returns>true if character is nonstarting Extended Identifier character; otherwise, false.</returns>
        protected virtual bool IsXidContinueChar(char ch)
        {
            // A dictionary lookup per character; the table is filled once in InitLexer.
            return xidContinue.ContainsKey(ch);
        }

        /// <summary>
        /// Determines whether a character is starting Extended Identifier character.
        /// </summary>
        /// <param name="ch"></param>
        /// <returns>true if character is starting Extended Identifier character; otherwise, false.</returns>
        protected virtual bool IsXidFirstChar(char ch)
        {
            return xidStart.ContainsKey(ch);
        }

        /// <inheritdoc />
        protected override void InitLanguage()
        {
            // Sets the scheme's file type name for this language.
            Scheme.FileType = "Python";
        }

        /// <summary>
        /// Initializes Extended Identifiers.
        /// </summary>
        protected virtual void InitXid()
        {
            // Both tables must be filled before InitLexer reads xidStart.Keys for the identifier
            // registrations.
            InitXidStart();
            InitXidContinue();
        }

        /// <summary>
        /// Adds character ranges as starting Extended Identifier variants.
        /// </summary>
        /// <param name="start">Range start.</param>
        /// <param name="end">Range end.</param>
        protected virtual void AddXidStart(char start, char end)
        {
            // The range is inclusive at both ends, and a character already present is skipped, so
            // overlapping ranges can be added without a duplicate-key exception from
            // Dictionary.Add.
            for (char ch = start; ch <= end; ch++)
            {
                if (!xidStart.ContainsKey(ch))
                {
                    xidStart.Add(ch, ch);
                }
            }
        }

        /// <summary>
        /// Adds character ranges as nonstarting Extended Identifier variants.
        /// </summary>
        /// <param name="start">Range start.</param>
        /// <param name="end">Range end.</param>
        protected virtual void AddXidContinue(char start, char end)
        {
            for (char ch = start; ch <= end; ch++)
            {
                if (!xidContinue.ContainsKey(ch))
                {
                    xidContinue.Add(ch, ch);
                }
            }
        }

        /// <summary>
        /// Initializes starting Extended Identifier variants.
        /// </summary>
        protected virtual void InitXidStart()
        {
            // The two ranges overlap; AddXidStart's ContainsKey check lets the overlap pass.
            AddXidStart('À', 'Ɏ');
            AddXidStart('ß', 'ʯ');
        }

        /// <summary>
        /// Initializes nonstarting Extended Identifier variants.
        /// </summary>
        protected virtual void InitXidContinue()
        {
            // Continuing characters here are the same ranges as the starting ones.
            AddXidContinue('À', 'Ɏ');
            AddXidContinue('ß', 'ʯ');
        }

        /// <inheritdoc />
        protected override void InitLexer()
        {
            // Base setup runs first; the prefix lists must exist before LexIdentifier can run, and
            // the XID tables before the registration that reads xidStart.Keys.
            base.InitLexer();

            InitPrefixes();

            InitXid();

            // The delegates are kept in fields, so the same instances are passed to each
            // RegisterLexerProc call and a derived class can read or replace them.
            lexWhitespaceProc = LexWhitespace;
            lexSymbolProc = LexSymbol;
            lexIdentifierProc = LexIdentifier;
            lexNumberProc = LexNumber;
            lexStringProc = LexString;
            lexStringEndProc = LexStringEnd;
            lexStringEnd2Proc = LexStringEnd2;
            lexCommentProc = LexComment;
            // Registered without characters for StateNormal, so this procedure is not tied to a
            // given starting character.
            RegisterLexerProc(StateNormal, lexWhitespaceProc);
            // The broad range '!' to 'ÿ' is registered first, and later registrations overlap it
            // for letters, digits, '_', quotes and '#'; LexSymbol itself has no lexing for those
            // characters.
            RegisterLexerProc(StateNormal, '!', 'ÿ', lexSymbolProc);
            RegisterLexerProc(StateNormal, 'a', 'z', lexIdentifierProc);
            RegisterLexerProc(StateNormal, 'A', 'Z', lexIdentifierProc);
            RegisterLexerProc(StateNormal, '_', lexIdentifierProc);
            RegisterLexerProc(StateNormal, 'À', 'Ɏ', lexIdentifierProc);
            RegisterLexerProc(StateNormal, 'ß', 'ʯ', lexIdentifierProc);
            // Any further XID start characters added by an override of InitXidStart also begin
            // identifiers, through this registration.
            RegisterLexerProc(StateNormal, xidStart.Keys.ToArray(), lexIdentifierProc);
            RegisterLexerProc(StateNormal, '0', '9', lexNumberProc);
            // Signs are sent to LexSymbol, not LexNumber, so "-1" lexes as Minus followed by
            // Integer_Literal, and the parser builds a unary expression from them.
            RegisterLexerProc(StateNormal, new[] { '+', '-' }, lexSymbolProc);
            RegisterLexerProc(StateNormal, new[] { '"', '\'' }, lexStringProc);
            RegisterLexerProc(StateNormal, '#', lexCommentProc);
            // While a triple-quoted literal is open, lines are read only by the continuation
            // procedures, whatever characters they start with.
            RegisterLexerProc(StateString, lexStringEndProc);
            RegisterLexerProc(StateString2, lexStringEnd2Proc);
        }

        /// <summary>
        /// Determines whether the specified token is keyword token.
        /// </summary>
        /// <param name="token">Token.</param>
        /// <returns>Returns true when the specified token is keyword token; otherwise, returns false.</returns>
        protected virtual bool IsKeywordToken(int token)
        {
            // Keywords are decided by the classifier, not by a fixed table in this class.
            return classifier.IsReswordToken(token);
        }

        /// <inheritdoc />
        protected override int GetLexerStyle(int token)
        {
            // Keywords are checked first, so a keyword code inside the symbol range below would
            // still get the keyword style.
            if (IsKeywordToken(token))
            {
                return StyleReswords;
            }

            // Relies on the PythonLexerToken values from Open_brace to Op_shift_right_assign being
            // contiguous; any token placed between them gets the symbol style.
            if (token >= (int)PythonLexerToken.Open_brace && token <= (int)PythonLexerToken.Op_shift_right_assign)
            {
                return StyleSymbols;
            }

            // Tokens not listed, such as Whitespace_Literal and LineContinuation, fall to the
            // whitespace style.
            switch (token)
            {
                case (int)PythonLexerToken.Integer_Literal:
                case (int)PythonLexerToken.Float_Literal:
                case (int)PythonLexerToken.Double_Literal:
                case (int)PythonLexerToken.Imag_Literal:
                    return StyleNumbers;
                case (int)PythonLexerToken.Character_Literal:
                case (int)PythonLexerToken.String_Literal:
                    return StyleStrings;
                case (int)PythonLexerToken.Byte_Literal:
                    return LexTokenByte;
                case (int)PythonLexerToken.Identifier_Literal:
                    return StyleIdentifiers;
                case (int)PythonLexerToken.Method_Literal:
                    return (int)PythonLexToken.MethodName;
                case (int)PythonLexerToken.Type_Literal:
                    return (int)PythonLexToken.TypeName;
                case (int)PythonLexerToken.SingleLineComment_Literal:
                    return StyleComments;
                default:
                    return StyleWhitespace;
            }
        }

        /// <summary>
        /// Skips all a 'single quote' or all 'double quote' characters and returns their count.
        /// </summary>
        /// <param name="startChar">Quote char to skip.</param>
        /// <returns>Quote char count.</returns>
        private int SkipCharNumber(char startChar)
        {
            // Counts the quote already consumed plus up to two more, so the result is 1 or 3; for
            // `'''x` it returns 3 with currentPos after the third quote, and in `''''` the fourth
            // quote is left unread.
            int len = source.Length;

            int charNumber = 1;
            int pos = currentPos;
            // Stops at three so that a fourth quote stays in the text, where it can close a
            // literal.
            while (currentPos < len && source[currentPos] == startChar)
            {
                charNumber++;
                currentPos++;
                if (charNumber == 3)
                {
                    break;
                }
            }

            // Two quotes form an empty literal, not an opening triple, so the count is reported as
            // 1 and currentPos goes back to just after the first quote, where LexString finds the
            // second one closing it.
            if (charNumber == 2)
            {
                charNumber = 1;
                currentPos = pos;
            }

            return charNumber;
        }

        /// <summary>
        /// Adds node to syntax tree being parsed.
        /// </summary>
        protected virtual void AddNode(ISyntaxNode node)
        {
            // The node goes under SyntaxTree.Current, the node at the top of the push stack, so
            // callers push a parent before parsing the parts that belong under it.
            SyntaxTree.Current.AddChild(node);
        }

        /// <summary>
        /// Adds attribute to syntax tree being parsed.
        /// </summary>
        protected virtual void AddAttribute(ISyntaxAttribute attr)
        {
            // Attributes go on SyntaxTree.Current as well; ParseBlock uses this to mark scopes on
            // whichever statement is being parsed.
            SyntaxTree.Current.AddAttribute(attr);
        }

        /// <summary>
        /// Adds name to the specified node.
        /// </summary>
        protected virtual void AddNameDeclaration(
            ISyntaxNode node, Point position, string identifier, ISyntaxNode? identNode)
        {
            // An empty identifier adds no Name attribute and a null node adds no qualified-name
            // attribute, so either part can be omitted.
            if (identifier != string.Empty)
            {
                node.AddAttribute(new SyntaxAttribute(
                    position, PythonNodeType.Name.ToString(), identifier));
            }

            if (identNode != null)
            {
                node.AddAttribute(new SyntaxAttribute(
                    position, "Qualified Identifier", identNode));
            }
        }

        /// <summary>
        /// Adds type expression to the specified node.
        /// </summary>
        protected virtual void AddTypeDeclaration(
            ISyntaxNode node, Point typePos, string type, ISyntaxNode? typeNode)
        {
            // Same pattern for types: the text and the type node are each attached only when
            // present, at typePos.
            if (type != string.Empty)
            {
                node.AddAttribute(new SyntaxAttribute(
                    typePos, PythonNodeType.Type.ToString(), type));
            }

            if (typeNode != null)
            {
                node.AddAttribute(new SyntaxAttribute(
                    typePos, "Type Declaration", typeNode));
            }
        }

        /// <summary>
        /// Determines that the specified token is comment token.
        /// </summary>
        protected virtual bool IsComment(int tok)
        {
            // Python has only '#' comments, so a single token code is enough.
            return tok == (int)PythonLexerToken.SingleLineComment_Literal;
        }

        /// <summary>
        /// Parses comments and moves to next token.
        /// Calling when the current token is COMMENT.
        /// Must skip all comments and returns next token.
        /// </summary>
        protected virtual bool ParseComment()
        {
            // The comment node starts at the first comment of a run and is named with the standard
            // outline text; it is held in Comments, not in the tree, until FixupComments places
            // it.
            ISyntaxNode comment = new SyntaxNode(
                TokenPosition, SyntaxParserConsts.OutlineCommentText,
                (int)PythonNodeType.SingleLineComment,
                SyntaxNodeOptions.None);
            comment.AddAttribute(new SyntaxAttribute(
                comment.Position, SyntaxConsts.OutlineText, comment.Name));
            Comments.Add(comment);

            // skips all comments.
            Point tokenPos = CurrentPosition;
            // Consecutive comments, with the whitespace between them, are merged into this one
            // node; tokenPos is updated only on comment tokens, so the range ends at the last
            // comment, not at trailing whitespace.
            while (IsComment(Token) || Token == (int)PythonLexerToken.Whitespace_Literal)
            {
                if (Token != (int)PythonLexerToken.Whitespace_Literal)
                {
                    tokenPos = CurrentPosition;
                }

                NextToken();
            }

            // For three comment lines the range runs from the first to the last line, and the Y
            // difference makes the node an AutoList block in the outline.
            comment.Range.EndPoint = tokenPos;
            if (comment.Range.EndPoint.Y > comment.Range.StartPoint.Y)
            {
                comment.Options |= SyntaxNodeOptions.AutoList;
            }

            // Returns with Token on the first token after the run that is neither a comment nor
            // whitespace.
            return true;
        }

        /// <inheritdoc />
        public override void RestoreState(bool restore)
        {
            base.RestoreState(restore);
        }

        /// <summary>
        /// Moves to next token. Comments and whitespaces must be skipped.
        /// </summary>
        /// <returns>Next token.</returns>
        public override int NextToken()
        {
            // The token being left is recorded before the base lexer moves, so prevValidToken
            // reflects the token just before the new one.
            int prevToken = Token;

            if (IsValidToken(prevToken) || prevToken == (int)PythonLexerToken.LineContinuation)
            {
                prevValidToken = prevToken;
            }

            return base.NextToken();
        }

        /// <inheritdoc />
        protected override bool IsValidToken(int tok)
        {
            // Whitespace, comments and backslash continuations are skipped by MoveNext, so parse
            // methods never see them as Token.
            return tok != (int)PythonLexerToken.Whitespace_Literal &&
                !IsComment(tok) &&
                tok != (int)PythonLexerToken.LineContinuation;
        }

        /// <summary>
        /// Adds 'Expected token' error to syntax tree.
        /// </summary>
        protected virtual void SyntaxError(int token)
        {
            // Nothing is recorded while Stack.Count is not zero; errors are added only with an
            // empty Stack.
            if (Stack.Count != 0)
            {
                return;
            }

            // The message is the expected token's enum name followed by StringConsts.ErrExpected.
            ISyntaxError error = new SyntaxError(
                TokenPosition,
                TokenString,
                ((PythonLexerToken)token).ToString() + " " + Veldevik.Common.StringConsts.ErrExpected);
            // When the unexpected token is on a later line, the error is moved to a one-character
            // range at the previous token, so a missing ':' at the end of "if x" is shown on that
            // line instead of on the next statement.
            if (prevPosition.Y != TokenPosition.Y)
            {
                error.Position = prevPosition;
                error.Range.EndPoint = new Point(prevPosition.X + 1, prevPosition.Y);
            }

            SyntaxTree.Current.AddError(error);
        }

        /// <summary>
        /// Adds 'syntax' error to syntax tree.
        /// </summary>
        protected virtual void SyntaxError()
        {
            // A generic syntax error, subject to the same empty-Stack rule.
            if (Stack.Count == 0)
            {
                SyntaxError(Veldevik.Common.StringConsts.ErrSyntax);
            }
        }

        /// <summary>
        /// Adds custom error to syntax tree.
        /// </summary>
        protected virtual void SyntaxError(string error)
        {
            // Same empty-Stack rule for a caller-supplied message, placed on the current token.
            if (Stack.Count == 0)
            {
                SyntaxTree.Current.AddError(new SyntaxError(TokenPosition, TokenString, error));
            }
        }

        /// <summary>
        /// Skips tokens until token1 or token2 or EOF not occurs.
        /// </summary>
        protected virtual bool SkipTo(int token1, int token2)
        {
            // Also stops at any keyword, so a missing ':' does not swallow the next statement: in
            // "class A(B)" followed by "def f", SkipTo(Colon) halts on "def" and returns false.
            while (!Eof && Token != token1 && Token != token2)
            {
                MoveNext();
                if (IsKeywordToken(Token))
                {
                    break;
                }
            }

            // True only when the loop stopped on one of the wanted tokens, not at Eof or at a
            // keyword.
            return (Token == token1) || (Token == token2);
        }

        /// <summary>
        /// Skips tokens until token or EOF not occurs.
        /// </summary>
        protected virtual bool SkipTo(int token)
        {
            // Passing the same token twice gives a one-token search.
            return SkipTo(token, token);
        }

        /// <summary>
        /// Determines whether the specified token is identifier token.
        /// </summary>
        /// <param name="token">Token.</param>
        /// <returns>Returns true when the specified token is identifier token; otherwise, returns false.</returns>
        protected virtual bool IsIdentifierToken(int token)
        {
            // The classifier may turn a name into Method_Literal or Type_Literal, so all three
            // codes count as identifiers.
            return token == (int)PythonLexerToken.Identifier_Literal ||
                token == (int)PythonLexerToken.Method_Literal ||
                token == (int)PythonLexerToken.Type_Literal;
        }

        /// <summary>
        /// Each parsing procedure calls MoveNext to move to next token.
        /// Comments and whitespaces are skipped.
        /// Doc comments are attached to the current node.
        /// </summary>
        /// <returns>Current token.</returns>
        protected virtual int MoveNext()
        {
            int tok;
            // prevPosition takes the position of the token being left before advancing; nodes use
            // it as their end point after their last token is consumed.
            prevPosition = CurrentPosition;
            tok = NextToken();
            // Comments are routed through ParseComment, which itself advances past the whole run,
            // so tok is reread from Token afterwards instead of calling NextToken again.
            while (!Eof && !IsValidToken(tok))
            {
                if (IsComment(Token))
                {
                    ParseComment();
                    tok = Token;
                }
                else
                {
                    tok = NextToken();
                }
            }

            // Entered when a triple-quoted literal is still open or the token starts with a triple
            // quote; every such string reached through MoveNext becomes a Doc Comment attribute on
            // SyntaxTree.Current, not only the first string of a body.
            if (State == StateString || State == StateString2 || IsDocComment())
            {
                Point start = TokenPosition;
                ISyntaxNode node = SyntaxTree.Current;
                string docComment = TokenString;
                while (!Eof && (State == StateString || State == StateString2))
                {
                    // The column where the multi-line string began is kept for IsBlockEnd, so its
                    // continuation lines at a lower indent do not close the enclosing block.
                    if (stringPos < 0)
                    {
                        stringPos = tokenPos;
                    }

                    tok = NextToken();
                    // Each continuation piece is appended on a new "\r\n" line: for `"""Doc`
                    // followed by `text"""` the text is `"""Doc` + "\r\n" + `text"""`, and
                    // TrimDocComment turns it into "Doc\r\ntext".
                    docComment += !string.IsNullOrEmpty(docComment) ?
                        "\r\n" + TokenString : TokenString;
                }

                // After this loop Token is the last piece of the string, so the parser still sees
                // a String_Literal token for it.
                docComment = TrimDocComment(docComment);
                // Text that trims to empty, such as `""""""`, adds no attribute.
                if (node != null && !string.IsNullOrEmpty(docComment))
                {
                    node.AddAttribute(new SyntaxAttribute(
                        start, "Doc Comment", docComment));
                }
            }

            return tok;
        }

        private string TrimDocComment(string text)
        {
            // Fewer than six characters cannot hold both triple delimiters, so such text is
            // returned unchanged.
            if (string.IsNullOrEmpty(text) || text.Length < 6)
            {
                return text;
            }

            // One delimiter is stripped from each end independently, so an unclosed string still
            // loses its opening triple quote.
            if (text.StartsWith("\"\"\"") || text.StartsWith("'''"))
            {
                text = text.Substring(3);
            }

            if (text.EndsWith("\"\"\"") || text.EndsWith("'''"))
            {
                text = text.Substring(0, text.Length - 3);
            }

            // `"""  Hi """` becomes "Hi" once the delimiters are gone and the ends are trimmed.
            return text.Trim();
        }

        private bool IsDocComment()
        {
            // A prefixed literal such as r"""x""" starts with 'r', not a quote, so it does not
            // pass this test.
            return Token == (int)PythonLexerToken.String_Literal && (
                TokenString.StartsWith("\"\"\"") || TokenString.StartsWith("'''"));
        }

        private bool IsBlockEnd(ISyntaxNode node)
        {
            // Tokens of a string run keep the column of the run's first token; any other token
            // clears stringPos, so the test below uses the current token's own column again.
            if (Token == (int)PythonLexerToken.String_Literal || Token == (int)PythonLexerToken.Byte_Literal)
            {
                stringPos = stringPos < 0 ? TokenPosition.X : stringPos;
            }
            else
            {
                stringPos = -1;
            }

            // Python blocks end on dedent: with a def at column 4, a statement at column 8 belongs
            // to it (4 >= 8 is false), while a token at column 4 or less ends the block; called
            // once per loop step, and it updates stringPos as it goes.
            int pos = stringPos >= 0 ? stringPos : TokenPosition.X;
            return node.Position.X >= pos;
        }

        /// <inheritdoc />
        protected virtual bool ParseUnit()
        {
            // The root node stands for the whole file, starting at Point.Empty and carrying a
            // BlockScope attribute and the file name.
            bool parsed = true;
            ISyntaxNode? rootNode = SyntaxTree.Root;
            // The root is used without a null check, so SyntaxTree must have a root before parsing
            // starts.
            rootNode.NodeType = (int)PythonNodeType.Unit;
            rootNode.Position = Point.Empty;
            rootNode.AddAttribute(new SyntaxAttribute(
                TokenPosition, SyntaxConsts.BlockScope, null));
            rootNode.AddAttribute(new SyntaxAttribute(
                TokenPosition, "File Specifier", FileName));

            // The file body is parsed like a class body; at the root, ParseClassBody skips the
            // dedent test, so the whole file is read.
            parsed = ParseUnitBody();
            // The root ends at the last consumed token, not at the end of the text.
            SyntaxTree.Root.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <inheritdoc />
        protected virtual bool BeforeDeclaration(ISyntaxNode node)
        {
            // Extension point called before a class or method body is parsed; returning false
            // marks the parse failed but parsing still continues.
            bool parsed = true;
            return parsed;
        }

        /// <inheritdoc />
        protected virtual bool AfterDeclaration(ISyntaxNode node)
        {
            // Extension point called after the body, with the same effect as BeforeDeclaration on
            // the result.
            bool parsed = true;
            return parsed;
        }

        /// <summary>
        /// Syntax expects Python keyword or identifier.
        /// </summary>
        protected virtual bool IdentifierExpected()
        {
            // Any of the three identifier token kinds is accepted; the error names
            // Identifier_Literal.
            return Expected(identTokens);
        }

        /// <summary>
        /// Syntax expects the given Python keyword and if the given keyword is present,
        /// moves to next token. Otherwise, syntax error added to syntax tree.
        /// </summary>
        protected bool Expected(int token)
        {
            // Bridges integer token codes, as used by SkipTo and ParseParameterListDeclaration, to
            // the enum overload.
            return Expected((PythonLexerToken)token);
        }

        /// <summary>
        /// Syntax expects the given Python keyword and if the given keyword is present,
        /// moves to next token. Otherwise, syntax error added to syntax tree.
        /// </summary>
        protected bool Expected(PythonLexerToken[] tokens)
        {
            // The first match wins; on success the token is consumed, on failure it is left in
            // place so the caller can resynchronise.
            bool parsed = false;
            foreach (PythonLexerToken tok in tokens)
            {
                parsed = Token == (int)tok;
                if (parsed)
                {
                    break;
                }
            }

            // The error names tokens[0] however many alternatives were allowed.
            if (!parsed)
            {
                SyntaxError(((int)tokens[0]));
            }

            if (parsed)
            {
                MoveNext();
            }

            return parsed;
        }

        /// <summary>
        /// Syntax expects the given Python keyword and if the given keyword is present,
        /// moves to next token. Otherwise, syntax error added to syntax tree.
        /// </summary>
        protected bool Expected(PythonLexerToken token)
        {
            // The single-token form: consumes the token on a match, or records an error and stays
            // put.
            bool parsed = Token == (int)token;
            if (!parsed)
            {
                SyntaxError(((int)token));
            }

            if (parsed)
            {
                MoveNext();
            }

            return parsed;
        }

        /// <summary>
        /// Parses a type name.
        /// TypeName: QualifiedName;
        /// </summary>
        protected virtual bool ParseType(out string type, out ISyntaxNode? node)
        {
            // A type name here is a dotted identifier such as "os.PathLike"; nothing more
            // elaborate is parsed.
            bool parsed = ParseTypeName(out type, out node);
            return parsed;
        }

        /// <summary>
        /// Parses Tuple expression.
        /// </summary>
        protected virtual bool TryParseTupleExpression(ref ISyntaxNode? node, SyntaxNodeOptions options)
        {
            // A tuple is recognised only from '(', and failure leaves the tokens untouched for
            // ParsePrimaryExpression to read as a parenthesized expression.
            if (Token != (int)PythonLexerToken.Open_parens)
            {
                return false;
            }

            bool result = true;

            // A trial parse: RestoreState receives true exactly when result is false.
            SaveState();
            try
            {
                node = new SyntaxNode(TokenPosition, string.Empty, (int)PythonNodeType.TupleExpression);
                MoveNext();
                bool commaExpected = false;
                // The tuple node is pushed so that each member node from
                // ParseTupleFieldDeclaration is added under it.
                SyntaxTree.Push(node);
                try
                {
                    result = true;

                    // "()" is accepted as an empty tuple without needing a comma.
                    if (Token == (int)PythonLexerToken.Close_parens)
                    {
                        result = Expected(PythonLexerToken.Close_parens);
                    }
                    else
                    {
                        // Members are read until ')' or a token other than a comma follows a
                        // member; "(a, b)" loops twice and "(a,)" stops on ')' after the comma.
                        while (!Eof && Token != (int)PythonLexerToken.Close_parens)
                        {
                            if (!ParseTupleFieldDeclaration(TokenPosition, PythonNodeType.TupleMember, options))
                            {
                                result = false;
                                break;
                            }

                            if (Token != (int)PythonLexerToken.Comma)
                            {
                                break;
                            }

                            commaExpected = true;
                            MoveNext();
                        }

                        // At least one comma is required: "(a)" fails here and is restored, while
                        // "(a,)" and "(a, b)" succeed; with no comma the && skips Expected, so no
                        // error is recorded and no token is consumed.
                        result = commaExpected && Expected(PythonLexerToken.Close_parens);
                    }
                }
                finally
                {
                    SyntaxTree.Pop();
                }
            }
            finally
            {
                // On success the consumed tokens stay consumed and the caller owns the node, which
                // is not added to the tree here.
                RestoreState(!result);
            }

            // The end point is set after the restore, and node is assigned even when the attempt
            // failed.
            node.Range.EndPoint = prevPosition;
            return result;
        }

        /// <summary>
        /// ParseTupleFieldDeclaration
        /// </summary>
        protected virtual bool ParseTupleFieldDeclaration(Point position,
            PythonNodeType nodeType, SyntaxNodeOptions options)
        {
            // Builds one tuple member under SyntaxTree.Current; position is where the member
            // began, before any '*'.
            ISyntaxNode? child = null;

            // A starred member such as "*rest" is accepted; the star is consumed and not recorded.
            if (Token == (int)PythonLexerToken.Star)
            {
                MoveNext();
            }

            // The member node is created only when the expression parsed, so a failed member
            // leaves no empty node behind.
            bool result = ParseExpression(ref child);
            if (result)
            {
                // AcceptChildren is added to whatever options the caller passed, Declaration for
                // assignment targets or None in expressions.
                options |= SyntaxNodeOptions.AcceptChildren;
                ISyntaxNode node = new SyntaxNode(position, string.Empty, (int)nodeType, options);
                node.AddChild(child);
                AddNode(node);
                node.Range.EndPoint = prevPosition;
            }

            return result;
        }

        /// <summary>
        /// Parses a type name.
        /// </summary>
        protected virtual bool ParseTypeName(out string type, out ISyntaxNode? node)
        {
            // Kept separate from ParseType so a derived parser can change either step.
            bool parsed = true;
            parsed = ParseQualifiedIdentifier(out type, out node);
            return parsed;
        }

        /// <summary>
        /// Parses Python identifier expression.
        /// </summary>
        /// <returns>Returns true when the specified identifier expression is parsed; otherwise, returns false.</returns>
        protected virtual bool ParseQualifiedIdentifier(out string identifier, out ISyntaxNode? node)
        {
            Point position = TokenPosition;

            #region Qualifier:
            // node stays null when the first name fails, but identifier still holds the current
            // token's text, because ParseIdentifier copies it before checking.
            node = null;
            // For "a.b.c" this builds a Qualifier node "a" with child "b", which has child "c",
            // and identifier becomes "a.b.c".
            bool parsed = ParseIdentifier(out identifier);
            if (parsed)
            {
                node = new SyntaxNode(
                    position, identifier, (int)PythonNodeType.Qualifier);
                ISyntaxNode qualifier = node;
                // The dot's text is added to identifier before moving on, so the joined name keeps
                // the dots.
                while (Token == (int)PythonLexerToken.Dot)
                {
                    identifier += TokenString;
                    MoveNext();
                    position = TokenPosition;
                    if (ParseIdentifier(out string memberName))
                    {
                        ISyntaxNode member = new SyntaxNode(
                            position, memberName, (int)PythonNodeType.Qualifier);
                        identifier += memberName;
                        qualifier.AddChild(member);
                        qualifier = member;
                    }
                    else
                    {
                        // A missing name after a dot marks failure, but the loop keeps going while
                        // further dots follow.
                        parsed = false;
                    }
                }
            }

            return parsed;
            #endregion
        }

        /// <summary>
        /// Gets text shown at single line comments start.
        /// </summary>
        public override string GetSingleLineComment()
        {
            // Text editors use this to comment out lines.
            return "#";
        }

        /// <summary>
        /// Resets the options to default.
        /// </summary>
        public override void ResetOptions()
        {
            // ResetOptions and ShouldSerializeOptions both refer to DefaultPythonSyntaxOptions, so
            // a designer serializes Options only when it differs from that value.
            Options = SyntaxParserConsts.DefaultPythonSyntaxOptions;
        }

        /// <inheritdoc/>
        public override void Reset()
        {
            // Comments left from an earlier parse are dropped along with the base state.
            base.Reset();
            comments.Clear();
        }

        /// <inheritdoc />
        public override void ReparseText()
        {
            // Order matters: the tree must exist before FixupComments can place comments in it,
            // and the model and classifier are built from the tree with comments already inside.
            ParseSyntax();
            FixupComments();
            ParseSemantic();

            base.ReparseText();
            if ((Options & SyntaxParserOptions.DisableAutoSuspension) == 0)
            {
                Notify(new SyntaxParserEventArgs(true, true, 0, int.MaxValue));
            }
        }

        /// <inheritdoc />
        public override bool ReparseBlock(Point position)
        {
            // No partial reparse is done: position is ignored, the whole text is parsed again and
            // the method returns true.
            ReparseText();
            return true;
        }

        /// <inheritdoc />
        public override bool ShouldSerializeOptions()
        {
            // Matches ResetOptions, so the designer skips writing default options.
            return Options != SyntaxParserConsts.DefaultPythonSyntaxOptions;
        }

        /// <inheritdoc />
        protected virtual void ParseSyntax()
        {
            // Reset must precede MoveNext, and MoveNext must load the first meaningful token,
            // because every parse method starts from Token.
            Reset();
            MoveNext();
            ParseUnit();
        }

        /// <summary>
        /// Does semantic analysis.
        /// </summary>
        protected void ParseSemantic()
        {
            // The model is built first, since the classifier is built from both the root node and
            // the model.
            model.Build(this);
            classifier.Build(SyntaxTree.Root, model);
        }

        /// <inheritdoc />
        protected override void AssignParser(ISyntaxParser parser)
        {
            // The other parser is expected to be a PythonParser; it receives this parser's code
            // environment.
            base.AssignParser(parser);

            PythonParser? pc = parser as PythonParser;

            pc.CodeEnvironment = CodeEnvironment;
        }

        /// <inheritdoc />
        protected override void FinishParsing(ISyntaxParser parser)
        {
            // Ownership moves here: this parser takes the model and classifier that the other
            // parser built, and that parser gets new ones from the factories, so the two never
            // hold the same instances.
            PythonParser pc = (parser as PythonParser)!;
            model = pc.Model;
            classifier = pc.Classifier;

            // New instances come from the same overridable factories the constructor uses.
            pc.Model = CreateSemanticModel();
            pc.Classifier = CreateClassifier();
            base.FinishParsing(parser);
            Notify(new SyntaxParserEventArgs(true, true, 0, int.MaxValue));
        }

        /// <summary>
        /// Parses Python identifier.
        /// </summary>
        protected virtual bool ParseIdentifier(out string identifier)
        {
            // identifier is set to the token text before the check, so on failure it holds the
            // unexpected token's text and the token is not consumed.
            identifier = TokenString;
            return IdentifierExpected();
        }

        /// <summary>
        /// Determines whether the specified token starts a base class list.
        /// </summary>
        protected virtual bool IsBaseList(int token)
        {
            // In Python a class's base list is the parenthesized part after its name, as in "class
            // A(B, C)".
            return token == (int)PythonLexerToken.Open_parens;
        }

        /// <summary>
        /// Skips tokens until the declaration body start.
        /// </summary>
        protected virtual bool SkipToDeclarationStart()
        {
            // Declaration bodies start after ':', and anything before it (such as a "-> T" return
            // annotation) is skipped.
            return SkipTo((int)PythonLexerToken.Colon);
        }

        /// <summary>
        /// Parses base class list.
        /// </summary>
        protected virtual bool ParseBaseList()
        {
            // Called on '('; "()" is allowed, with no BaseList node created.
            MoveNext();
            bool parsed = true;
            if (Token != (int)PythonLexerToken.Close_parens && !ParseBaseSpecifierList())
            {
                parsed = false;
            }

            // ')' is still checked after a failed list, so an error for it can be recorded too.
            if (!Expected(PythonLexerToken.Close_parens))
            {
                parsed = false;
            }

            return parsed;
        }

        /// <summary>
        /// Parses base specifier list.
        /// </summary>
        protected virtual bool ParseBaseSpecifierList()
        {
            // The BaseList node is added and pushed first, so each BaseSpecifier goes under it.
            bool parsed = true;
            ISyntaxNode node = new SyntaxNode(TokenPosition, string.Empty, (int)PythonNodeType.BaseList);
            AddNode(node);
            SyntaxTree.Push(node);
            try
            {
                // Further specifiers are read only when the first one succeeds; after a failure
                // the caller's Expected(')') reports the stray token.
                if (ParseBaseSpecifier())
                {
                    while (Token == (int)PythonLexerToken.Comma)
                    {
                        MoveNext();
                        if (!ParseBaseSpecifier())
                        {
                            parsed = false;
                        }
                    }
                }
                else
                {
                    parsed = false;
                }
            }
            finally
            {
                SyntaxTree.Pop();
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses base specifier.
        /// </summary>
        protected virtual bool ParseBaseSpecifier()
        {
            // The node is added before the type is parsed, so it appears in the tree even when
            // parsing fails.
            bool parsed = true;
            ISyntaxNode node = new SyntaxNode(TokenPosition, string.Empty, (int)PythonNodeType.BaseSpecifier);
            // type receives the token text even on failure, since ParseIdentifier copies it first,
            // so the Reference option below is set for a bad name as well.
            AddNode(node);
            string type;
            ISyntaxNode? typeNode;
            if (ParseType(out type, out typeNode))
            {
                node.Name = type;
                AddTypeDeclaration(node, node.Position, string.Empty, typeNode);
            }
            else
            {
                parsed = false;
            }

            if (type != string.Empty)
            {
                node.Options |= SyntaxNodeOptions.Reference;
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses declaration body.
        /// </summary>
        protected virtual bool ParseDeclarationBody(ISyntaxNode node, int nodeType)
        {
            // The node is pushed so that scope attributes and body members land on it.
            bool parsed = true;
            Point position = TokenPosition;
            SyntaxTree.Push(node);
            try
            {
                // When no ':' is found, no body is parsed and parsed stays true; SkipTo's stop on
                // a keyword keeps the next declaration intact.
                if (SkipToDeclarationStart())
                {
                    node.AddAttribute(new SyntaxAttribute(position, SyntaxConsts.DefinitionScope, null));
                    node.Options |= SyntaxNodeOptions.AcceptChildren | SyntaxNodeOptions.AutoList | SyntaxNodeOptions.Reference;
                    MoveNext();
                    int kind = node.NodeType;
                    // Only node kinds whose values lie from Namespace to Interface get a class
                    // body; any other kind is reported as failed without reading the body.
                    if (kind >= (int)PythonNodeType.Namespace && kind <= (int)PythonNodeType.Interface)
                    {
                        if (!ParseClassBody())
                        {
                            parsed = false;
                        }
                    }
                    else
                    {
                        parsed = false;
                    }
                }
            }
            finally
            {
                SyntaxTree.Pop();
            }

            return parsed;
        }

        /// <summary>
        /// Parses the unit body.
        /// </summary>
        protected virtual bool ParseUnitBody()
        {
            // Top-level code is read with the same loop as a class body.
            return ParseClassBody();
        }

        /// <summary>
        /// Parses class body.
        /// </summary>
        protected virtual bool ParseClassBody()
        {
            // Reads members until Eof or dedent; each branch must consume at least one token or
            // the loop would not advance, which is why ParseSimpleExpression moves past a bad
            // token.
            bool parsed = true;
            // At the root there is no enclosing indentation to compare with, so only nested bodies
            // test for a dedent.
            bool nested = SyntaxTree.Current != SyntaxTree.Root;
            ISyntaxAttributes? attrs = null;
            while (!Eof)
            {
                // The current node is the declaration pushed by ParseDeclarationBody, so the class
                // keyword's column sets the indentation limit.
                if (nested && IsBlockEnd(SyntaxTree.Current))
                {
                    break;
                }

                // Class, def and decorator start declarations; every other token, including ones
                // that begin assignments or expressions, goes to ParseStatement.
                switch ((PythonLexerToken)Token)
                {
                    case PythonLexerToken.Class:
                    case PythonLexerToken.Def:
                    case PythonLexerToken.Decorator:
                        if (!ParseKnownMemberDeclaration(attrs))
                        {
                            parsed = false;
                        }

                        break;
                    default:
                        if (!ParseStatement())
                        {
                            parsed = false;
                        }

                        break;
                }

                // attrs is cleared after each member, so attributes never pass from one member to
                // the next.
                attrs = null;
            }

            return parsed;
        }

        /// <summary>
        /// Parses class, method or decorator declaration.
        /// </summary>
        protected virtual bool ParseKnownMemberDeclaration(ISyntaxAttributes? attrs)
        {
            // Only called on Class, Decorator or Def; any other token returns true without
            // consuming anything.
            bool parsed = true;
            switch ((PythonLexerToken)Token)
            {
                case PythonLexerToken.Class:
                    if (!ParseDeclaration(attrs, (int)PythonNodeType.Class))
                    {
                        parsed = false;
                    }

                    break;
                case PythonLexerToken.Decorator:
                    if (!ParseDecorator(attrs))
                    {
                        parsed = false;
                    }

                    break;
                case PythonLexerToken.Def:
                    if (!ParseMethodDeclaration(attrs))
                    {
                        parsed = false;
                    }

                    break;
            }

            return parsed;
        }

        /// <summary>
        /// Parses unknown member declaration.
        /// </summary>
        protected virtual bool ParseUnknownMemberDeclaration(ISyntaxAttributes? attrs)
        {
            // Parses a possible type name and discards it; on failure it advances one token when
            // nothing was consumed, so a calling loop still moves forward.
            Point position = TokenPosition;
            bool parsed = ParseType(out string type, out ISyntaxNode? typeNode);
            if (!parsed)
            {
                // TokenPosition is compared with the start to tell whether the failed parse
                // consumed anything.
                if (TokenPosition.Equals(position))
                {
                    MoveNext();
                }
            }

            return parsed;
        }

        /// <summary>
        /// Parses parameter list declaration enclosed in parentheses.
        /// </summary>
        protected virtual bool ParseParameterListDeclaration()
        {
            // The usual form: a def's parameters in parentheses.
            return ParseParameterListDeclaration((int)PythonLexerToken.Open_parens, (int)PythonLexerToken.Close_parens);
        }

        /// <summary>
        /// Parses parameter list declaration.
        /// </summary>
        protected virtual bool ParseParameterListDeclaration(int startToken, int endToken)
        {
            // startToken and endToken are parameters so the same loop can read other bracket
            // pairs.
            bool parsed = true;
            if (Token == startToken)
            {
                ISyntaxNode node = new SyntaxNode(TokenPosition, string.Empty, (int)PythonNodeType.Parameters);
                AddNode(node);
                SyntaxTree.Push(node);
                try
                {
                    MoveNext();
                    // A trailing comma is fine: in "(a, )" the comma is consumed and the loop ends
                    // on ')'.
                    while (!Eof && Token != endToken)
                    {
                        if (!ParseParameterDeclaration((int)PythonNodeType.Parameter))
                        {
                            parsed = false;
                        }

                        if (Token != (int)PythonLexerToken.Comma)
                        {
                            break;
                        }

                        MoveNext();
                    }
                }
                finally
                {
                    SyntaxTree.Pop();
                }

                // The closing token is checked after the node is popped, so the closing error
                // belongs to the declaration, and the node's end covers it on success.
                if (!Expected(endToken))
                {
                    parsed = false;
                }

                node.Range.EndPoint = prevPosition;
            }
            else
            {
                // Without the opening token no Parameters node is created at all.
                SyntaxError(startToken);
                parsed = false;
            }

            return parsed;
        }

        /// <summary>
        /// Parses parameter declaration.
        /// </summary>
        protected virtual bool ParseParameterDeclaration(int nodeType)
        {
            // The node is created at once but added only if a name is found, after its default
            // value has been attached.
            bool parsed = true;
            ISyntaxNode node = new SyntaxNode(TokenPosition, string.Empty, nodeType,
                SyntaxNodeOptions.Declaration | SyntaxNodeOptions.Reference);
            string name = string.Empty;
            // "*args" and "**kwargs" keep their prefix in the name.
            if (Token == (int)PythonLexerToken.Star || Token == (int)PythonLexerToken.DblStar)
            {
                string prefix = TokenString;
                MoveNext();
                // The prefix is kept only before an Identifier_Literal, so a bare "*" separator
                // leaves name empty, and then no node is added and false is returned.
                if (Token == (int)PythonLexerToken.Identifier_Literal && ParseIdentifier(out name))
                {
                    name = prefix + name;
                }
            }
            else if (!ParseIdentifier(out name))
            {
                // ParseIdentifier leaves the bad token's text in name, which is cleared here so
                // the empty-name branch below is taken.
                name = string.Empty;
            }

            if (!string.IsNullOrEmpty(name))
            {
                node.Name = name;
                // An annotation ": type" is read only for a def's parameters, since lambda
                // parameters end at ':'.
                if (nodeType == (int)PythonNodeType.Parameter && Token == (int)PythonLexerToken.Colon)
                {
                    MoveNext();
                    ISyntaxNode? annotation = null;
                    parsed = ParseExpression(ref annotation);
                }

                // A default value becomes the parameter's child: "x: int = 5" gives node "x" whose
                // child is the expression 5, while the annotation is parsed and dropped.
                if (Token == (int)PythonLexerToken.Assign)
                {
                    MoveNext();
                    ISyntaxNode? defaultValue = null;
                    // parsed is combined with the annotation's result so a failure in either one
                    // is kept.
                    parsed = ParseExpression(ref defaultValue) && parsed;
                    if (defaultValue != null)
                    {
                        node.AddChild(defaultValue);
                    }
                }

                AddNode(node);
            }
            else
            {
                parsed = false;
            }

            // The end is set even when the node was not added to the tree.
            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses decorator.
        /// </summary>
        protected virtual bool ParseDecorator(ISyntaxAttributes? attrs)
        {
            // A decorator becomes its own node before the def or class it decorates, not a parent
            // of it; for "@app.route('/')" the name is "app.route" and the argument list is its
            // child.
            bool parsed = true;
            Point position = TokenPosition;
            MoveNext();
            // The node starts at the first attribute when attributes precede the '@'.
            ISyntaxNode node = new SyntaxNode(
                attrs != null && attrs.Count > 0 ? attrs[0].Position : position,
                string.Empty, (int)PythonNodeType.Decorator, SyntaxNodeOptions.Declaration);
            if (attrs != null)
            {
                node.AddAttributes(attrs);
            }

            // The Qualifier chain from ParseQualifiedIdentifier is discarded; only the joined name
            // is kept.
            if (ParseQualifiedIdentifier(out string name, out _))
            {
                node.Name = name;
                AddNode(node);
                // Pushed so that AddNode places the argument list under the decorator.
                SyntaxTree.Push(node);
                try
                {
                    if (Token == (int)PythonLexerToken.Open_parens)
                    {
                        ISyntaxNode? arguments = null;
                        if (!ParseArgumentList(ref arguments))
                        {
                            parsed = false;
                        }

                        if (arguments != null)
                        {
                            AddNode(arguments);
                        }
                    }
                }
                finally
                {
                    SyntaxTree.Pop();
                }
            }
            else
            {
                parsed = false;
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses method declaration.
        /// </summary>
        protected virtual bool ParseMethodDeclaration(ISyntaxAttributes? attrs)
        {
            // The 'def' keyword is consumed first; the node starts at the first attribute if there
            // is one, else at 'def'.
            Point position = TokenPosition;
            MoveNext();
            ISyntaxNode node = new SyntaxNode(
                attrs != null && attrs.Count > 0 ? attrs[0].Position : position,
                string.Empty, (int)PythonNodeType.Method,
                SyntaxNodeOptions.AutoList | SyntaxNodeOptions.Declaration | SyntaxNodeOptions.Reference);
            if (attrs != null)
            {
                node.AddAttributes(attrs);
            }

            Point namePosition = TokenPosition;
            // A missing name returns false with no node added, leaving the bad token for the
            // caller.
            if (ParseIdentifier(out string name))
            {
                node.Name = name;
                // The method node is added before its body is parsed, so nested nodes end up under
                // it.
                AddNode(node);
                AddNameDeclaration(node, namePosition, name, null);
                return ParseMethodDeclaration(node, true);
            }

            return false;
        }

        /// <summary>
        /// Parses method parameters and body.
        /// </summary>
        protected virtual bool ParseMethodDeclaration(ISyntaxNode node, bool block)
        {
            // Shared by every method declaration: hooks, parameters, skipping to ':', then the
            // body, with the node pushed throughout.
            bool parsed = true;
            if (!BeforeDeclaration(node))
            {
                parsed = false;
            }

            SyntaxTree.Push(node);
            try
            {
                // Parameters are optional here; without '(' the parser goes straight on to look
                // for ':'.
                if (Token == (int)PythonLexerToken.Open_parens && !ParseParameterListDeclaration())
                {
                    parsed = false;
                }

                // Skips anything between the parameters and ':', such as "-> int"; if SkipTo stops
                // on a keyword instead, ParseBlock's Expected(':') records the error.
                SkipToDeclarationStart();
                // prevPosition is the token just before ':' here; for "def f(x):" that is the
                // closing parenthesis.
                node.AddAttribute(new SyntaxAttribute(prevPosition, SyntaxConsts.DeclarationScope, null));
                if (!ParseMethodBody())
                {
                    parsed = false;
                }
            }
            finally
            {
                SyntaxTree.Pop();
            }

            // The end is taken after the body, so the method range spans its whole indented block.
            node.Range.EndPoint = prevPosition;
            if (!AfterDeclaration(node))
            {
                parsed = false;
            }

            return parsed;
        }

        /// <summary>
        /// Parses method body.
        /// </summary>
        protected virtual bool ParseMethodBody()
        {
            bool parsed = true;
            ISyntaxNode node = SyntaxTree.Current;
            // Marks the method so its body nodes appear as children and in member lists.
            node.Options |= SyntaxNodeOptions.AcceptChildren | SyntaxNodeOptions.AutoList;
            // The body is wrapped in a BlockStatement node, whose scope attributes are copied back
            // onto this method node.
            if (!ParseBlockStatement())
            {
                parsed = false;
            }

            return parsed;
        }

        /// <summary>
        /// Parses class declaration.
        /// </summary>
        protected virtual bool ParseDeclaration(ISyntaxAttributes? attrs, int nodeType)
        {
            return ParseDeclaration(attrs, null, nodeType);
        }

        /// <summary>
        /// Parses class declaration using the specified node.
        /// </summary>
        protected virtual bool ParseDeclaration(ISyntaxAttributes? attrs, ISyntaxNode? node, int nodeType)
        {
            // node is non-null when a caller supplies its own node, which it has then already
            // placed, so only a node made here is added to the tree.
            bool parsed = true;
            bool newNode = node == null;
            if (node == null)
            {
                // The keyword text is only a placeholder name until the identifier is read.
                node = new SyntaxNode(
                    attrs != null && attrs.Count > 0 ? attrs[0].Position : TokenPosition,
                    TokenString, nodeType);
            }

            if (attrs != null)
            {
                node.AddAttributes(attrs);
            }

            // Consumes the keyword; the name must follow it.
            MoveNext();
            Point namePosition = TokenPosition;
            // When the name cannot be read, nothing is added to the tree and parsed stays true;
            // the error comes from IdentifierExpected, and the result then depends on
            // AfterDeclaration.
            if (ParseIdentifier(out string name))
            {
                node.Name = name;
                AddNameDeclaration(node, namePosition, name, null);
                node.Options |= SyntaxNodeOptions.Declaration;
                // The node is added before the base list and the body are parsed, so their nodes
                // can go under it.
                if (newNode)
                {
                    AddNode(node);
                }

                if (!BeforeDeclaration(node))
                {
                    parsed = false;
                }

                // The node is pushed only while the base list is parsed, so the BaseList node
                // becomes its child; Namespace nodes have no base list.
                if (nodeType != (int)PythonNodeType.Namespace)
                {
                    SyntaxTree.Push(node);
                    try
                    {
                        if (IsBaseList(Token) && !ParseBaseList())
                        {
                            parsed = false;
                        }
                    }
                    finally
                    {
                        SyntaxTree.Pop();
                    }
                }

                // Marks where the declaration header ends: prevPosition is the class name or the
                // ')' of the base list.
                node.AddAttribute(new SyntaxAttribute(prevPosition, SyntaxConsts.DeclarationScope, null));
                if (!ParseDeclarationBody(node, nodeType))
                {
                    parsed = false;
                }
            }

            // Runs even when the name was missing, so the hook sees every node this method
            // created.
            if (!AfterDeclaration(node))
            {
                parsed = false;
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Creates expression node wrapping the specified node.
        /// </summary>
        protected virtual ISyntaxNode CreateExpressionNode(Point position, string name, int nodeType, ISyntaxNode? refNode, bool addAttrbute)
        {
            // position is where the operator is, while the range start moves back to the wrapped
            // left operand: for "a + b" the node is named "+" and its range starts at a.
            ISyntaxNode node = new SyntaxNode(position, name, nodeType);
            if (refNode != null)
            {
                if (addAttrbute)
                {
                    node.AddAttribute(new SyntaxAttribute(position, PythonNodeType.Expression.ToString(), name));
                }

                // With a null refNode, as for a prefix operator, the node starts at the operator
                // itself.
                node.Range.StartPoint = refNode.Position;
                node.AddChild(refNode);
            }

            return node;
        }

        /// <summary>
        /// Parses expression.
        /// </summary>
        protected virtual bool ParseExpression(ref ISyntaxNode? node)
        {
            // node may come in non-null; the lambda and unary paths wrap it as their left part,
            // which TryParsePostPrimaryExpression relies on for "in" and "not".
            bool parsed = true;
            ISyntaxAttribute? modifier = null;
            // "await" is not a node of its own: it becomes a Modifier attribute on the expression
            // that follows, whose range is then stretched back to cover it.
            if (Token == (int)PythonLexerToken.Await)
            {
                modifier = new SyntaxAttribute(TokenPosition, PythonNodeType.Modifier.ToString(), TokenString);
                MoveNext();
            }

            // A lambda binds loosest; every other expression starts at the 'or' level and descends
            // from there.
            if (Token == (int)PythonLexerToken.Lambda)
            {
                if (!ParseLambdaExpression(ref node))
                {
                    parsed = false;
                }
            }
            else if (!ParseConditionalOrExpression(ref node))
            {
                parsed = false;
            }

            // With no node, as after a failed parse, the modifier is dropped.
            if (node != null && modifier != null)
            {
                node.AddAttribute(modifier);
                node.Range.StartPoint = modifier.Position;
            }

            return parsed;
        }

        /// <summary>
        /// Marks primary expressions of the specified list as local variables.
        /// </summary>
        protected virtual void MakePrimaryExpressionListAsLocalVar(ISyntaxNode? node)
        {
            // Only direct children are changed, so "a, b = ..." declares a and b, while "a.b = 1"
            // (a member access, not a primary expression) declares nothing.
            if (node != null && node.HasChildren)
            {
                foreach (ISyntaxNode child in node.ChildList)
                {
                    if (child.NodeType == (int)PythonNodeType.PrimaryExpression)
                    {
                        child.NodeType = (int)PythonNodeType.LocalVariable;
                        child.Options |= SyntaxNodeOptions.Declaration;
                    }
                }
            }
        }

        /// <summary>
        /// Parses assignment statement.
        /// </summary>
        protected virtual bool TryParseAssignmentStatement(ref ISyntaxNode? node)
        {
            // A trial parse: when no assignment operator follows the targets, everything is
            // rewound and ParseEmbeddedStatement reads the line as an expression statement.
            bool parsed = true;
            SaveState();
            try
            {
                // The node is not added here; ParseEmbeddedStatement adds it only on success, so a
                // failed trial leaves no trace.
                node = new SyntaxNode(TokenPosition, string.Empty, (int)PythonNodeType.AssignmentStatement);
                SyntaxTree.Push(node);
                try
                {
                    parsed = true;
                    ISyntaxNode? targets = null;
                    ISyntaxNode? tuple = null;
                    // Parenthesized targets such as "(a, b) = 1, 2" are tried as a tuple first,
                    // with Declaration on each member.
                    bool isTuple = TryParseTupleExpression(ref tuple, SyntaxNodeOptions.Declaration);
                    if (isTuple)
                    {
                        node.AddChild(tuple);
                    }
                    else if (!ParseTargetList(out targets))
                    {
                        parsed = false;
                    }

                    if (parsed)
                    {
                        // Only a first '=' allows chaining, so "a = b = 1" loops while "a += 1"
                        // takes one pass.
                        bool chained = Token == (int)PythonLexerToken.Assign;
                        while (!Eof)
                        {
                            switch ((PythonLexerToken)Token)
                            {
                                case PythonLexerToken.Assign:
                                case PythonLexerToken.Op_mult_assign:
                                case PythonLexerToken.Op_add_assign:
                                case PythonLexerToken.Op_sub_assign:
                                case PythonLexerToken.Op_div_assign:
                                case PythonLexerToken.Op_mod_assign:
                                case PythonLexerToken.Op_and_assign:
                                case PythonLexerToken.Op_or_assign:
                                case PythonLexerToken.Op_xor_assign:
                                case PythonLexerToken.Op_shift_left_assign:
                                case PythonLexerToken.Op_shift_right_assign:
                                    // The node is named after the operator; in a chain the last
                                    // operator read names it.
                                    node.Name = TokenString;
                                    node.AddAttribute(new SyntaxAttribute(TokenPosition, PythonNodeType.Assignment.ToString(), null));
                                    MoveNext();
                                    // Targets turn into local variables only once an operator has
                                    // confirmed this is an assignment.
                                    if (!isTuple)
                                    {
                                        MakePrimaryExpressionListAsLocalVar(targets);
                                    }

                                    ISyntaxNode? value = null;
                                    // A "yield" on the right is parsed as a YieldExpression.
                                    if (Token == (int)PythonLexerToken.Yield)
                                    {
                                        value = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.YieldExpression);
                                        parsed = ParseYieldExpression(value);
                                    }
                                    else
                                    {
                                        if (!ParseExpressionList(ref value))
                                        {
                                            parsed = false;
                                        }

                                        if (value != null)
                                        {
                                            node.AddChild(value);
                                            // In "a = b = 1" the middle part b is followed by '=',
                                            // so its primary expressions are declared too.
                                            if (chained && Token == (int)PythonLexerToken.Assign)
                                            {
                                                MakePrimaryExpressionListAsLocalVar(value);
                                            }
                                        }
                                    }

                                    break;
                                // Any other token after the targets means this is not an
                                // assignment: the trial fails and is rewound.
                                default:
                                    parsed = false;
                                    break;
                            }

                            // One pass ends an augmented assignment or a chain whose value is not
                            // followed by '='.
                            if (!chained || Token != (int)PythonLexerToken.Assign)
                            {
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    SyntaxTree.Pop();
                }

                node.Range.EndPoint = prevPosition;
            }
            finally
            {
                // On failure the caller's token stream is as it was before the attempt.
                RestoreState(!parsed);
            }

            return parsed;
        }

        /// <summary>
        /// Finds a node of the specified type within the node or its children.
        /// </summary>
        protected virtual ISyntaxNode? FindChildNode(ISyntaxNode node, int nodeType)
        {
            // Uses the node's own FindNode first, then each direct child's, returning the first
            // hit or null.
            ISyntaxNode? result = node.FindNode(nodeType);
            if (result != null)
            {
                return result;
            }

            if (node.HasChildren)
            {
                foreach (ISyntaxNode child in node.ChildList)
                {
                    result = child.FindNode(nodeType);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Parses lambda expression.
        /// </summary>
        protected virtual bool ParseLambdaExpression(ref ISyntaxNode? node)
        {
            // The lambda node wraps any node passed in, and its name is the keyword text.
            bool parsed = true;
            node = CreateExpressionNode(TokenPosition, TokenString, (int)PythonNodeType.LambdaExpression, node, true);
            SyntaxTree.Push(node);
            try
            {
                MoveNext();
                ISyntaxNode? child = null;
                // "lambda x, y: x + y" gives a LambdaParameters child for x and y, followed by the
                // body expression.
                if (TryParseLambdaParameterOrExpression(ref child) && child != null)
                {
                    node.AddChild(child);
                }

                // The body follows the ':' that TryParseLambdaParameterOrExpression consumed.
                if (!ParseExpression(ref child))
                {
                    parsed = false;
                }

                if (child != null)
                {
                    node.AddChild(child);
                }
            }
            finally
            {
                SyntaxTree.Pop();
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses lambda parameters.
        /// </summary>
        protected virtual bool TryParseLambdaParameterOrExpression(ref ISyntaxNode? node)
        {
            // A trial parse of the parameters; the LambdaParameters node is pushed so each
            // ParseParameterDeclaration adds its parameter under it.
            bool parsed = true;
            SaveState();
            try
            {
                node = new SyntaxNode(TokenPosition, string.Empty, (int)PythonNodeType.LambdaParameters);
                SyntaxTree.Push(node);
                try
                {
                    parsed = true;
                    // LambdaParameter nodes do not read ': type', so the colon ends the list
                    // instead of starting an annotation.
                    while (!Eof && Token != (int)PythonLexerToken.Close_parens)
                    {
                        if (!ParseParameterDeclaration((int)PythonNodeType.LambdaParameter))
                        {
                            parsed = false;
                            break;
                        }

                        if (Token != (int)PythonLexerToken.Comma)
                        {
                            break;
                        }

                        MoveNext();
                    }

                    // The outcome rests on the colon alone: for "lambda: 0" the parameter loop
                    // fails at ':' but the colon is then found, so the attempt is kept with an
                    // empty parameter list.
                    parsed = Expected(PythonLexerToken.Colon);
                }
                finally
                {
                    SyntaxTree.Pop();
                }
            }
            finally
            {
                RestoreState(!parsed);
            }

            return parsed;
        }

        /// <summary>
        /// Parses 'or' expression.
        /// </summary>
        protected virtual bool ParseConditionalOrExpression(ref ISyntaxNode? node)
        {
            // Operators of one level group to the right through recursion: "a or b or c" becomes
            // or(a, or(b, c)).
            bool parsed = ParseConditionalAndExpression(ref node);
            // The left operand is already built, so the 'or' node wraps it and the right side is
            // added as a second child.
            if (Token == (int)PythonLexerToken.Or)
            {
                node = CreateExpressionNode(TokenPosition, TokenString, (int)PythonNodeType.ConditionalOrExpression, node, true);
                MoveNext();
                ISyntaxNode? right = null;
                if (!ParseConditionalOrExpression(ref right))
                {
                    parsed = false;
                }

                if (right != null)
                {
                    node.AddChild(right);
                }

                node.Range.EndPoint = prevPosition;
            }

            return parsed;
        }

        /// <summary>
        /// Parses 'and' expression.
        /// </summary>
        protected virtual bool ParseConditionalAndExpression(ref ISyntaxNode? node)
        {
            // 'and' binds tighter than 'or' because it is parsed one level down: "a or b and c"
            // becomes or(a, and(b, c)).
            bool parsed = ParseEqualityExpression(ref node);
            if (Token == (int)PythonLexerToken.And)
            {
                node = CreateExpressionNode(TokenPosition, TokenString, (int)PythonNodeType.ConditionalAndExpression, node, true);
                MoveNext();
                ISyntaxNode? right = null;
                if (!ParseConditionalAndExpression(ref right))
                {
                    parsed = false;
                }

                if (right != null)
                {
                    node.AddChild(right);
                }

                node.Range.EndPoint = prevPosition;
            }

            return parsed;
        }

        /// <summary>
        /// Parses equality expression.
        /// </summary>
        protected virtual bool ParseEqualityExpression(ref ISyntaxNode? node)
        {
            // "==" and "!=", along with "<>", which the lexer also turns into Op_ne, share this
            // level; "a == b != c" groups to the right.
            bool parsed = ParseRelationalExpression(ref node);
            if (Token == (int)PythonLexerToken.Op_eq || Token == (int)PythonLexerToken.Op_ne)
            {
                node = CreateExpressionNode(TokenPosition, TokenString, (int)PythonNodeType.EqualityExpression, node, true);
                MoveNext();
                ISyntaxNode? right = null;
                if (!ParseEqualityExpression(ref right))
                {
                    parsed = false;
                }

                if (right != null)
                {
                    node.AddChild(right);
                }

                node.Range.EndPoint = prevPosition;
            }

            return parsed;
        }

        /// <summary>
        /// Parses relational expression.
        /// </summary>
        protected virtual bool ParseRelationalExpression(ref ISyntaxNode? node)
        {
            // Relational operators bind tighter than equality here: "a < b == c" becomes ==(<(a,
            // b), c).
            bool parsed = ParseInclusiveOrExpression(ref node);
            switch ((PythonLexerToken)Token)
            {
                case PythonLexerToken.Op_lt:
                case PythonLexerToken.Op_gt:
                case PythonLexerToken.Op_le:
                case PythonLexerToken.Op_ge:
                    {
                        node = CreateExpressionNode(TokenPosition, TokenString, (int)PythonNodeType.RelationalExpression, node, true);
                        MoveNext();
                        ISyntaxNode? right = null;
                        if (!ParseRelationalExpression(ref right))
                        {
                            parsed = false;
                        }

                        if (right != null)
                        {
                            node.AddChild(right);
                        }

                        node.Range.EndPoint = prevPosition;
                        break;
                    }

                // "is not" is read as one operator: the node's name becomes "is not" and the right
                // operand follows.
                case PythonLexerToken.Is:
                    {
                        node = CreateExpressionNode(TokenPosition, TokenString, (int)PythonNodeType.IsExpression, node, true);
                        MoveNext();
                        if (Token == (int)PythonLexerToken.Not)
                        {
                            node.Name = string.Format("{0} {1}", node.Name, TokenString);
                            MoveNext();
                        }

                        ISyntaxNode? right = null;
                        if (!ParseRelationalExpression(ref right))
                        {
                            parsed = false;
                        }

                        if (right != null)
                        {
                            node.AddChild(right);
                        }

                        node.Range.EndPoint = prevPosition;
                        break;
                    }

                // 'in' is left alone inside a for initializer, so "for x in y" keeps 'in' for
                // ParseForStatement's Expected(In).
                case PythonLexerToken.In:
                    if (!InForInitializer())
                    {
                        node = CreateExpressionNode(TokenPosition, TokenString, (int)PythonNodeType.InExpression, node, true);
                        MoveNext();
                        ISyntaxNode? right = null;
                        if (!ParseRelationalExpression(ref right))
                        {
                            parsed = false;
                        }

                        if (right != null)
                        {
                            node.AddChild(right);
                        }

                        node.Range.EndPoint = prevPosition;
                    }

                    break;
            }

            return parsed;
        }

        /// <summary>
        /// Determines whether the parser is inside for-loop initializer.
        /// </summary>
        protected bool InForInitializer()
        {
            // True when the current node is a ForInitializer, or an ExpressionList directly under
            // one, which is the case when the target was read by ParseStatementExpressionList.
            ISyntaxNode? node = SyntaxTree.Current;
            if (node != null && node.NodeType == (int)PythonNodeType.ExpressionList)
            {
                node = node.Parent;
            }

            if (node == null)
            {
                return false;
            }

            return node.NodeType == (int)PythonNodeType.ForInitializer;
        }

        /// <summary>
        /// Parses bitwise 'or' expression.
        /// </summary>
        protected virtual bool ParseInclusiveOrExpression(ref ISyntaxNode? node)
        {
            // lineIndex is compared before and after the left operand: if the operand moved onto a
            // later line and no continuation applies, the operator token there begins a new
            // statement, not a right operand.
            int line = lineIndex;
            bool parsed = ParseExclusiveOrExpression(ref node);
            if (line != lineIndex && !IsLineContinuation(node))
            {
                return parsed;
            }

            if (Token == (int)PythonLexerToken.Bitwise_or)
            {
                node = CreateExpressionNode(TokenPosition, TokenString, (int)PythonNodeType.InclusiveOrExpression, node, true);
                MoveNext();
                ISyntaxNode? right = null;
                if (!ParseInclusiveOrExpression(ref right))
                {
                    parsed = false;
                }

                if (right != null)
                {
                    node.AddChild(right);
                }

                node.Range.EndPoint = prevPosition;
            }

            return parsed;
        }

        /// <summary>
        /// Parses bitwise 'xor' expression.
        /// </summary>
        protected virtual bool ParseExclusiveOrExpression(ref ISyntaxNode? node)
        {
            // Same line check as the other binary levels; here for '^'.
            int line = lineIndex;
            bool parsed = ParseAndExpression(ref node);
            if (line != lineIndex && !IsLineContinuation(node))
            {
                return parsed;
            }

            if (Token == (int)PythonLexerToken.Carret)
            {
                node = CreateExpressionNode(TokenPosition, TokenString, (int)PythonNodeType.ExclusiveOrExpression, node, true);
                MoveNext();
                ISyntaxNode? right = null;
                if (!ParseExclusiveOrExpression(ref right))
                {
                    parsed = false;
                }

                if (right != null)
                {
                    node.AddChild(right);
                }

                node.Range.EndPoint = prevPosition;
            }

            return parsed;
        }

        /// <summary>
        /// Parses bitwise 'and' expression.
        /// </summary>
        protected virtual bool ParseAndExpression(ref ISyntaxNode? node)
        {
            // Same line check; here for '&'.
            int line = lineIndex;
            bool parsed = ParseShiftExpression(ref node);
            if (line != lineIndex && !IsLineContinuation(node))
            {
                return parsed;
            }

            if (Token == (int)PythonLexerToken.Bitwise_and)
            {
                node = CreateExpressionNode(TokenPosition, TokenString, (int)PythonNodeType.AndExpression, node, true);
                MoveNext();
                ISyntaxNode? right = null;
                if (!ParseAndExpression(ref right))
                {
                    parsed = false;
                }

                if (right != null)
                {
                    node.AddChild(right);
                }

                node.Range.EndPoint = prevPosition;
            }

            return parsed;
        }

        /// <summary>
        /// Parses shift expression.
        /// </summary>
        protected virtual bool ParseShiftExpression(ref ISyntaxNode? node)
        {
            // Same line check; here for "<<" and ">>".
            int line = lineIndex;
            bool parsed = ParseAdditiveExpression(ref node);
            if (line != lineIndex && !IsLineContinuation(node))
            {
                return parsed;
            }

            if (Token == (int)PythonLexerToken.Op_shift_left || Token == (int)PythonLexerToken.Op_shift_right)
            {
                node = CreateExpressionNode(TokenPosition, TokenString, (int)PythonNodeType.ShiftExpression, node, true);
                MoveNext();
                ISyntaxNode? right = null;
                if (!ParseShiftExpression(ref right))
                {
                    parsed = false;
                }

                if (right != null)
                {
                    node.AddChild(right);
                }

                node.Range.EndPoint = prevPosition;
            }

            return parsed;
        }

        /// <summary>
        /// Parses additive expression.
        /// </summary>
        protected virtual bool ParseAdditiveExpression(ref ISyntaxNode? node)
        {
            // "a" followed on the next line by "-b" stays two statements: after a the token '-' is
            // on a new line, the check below returns, and "-b" is parsed as its own unary
            // expression.
            int line = lineIndex;
            bool parsed = ParseMultiplicativeExpression(ref node);
            if (line != lineIndex && !IsLineContinuation(node))
            {
                return parsed;
            }

            if (Token == (int)PythonLexerToken.Plus || Token == (int)PythonLexerToken.Minus)
            {
                node = CreateExpressionNode(TokenPosition, TokenString, (int)PythonNodeType.AdditiveExpression, node, true);
                MoveNext();
                ISyntaxNode? right = null;
                if (!ParseAdditiveExpression(ref right))
                {
                    parsed = false;
                }

                if (right != null)
                {
                    node.AddChild(right);
                }

                node.Range.EndPoint = prevPosition;
            }

            return parsed;
        }

        /// <summary>
        /// Parses multiplicative expression.
        /// </summary>
        protected virtual bool ParseMultiplicativeExpression(ref ISyntaxNode? node)
        {
            // Same line check as the levels above it, for the multiplicative operators.
            int line = lineIndex;
            bool parsed = ParsePrefixedUnaryExpression(ref node);
            if (line != lineIndex && !IsLineContinuation(node))
            {
                return parsed;
            }

            // "**=" and "//=" are also accepted as binary operators at this level, and "**" shares
            // it with '*', so "a ** b * c" groups as **(a, *(b, c)).
            PythonLexerToken token = (PythonLexerToken)Token;
            if (token == PythonLexerToken.Star || token == PythonLexerToken.DblStar ||
                token == PythonLexerToken.Div || token == PythonLexerToken.DblDiv ||
                token == PythonLexerToken.Percent ||
                token == PythonLexerToken.Dbl_mult_assign || token == PythonLexerToken.Dbl_div_assign)
            {
                node = CreateExpressionNode(TokenPosition, TokenString, (int)PythonNodeType.MultiplicativeExpression, node, true);
                MoveNext();
                ISyntaxNode? right = null;
                if (!ParseMultiplicativeExpression(ref right))
                {
                    parsed = false;
                }

                if (right != null)
                {
                    node.AddChild(right);
                }

                node.Range.EndPoint = prevPosition;
            }

            return parsed;
        }

        /// <summary>
        /// Parses unary expression.
        /// </summary>
        protected virtual bool ParsePrefixedUnaryExpression(ref ISyntaxNode? node)
        {
            // Prefix operators nest by recursion: "not -x" gives a "not" node whose child is a "-"
            // node over x.
            bool parsed = true;
            switch ((PythonLexerToken)Token)
            {
                case PythonLexerToken.Not:
                case PythonLexerToken.Tilde:
                case PythonLexerToken.Plus:
                case PythonLexerToken.Minus:
                    {
                        // No Expression attribute is added for unary operators, unlike the binary
                        // levels.
                        node = CreateExpressionNode(TokenPosition, TokenString, (int)PythonNodeType.UnaryExpression, node, false);
                        MoveNext();
                        ISyntaxNode? operand = null;
                        if (!ParsePrefixedUnaryExpression(ref operand))
                        {
                            parsed = false;
                        }

                        if (operand != null)
                        {
                            node.AddChild(operand);
                        }

                        node.Range.EndPoint = prevPosition;
                        break;
                    }

                // Reached for 'in' at the start of an operand, notably when
                // TryParsePostPrimaryExpression passes its left node in: for "x in y" that x
                // becomes the left child and y the right.
                case PythonLexerToken.In:
                    {
                        node = CreateExpressionNode(TokenPosition, TokenString, (int)PythonNodeType.InExpression, node, true);
                        MoveNext();
                        ISyntaxNode? right = null;
                        if (!ParseRelationalExpression(ref right))
                        {
                            parsed = false;
                        }

                        if (right != null)
                        {
                            node.AddChild(right);
                        }

                        node.Range.EndPoint = prevPosition;
                        break;
                    }

                // Anything else is an operand: literal, name, display or tuple, plus any postfix
                // parts.
                default:
                    parsed = ParsePrimaryExpression(ref node);
                    break;
            }

            return parsed;
        }

        /// <summary>
        /// Determines whether the expression continues on the next line.
        /// </summary>
        protected virtual bool IsLineContinuation(ISyntaxNode? node)
        {
            // Three things let an expression continue past a line break: a backslash before the
            // break, a multi-line string, or an open parenthesized or list display expression or
            // argument list, the first two also found as a node among the node's parents.
            if (prevValidToken == (int)PythonLexerToken.LineContinuation)
            {
                // Backslash at the end of the previous line.
                return true;
            }

            // A left operand made of adjacent string literals spread over lines.
            if (IsMultiLineStringExpression(node))
            {
                return true;
            }

            // Nodes built inside parentheses, brackets and argument lists are attached to their
            // container only after their contents are parsed, so during that time the parent walk
            // below cannot see the bracket and groupDepth stands in for it.
            if (groupDepth > 0)
            {
                return true;
            }

            // Catches a left operand that is, or sits under, a parenthesized or list display node,
            // as in "(a,\n b) + c" whose operand ends on a later line than it began.
            while (node != null)
            {
                if (node.NodeType == (int)PythonNodeType.ParenthesizedExpression ||
                    node.NodeType == (int)PythonNodeType.ListDisplayExpression)
                {
                    return true;
                }

                node = node.Parent;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the node is a multi-line string expression.
        /// </summary>
        protected virtual bool IsMultiLineStringExpression(ISyntaxNode? node)
        {
            // The "String Expression" attribute is added by ParseSimpleExpression only when
            // adjacent literals spanned lines.
            return node != null && node.FindAttribute("String Expression") != null;
        }

        /// <summary>
        /// Parses adjacent string literals.
        /// </summary>
        protected virtual void ParseStringExpression(out string stringExpression)
        {
            // Adjacent literals join without a separator: `"a" "b"` gives the text `"a""b"`.
            stringExpression = TokenString;
            MoveNext();
            // The StateString test lets a literal still open on the last line at Eof be read too.
            while (Token == (int)PythonLexerToken.String_Literal ||
                Token == (int)PythonLexerToken.Character_Literal ||
                (State == StateString && !Eof))
            {
                stringExpression += TokenString;
                MoveNext();
            }
        }

        /// <summary>
        /// Parses primary expression.
        /// </summary>
        protected virtual bool ParsePrimaryExpression(ref ISyntaxNode? node)
        {
            // A tuple is tried first and returned as is; postfix operators are applied only to
            // simple expressions.
            bool parsed = TryParseTupleExpression(ref node, SyntaxNodeOptions.None);
            if (parsed)
            {
                return parsed;
            }

            // node is then extended in place by calls, attribute access, subscripts and "in"/"not"
            // parts.
            parsed = ParseSimpleExpression(ref node);
            if (node != null && !TryParsePostPrimaryExpression(ref node))
            {
                parsed = false;
            }

            return parsed;
        }

        /// <summary>
        /// Parses member access, slicing and invocation following the primary expression.
        /// </summary>
        protected virtual bool TryParsePostPrimaryExpression(ref ISyntaxNode? node)
        {
            // Loops over postfix parts, each wrapping the node built so far: "a.b(c)[0]" becomes a
            // slicing node over an invocation over a member access over a.
            bool parsed = true;
            while (!Eof)
            {
                // '.', '[' and '(' continue the expression only on the line where it currently
                // ends; on a new line they start the next statement, so "f" followed by a line
                // "(x)" stays two statements.
                bool sameLine = node.Range.EndPoint.Y == TokenPosition.Y;
                switch ((PythonLexerToken)Token)
                {
                    case PythonLexerToken.Dot:
                        if (!sameLine)
                        {
                            return true;
                        }

                        if (!ParseMemberAccess(ref node))
                        {
                            parsed = false;
                        }

                        break;
                    case PythonLexerToken.Open_bracket:
                        if (!sameLine)
                        {
                            return true;
                        }

                        // A failed subscript returns at once; TryParseSlicing has already rewound
                        // the tokens.
                        if (!TryParseSlicing(ref node))
                        {
                            return false;
                        }

                        break;
                    case PythonLexerToken.Open_parens:
                        if (!sameLine)
                        {
                            return true;
                        }

                        if (!ParseInvocationExpression(ref node))
                        {
                            parsed = false;
                        }

                        break;
                    // For "x not in y" the current node x goes into ParseExpression: the "not"
                    // unary node wraps x, and the operand after it is an "in" node holding y, so
                    // the result is not(x, in(y)).
                    case PythonLexerToken.In:
                    case PythonLexerToken.Not:
                        if (!ParseExpression(ref node))
                        {
                            parsed = false;
                        }

                        break;
                    default:
                        return parsed;
                }
            }

            return parsed;
        }

        /// <summary>
        /// Parses invocation expression.
        /// </summary>
        protected virtual bool ParseInvocationExpression(ref ISyntaxNode? node)
        {
            // The callee is kept as the Type Declaration attribute, as well as being the first
            // child.
            ISyntaxNode? target = node;
            // The node's name is the "(" token text.
            node = CreateExpressionNode(TokenPosition, TokenString, (int)PythonNodeType.InvocationExpression, node, false);
            node.Options |= SyntaxNodeOptions.Reference;
            // AddTypeDeclaration with an empty type adds only the node-valued attribute, placed at
            // the callee's position.
            AddTypeDeclaration(node, target.Position, string.Empty, target);
            ISyntaxNode? arguments = null;
            bool parsed = ParseArgumentList(ref arguments);
            if (arguments != null)
            {
                node.AddChild(arguments);
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses argument list.
        /// </summary>
        protected virtual bool ParseArgumentList(ref ISyntaxNode? node)
        {
            // The Arguments node is created even when '(' is missing, in which case the error is
            // recorded and the node is returned with no children.
            bool parsed = true;
            // Named "(" and placed at the parenthesis, which is what GetInvocationNode uses to
            // test whether the caret is inside the call.
            node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.Arguments);
            if (Token == (int)PythonLexerToken.Open_parens)
            {
                MoveNext();
                while (!Eof && Token != (int)PythonLexerToken.Close_parens)
                {
                    ISyntaxNode? argument = null;
                    // groupDepth is raised around each argument so line breaks inside the call are
                    // accepted by IsLineContinuation; the finally keeps the count balanced if
                    // parsing throws.
                    groupDepth++;
                    try
                    {
                        if (!ParseArgument(ref argument))
                        {
                            parsed = false;
                        }
                    }
                    finally
                    {
                        groupDepth--;
                    }

                    if (argument != null)
                    {
                        node.AddChild(argument);
                    }

                    // A trailing comma is fine: in "f(a,)" the comma is consumed and the loop ends
                    // on ')'.
                    if (Token != (int)PythonLexerToken.Comma)
                    {
                        break;
                    }

                    MoveNext();
                }

                if (!Expected(PythonLexerToken.Close_parens))
                {
                    parsed = false;
                }

                node.Range.EndPoint = prevPosition;
            }
            else
            {
                SyntaxError((int)PythonLexerToken.Open_parens);
                parsed = false;
            }

            return parsed;
        }

        /// <summary>
        /// Parses argument.
        /// </summary>
        protected virtual bool ParseArgument(ref ISyntaxNode? node)
        {
            // Reads a positional, keyword or starred argument into an Argument node, which the
            // caller attaches.
            bool parsed = true;
            node = new SyntaxNode(TokenPosition, string.Empty, (int)PythonNodeType.Argument);
            bool named = false;
            ISyntaxNode? value = null;
            // "*args" and "**kw" lose the star; only the expression after it is kept.
            if (Token == (int)PythonLexerToken.Star || Token == (int)PythonLexerToken.DblStar)
            {
                MoveNext();
            }

            // Keyword arguments are found by a trial: an identifier followed by '=' keeps the
            // state, anything else is rewound and read as an expression.
            if (IsIdentifierToken(Token))
            {
                SaveState();
                try
                {
                    // For "f(key=1)" the Argument node is named "key" and its child is the
                    // expression 1.
                    if (ParseIdentifier(out string name) && Token == (int)PythonLexerToken.Assign)
                    {
                        named = true;
                        node.Name = name;
                        MoveNext();
                        parsed = ParseExpression(ref value);
                    }
                }
                finally
                {
                    // RestoreState gets true only when the identifier was not followed by '='.
                    RestoreState(!named);
                }
            }

            if (named)
            {
                if (value != null)
                {
                    node.AddChild(value);
                }
            }
            else
            {
                value = null;
                parsed = ParseExpression(ref value);
                if (value != null)
                {
                    node.AddChild(value);
                }

                // A generator argument such as "sum(x for x in xs)" puts its 'for' clause under
                // this Argument node.
                if (!TryParseForComprehension(node))
                {
                    parsed = false;
                }

                // On failure the argument's end is stretched to the offending token so its range
                // covers it.
                if (!parsed)
                {
                    prevPosition = TokenPosition;
                }
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses member access expression.
        /// </summary>
        protected virtual bool ParseMemberAccess(ref ISyntaxNode? node)
        {
            // Builds the node for "a.b": it wraps the left side, named after the member, with a
            // Name attribute at the dot's position.
            bool parsed = true;
            node = CreateExpressionNode(TokenPosition, TokenString, (int)PythonNodeType.MemberAccessExpression, node, true);
            node.Options |= SyntaxNodeOptions.Reference;
            // CurrentPosition is taken before MoveNext, while the dot is still the current token.
            Point position = CurrentPosition;
            MoveNext();
            if (ParseIdentifier(out string name))
            {
                node.Name = name;
            }
            else
            {
                parsed = false;
            }

            // If the member name is missing, node.Name is still ".", and that text goes into the
            // attribute.
            node.AddAttribute(new SyntaxAttribute(position, PythonNodeType.Name.ToString(), node.Name));
            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses slicing or subscription expression.
        /// </summary>
        protected virtual bool TryParseSlicing(ref ISyntaxNode? node)
        {
            // A trial parse over '[' ... ']'; note that node is replaced by the wrapper before the
            // outcome is known.
            bool parsed = true;
            SaveState();
            try
            {
                // Starts as SlicingExpression and is downgraded to SubscriptionExpression when no
                // item used ':' or '...'.
                node = CreateExpressionNode(TokenPosition, TokenString, (int)PythonNodeType.SlicingExpression, node, true);
                node.Options |= SyntaxNodeOptions.Reference;
                if (Token == (int)PythonLexerToken.Open_bracket)
                {
                    MoveNext();
                    ISyntaxNode? slices = null;
                    bool isSlicing = true;
                    parsed = ParseSliceList(ref slices, ref isSlicing);
                    if (slices != null)
                    {
                        node.AddChild(slices);
                    }

                    // "a[1:2]" stays a slicing, "a[i]" becomes a subscription.
                    if (!isSlicing)
                    {
                        node.NodeType = (int)PythonNodeType.SubscriptionExpression;
                    }

                    if (!Expected(PythonLexerToken.Close_bracket))
                    {
                        parsed = false;
                    }

                    node.Range.EndPoint = prevPosition;
                }
                else
                {
                    SyntaxError((int)PythonLexerToken.Open_bracket);
                    parsed = false;
                }
            }
            finally
            {
                RestoreState(!parsed);
            }

            return parsed;
        }

        /// <summary>
        /// Parses slice list.
        /// </summary>
        protected virtual bool ParseSliceList(ref ISyntaxNode? node, ref bool isSlicing)
        {
            // Items are comma separated; "a[i, j]" gives a list of two items.
            node = new SyntaxNode(TokenPosition, string.Empty, (int)PythonNodeType.SliceList);
            bool useSlicing = false;
            bool parsed = ParseChildSlice(node, ref useSlicing);
            while (!Eof && Token == (int)PythonLexerToken.Comma)
            {
                MoveNext();
                if (!ParseChildSlice(node, ref useSlicing))
                {
                    parsed = false;
                }
            }

            isSlicing = useSlicing;
            // Without any ':' or '...' among the items the list becomes an ExpressionList, which
            // TryParseSlicing reads as a subscription.
            if (!useSlicing)
            {
                node.NodeType = (int)PythonNodeType.ExpressionList;
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses slice item and adds it to the specified node.
        /// </summary>
        protected virtual bool ParseChildSlice(ISyntaxNode node, ref bool useSlicing)
        {
            // useSlicing is shared by reference, so one sliced item marks the whole list as
            // slicing.
            ISyntaxNode? child = null;
            bool parsed = ParseSliceExpression(ref child, ref useSlicing);
            if (child != null)
            {
                node.AddChild(child);
            }

            return parsed;
        }

        /// <summary>
        /// Parses slice item.
        /// </summary>
        protected virtual bool ParseSliceExpression(ref ISyntaxNode? node, ref bool useSlicing)
        {
            // Handles "...", "x", "x:", ":y", "x:y", "x:y:z" and "::z"; for "::2" both colons are
            // passed and 2 is its only child, and for "1:2:3" it gets three children.
            node = new SyntaxNode(TokenPosition, string.Empty, (int)PythonNodeType.SliceItem);
            bool parsed = true;
            // An ellipsis becomes a PrimaryExpression child and counts as slice syntax.
            if (Token == (int)PythonLexerToken.Ellipsis)
            {
                ISyntaxNode ellipsis = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.PrimaryExpression);
                MoveNext();
                node.AddChild(ellipsis);
                useSlicing = true;
            }
            else
            {
                // A leading ':' means the lower bound is absent, so no expression is parsed before
                // it.
                if (Token != (int)PythonLexerToken.Colon)
                {
                    ParseChildExpression(node);
                }

                // Parsing stops on ']' or ',' right after the colon, so "a[1:]" has just one
                // child.
                if (Token == (int)PythonLexerToken.Colon)
                {
                    useSlicing = true;
                    MoveNext();
                    // The second colon of "::" is passed without an expression in between.
                    if (Token == (int)PythonLexerToken.Colon)
                    {
                        MoveNext();
                    }

                    // A third part appears only after a second colon that follows the middle
                    // expression, as in "1:2:3".
                    if (Token != (int)PythonLexerToken.Close_bracket && Token != (int)PythonLexerToken.Comma)
                    {
                        if (!ParseChildExpression(node))
                        {
                            parsed = false;
                        }

                        if (Token == (int)PythonLexerToken.Colon)
                        {
                            MoveNext();
                            if (!ParseChildExpression(node))
                            {
                                parsed = false;
                            }
                        }
                    }
                }
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses literal, identifier or display expression.
        /// </summary>
        protected virtual bool ParseSimpleExpression(ref ISyntaxNode? node)
        {
            // Reads one literal, name or bracketed form into a PrimaryExpression or display node;
            // postfix parts are left to the caller.
            bool parsed = true;
            switch ((PythonLexerToken)Token)
            {
                case PythonLexerToken.False:
                case PythonLexerToken.None:
                case PythonLexerToken.True:
                case PythonLexerToken.Integer_Literal:
                case PythonLexerToken.Float_Literal:
                case PythonLexerToken.Double_Literal:
                case PythonLexerToken.Imag_Literal:
                case PythonLexerToken.Byte_Literal:
                case PythonLexerToken.Identifier_Literal:
                case PythonLexerToken.Method_Literal:
                case PythonLexerToken.Type_Literal:
                    // Names get Reference, so go-to-declaration and reference search can use them;
                    // literals instead record their token code in a Type Specifier attribute.
                    node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.PrimaryExpression,
                        IsIdentifierToken(Token) ? SyntaxNodeOptions.Reference : SyntaxNodeOptions.None);
                    if (!IsIdentifierToken(Token))
                    {
                        node.AddAttribute(new SyntaxAttribute(TokenPosition, "Type Specifier", Token));
                    }

                    MoveNext();
                    break;
                case PythonLexerToken.Character_Literal:
                case PythonLexerToken.String_Literal:
                    {
                        // The line is captured before the adjacent literals are read, to tell
                        // whether they spanned lines.
                        int line = lineIndex;
                        node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.PrimaryExpression, SyntaxNodeOptions.None);
                        node.AddAttribute(new SyntaxAttribute(TokenPosition, "Type Specifier", Token));
                        ParseStringExpression(out string text);
                        // Only a run spanning lines gets the String Expression attribute that
                        // IsLineContinuation looks for.
                        if (line != lineIndex)
                        {
                            node.AddAttribute(new SyntaxAttribute(node.Position, "String Expression", text));
                        }

                        node.Name = text;
                        node.Range.EndPoint = prevPosition;
                        // MultiLine marks nodes whose literals run past their first line.
                        if (node.Range.EndPoint.Y != node.Position.Y)
                        {
                            node.Options |= SyntaxNodeOptions.MultiLine;
                        }

                        break;
                    }

                case PythonLexerToken.Open_parens:
                    parsed = ParseParenthesizedExpression(ref node);
                    break;
                case PythonLexerToken.Open_bracket:
                    parsed = ParseListDisplayExpression(ref node);
                    break;
                case PythonLexerToken.Open_brace:
                    parsed = ParseDictDisplayExpression(ref node);
                    break;
                case PythonLexerToken.Cav:
                    parsed = ParseStringConversionExpression(ref node);
                    break;
                default:
                    if (IsIdentifierToken(Token))
                    {
                        node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.PrimaryExpression, SyntaxNodeOptions.Reference);
                        MoveNext();
                    }
                    else
                    {
                        // The unexpected token is reported and consumed, so loops such as
                        // ParseClassBody keep advancing.
                        parsed = false;
                        SyntaxError();
                        MoveNext();
                    }

                    break;
            }

            return parsed;
        }

        /// <summary>
        /// Parses parenthesized expression.
        /// </summary>
        protected virtual bool ParseParenthesizedExpression(ref ISyntaxNode? node)
        {
            // Reads "( ... )" that is not a tuple; a tuple was already tried by
            // ParsePrimaryExpression.
            bool parsed = true;
            if (Token == (int)PythonLexerToken.Open_parens)
            {
                node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.ParenthesizedExpression);
                MoveNext();
                // While the contents are parsed the bracket is open, so line breaks inside are
                // accepted by IsLineContinuation.
                groupDepth++;
                try
                {
                    // "(yield x)" turns the node into a YieldExpression.
                    if (Token == (int)PythonLexerToken.Yield)
                    {
                        node.NodeType = (int)PythonNodeType.YieldExpression;
                        parsed = ParseYieldExpression(node);
                    }
                    else
                    {
                        ISyntaxNode? expressions = null;
                        parsed = ParseExpressionList(ref expressions);
                        if (expressions != null)
                        {
                            // Reference is set only when expressions were read, not for an empty
                            // "()".
                            node.Options |= SyntaxNodeOptions.Reference;
                            node.AddChild(expressions);
                        }
                    }
                }
                finally
                {
                    groupDepth--;
                }

                if (!Expected(PythonLexerToken.Close_parens))
                {
                    parsed = false;
                }

                node.Range.EndPoint = prevPosition;
            }
            else
            {
                SyntaxError((int)PythonLexerToken.Open_parens);
                parsed = false;
            }

            return parsed;
        }

        /// <summary>
        /// Parses yield expression.
        /// </summary>
        protected virtual bool ParseYieldExpression(ISyntaxNode node)
        {
            // Consumes 'yield' and attaches the list of yielded values; the caller chooses and
            // places the node.
            MoveNext();
            ISyntaxNode? expressions = null;
            bool parsed = ParseExpressionList(ref expressions);
            if (expressions != null)
            {
                node.AddChild(expressions);
            }

            return parsed;
        }

        /// <summary>
        /// Parses list display expression.
        /// </summary>
        protected virtual bool ParseListDisplayExpression(ref ISyntaxNode? node)
        {
            // "[]" gives a node with no children; "[a, b]" holds an expression list; "[x for x in
            // xs]" adds a ForStatement under the display.
            bool parsed = true;
            if (Token == (int)PythonLexerToken.Open_bracket)
            {
                node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.ListDisplayExpression);
                MoveNext();
                if (Token != (int)PythonLexerToken.Close_bracket)
                {
                    ISyntaxNode? expressions = null;
                    // groupDepth covers only the element list; the 'for' clause after it is parsed
                    // without the raised count.
                    groupDepth++;
                    try
                    {
                        parsed = ParseExpressionList(ref expressions);
                    }
                    finally
                    {
                        groupDepth--;
                    }
                    if (expressions != null)
                    {
                        node.AddChild(expressions);
                    }

                    // TryParseForComprehension returns true when no 'for' follows.
                    if (!TryParseForComprehension(node))
                    {
                        parsed = false;
                    }
                }

                if (!Expected(PythonLexerToken.Close_bracket))
                {
                    parsed = false;
                }

                node.Range.EndPoint = prevPosition;
            }
            else
            {
                SyntaxError((int)PythonLexerToken.Open_bracket);
                parsed = false;
            }

            return parsed;
        }

        /// <summary>
        /// Parses dictionary or set display expression.
        /// </summary>
        protected virtual bool ParseDictDisplayExpression(ref ISyntaxNode? node)
        {
            // Starts as a set display and becomes a dict display if the first item is followed by
            // ':'; empty braces "{}" leave it as SetDisplayExpression.
            bool parsed = true;
            if (Token == (int)PythonLexerToken.Open_brace)
            {
                node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.SetDisplayExpression);
                MoveNext();
                if (Token != (int)PythonLexerToken.Close_brace)
                {
                    ISyntaxNode? items = null;
                    // "{1: 'a', 2: 'b'}" gives a KeyDatumList, "{1, 2}" an ExpressionList.
                    parsed = TryParseKeyDatumList(ref items, out bool isKeyDatum);
                    if (isKeyDatum)
                    {
                        node.NodeType = (int)PythonNodeType.DictDisplayExpression;
                    }

                    if (items != null)
                    {
                        node.AddChild(items);
                    }

                    if (!TryParseForComprehension(node))
                    {
                        parsed = false;
                    }
                }

                if (!Expected(PythonLexerToken.Close_brace))
                {
                    parsed = false;
                }

                node.Range.EndPoint = prevPosition;
            }
            else
            {
                SyntaxError((int)PythonLexerToken.Open_brace);
                parsed = false;
            }

            return parsed;
        }

        /// <summary>
        /// Parses string conversion (backquote) expression.
        /// </summary>
        protected virtual bool ParseStringConversionExpression(ref ISyntaxNode? node)
        {
            // Reads a backquoted expression list "`x`", which must be closed by a second
            // backquote.
            bool parsed = true;
            if (Token == (int)PythonLexerToken.Cav)
            {
                node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.StringConversionExpression);
                MoveNext();
                ISyntaxNode? expressions = null;
                parsed = ParseExpressionList(ref expressions);
                if (expressions != null)
                {
                    node.AddChild(expressions);
                }

                if (!Expected(PythonLexerToken.Cav))
                {
                    parsed = false;
                }

                node.Range.EndPoint = prevPosition;
            }
            else
            {
                SyntaxError((int)PythonLexerToken.Cav);
                parsed = false;
            }

            return parsed;
        }

        /// <summary>
        /// Parses 'for' comprehension if present.
        /// </summary>
        protected virtual bool TryParseForComprehension(ISyntaxNode node)
        {
            // Only a 'for' starts a comprehension; otherwise true is returned with nothing
            // consumed.
            bool parsed;
            if (Token == (int)PythonLexerToken.For)
            {
                // The container is pushed so ParseForStatement's node lands under it;
                // inComprehension stops the for from reading an indented block.
                SyntaxTree.Push(node);
                try
                {
                    parsed = ParseForStatement(true);
                }
                finally
                {
                    SyntaxTree.Pop();
                }
            }
            else
            {
                return true;
            }

            return parsed;
        }

        /// <summary>
        /// Parses statements until the end of the block.
        /// </summary>
        protected virtual bool ParseStatementList(ISyntaxNode parentNode)
        {
            // Reads statements until the next token is at or left of parentNode's column, or at
            // Eof.
            bool parsed = true;
            while (!Eof && !IsBlockEnd(parentNode))
            {
                if (!ParseStatement())
                {
                    parsed = false;
                }
            }

            return parsed;
        }

        /// <summary>
        /// Parses statement.
        /// </summary>
        protected virtual bool ParseStatement()
        {
            // A ';' after a statement is consumed, so "a = 1; b = 2" is read as two statements.
            bool parsed = ParseEmbeddedStatement();
            if (Token == (int)PythonLexerToken.Semicolon)
            {
                MoveNext();
            }

            return parsed;
        }

        /// <summary>
        /// Parses embedded statement.
        /// </summary>
        protected virtual bool ParseEmbeddedStatement()
        {
            // Dispatches on the first token; tokens without a case are tried as an assignment and
            // then as an expression statement.
            switch ((PythonLexerToken)Token)
            {
                case PythonLexerToken.If:
                    return ParseIfStatement(false);
                case PythonLexerToken.While:
                    return ParseWhileStatement();
                case PythonLexerToken.For:
                    return ParseForStatement(false);
                case PythonLexerToken.Try:
                    return ParseTryStatement();
                case PythonLexerToken.With:
                    return ParseWithStatement();
                case PythonLexerToken.Assert:
                    return ParseAssertStatement();
                case PythonLexerToken.Pass:
                    return ParsePassStatement();
                case PythonLexerToken.Del:
                    return ParseDelStatement();
                case PythonLexerToken.Return:
                    return ParseReturnStatement();
                case PythonLexerToken.Yield:
                    return ParseYieldStatement();
                case PythonLexerToken.Raise:
                    return ParseRaiseStatement();
                case PythonLexerToken.Break:
                    return ParseBreakStatement();
                case PythonLexerToken.Continue:
                    return ParseContinueStatement();
                case PythonLexerToken.Import:
                    return ParseImportsStatement();
                case PythonLexerToken.From:
                    {
                        // "from" may start an import; if TryParseImportsStatement does not find
                        // one, the state is rewound and 'from' is skipped as an error so the parse
                        // moves on.
                        bool parsed = TryParseImportsStatement(out bool isImport);
                        if (!isImport)
                        {
                            parsed = false;
                            MoveNext();
                        }

                        return parsed;
                    }

                case PythonLexerToken.Global:
                    return ParseGlobalStatement();
                case PythonLexerToken.Exec:
                    return ParseExecStatement();
                case PythonLexerToken.Def:
                    return ParseMethodDeclaration(null);
                case PythonLexerToken.Class:
                case PythonLexerToken.Decorator:
                    return ParseKnownMemberDeclaration(null);
                // Assignment is tried before expression, because both begin with an expression and
                // only the operator after the targets tells them apart.
                default:
                    {
                        // A failed trial leaves no node, and the tokens are rewound for
                        // ParseExpressionStatement.
                        ISyntaxNode? assignment = null;
                        if (TryParseAssignmentStatement(ref assignment))
                        {
                            AddNode(assignment);
                            return true;
                        }

                        return ParseExpressionStatement();
                    }
            }
        }

        /// <summary>
        /// Parses expression statement.
        /// </summary>
        protected virtual bool ParseExpressionStatement()
        {
            // The statement node is pushed so the expression lands under it.
            bool parsed = true;
            ISyntaxNode node = new SyntaxNode(TokenPosition, string.Empty, (int)PythonNodeType.ExpressionStatement, SyntaxNodeOptions.AcceptChildren);
            AddNode(node);
            SyntaxTree.Push(node);
            try
            {
                parsed = ParseStatementExpression();
            }
            finally
            {
                SyntaxTree.Pop();
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses 'if' statement.
        /// </summary>
        protected virtual bool ParseIfStatement(bool inComprehension = false)
        {
            // An if directly inside an else node also gets CombineOutlining and AutoList, so
            // "else:" followed by a nested "if" is outlined together with it.
            bool parsed = true;
            ISyntaxNode node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.IfStatement,
                SyntaxTree.Current.NodeType != (int)PythonNodeType.ElseStatement ?
                SyntaxNodeOptions.AcceptChildren :
                SyntaxNodeOptions.AcceptChildren | SyntaxNodeOptions.CombineOutlining | SyntaxNodeOptions.AutoList);
            AddNode(node);
            SyntaxTree.Push(node);
            try
            {
                MoveNext();
                ISyntaxNode? condition = null;
                if (!ParseExpression(ref condition))
                {
                    parsed = false;
                }

                if (condition != null)
                {
                    node.AddChild(condition);
                }

                // Inside a comprehension only the condition is read: "[x for x in xs if x]" has no
                // block or else branch.
                if (!inComprehension)
                {
                    // singleLine is true when the token right after the condition is 'elif' or
                    // 'else' on the line of 'if', as in "a if b else c"; no block is then read,
                    // and the branches read statements with ParseStatementList instead of
                    // ParseBlock.
                    bool singleLine = IsSigneLineIfStatementNext(node);
                    if (!singleLine && !ParseBlock(node))
                    {
                        parsed = false;
                    }

                    // Any number of elif branches may follow, and an else ends the chain.
                    while (!Eof && (Token == (int)PythonLexerToken.Elif || Token == (int)PythonLexerToken.Else))
                    {
                        if (Token == (int)PythonLexerToken.Elif)
                        {
                            if (!ParseElseIfStatement(singleLine))
                            {
                                parsed = false;
                            }
                        }
                        else
                        {
                            if (!ParseElseStatement(singleLine))
                            {
                                parsed = false;
                            }

                            break;
                        }
                    }
                }

                // The scope end recorded by ParseBlock is moved to the end of the whole chain, so
                // the outline of the if covers its elif and else branches too.
                ISyntaxAttribute? scopeEnd = node.FindAttribute(SyntaxConsts.DefinitionScopeEnd);
                if (scopeEnd != null)
                {
                    scopeEnd.Position = prevPosition;
                }
            }
            finally
            {
                SyntaxTree.Pop();
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses 'elif' statement.
        /// </summary>
        protected virtual bool ParseElseIfStatement(bool singleLine = false)
        {
            // Each elif gets its own node under the if, combined with it in outlining.
            bool parsed = true;
            ISyntaxNode node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.ElseIfStatement, SyntaxNodeOptions.CombineOutlining);
            // SuppressReparsingScope is placed at the elif keyword.
            node.AddAttribute(new SyntaxAttribute(TokenPosition, SyntaxConsts.SuppressReparsingScope, null));
            AddNode(node);
            SyntaxTree.Push(node);
            try
            {
                MoveNext();
                ISyntaxNode? condition = null;
                if (!ParseExpression(ref condition))
                {
                    parsed = false;
                }

                if (condition != null)
                {
                    node.AddChild(condition);
                }

                // In the single-line form statements are read until dedent, without requiring ':'.
                if (singleLine)
                {
                    if (!ParseStatementList(node))
                    {
                        parsed = false;
                    }
                }
                else if (!ParseBlock(node))
                {
                    parsed = false;
                }
            }
            finally
            {
                SyntaxTree.Pop();
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses 'else' statement.
        /// </summary>
        protected virtual bool ParseElseStatement(bool singleLine = false)
        {
            // The else node goes under whichever statement is current: if, while, for or try.
            bool parsed = true;
            // Only an else under an if is combined with it in outlining; else branches of loops
            // and try keep their own outline.
            ISyntaxNode node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.ElseStatement,
                SyntaxTree.Current.NodeType == (int)PythonNodeType.IfStatement ? SyntaxNodeOptions.CombineOutlining : SyntaxNodeOptions.None);
            AddNode(node);
            SyntaxTree.Push(node);
            try
            {
                MoveNext();
                if (singleLine)
                {
                    if (!ParseStatementList(node))
                    {
                        parsed = false;
                    }
                }
                else if (!ParseBlock(node))
                {
                    parsed = false;
                }
            }
            finally
            {
                SyntaxTree.Pop();
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses 'while' statement.
        /// </summary>
        protected virtual bool ParseWhileStatement()
        {
            // Condition, then a block, then an optional else.
            bool parsed = true;
            ISyntaxNode node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.WhileStatement,
                SyntaxNodeOptions.AcceptChildren | SyntaxNodeOptions.AutoList);
            AddNode(node);
            SyntaxTree.Push(node);
            try
            {
                MoveNext();
                ISyntaxNode? condition = null;
                if (!ParseExpression(ref condition))
                {
                    parsed = false;
                }

                if (condition != null)
                {
                    node.AddChild(condition);
                }

                if (!ParseBlock(node))
                {
                    parsed = false;
                }

                // The else branch is read only when everything before it parsed.
                if (parsed && Token == (int)PythonLexerToken.Else && !ParseElseStatement(false))
                {
                    parsed = false;
                }

                ISyntaxAttribute? scopeEnd = node.FindAttribute(SyntaxConsts.DefinitionScopeEnd);
                if (scopeEnd != null)
                {
                    scopeEnd.Position = prevPosition;
                }
            }
            finally
            {
                SyntaxTree.Pop();
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses 'for' statement or comprehension.
        /// </summary>
        protected virtual bool ParseForStatement(bool inComprehension = false)
        {
            // Serves both "for x in xs:" statements and comprehension clauses; the node is added
            // under the current node, which for comprehensions is the display or argument.
            bool parsed = true;
            ISyntaxNode node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.ForStatement, SyntaxNodeOptions.AcceptChildren);
            AddNode(node);
            SyntaxTree.Push(node);
            try
            {
                MoveNext();
                // The target list sits in its own ForInitializer node, which InForInitializer
                // detects so 'in' is not taken as an operator.
                if (!ParseForInitializer())
                {
                    parsed = false;
                }

                // After 'in', the iterable is read as a comma list that ends at the end of the
                // line.
                if (Expected(PythonLexerToken.In))
                {
                    if (!ParseStatementExpressionList())
                    {
                        parsed = false;
                    }

                    // In a comprehension only a following 'if' condition is read; otherwise a ':'
                    // block is required.
                    if (inComprehension)
                    {
                        if (Token == (int)PythonLexerToken.If && !ParseIfStatement(true))
                        {
                            parsed = false;
                        }
                    }
                    else if (!ParseBlock(node))
                    {
                        parsed = false;
                    }
                }
                else
                {
                    parsed = false;
                }

                // The else branch runs only after a clean parse, as for while.
                if (parsed && Token == (int)PythonLexerToken.Else && !ParseElseStatement(false))
                {
                    parsed = false;
                }

                ISyntaxAttribute? scopeEnd = node.FindAttribute(SyntaxConsts.DefinitionScopeEnd);
                if (scopeEnd != null)
                {
                    scopeEnd.Position = prevPosition;
                }
            }
            finally
            {
                SyntaxTree.Pop();
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses 'for' statement target list.
        /// </summary>
        protected virtual bool ParseForInitializer()
        {
            // "for x, y in ..." is tried first as plain names, each declared as a LocalVariable.
            bool parsed = true;
            ISyntaxNode node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.ForInitializer);
            AddNode(node);
            SyntaxTree.Push(node);
            try
            {
                // Only the declaration attempt is rewound on failure, for a target like "a.b" or
                // "(i, j)".
                SaveState();
                try
                {
                    parsed = ParseVariableDeclaration(null, (int)PythonNodeType.LocalVariable);
                }
                finally
                {
                    RestoreState(!parsed);
                }

                // After a rewind the targets are read as general expressions instead.
                if (!parsed)
                {
                    parsed = ParseStatementExpressionList();
                }
            }
            finally
            {
                SyntaxTree.Pop();
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses variable declaration.
        /// </summary>
        protected virtual bool ParseVariableDeclaration(ISyntaxAttributes? attrs, int nodeType)
        {
            // Convenience overload when the caller does not need the last created node.
            ISyntaxNode? node = null;
            return ParseVariableDeclaration(attrs, nodeType, ref node);
        }

        /// <summary>
        /// Tries to parse variable declaration.
        /// </summary>
        protected virtual bool TryParseVariableDeclaration(ref ISyntaxNode? node, int nodeType)
        {
            // A trial: the tokens are rewound when any name fails.
            bool parsed = true;
            SaveState();
            try
            {
                parsed = ParseVariableDeclaration(null, nodeType, ref node);
            }
            finally
            {
                RestoreState(!parsed);
            }

            return parsed;
        }

        /// <summary>
        /// Parses variable declarator.
        /// </summary>
        protected virtual bool ParseVariableDeclarator()
        {
            // Only '=' starts a declarator; any other token returns false without consuming it.
            bool parsed = true;
            if (Token == (int)PythonLexerToken.Assign)
            {
                ISyntaxNode? initializer = null;
                // The node is named "=", and its initializer is added under it.
                ISyntaxNode node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.VariableDeclarator);
                AddNode(node);
                SyntaxTree.Push(node);
                try
                {
                    MoveNext();
                    if (!ParseVariableInitializer(ref initializer))
                    {
                        parsed = false;
                    }
                }
                finally
                {
                    SyntaxTree.Pop();
                }

                node.Range.EndPoint = prevPosition;
            }
            else
            {
                parsed = false;
            }

            return parsed;
        }

        /// <summary>
        /// Parses variable initializer.
        /// </summary>
        protected virtual bool ParseVariableInitializer(ref ISyntaxNode? child)
        {
            // The parsed value is added under the current node, as well as being returned through
            // child.
            bool parsed = ParseExpression(ref child);
            if (child != null)
            {
                AddNode(child);
            }

            return parsed;
        }

        /// <summary>
        /// Inserts collected comments into the syntax tree.
        /// </summary>
        protected virtual void FixupComments()
        {
            // Each comment is placed under the node found for it with PointComparer, at the place
            // among that node's children given by RangeComparer.
            foreach (ISyntaxNode comment in comments)
            {
                ISyntaxNode? parent = SyntaxTree.FindNode(comment, PointComparer);
                if (parent != null)
                {
                    // Comments for which FindNode returns null are not inserted, and the Clear
                    // below drops them.
                    parent.InsertChild(comment, RangeComparer);
                }
            }

            // Clearing prevents the next fixup from inserting the same comments again.
            comments.Clear();
        }

        /// <summary>
        /// Parses comma-separated variable declarations.
        /// </summary>
        protected virtual bool ParseVariableDeclaration(ISyntaxAttributes? attrs, int nodeType, ref ISyntaxNode? node)
        {
            // Reads "a, b, c" as one node per name, all added to the current node; node ends up
            // holding the last one created.
            bool parsed = true;
            do
            {
                Point position = TokenPosition;
                // A failed name marks the result false, but the loop still continues when a comma
                // follows.
                if (ParseIdentifier(out string name))
                {
                    node = new SyntaxNode(position, name, nodeType,
                        SyntaxNodeOptions.AcceptChildren | SyntaxNodeOptions.Declaration | SyntaxNodeOptions.Reference);
                    AddNode(node);
                    if (attrs != null)
                    {
                        node.AddAttributes(attrs);
                    }

                    node.Range.EndPoint = prevPosition;
                }
                else
                {
                    parsed = false;
                }

                // The loop ends on the first token that is not a comma.
                if (Token != (int)PythonLexerToken.Comma)
                {
                    break;
                }

                MoveNext();
            }
            while (!Eof);

            return parsed;
        }

        /// <summary>
        /// Parses expression and adds it to the current node.
        /// </summary>
        protected virtual bool ParseStatementExpression()
        {
            // The expression node is added under the current node; nothing is added when the parse
            // produced no node.
            ISyntaxNode? node = null;
            bool parsed = ParseExpression(ref node);
            if (node != null)
            {
                AddNode(node);
            }

            return parsed;
        }

        /// <summary>
        /// Parses comma-separated expressions on the current line.
        /// </summary>
        protected virtual bool ParseStatementExpressionList()
        {
            // Reads "a, b" into an ExpressionList under the current node, but only on the line
            // where it starts.
            bool parsed = true;
            // The starting line bounds the list; a comma at the end of a line ends it.
            int line = lineIndex;
            ISyntaxNode node = new SyntaxNode(TokenPosition, string.Empty, (int)PythonNodeType.ExpressionList);
            AddNode(node);
            SyntaxTree.Push(node);
            try
            {
                parsed = ParseStatementExpression();
                while (Token == (int)PythonLexerToken.Comma)
                {
                    MoveNext();
                    // For "return a," followed by a new line, the comma is consumed and the next
                    // line is left for the next statement.
                    if (line != lineIndex)
                    {
                        break;
                    }

                    if (!ParseStatementExpression())
                    {
                        parsed = false;
                    }
                }
            }
            finally
            {
                SyntaxTree.Pop();
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses expression and adds it to the specified node.
        /// </summary>
        protected virtual bool ParseChildExpression(ISyntaxNode node)
        {
            ISyntaxNode? child = null;
            bool parsed = ParseExpression(ref child);
            if (child != null)
            {
                node.AddChild(child);
            }

            return parsed;
        }

        /// <summary>
        /// Parses expression list.
        /// </summary>
        protected virtual bool ParseExpressionList(ref ISyntaxNode? node)
        {
            // The list is returned, not added; the caller attaches it.
            node = new SyntaxNode(TokenPosition, string.Empty, (int)PythonNodeType.ExpressionList);
            bool parsed = ParseChildExpression(node);
            while (!Eof && Token == (int)PythonLexerToken.Comma)
            {
                MoveNext();
                // A trailing comma before ')' is allowed, as in "(a, )".
                if (Token == (int)PythonLexerToken.Close_parens)
                {
                    break;
                }

                if (!ParseChildExpression(node))
                {
                    parsed = false;
                }
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses assignment target list.
        /// </summary>
        protected virtual bool ParseTargetList(out ISyntaxNode node)
        {
            // Unlike ParseExpressionList, the target list is added under the current node and
            // pushed while its items are read.
            bool parsed = true;
            node = new SyntaxNode(TokenPosition, string.Empty, (int)PythonNodeType.ExpressionList);
            AddNode(node);
            // Pushing makes any node the expressions add through AddNode go under the list as
            // well.
            SyntaxTree.Push(node);
            try
            {
                parsed = ParseChildExpression(node);
                while (!Eof && Token == (int)PythonLexerToken.Comma)
                {
                    MoveNext();
                    if (!ParseChildExpression(node))
                    {
                        parsed = false;
                    }
                }
            }
            finally
            {
                SyntaxTree.Pop();
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses dictionary key-value pair.
        /// </summary>
        protected virtual bool ParseKeyDatum(ref ISyntaxNode? node)
        {
            // "key: value" becomes a KeyDatum with two children; a missing ':' is an error, but
            // the value is still parsed.
            node = new SyntaxNode(TokenPosition, string.Empty, (int)PythonNodeType.KeyDatum);
            bool parsed = ParseChildExpression(node);
            if (!Expected(PythonLexerToken.Colon))
            {
                parsed = false;
            }

            if (!ParseChildExpression(node))
            {
                parsed = false;
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses dictionary key-value pairs or set items.
        /// </summary>
        protected virtual bool TryParseKeyDatumList(ref ISyntaxNode? node, out bool isKeyDatum)
        {
            // Tells a dict from a set by trying the first item: when ':' follows it, the work is
            // rewound and redone as key-value pairs; otherwise the item already read is kept and
            // the rest are read as set items.
            bool parsed = true;
            node = new SyntaxNode(TokenPosition, string.Empty, (int)PythonNodeType.KeyDatumList);
            ISyntaxNode? child = null;
            // The restore is reversed here: RestoreState gets true when the item is a key, not
            // when the parse failed.
            SaveState();
            isKeyDatum = false;
            try
            {
                parsed = ParseExpression(ref child);
                isKeyDatum = Token == (int)PythonLexerToken.Colon;
            }
            finally
            {
                // Only the dict case is rewound, so the pairs are read from the start, key
                // included.
                RestoreState(isKeyDatum);
            }

            // Each further pair follows a comma.
            if (isKeyDatum)
            {
                child = null;
                ParseKeyDatum(ref child);
                if (child != null)
                {
                    node.AddChild(child);
                }

                while (!Eof && Token == (int)PythonLexerToken.Comma)
                {
                    MoveNext();
                    child = null;
                    if (!ParseKeyDatum(ref child))
                    {
                        parsed = false;
                    }

                    if (child != null)
                    {
                        node.AddChild(child);
                    }
                }
            }
            else
            {
                // For a set the first item was read during the trial and is reused.
                if (child != null)
                {
                    node.AddChild(child);
                }

                node.NodeType = (int)PythonNodeType.ExpressionList;
                while (!Eof && Token == (int)PythonLexerToken.Comma)
                {
                    MoveNext();
                    if (!ParseChildExpression(node))
                    {
                        parsed = false;
                    }
                }
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses 'try' statement.
        /// </summary>
        protected virtual bool ParseTryStatement()
        {
            // A try must be followed by except or finally; without either, parsing reports
            // failure.
            bool parsed = true;
            ISyntaxNode node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.TryStatement,
                SyntaxNodeOptions.AcceptChildren | SyntaxNodeOptions.AutoList);
            AddNode(node);
            SyntaxTree.Push(node);
            try
            {
                MoveNext();
                if (!ParseBlock(node))
                {
                    parsed = false;
                }

                // except clauses may be followed by else and finally, which ParseExceptStatements
                // handles; finally alone is handled here.
                switch ((PythonLexerToken)Token)
                {
                    case PythonLexerToken.Except:
                        if (!ParseExceptStatements())
                        {
                            parsed = false;
                        }

                        break;
                    case PythonLexerToken.Finally:
                        if (!ParseFinallyStatement())
                        {
                            parsed = false;
                        }

                        break;
                    // Any other token after the try block, such as a dedented statement, marks
                    // failure.
                    default:
                        parsed = false;
                        break;
                }
            }
            finally
            {
                SyntaxTree.Pop();
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses 'except', 'else' and 'finally' clauses.
        /// </summary>
        protected virtual bool ParseExceptStatements()
        {
            // Reads every except clause in turn, then an optional else and an optional finally.
            bool parsed = true;
            while (Token == (int)PythonLexerToken.Except)
            {
                // parsed is taken from each except clause in turn, so it ends with the last
                // clause's result.
                parsed = ParseExceptStatement();
            }

            if (Token == (int)PythonLexerToken.Else && !ParseElseStatement(false))
            {
                parsed = false;
            }

            if (Token == (int)PythonLexerToken.Finally && !ParseFinallyStatement())
            {
                parsed = false;
            }

            return parsed;
        }

        /// <summary>
        /// Parses 'except' clause.
        /// </summary>
        protected virtual bool ParseExceptStatement()
        {
            // Reads "except", "except E", "except (A, B)" or "except E as name", followed by a
            // block.
            bool parsed = true;
            // Directly under a try the clause is combined with it in outlining; elsewhere it
            // accepts children.
            ISyntaxNode node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.ExceptStatement,
                SyntaxTree.Current.NodeType != (int)PythonNodeType.TryStatement ? SyntaxNodeOptions.AcceptChildren : SyntaxNodeOptions.CombineOutlining);
            AddNode(node);
            SyntaxTree.Push(node);
            try
            {
                MoveNext();
                // A bare "except:" skips straight to the block.
                if (Token != (int)PythonLexerToken.Colon)
                {
                    Point position = TokenPosition;
                    ISyntaxNode? variable = null;
                    string type = string.Empty;
                    ISyntaxNode? typeNode = null;
                    // A parenthesized list of exception classes is parsed as an expression.
                    if (Token == (int)PythonLexerToken.Open_parens)
                    {
                        if (!ParseExpression(ref typeNode))
                        {
                            parsed = false;
                        }
                    }
                    else if (!ParseType(out type, out typeNode))
                    {
                        parsed = false;
                    }

                    // "except ValueError as e" declares e as a LocalVariable carrying its name and
                    // the exception type.
                    if (Token == (int)PythonLexerToken.As)
                    {
                        MoveNext();
                        Point namePosition = TokenPosition;
                        if (ParseIdentifier(out string name))
                        {
                            variable = new SyntaxNode(namePosition, name, (int)PythonNodeType.LocalVariable,
                                SyntaxNodeOptions.Declaration | SyntaxNodeOptions.Reference);
                            variable.AddAttribute(new SyntaxAttribute(namePosition, PythonNodeType.Name.ToString(), name));
                            AddNameDeclaration(variable, namePosition, name, null);
                            // The exception class is used even when it was only partly parsed.
                            AddTypeDeclaration(variable, position, type, typeNode);
                            node.AddChild(variable);
                        }
                        else
                        {
                            parsed = false;
                        }
                    }
                }

                // The block result replaces parsed, so only the block decides the return value.
                parsed = ParseBlock(node);
            }
            finally
            {
                SyntaxTree.Pop();
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses 'finally' clause.
        /// </summary>
        protected virtual bool ParseFinallyStatement()
        {
            // Reads "finally:" and its block; directly under a try it is combined with it in
            // outlining.
            bool parsed = true;
            ISyntaxNode node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.FinallyStatement,
                SyntaxTree.Current.NodeType != (int)PythonNodeType.TryStatement ? SyntaxNodeOptions.AcceptChildren : SyntaxNodeOptions.CombineOutlining);
            AddNode(node);
            SyntaxTree.Push(node);
            try
            {
                MoveNext();
                parsed = ParseBlock(node);
            }
            finally
            {
                SyntaxTree.Pop();
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses 'with' statement.
        /// </summary>
        protected virtual bool ParseWithStatement()
        {
            // Reads "with a as x, b as y:" and its block.
            bool parsed = true;
            ISyntaxNode node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.WithStatement, SyntaxNodeOptions.AcceptChildren);
            AddNode(node);
            SyntaxTree.Push(node);
            try
            {
                MoveNext();
                // Items are separated by commas; each becomes a WithItem node.
                while (!Eof)
                {
                    if (!ParseWithItem())
                    {
                        parsed = false;
                    }

                    if (Token != (int)PythonLexerToken.Comma)
                    {
                        break;
                    }

                    MoveNext();
                }

                if (!ParseBlock(node))
                {
                    parsed = false;
                }
            }
            finally
            {
                SyntaxTree.Pop();
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses 'with' item.
        /// </summary>
        protected virtual bool ParseWithItem()
        {
            // "open(p) as f" puts both the expression and the target under the WithItem node.
            bool parsed = true;
            ISyntaxNode node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.WithItem);
            AddNode(node);
            SyntaxTree.Push(node);
            try
            {
                if (!ParseStatementExpression())
                {
                    parsed = false;
                }

                // The part after "as" is read as an expression, not as a declaration.
                if (Token == (int)PythonLexerToken.As)
                {
                    MoveNext();
                    if (!ParseStatementExpression())
                    {
                        parsed = false;
                    }
                }
            }
            finally
            {
                SyntaxTree.Pop();
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses 'assert' statement.
        /// </summary>
        protected virtual bool ParseAssertStatement()
        {
            // "assert x, msg" puts both expressions under the node.
            bool parsed = true;
            ISyntaxNode node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.AssertStatement);
            AddNode(node);
            SyntaxTree.Push(node);
            try
            {
                MoveNext();
                while (!Eof)
                {
                    if (!ParseStatementExpression())
                    {
                        parsed = false;
                    }

                    if (Token != (int)PythonLexerToken.Comma)
                    {
                        break;
                    }

                    MoveNext();
                }
            }
            finally
            {
                SyntaxTree.Pop();
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses 'pass' statement.
        /// </summary>
        protected virtual bool ParsePassStatement()
        {
            // A one-token statement; the node spans just the keyword.
            bool parsed = true;
            ISyntaxNode node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.PassStatement);
            AddNode(node);
            MoveNext();
            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses 'del' statement.
        /// </summary>
        protected virtual bool ParseDelStatement()
        {
            // "del a, b" deletes the expressions on the line of 'del'.
            bool parsed = true;
            ISyntaxNode node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.DelStatement);
            AddNode(node);
            SyntaxTree.Push(node);
            try
            {
                MoveNext();
                if (!ParseStatementExpressionList())
                {
                    parsed = false;
                }
            }
            finally
            {
                SyntaxTree.Pop();
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses 'print' statement.
        /// </summary>
        protected virtual bool ParsePrintStatement()
        {
            // The parenthesized form is required: "print(x)" works, while "print x" records an
            // error.
            bool parsed = true;
            ISyntaxNode node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.PrintStatement);
            AddNode(node);
            SyntaxTree.Push(node);
            try
            {
                MoveNext();
                // Inside the parentheses the comma list must stay on one line.
                if (Token == (int)PythonLexerToken.Open_parens)
                {
                    MoveNext();
                    if (!ParseStatementExpressionList())
                    {
                        parsed = false;
                    }

                    if (!Expected(PythonLexerToken.Close_parens))
                    {
                        parsed = false;
                    }
                }
                else
                {
                    SyntaxError((int)PythonLexerToken.Open_parens);
                    parsed = false;
                }
            }
            finally
            {
                SyntaxTree.Pop();
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses 'return' statement.
        /// </summary>
        protected virtual bool ParseReturnStatement()
        {
            // Reads "return" and an optional value on the same line.
            bool parsed = true;
            ISyntaxNode node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.ReturnStatement);
            AddNode(node);
            SyntaxTree.Push(node);
            try
            {
                // The line is captured before 'return' is consumed: a bare "return" at the end of
                // a line leaves the next line's token alone.
                int line = lineIndex;
                MoveNext();
                if (line == lineIndex && !ParseStatementExpressionList())
                {
                    parsed = false;
                }
            }
            finally
            {
                SyntaxTree.Pop();
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses 'yield' statement.
        /// </summary>
        protected virtual bool ParseYieldStatement()
        {
            // Reads "yield x" or "yield from x"; 'from' is consumed without being recorded.
            bool parsed = true;
            ISyntaxNode node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.YieldStatement);
            AddNode(node);
            SyntaxTree.Push(node);
            try
            {
                MoveNext();
                if (Token == (int)PythonLexerToken.From)
                {
                    MoveNext();
                }

                if (!ParseStatementExpressionList())
                {
                    parsed = false;
                }
            }
            finally
            {
                SyntaxTree.Pop();
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses 'raise' statement.
        /// </summary>
        protected virtual bool ParseRaiseStatement()
        {
            // Same shape as return: the raised value is read only when it is on the same line as
            // "raise".
            bool parsed = true;
            ISyntaxNode node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.RaiseStatement);
            AddNode(node);
            SyntaxTree.Push(node);
            try
            {
                int line = lineIndex;
                MoveNext();
                if (line == lineIndex && !ParseStatementExpressionList())
                {
                    parsed = false;
                }
            }
            finally
            {
                SyntaxTree.Pop();
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses 'break' statement.
        /// </summary>
        protected virtual bool ParseBreakStatement()
        {
            // A one-token statement; no loop nesting is checked.
            bool parsed = true;
            ISyntaxNode node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.BreakStatement);
            AddNode(node);
            MoveNext();
            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses 'continue' statement.
        /// </summary>
        protected virtual bool ParseContinueStatement()
        {
            // Same as break.
            bool parsed = true;
            ISyntaxNode node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.ContinueStatement);
            AddNode(node);
            MoveNext();
            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses 'import' statement.
        /// </summary>
        protected virtual bool ParseImportsStatement()
        {
            // Plain "import a, b": the Imports node has no name, and each module becomes an Import
            // child.
            ISyntaxNode node = new SyntaxNode(TokenPosition, string.Empty, (int)PythonNodeType.Imports);
            AddNode(node);
            return ParseImportsStatement(node);
        }

        /// <summary>
        /// Parses imported names into the specified node.
        /// </summary>
        protected virtual bool ParseImportsStatement(ISyntaxNode node)
        {
            // Called with Token on 'import', both from ParseImportsStatement and from
            // TryParseImportsStatement.
            bool parsed = true;
            SyntaxTree.Push(node);
            try
            {
                // The line of 'import' limits an unparenthesized list.
                int line = lineIndex;
                MoveNext();
                // "from m import (a,\n b)" may span lines only inside parentheses.
                bool inParens = Token == (int)PythonLexerToken.Open_parens;
                if (inParens)
                {
                    MoveNext();
                }

                while (!Eof)
                {
                    if (!ParseImportStatement())
                    {
                        parsed = false;
                    }

                    // A new line ends an unparenthesized list even after a comma; the list also
                    // ends on any token other than a comma.
                    if ((line != lineIndex && !inParens) || Token != (int)PythonLexerToken.Comma)
                    {
                        break;
                    }

                    MoveNext();
                }

                // The closing parenthesis is checked, but its result does not change the return
                // value.
                if (inParens)
                {
                    Expected(PythonLexerToken.Close_parens);
                }
            }
            finally
            {
                SyntaxTree.Pop();
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses single imported name.
        /// </summary>
        protected virtual bool ParseImportStatement()
        {
            // One imported name: "*", a dotted name, or a dotted name with "as alias".
            bool parsed = true;
            ISyntaxNode node = new SyntaxNode(TokenPosition, string.Empty, (int)PythonNodeType.Import,
                SyntaxNodeOptions.Declaration | SyntaxNodeOptions.Reference);
            AddNode(node);
            // "from m import *" gives an Import named "*" with the Reference option removed.
            if (Token == (int)PythonLexerToken.Star)
            {
                node.Name = TokenString;
                MoveNext();
                node.Options &= ~SyntaxNodeOptions.Reference;
                node.Range.EndPoint = prevPosition;
            }
            else
            {
                Point position = TokenPosition;
                // name holds the token text even when the dotted name fails, so a non-empty token
                // text is still recorded as the import's name.
                if (ParseQualifiedIdentifier(out string name, out ISyntaxNode? nameNode) || name != string.Empty)
                {
                    node.Name = name;
                    AddNameDeclaration(node, position, name, nameNode);
                    if (Token == (int)PythonLexerToken.As)
                    {
                        MoveNext();
                        Point aliasPosition = TokenPosition;
                        if (ParseIdentifier(out string alias))
                        {
                            // The alias becomes an ImportAlias child of the Import node.
                            ISyntaxNode aliasNode = new SyntaxNode(aliasPosition, alias, (int)PythonNodeType.ImportAlias);
                            node.AddChild(aliasNode);
                        }
                        else
                        {
                            parsed = false;
                        }
                    }

                    node.Range.EndPoint = prevPosition;
                }
                else
                {
                    // With no name at all, the node is moved to span from the previous token to
                    // the current one, marking where a name was expected.
                    parsed = false;
                    node.Position = new Point(prevPosition.X, prevPosition.Y);
                    node.Range.EndPoint = TokenPosition;
                }
            }

            return parsed;
        }

        /// <summary>
        /// Tries to parse 'from ... import' statement.
        /// </summary>
        protected virtual bool TryParseImportsStatement(out bool parsed)
        {
            // parsed (the out value) says whether this was a "from ... import" form at all, and
            // RestoreState rewinds when it was not; the return value is whether the form, once
            // recognised, parsed cleanly.
            bool result = true;
            Point position = TokenPosition;
            // Assumed true until proven otherwise, so a recognised import keeps its consumed
            // tokens.
            parsed = true;
            SaveState();
            try
            {
                // Consumes 'from'; the whole attempt is rewound if no 'import' keyword follows the
                // module name.
                MoveNext();
                Point namePosition = TokenPosition;
                string prefix = string.Empty;
                // Leading dots are taken as a relative prefix: "from . import x" gives the
                // module ".", and "from .m import x" gives ".m".
                while (Token == (int)PythonLexerToken.Dot)
                {
                    prefix += TokenString;
                    MoveNext();
                }

                // For "from . import x", ParseQualifiedIdentifier fails on 'import', yet its text
                // makes moduleName non-empty, so the test passes and the prefix alone, ".",
                // becomes the module.
                bool hasName = ParseQualifiedIdentifier(out string moduleName, out _);
                if (hasName || moduleName != string.Empty || prefix != string.Empty)
                {
                    moduleName = hasName ? prefix + moduleName : prefix;
                    // The module must be followed directly by 'import'; "from m" alone is not
                    // recognised.
                    result = Token == (int)PythonLexerToken.Import;
                    if (result)
                    {
                        ISyntaxNode node = new SyntaxNode(position, moduleName, (int)PythonNodeType.Imports,
                            SyntaxNodeOptions.Declaration | SyntaxNodeOptions.Reference);
                        node.AddAttribute(new SyntaxAttribute(namePosition, PythonNodeType.Name.ToString(), moduleName));
                        AddNode(node);
                        result = ParseImportsStatement(node);
                    }
                    else
                    {
                        // Without 'import' the attempt is rewound; ParseEmbeddedStatement then
                        // skips 'from' with an error.
                        parsed = false;
                    }
                }
                else
                {
                    parsed = false;
                }
            }
            finally
            {
                // RestoreState gets true only when the form was not recognised.
                RestoreState(!parsed);
            }

            return result;
        }

        /// <summary>
        /// Parses 'global' statement.
        /// </summary>
        protected virtual bool ParseGlobalStatement()
        {
            // Reads "global a, b"; the names must be on the line of 'global'.
            bool parsed = true;
            ISyntaxNode node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.GlobalStatement);
            AddNode(node);
            SyntaxTree.Push(node);
            try
            {
                // A bare "global" at the end of a line reads nothing more.
                int line = lineIndex;
                MoveNext();
                if (line == lineIndex && !ParseStatementExpressionList())
                {
                    parsed = false;
                }
            }
            finally
            {
                SyntaxTree.Pop();
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Parses 'exec' statement.
        /// </summary>
        protected virtual bool ParseExecStatement()
        {
            // Reads "exec code" with an optional "in globals, locals" on the same line.
            bool parsed = true;
            ISyntaxNode node = new SyntaxNode(TokenPosition, TokenString, (int)PythonNodeType.ExecStatement);
            AddNode(node);
            SyntaxTree.Push(node);
            try
            {
                int line = lineIndex;
                MoveNext();
                // The code expression is read without its result being used.
                ParseStatementExpression();
                // "in" is taken only on the line of 'exec'; otherwise it belongs to the next
                // statement.
                if (line == lineIndex && Token == (int)PythonLexerToken.In)
                {
                    MoveNext();
                    if (!ParseStatementExpressionList())
                    {
                        parsed = false;
                    }
                }
            }
            finally
            {
                SyntaxTree.Pop();
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }

        /// <summary>
        /// Checks that a block starts at the current token.
        /// </summary>
        protected virtual bool CheckBlockStart(int singeLine)
        {
            // singeLine is a line index, or negative to always require ':'; with a line index, a
            // missing ':' is accepted while still on that line or at Eof.
            if (Token != (int)PythonLexerToken.Colon && singeLine >= 0)
            {
                // Only when the parser has moved on to another line is ':' demanded, and reported
                // if missing.
                return singeLine == lineIndex || Eof || Expected(PythonLexerToken.Colon);
            }

            return Expected(PythonLexerToken.Colon);
        }

        /// <summary>
        /// Determines whether 'elif' or 'else' follows on the same line as the 'if' statement.
        /// </summary>
        protected virtual bool IsSigneLineIfStatementNext(ISyntaxNode node)
        {
            // True only when 'elif' or 'else' comes directly after the condition on the line of
            // the if node.
            if (lineIndex == node.Position.Y)
            {
                if (Token == (int)PythonLexerToken.Elif || Token == (int)PythonLexerToken.Else)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Parses block started by a colon.
        /// </summary>
        protected virtual bool ParseBlock(ISyntaxNode parentNode)
        {
            // The block is the ':' plus the statements indented deeper than parentNode; scope
            // attributes go on SyntaxTree.Current, which can differ from parentNode, as in
            // ParseBlockStatement.
            bool parsed = true;
            Point position = TokenPosition;
            if (Expected(PythonLexerToken.Colon))
            {
                // BlockScope and DefinitionScope both point at the colon, which opens the outlined
                // region.
                AddAttribute(new SyntaxAttribute(position, SyntaxConsts.BlockScope, null));
                AddAttribute(new SyntaxAttribute(position, SyntaxConsts.DefinitionScope, null));
                // For "if x: pass" the statement after the colon is on the same line and counts as
                // the block; the next line at the if's column ends it.
                if (!ParseStatementList(parentNode))
                {
                    parsed = false;
                }

                // The scope end is recorded only after a clean block; statements that use it move
                // it later to cover else branches.
                if (parsed)
                {
                    AddAttribute(new SyntaxAttribute(prevPosition, SyntaxConsts.DefinitionScopeEnd, null));
                }
            }
            else
            {
                parsed = false;
            }

            return parsed;
        }

        /// <summary>
        /// Parses block statement and copies its scope attributes to the current node.
        /// </summary>
        protected virtual bool ParseBlockStatement()
        {
            // The method body is wrapped in a BlockStatement node whose scope attributes are then
            // copied onto the current node, so the method carries them as well.
            bool parsed = ParseBlockStatement(null, SyntaxNodeOptions.None, out ISyntaxNode node);
            // The same attribute objects end up on both nodes.
            ISyntaxAttribute? attr = node.FindAttribute(SyntaxConsts.DefinitionScope);
            if (attr != null)
            {
                AddAttribute(attr);
            }

            attr = node.FindAttribute(SyntaxConsts.DefinitionScopeEnd);
            if (attr != null)
            {
                AddAttribute(attr);
            }

            return parsed;
        }

        /// <summary>
        /// Parses block statement.
        /// </summary>
        protected virtual bool ParseBlockStatement(ISyntaxAttributes? attrs, SyntaxNodeOptions options, out ISyntaxNode node)
        {
            // parsed starts false, so it is true only if ParseBlock succeeds.
            bool parsed = false;
            // The enclosing node is captured before the push: dedent is measured from its column,
            // such as the def keyword, not from the BlockStatement node, which starts at the colon
            // further right.
            ISyntaxNode parent = SyntaxTree.Current;
            node = new SyntaxNode(TokenPosition, string.Empty, (int)PythonNodeType.BlockStatement, options);
            AddNode(node);
            if (attrs != null)
            {
                node.AddAttributes(attrs);
            }

            SyntaxTree.Push(node);
            try
            {
                // ParseBlock's scope attributes land on the pushed BlockStatement node, while
                // statements end when the dedent reaches the parent's column.
                parsed = ParseBlock(parent);
            }
            finally
            {
                SyntaxTree.Pop();
            }

            node.Range.EndPoint = prevPosition;
            return parsed;
        }
    }
}
