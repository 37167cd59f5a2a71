// Stand-in for the editor framework's syntax tree (Veldevik.Syntax) that 001's Python parser builds:
// nodes with attributes, errors and children, the tree with its stack of open nodes, node options,
// symbol locations, parser notifications and the framework's constant names.
using System;
using System.Collections.Generic;
using System.Drawing;
using Veldevik.Common;

namespace Veldevik.Syntax
{
    [Flags]
    public enum SyntaxNodeOptions
    {
        None = 0,
        AcceptChildren = 1,
        AutoList = 2,
        CombineOutlining = 4,
        Declaration = 8,
        Reference = 16,
        MultiLine = 32,
        /// <summary>The node names a symbol: the semantic model binds nodes marked as references.</summary>
        IsSymbolReference = Reference,
    }

    public static class SyntaxNodeOptionsExtensions
    {
        public static bool HasOption(this SyntaxNodeOptions options, SyntaxNodeOptions option) => (options & option) == option;
    }

    public enum SyntaxErrorType
    {
        Error,
        Warning,
        Critical,
    }

    public interface ISyntaxAttribute
    {
        Point Position { get; set; }
        string Name { get; }
        object Value { get; set; }
    }

    public class SyntaxAttribute : ISyntaxAttribute
    {
        public SyntaxAttribute(Point position, string name, object value)
        {
            Position = position;
            Name = name;
            Value = value;
        }

        public Point Position { get; set; }
        public string Name { get; }
        public object Value { get; set; }
    }

    public interface ISyntaxAttributes : IList<ISyntaxAttribute>
    {
    }

    public class SyntaxAttributes : List<ISyntaxAttribute>, ISyntaxAttributes
    {
    }

    public interface ISyntaxError
    {
        Point Position { get; set; }
        IRange Range { get; }
        string Text { get; }
        string Description { get; }
        SyntaxErrorType ErrorType { get; set; }
    }

    /// <summary>
    /// An error at a position; its range spans the offending text (one character when there is none).
    /// </summary>
    public class SyntaxError : ISyntaxError
    {
        private Point position;

        public SyntaxError(Point position, string text, string description)
        {
            Text = text ?? string.Empty;
            Description = description;
            Range = new Range(position, new Point(position.X + Math.Max(Text.Length, 1), position.Y));
            this.position = position;
        }

        public Point Position
        {
            get { return position; }
            set { position = value; Range.StartPoint = value; }
        }

        public IRange Range { get; }
        public string Text { get; }
        public string Description { get; }
        public SyntaxErrorType ErrorType { get; set; }

        public override string ToString() => $"({Position.X},{Position.Y}) {Description}";
    }

    public interface ISyntaxNode
    {
        string Name { get; set; }
        int NodeType { get; set; }
        SyntaxNodeOptions Options { get; set; }
        Point Position { get; set; }
        IRange Range { get; }
        ISyntaxNode Parent { get; set; }
        int Index { get; }
        bool HasChildren { get; }
        IList<ISyntaxNode> ChildList { get; }
        int ChildCount { get; }
        ISyntaxAttributes Attributes { get; }
        IList<ISyntaxError> Errors { get; }
        void AddChild(ISyntaxNode node);
        void InsertChild(ISyntaxNode node, IComparer<ISyntaxNode> comparer);
        void AddAttribute(ISyntaxAttribute attribute);
        void AddAttributes(ISyntaxAttributes attributes);
        ISyntaxAttribute FindAttribute(string name);
        ISyntaxNode FindNode(int nodeType);
        void AddError(ISyntaxError error);
    }

    /// <summary>
    /// A node of the syntax tree. Position is where the node was made; its range runs over the name
    /// until the parser sets its end. Setting Position moves the start of Range too, while
    /// Range.StartPoint alone may be set before it (an operator node starts at its left operand).
    /// </summary>
    public class SyntaxNode : ISyntaxNode
    {
        private readonly List<ISyntaxNode> children = new List<ISyntaxNode>();
        private readonly SyntaxAttributes attributes = new SyntaxAttributes();
        private readonly List<ISyntaxError> errors = new List<ISyntaxError>();
        private Point position;

        public SyntaxNode(Point position, string name, int nodeType)
            : this(position, name, nodeType, SyntaxNodeOptions.None)
        {
        }

