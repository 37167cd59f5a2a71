// Stand-in for the editor framework's SyntaxParser base (Veldevik.Syntax, Veldevik.Syntax.Lexer) that
// 001's PythonParser derives from: the text as lines, a line-at-a-time lexer driven by procedures
// registered per lexer state and character, saved lexer states for backtracking, the syntax tree,
// lexer styles (the colour scheme) and the hooks for code completion and navigation.
using System;
using System.Collections.Generic;
using System.Drawing;
using Veldevik.Common;
using Veldevik.Syntax.CodeCompletion;
using Veldevik.Syntax.Lexer;

namespace Veldevik.Syntax.Lexer
{
    /// <summary>
    /// Lexes one token from the parser's current position and returns its kind.
    /// </summary>
    public delegate int LexerProc();

    public interface ILexStyle
    {
        string Name { get; }
        Color ForeColor { get; set; }
    }

    public class LexStyle : ILexStyle
    {
        public LexStyle(string name, Color foreColor)
        {
            Name = name;
            ForeColor = foreColor;
        }

        public string Name { get; }
        public Color ForeColor { get; set; }
    }

    public interface ILexStyles : IList<ILexStyle>
    {
        ILexStyle FindLexStyle(string name);
    }

    /// <summary>
    /// Styles by index, the index a parser's GetLexerStyle returns; unused indices hold null.
    /// </summary>
    public class LexStyles : List<ILexStyle>, ILexStyles
    {
        public ILexStyle FindLexStyle(string name) => Find(p => p != null && p.Name == name);
    }

    public interface ILexScheme
    {
        string FileType { get; set; }
        ILexStyles Styles { get; }
    }

    public class LexScheme : ILexScheme
    {
        public string FileType { get; set; } = string.Empty;
        public ILexStyles Styles { get; } = new LexStyles();
    }

    /// <summary>
    /// What an editor knows of one character of a line: the lexer style it is drawn with.
    /// </summary>
    public struct StringItemInfo
    {
        public int TextStyle;
    }

    /// <summary>
    /// A token of a lexed line: start column, length and style index.
    /// </summary>
    public struct LexToken
    {
        public LexToken(int start, int length, int style)
        {
            Start = start;
            Length = length;
            Style = style;
        }

        public int Start { get; }
        public int Length { get; }
        public int Style { get; }
    }
}

namespace Veldevik.Syntax
{
    public interface ISyntaxParser
    {
        ILexScheme Scheme { get; }
        IStringList Strings { get; }
        string Text { get; set; }
        string FileName { get; set; }
        ISyntaxTree SyntaxTree { get; }
        SyntaxParserOptions Options { get; set; }
        bool CaseSensitive { get; }
        char[] CodeCompletionChars { get; }
        ICodeCompletionRepository CompletionRepository { get; }
        event EventHandler<SyntaxParserEventArgs> Notification;
        void ReparseText();
        bool ReparseBlock(Point position);
        CodeCompletionType GetCompletionType(char ch);
        void CodeCompletion(string text, StringItemInfo[] textData, Point position, CodeCompletionArgs e);
        SymbolLocation FindDeclaration(Point position);
        int FindReferences(Point position, IRangeList references, bool allDocuments = false);
        void PositionChanged(int x, int y, int deltaX, int deltaY);
        IList<LexToken> LexLine(int line, string text, ref int state);
    }

    /// <summary>
    /// Base of the syntax parsers. The text is lexed a line at a time: NextToken moves on through the
    /// lines, calling the procedure registered for the lexer state and the character at the current
    /// position; a procedure advances currentPos over its token and returns the token's kind.
    /// </summary>
    public abstract class SyntaxParser : ISyntaxParser
    {
        private const int EofToken = -1;

        /// <summary>The line being lexed.</summary>
        protected string source = string.Empty;
        /// <summary>The column the lexer is at in the line.</summary>
        protected int currentPos;
        /// <summary>The column where the current token starts.</summary>
        protected int tokenPos;
        /// <summary>The index of the line being lexed (the line count once the end is reached).</summary>
        protected int lineIndex;

        private int token = EofToken;
        private bool eof;
        private readonly Dictionary<int, Dictionary<char, LexerProc>> procs = new Dictionary<int, Dictionary<char, LexerProc>>();
        private readonly Dictionary<int, LexerProc> defaultProcs = new Dictionary<int, LexerProc>();
        private readonly SyntaxTree syntaxTree = new SyntaxTree();
        private ICodeCompletionRepository repository;

