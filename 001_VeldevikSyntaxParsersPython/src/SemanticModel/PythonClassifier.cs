using System;
using System.Collections.Generic;
using System.Drawing;

namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Classifies identifiers for the lexer: reserved words by their text, and names the last
    /// semantic build bound to a method or a class by their position, so that they are coloured as
    /// such.
    /// </summary>
    public class PythonClassifier : IPythonClassifier
    {
        /// <summary>
        /// Token of each identifier position the last build bound to a method or a class.
        /// </summary>
        private IDictionary<Point, int> symbolTokens = new Dictionary<Point, int>();

        /// <summary>
        /// Initializes a new instance of the <see cref="PythonClassifier"/> class.
        /// </summary>
        public PythonClassifier()
        {
            // Every token from And to Yield is a reserved word spelled as its name in lower case;
            // True, False and None keep their capital.
            Reswords = new Dictionary<string, int>();
            for (var token = PythonLexerToken.And; token <= PythonLexerToken.Yield; token++)
            {
                string name = token.ToString();
                bool capital = token == PythonLexerToken.True || token == PythonLexerToken.False || token == PythonLexerToken.None;
                Reswords.Add(capital ? name : name.ToLowerInvariant(), (int)token);
            }
        }

        /// <inheritdoc/>
        public IDictionary<string, int> Reswords { get; }

        /// <inheritdoc/>
        public bool IsReswordToken(int token) => token >= (int)PythonLexerToken.And && token <= (int)PythonLexerToken.Yield;

        /// <inheritdoc/>
        public int ClassifyIdentifier(int x, int y, string identifier)
        {
            if (Reswords.TryGetValue(identifier, out int token))
                return token;
            if (symbolTokens.TryGetValue(new Point(x, y), out token))
                return token;
            return (int)PythonLexerToken.Identifier_Literal;
        }

        /// <inheritdoc/>
        public void AddSymbol(int x, int y, int length, IPythonSymbol symbol)
        {
            if (symbol is IPythonMethodSymbol)
                symbolTokens[new Point(x, y)] = (int)PythonLexerToken.Method_Literal;
            else if (symbol is IPythonClassSymbol && !(symbol is IPythonModuleSymbol))
                symbolTokens[new Point(x, y)] = (int)PythonLexerToken.Type_Literal;
        }

        /// <inheritdoc/>
        public void Clear() => symbolTokens.Clear();

        /// <inheritdoc/>
        public void Build(ISyntaxNode root, IPythonSemanticModel model)
        {
            Clear();
            var nodes = new Stack<ISyntaxNode>();
            nodes.Push(root);
            while (nodes.Count > 0)
            {
                ISyntaxNode node = nodes.Pop();
                IPythonSymbol symbol = node.Options.HasOption(SyntaxNodeOptions.Reference) ? model.GetSymbol(node) : null;
                if (symbol != null && !string.IsNullOrEmpty(node.Name))
                {
                    Point position = node.GetNamePosition();
                    AddSymbol(position.X, position.Y, node.Name.Length, symbol);
                }

                foreach (ISyntaxNode child in node.ChildList)
                    nodes.Push(child);
            }
        }

        /// <inheritdoc/>
        public void PositionChanged(int x, int y, int deltaX, int deltaY, char ch)
        {
            // Names after the edit on its line move with the text, and later lines move by deltaY.
            var moved = new Dictionary<Point, int>();
            foreach (var item in symbolTokens)
            {
                Point p = item.Key;
                if (p.Y == y && p.X >= x)
                    p = new Point(p.X + deltaX, p.Y + deltaY);
                else if (p.Y > y)
                    p = new Point(p.X, p.Y + deltaY);
                moved[p] = item.Value;
            }

            symbolTokens = moved;
        }
    }
}
