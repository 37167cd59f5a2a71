using System;
using System.Drawing;

using Veldevik.Common;

namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Python syntax node extension methods.
    /// </summary>
    public static class SyntaxNodeExtensions
    {
        /// <summary>
        /// Node type ids from 30 through 54 inclusive are treated as statements by IsStatementNode;
        /// renumbering PythonNodeType shifts this range.
        /// </summary>
        private const int FirstStatementNodeType = 30;
        private const int LastStatementNodeType = 54;

        /// <summary>
        /// Gets the file name corresponds to this syntax node.
        /// </summary>
        /// <param name="node">Syntax node.</param>
        /// <returns>File name.</returns>
        public static string GetFileName(this ISyntaxNode node)
        {
            // The loop climbs parents until it reaches the Unit root, which carries the file name.
            // A detached node with no Unit ancestor yields an empty string.
            while (node != null)
            {
                if (node.NodeType == (int)PythonNodeType.Unit)
                {
                    // This returns null if the Unit has no "File Specifier" attribute.
                    return node.GetAttrValue("File Specifier");
                }

                node = node.Parent;
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the attribute value.
        /// </summary>
        /// <param name="node">Syntax node.</param>
        /// <param name="attribute">Attribute.</param>
        /// <returns>Attribute value.</returns>
        public static string GetAttrValue(this ISyntaxNode node, string attribute)
            => node.FindAttribute(attribute)?.Value?.ToString();

        /// <summary>
        /// Creates symbol location object and initialize it with symbol information located in the source code.
        /// </summary>
        /// <param name="node">Syntax node.</param>
        /// <param name="symbol">Python symbol.</param>
        /// <returns>Symbol location.</returns>
        public static SymbolLocation CreateSymbolLocation(this ISyntaxNode node, IPythonSymbol symbol)
        {
            // Column and line come from the name range, so a location points at the identifier
            // rather than at a keyword such as "def".
            var range = node.GetNameRange();
            return new SymbolLocation
            {
                FileName = node.GetFileName(),
                Column = range.StartPoint.X,
                Line = range.StartPoint.Y,
                Symbol = symbol,
            };
        }

        /// <summary>
        /// Creates symbol location object and initialize it with symbol information located in the source code.
        /// </summary>
        /// <param name="symbol">Python symbol.</param>
        /// <returns>Symbol location.</returns>
        public static SymbolLocation CreateSymbolLocation(this IPythonSymbol symbol) => new SymbolLocation
        {
            FileName = symbol.ContainingModule?.FileName,
            Column = symbol.Location.X,
            Line = symbol.Location.Y,
            Symbol = symbol,
        };

        /// <summary>
        /// Gets the range of the node name, or the whole node range if the node has no name.
        /// </summary>
        /// <param name="node">Syntax node.</param>
        /// <returns>Name range.</returns>
        public static IRange GetNameRange(this ISyntaxNode node)
        {
            var range = node.GetIdentifierRange();
            // The whole node range is the fallback when the node has neither a qualified
            // identifier nor a name attribute.
            return range ?? node.Range;
        }

        /// <summary>
        /// Gets the start position of the node name, or the node position if the node has no name.
        /// </summary>
        /// <param name="node">Syntax node.</param>
        /// <returns>Name position.</returns>
        public static Point GetNamePosition(this ISyntaxNode node)
        {
            var range = node.GetIdentifierRange();
            // X is the column and Y is the line, as elsewhere in this file.
            return range?.StartPoint ?? node.Position;
        }

        /// <summary>
        /// Gets the documentation comment of the node.
        /// </summary>
        /// <param name="node">Syntax node.</param>
        /// <returns>Description.</returns>
        public static string GetDescription(this ISyntaxNode node)
            => node.FindAttribute("Doc Comment")?.Value.ToString();

        /// <summary>
        /// Determines whether the node is a valid reference at the given position.
        /// </summary>
        /// <param name="node">Syntax node.</param>
        /// <param name="position">Position.</param>
        /// <returns>true if the node is a valid reference; otherwise, false.</returns>
        public static bool IsValidReference(this ISyntaxNode node, Point position)
        {
            if (node == null)
            {
                return false;
            }

            // The checks run in order. The root and statement nodes are rejected first, since
            // neither names a single symbol.
            var nodeType = (PythonNodeType)node.NodeType;

            // Invalid reference is the whole parse tree root node.
            if (nodeType == PythonNodeType.Unit)
            {
                return false;
            }

            if (IsStatementNode(node))
            {
                return false;
            }

            var identifierRange = node.GetIdentifierRange();
            // A position inside the node but outside its name is rejected. For a def with its name
            // at columns 4 to 7, a cursor on "def" at column 1 is not a reference.
            if (identifierRange != null && IsPosInRange(position, node.Range) && !IsPosInRange(position, identifierRange))
            {
                return false;
            }

            return true;
        }

        private static IRange GetIdentifierRange(this ISyntaxNode node)
        {
            var attribute = node.FindAttribute("Qualified Identifier");
            if (attribute != null && attribute.Value is ISyntaxNode identifierNode)
            {
                // A qualified identifier runs from the attribute's start to the end of its
                // identifier node, so a dotted name is covered as one range.
                return new Common.Range(attribute.Position, identifierNode.Range.EndPoint);
            }

            attribute = node.FindAttribute(PythonNodeType.Name.ToString());
            if (attribute != null)
            {
                // A plain name is assumed to sit on one line. For "foo" at (4, 2), the range is
                // (4, 2) to (7, 2).
                return new Common.Range(attribute.Position, new Point(attribute.Position.X + attribute.Value.ToString().Length, attribute.Position.Y));
            }

            return null;
        }

        private static bool IsStatementNode(ISyntaxNode node)
            => node.NodeType >= FirstStatementNodeType && node.NodeType <= LastStatementNodeType;

        private static bool IsPosInRange(Point position, IRange range)
        {
            var start = range.StartPoint;
            var end = range.EndPoint;
            // Points compare by line first, then column. For example, (5, 3) is after (9, 2).
            if (position.Y < start.Y || (position.Y == start.Y && position.X < start.X))
            {
                return false;
            }

            // The end point is inclusive, so a cursor just after the last character still counts
            // as inside.
            return position.Y < end.Y || (position.Y == end.Y && position.X <= end.X);
        }
    }
}