        protected SyntaxParser()
        {
            InitLexer();
            InitStyles();
            InitLanguage();
            ResetOptions();
        }

        public event EventHandler<SyntaxParserEventArgs> Notification;

        public ILexScheme Scheme { get; } = new LexScheme();
        public IStringList Strings { get; } = new StringList();

        public string Text
        {
            get { return Strings.Text; }
            set { Strings.Text = value; }
        }

        public string FileName { get; set; } = string.Empty;
        public ISyntaxTree SyntaxTree => syntaxTree;
        public SyntaxParserOptions Options { get; set; }
        public virtual bool CaseSensitive => false;
        public virtual char[] CodeCompletionChars { get; set; } = { '.', '(', ',' };

        public ICodeCompletionRepository CompletionRepository => repository ?? (repository = CreateRepository());

        public int Token => token;
        public string TokenString => eof ? string.Empty : source.Substring(tokenPos, Math.Max(0, Math.Min(currentPos, source.Length) - tokenPos));
        public Point TokenPosition => new Point(eof ? 0 : tokenPos, lineIndex);
        public Point CurrentPosition => new Point(eof ? 0 : currentPos, lineIndex);
        public bool Eof => eof;

        /// <summary>
        /// The lexer state; it carries over from one line to the next.
        /// </summary>
        public int State { get; set; }

        /// <summary>
        /// Saved lexer states; while any is saved the parse is speculative.
        /// </summary>
        protected Stack<object> Stack { get; } = new Stack<object>();

        /// <summary>
        /// Orders a tree node against a node placed by position: 0 when the tree node's range holds it.
        /// </summary>
        protected IComparer<ISyntaxNode> PointComparer { get; } = Comparer<ISyntaxNode>.Create((x, y) =>
            Contains(x.Range, y.Position) ? 0 : (Compare(x.Range.EndPoint, y.Position) < 0 ? -1 : 1));

        /// <summary>
        /// Orders nodes by the start of their ranges.
        /// </summary>
        protected IComparer<ISyntaxNode> RangeComparer { get; } = Comparer<ISyntaxNode>.Create((x, y) =>
            Compare(x.Range.StartPoint, y.Range.StartPoint));

        public virtual int NextToken()
        {
            while (!eof)
            {
                if (currentPos < source.Length)
                {
                    tokenPos = currentPos;
                    token = Lex();
                    return token;
                }
                lineIndex++;
                currentPos = 0;
                tokenPos = 0;
                if (lineIndex < Strings.Count)
                {
                    source = Strings[lineIndex] ?? string.Empty;
                }
                else
                {
                    source = string.Empty;
                    lineIndex = Strings.Count;
                    eof = true;
                }
            }
            token = EofToken;
            return token;
        }

        public void SaveState()
        {
            Stack.Push(new LexerState(this));
        }

        /// <summary>
        /// Drops the last saved state; with restore, the lexer goes back to it first.
        /// </summary>
        public virtual void RestoreState(bool restore)
        {
            var state = (LexerState)Stack.Pop();
            if (restore)
                state.Apply(this);
        }

        /// <summary>
        /// Empties the tree and puts the lexer before the first token of the text.
        /// </summary>
        public virtual void Reset()
        {
            syntaxTree.Clear();
            Stack.Clear();
            State = 0;
            eof = false;
            token = EofToken;
            lineIndex = 0;
            currentPos = 0;
            tokenPos = 0;
            source = Strings.Count > 0 ? Strings[0] ?? string.Empty : string.Empty;
        }

        public virtual void ReparseText()
        {
        }

        public virtual bool ReparseBlock(Point position)
        {
            return false;
        }

        /// <summary>
        /// Reparses before code completion and finds the node at the position.
        /// </summary>
        protected virtual void ReparseBlock(ref Point position, string text, ref ISyntaxNode node, CodeCompletionType completionType)
        {
            ReparseBlock(position);
            node = GetNodeForCodeCompletion(ref position);
        }

        public virtual bool ShouldSerializeOptions() => Options != SyntaxParserOptions.None;

        public virtual void ResetOptions()
        {
            Options = SyntaxParserOptions.None;
        }

        public virtual string GetSingleLineComment() => string.Empty;

        public virtual CodeCompletionType GetCompletionType(char ch) => CodeCompletionType.None;

        /// <summary>
        /// The completion the editor asked for.
        /// </summary>
        protected virtual CodeCompletionType GetCompletionType(CodeCompletionArgs e, StringItemInfo[] textData, Point position)
        {
            return e.CompletionType;
        }