        public SyntaxNode(Point position, string name, int nodeType, SyntaxNodeOptions options)
        {
            this.position = position;
            Name = name ?? string.Empty;
            NodeType = nodeType;
            Options = options;
            Range = new Range(position, new Point(position.X + Name.Length, position.Y));
        }

        public string Name { get; set; }
        public int NodeType { get; set; }
        public SyntaxNodeOptions Options { get; set; }

        public Point Position
        {
            get { return position; }
            set { position = value; Range.StartPoint = value; }
        }

        public IRange Range { get; }
        public ISyntaxNode Parent { get; set; }
        public int Index => Parent == null ? -1 : Parent.ChildList.IndexOf(this);
        public bool HasChildren => children.Count > 0;
        public IList<ISyntaxNode> ChildList => children;
        public int ChildCount => children.Count;
        public ISyntaxAttributes Attributes => attributes;
        public IList<ISyntaxError> Errors => errors;

        public void AddChild(ISyntaxNode node)
        {
            if (node == null)
                return;
            node.Parent = this;
            children.Add(node);
        }

        /// <summary>
        /// Inserts the node before the first child the comparer puts after it.
        /// </summary>
        public void InsertChild(ISyntaxNode node, IComparer<ISyntaxNode> comparer)
        {
            int index = children.FindIndex(p => comparer.Compare(p, node) > 0);
            node.Parent = this;
            children.Insert(index < 0 ? children.Count : index, node);
        }

        public void AddAttribute(ISyntaxAttribute attribute) => attributes.Add(attribute);

        public void AddAttributes(ISyntaxAttributes attributes)
        {
            foreach (ISyntaxAttribute attribute in attributes)
                AddAttribute(attribute);
        }

        public ISyntaxAttribute FindAttribute(string name) => attributes.Find(p => p.Name == name);

        /// <summary>
        /// The first node of the type below this one, nearer levels first.
        /// </summary>
        public ISyntaxNode FindNode(int nodeType)
        {
            var queue = new Queue<ISyntaxNode>(children);
            while (queue.Count > 0)
            {
                ISyntaxNode node = queue.Dequeue();
                if (node.NodeType == nodeType)
                    return node;
                foreach (ISyntaxNode child in node.ChildList)
                    queue.Enqueue(child);
            }
            return null;
        }

        public void AddError(ISyntaxError error) => errors.Add(error);

        public override string ToString() => $"{NodeType} '{Name}' {Range}";
    }

    public interface ISyntaxNodes : IList<ISyntaxNode>
    {
    }

    public class SyntaxNodes : List<ISyntaxNode>, ISyntaxNodes
    {
    }

    public interface ISyntaxTree
    {
        ISyntaxNode Root { get; }
        ISyntaxNode Current { get; }
        void Push(ISyntaxNode node);
        void Pop();
        ISyntaxNode FindNode(ISyntaxNode node, IComparer<ISyntaxNode> comparer);
        IList<ISyntaxError> GetErrors();
    }

    /// <summary>
    /// The tree a parse builds: a root node and the stack of nodes being filled (Current on top).
    /// </summary>
    public class SyntaxTree : ISyntaxTree
    {
        private readonly Stack<ISyntaxNode> stack = new Stack<ISyntaxNode>();

        public SyntaxTree()
        {
            Root = new SyntaxNode(Point.Empty, string.Empty, 0);
        }

        public ISyntaxNode Root { get; private set; }
        public ISyntaxNode Current => stack.Count > 0 ? stack.Peek() : Root;

        public void Push(ISyntaxNode node) => stack.Push(node);

        /// <summary>
        /// Starts a new tree: a new root and no open nodes.
        /// </summary>
        public void Clear()
        {
            stack.Clear();
            Root = new SyntaxNode(Point.Empty, string.Empty, 0);
        }

        public void Pop()
        {
            if (stack.Count > 0)
                stack.Pop();
        }