        public virtual void CodeCompletion(string text, StringItemInfo[] textData, Point position, CodeCompletionArgs e)
        {
        }

        public virtual ICodeCompletionRepository CreateRepository() => null;

        public virtual object FindDeclaration(string text, Point position) => null;

        public virtual SymbolLocation FindDeclaration(Point position) => null;

        public virtual void FindReferences(Point position)
        {
        }

        public virtual int FindReferences(Point position, IRangeList references, bool allDocuments = false) => references.Count;

        public virtual void PositionChanged(int x, int y, int deltaX, int deltaY)
        {
        }

        /// <summary>
        /// The innermost node whose range holds the position (of siblings, the last).
        /// </summary>
        public ISyntaxNode GetNodeAt(Point position)
        {
            ISyntaxNode node = SyntaxTree.Root;
            if (!Contains(node.Range, position))
                return null;
            while (true)
            {
                ISyntaxNode next = null;
                foreach (ISyntaxNode child in node.ChildList)
                {
                    if (Contains(child.Range, position))
                        next = child;
                }
                if (next == null)
                    return node;
                node = next;
            }
        }

        protected virtual ISyntaxNode GetNodeForCodeCompletion(ref Point position) => GetNodeAt(position);

        /// <summary>
        /// The index of the member with the name in the list.
        /// </summary>
        protected bool FindMember(string name, IListMembers members, out int index)
        {
            StringComparison comparison = CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            for (index = 0; index < members.Count; index++)
            {
                if (string.Equals(members[index].Name, name, comparison))
                    return true;
            }
            index = -1;
            return false;
        }

        /// <summary>
        /// Lexes one line from the given lexer state, for colouring; the parse is left as it was.
        /// </summary>
        public IList<LexToken> LexLine(int line, string text, ref int state)
        {
            var saved = new LexerState(this);
            var result = new List<LexToken>();
            try
            {
                source = text ?? string.Empty;
                lineIndex = line;
                currentPos = 0;
                eof = false;
                State = state;
                while (currentPos < source.Length)
                {
                    tokenPos = currentPos;
                    int tok = Lex();
                    result.Add(new LexToken(tokenPos, currentPos - tokenPos, GetLexerStyle(tok)));
                }
                state = State;
            }
            finally
            {
                saved.Apply(this);
            }
            return result;
        }

        protected void Notify(SyntaxParserEventArgs e)
        {
            Notification?.Invoke(this, e);
        }

        protected virtual void AssignParser(ISyntaxParser parser)
        {
            parser.FileName = FileName;
            parser.Options = Options;
            parser.Text = Text;
        }

        protected virtual void FinishParsing(ISyntaxParser parser)
        {
        }

        protected virtual void InitLexer()
        {
            procs.Clear();
            defaultProcs.Clear();
        }

        protected virtual void InitStyles()
        {
            InitDefaultStyles();
        }

        protected virtual void InitDefaultStyles()
        {
            Scheme.Styles.Clear();
            AddStyle(SyntaxParserConsts.IdentifiersInternalName, Color.Black);
            AddStyle(SyntaxParserConsts.NumbersInternalName, Color.Navy);
            AddStyle(StringConsts.ReswordsInternalName, Color.Blue);
            AddStyle(SyntaxParserConsts.CommentsInternalName, Color.Green);
            AddStyle(SyntaxParserConsts.XmlCommentsInternalName, Color.Gray);
            AddStyle(SyntaxParserConsts.SymbolsInternalName, Color.Gray);
            AddStyle(SyntaxParserConsts.WhitespaceInternalName, Color.Black);
            AddStyle(SyntaxParserConsts.StringsInternalName, Color.Maroon);
        }

        protected virtual void InitLanguage()
        {
        }

        /// <summary>
        /// Adds a style at the index its name has (see StyleIndex), or after the others.
        /// </summary>
        protected void AddStyle(string name, Color foreColor)
        {
            ILexStyles styles = Scheme.Styles;
            int index = StyleIndex(name);
            if (index < 0)
                index = styles.Count;
            while (styles.Count <= index)
                styles.Add(null);
            styles[index] = new LexStyle(name, foreColor);
        }

        /// <summary>
        /// The style index each known style name has, the index a parser's GetLexerStyle returns.
        /// </summary>
        private static int StyleIndex(string name)
        {
            switch (name)
            {
                case SyntaxParserConsts.IdentifiersInternalName: return 0;
                case SyntaxParserConsts.NumbersInternalName: return 1;
                case StringConsts.ReswordsInternalName: return 2;
                case SyntaxParserConsts.CommentsInternalName: return 3;
                case SyntaxParserConsts.XmlCommentsInternalName: return 4;
                case SyntaxParserConsts.SymbolsInternalName: return 5;
                case SyntaxParserConsts.WhitespaceInternalName: return 6;
                case SyntaxParserConsts.StringsInternalName: return 7;
                case SyntaxParserConsts.BytesInternalName: return 10;
                case SyntaxParserConsts.MethodsInternalName: return 13;
                case SyntaxParserConsts.TypesInternalName: return 14;
                default: return -1;
            }
        }

        protected virtual int GetLexerStyle(int token) => 0;

        protected virtual bool IsValidToken(int token) => true;

        protected virtual bool IsIdentChar(char ch) => char.IsLetterOrDigit(ch) || ch == '_';

        /// <summary>
        /// Registers the procedure for every character of the state that has none of its own.
        /// </summary>
        protected void RegisterLexerProc(int state, LexerProc proc)
        {
            defaultProcs[state] = proc;
        }

        protected void RegisterLexerProc(int state, char ch, LexerProc proc)
        {
            StateProcs(state)[ch] = proc;
        }

        protected void RegisterLexerProc(int state, char first, char last, LexerProc proc)
        {
            Dictionary<char, LexerProc> map = StateProcs(state);
            for (int ch = first; ch <= last; ch++)
                map[(char)ch] = proc;
        }

        protected void RegisterLexerProc(int state, char[] chars, LexerProc proc)
        {
            Dictionary<char, LexerProc> map = StateProcs(state);
            foreach (char ch in chars)
                map[ch] = proc;
        }

        /// <summary>
        /// Skips the identifier that starts at the current position.
        /// </summary>
        protected void LexIdent()
        {
            currentPos++;
            while (currentPos < source.Length && IsIdentChar(source[currentPos]))
                currentPos++;
        }

        /// <summary>
        /// Skips the white space that starts at the current position (at least one character).
        /// </summary>
        protected void LexSpace()
        {
            currentPos++;
            while (currentPos < source.Length && char.IsWhiteSpace(source[currentPos]))
                currentPos++;
        }

        protected virtual void LexNum()
        {
            currentPos++;
            while (currentPos < source.Length && char.IsDigit(source[currentPos]))
                currentPos++;
        }

        protected char CurChar() => currentPos < source.Length ? source[currentPos] : '\0';

        private Dictionary<char, LexerProc> StateProcs(int state)
        {
            if (!procs.TryGetValue(state, out Dictionary<char, LexerProc> map))
            {
                map = new Dictionary<char, LexerProc>();
                procs.Add(state, map);
            }
            return map;
        }

        /// <summary>
        /// Lexes the token at the current position with the procedure for the state and character;
        /// a character nothing handles is a token of its own.
        /// </summary>
        private int Lex()
        {
            char ch = source[currentPos];
            LexerProc proc = null;
            if (!procs.TryGetValue(State, out Dictionary<char, LexerProc> map) || !map.TryGetValue(ch, out proc))
                defaultProcs.TryGetValue(State, out proc);
            int result = proc != null ? proc() : 0;
            if (currentPos <= tokenPos)
                currentPos = tokenPos + 1;
            return result;
        }

        private static int Compare(Point a, Point b) => a.Y != b.Y ? a.Y.CompareTo(b.Y) : a.X.CompareTo(b.X);

        private static bool Contains(IRange range, Point position) =>
            Compare(range.StartPoint, position) <= 0 && Compare(position, range.EndPoint) <= 0;

        private class LexerState
        {
            private readonly string source;
            private readonly int currentPos, tokenPos, lineIndex, token, state;
            private readonly bool eof;

            public LexerState(SyntaxParser parser)
            {
                source = parser.source;
                currentPos = parser.currentPos;
                tokenPos = parser.tokenPos;
                lineIndex = parser.lineIndex;
                token = parser.token;
                state = parser.State;
                eof = parser.eof;
            }

            public void Apply(SyntaxParser parser)
            {
                parser.source = source;
                parser.currentPos = currentPos;
                parser.tokenPos = tokenPos;
                parser.lineIndex = lineIndex;
                parser.token = token;
                parser.State = state;
                parser.eof = eof;
            }
        }
    }
}