        /// <summary>
        /// The deepest node the comparer finds holding the given one (Compare gives 0), from the root down.
        /// </summary>
        public ISyntaxNode FindNode(ISyntaxNode node, IComparer<ISyntaxNode> comparer)
        {
            ISyntaxNode result = Root;
            bool found = true;
            while (found)
            {
                found = false;
                foreach (ISyntaxNode child in result.ChildList)
                {
                    if (comparer.Compare(child, node) == 0)
                    {
                        result = child;
                        found = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The errors of every node, in tree order.
        /// </summary>
        public IList<ISyntaxError> GetErrors()
        {
            var result = new List<ISyntaxError>();
            var nodes = new Stack<ISyntaxNode>();
            nodes.Push(Root);
            while (nodes.Count > 0)
            {
                ISyntaxNode node = nodes.Pop();
                result.AddRange(node.Errors);
                for (int i = node.ChildCount - 1; i >= 0; i--)
                    nodes.Push(node.ChildList[i]);
            }
            return result;
        }
    }

    /// <summary>
    /// Where a symbol is declared: file, line and column.
    /// </summary>
    public class SymbolLocation
    {
        public string FileName { get; set; }
        public int Line { get; set; }
        public int Column { get; set; }
        public object Symbol { get; set; }

        /// <summary>
        /// Declared in a source file (built-in symbols have none).
        /// </summary>
        public bool InSource => !string.IsNullOrEmpty(FileName);

        public bool EqualsTo(SymbolLocation other)
        {
            return other != null && Line == other.Line && Column == other.Column &&
                string.Equals(FileName, other.FileName, StringComparison.OrdinalIgnoreCase);
        }
    }

    [Flags]
    public enum SyntaxParserOptions
    {
        None = 0,
        SyntaxErrors = 1,
        CodeCompletion = 2,
        Outlining = 4,
        DisableAutoSuspension = 8,
    }

    /// <summary>
    /// Told by a parser when its text was parsed again (the editor repaints the range).
    /// </summary>
    public class SyntaxParserEventArgs : EventArgs
    {
        public SyntaxParserEventArgs(bool reparsed, bool restyled, int firstLine, int lastLine)
        {
            Reparsed = reparsed;
            Restyled = restyled;
            FirstLine = firstLine;
            LastLine = lastLine;
        }

        public bool Reparsed { get; }
        public bool Restyled { get; }
        public int FirstLine { get; }
        public int LastLine { get; }
    }

    /// <summary>
    /// Told by a parser with the ranges of a symbol's references to highlight.
    /// </summary>
    public class HighlightReferencesEventArgs : SyntaxParserEventArgs
    {
        public HighlightReferencesEventArgs(IRangeList references)
            : base(false, false, 0, int.MaxValue)
        {
            References = references;
        }

        public IRangeList References { get; }
    }

    public static class SyntaxConsts
    {
        public const string BlockScope = "Block Scope";
        public const string DeclarationScope = "Declaration Scope";
        public const string DefinitionScope = "Definition Scope";
        public const string DefinitionScopeEnd = "Definition Scope End";
        public const string OutlineText = "Outline Text";
        public const string SuppressReparsingScope = "Suppress Reparsing Scope";
        public const string DefaultBrTag = "<br>";
        public const string DefaultBoldTag = "<b>";
        public const string DefaultBoldEndTag = "</b>";
        public const int DefaultCompletionDelay = 500;
    }

    public static class SyntaxParserConsts
    {
        public const string IdentifiersInternalName = "Identifiers";
        public const string NumbersInternalName = "Numbers";
        public const string CommentsInternalName = "Comments";
        public const string XmlCommentsInternalName = "XmlComments";
        public const string SymbolsInternalName = "Symbols";
        public const string WhitespaceInternalName = "Whitespace";
        public const string StringsInternalName = "Strings";
        public const string BytesInternalName = "Bytes";
        public const string MethodsInternalName = "Methods";
        public const string TypesInternalName = "Types";
        public static readonly Color DefaultByteForeColor = Color.DarkRed;
        public static readonly Color DefaultMethodForeColor = Color.DarkCyan;
        public static readonly Color DefaultTypeForeColor = Color.Teal;
        public const SyntaxParserOptions DefaultPythonSyntaxOptions = SyntaxParserOptions.SyntaxErrors | SyntaxParserOptions.CodeCompletion | SyntaxParserOptions.Outlining;
        public const string OutlineCommentText = "...";
        public const string CategoryNamespaces = StringConsts.CategoryNamespaces;
        public const string CategoryClasses = StringConsts.CategoryClasses;
        public const string CategoryMethods = StringConsts.CategoryMethods;
        public const string CategoryFields = StringConsts.CategoryFields;
        public const string CategoryLocals = StringConsts.CategoryLocals;
        public const string CategoryKeywords = StringConsts.CategoryKeywords;
    }
}
