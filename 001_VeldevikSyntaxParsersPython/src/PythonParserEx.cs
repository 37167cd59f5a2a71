/*
 * Builds editor services on the tree and semantic model from the syntax pass: completion types
 * from typed characters, tooltips, member lists and parameter hints, go to declaration and
 * reference search. Requests go through the IPythonRepository from CompletionRepository together
 * with the model. FindDeclaration resolves the node at a position to a symbol, and FindReferences
 * adds that declaration to the model's references and loads line texts from the files involved.
 * The factory methods at the end supply the classifier, model and repository used by the
 * constructor, FinishParsing and CreateRepository.
 */
using Veldevik.Common;
using Veldevik.Syntax.CodeCompletion;
using Veldevik.Syntax.Lexer;
using Veldevik.Syntax.Parsers.Python.CodeCompletion;
using Veldevik.Syntax.Parsers.Python.SemanticModel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Veldevik.Syntax.Parsers.Python
{
    /// <summary>
    /// Represents syntax parser for Python language.
    /// </summary>
    public partial class PythonParser : SyntaxParser
    {
        /// <inheritdoc />
        public override CodeCompletionType GetCompletionType(char ch)
        {
            // Typing '(' or ',' asks for parameter hints, and '.' for a member list.
            switch (ch)
            {
                case '(':
                case ',':
                    return CodeCompletionType.Parameters;
                case '.':
                    return CodeCompletionType.ListMembers;
                default:
                    break;
            }

            // Other characters listed in CodeCompletionChars also open a member list; anything
            // else is left to the base parser.
            if (Array.IndexOf(CodeCompletionChars, ch) >= 0)
            {
                return CodeCompletionType.ListMembers;
            }

            return base.GetCompletionType(ch);
        }

        /// <inheritdoc />
        public override object? FindDeclaration(string text, Point position)
        {
            // The text argument is not used; only the position decides.
            return FindDeclaration(position);
        }

        /// <inheritdoc />
        public override void FindReferences(Point position)
        {
            // Listeners are notified only when a symbol was found, and its ranges are then
            // highlighted.
            IRangeList? res = FindReferences(position);
            if (res != null)
            {
                Notify(new HighlightReferencesEventArgs(res));
            }
        }

        /// <inheritdoc />
        public override void PositionChanged(int x, int y, int deltaX, int deltaY)
        {
            base.PositionChanged(x, y, deltaX, deltaY);

            // The classifier also gets the character at the new position, or '\0' when the
            // position is outside the text.
            classifier.PositionChanged(x, y, deltaX, deltaY, GetCurrentChar(x, y));
        }

        /// <inheritdoc />
        public override int FindReferences(Point position, IRangeList references, bool allDocuments = false)
        {
            // Found ranges are appended to the caller's list; the result is the list's total
            // count, including any items it held before.
            IRangeList? res = FindReferences(position, allDocuments);
            if (res != null)
            {
                foreach (IRange item in res)
                {
                    references.Add(item);
                }
            }

            // A position with no symbol adds nothing, so the count is unchanged.
            return references.Count;
        }

        /// <inheritdoc />
        public override void CodeCompletion(
            string text, StringItemInfo[] textData, Point position, CodeCompletionArgs e)
        {
            // The completion type comes from the request, the text data and the caret; None ends
            // the request at once.
            var completionType = GetCompletionType(e, textData, position);

            if (completionType == CodeCompletionType.None)
            {
                return;
            }

            ISyntaxNode? node = default;

            var repository = CompletionRepository as IPythonRepository;

            // When the request asks for a reparse, the block is reparsed first; otherwise the node
            // at the caret is taken from the existing tree.
            if (e.NeedReparse)
            {
                ReparseBlock(ref position, text, ref node, completionType);
            }
            else
            {
                // position is passed by reference and may be adjusted while the node is looked up.
                node = GetNodeForCodeCompletion(ref position);
            }

            switch (completionType)
            {
                // A tooltip is shown only for a symbol with a non-empty name that has quick info;
                // the interval is set in all cases.
                case CodeCompletionType.ToolTip:
                    if (node != null)
                    {
                        IPythonSymbol? symbol = repository.FindDeclaration(model, node);
                        if (symbol != null && !string.IsNullOrEmpty(symbol.Name))
                        {
                            IQuickInfo? provider = repository.GetQuickInfo(symbol);
                            if (provider != null)
                            {
                                e.ToolTip = true;
                                e.Provider = provider;
                                e.NeedShow = true;
                            }
                        }
                    }

                    // DefaultCompletionDelay is set even when no tooltip is shown.
                    e.Interval = SyntaxConsts.DefaultCompletionDelay;
                    return;
                case CodeCompletionType.Method:
                case CodeCompletionType.ListMembers:
                    if (node != null)
                    {
                        IListMembers? listMembers = (CompletionRepository as IPythonRepository)
                            .ListMembers(model, node, position);
                        if (listMembers != null)
                        {
                            e.Provider = listMembers;
                            e.ToolTip = false;
                            e.NeedShow = listMembers.Count > 0;
                            // The replace range is the word around the caret: for "obj.app|le"
                            // both "apple" ends are found, so choosing an item replaces the whole
                            // word.
                            if (CalculateListMembersPosition(position, text, out Point startPosition,
                                out Point endPosition, out string name))
                            {
                                e.StartPosition = startPosition;
                                e.EndPosition = endPosition;
                                // For Method completion the typed word also preselects the
                                // matching entry in the list.
                                if (e.CompletionType == CodeCompletionType.Method &&
                                    FindMember(name, listMembers, out int index))
                                {
                                    e.SelIndex = index;
                                }
                            }
                        }
                    }

                    break;
                case CodeCompletionType.Parameters:
                    if (node != null)
                    {
                        // Walks up from the node to the call whose parentheses contain the caret,
                        // counting the arguments that end before it to get the hint index.
                        ISyntaxNode? invocationNode = GetInvocationNode(node, position, out int paramIndex, out int paramCount);
                        if(invocationNode != null)
                        {
                            IParameterInfo? info = (CompletionRepository as IPythonRepository)
                                .ParameterInfo(model, invocationNode, paramIndex);
                            if (info != null)
                            {
                                e.Provider = info;
                                e.ToolTip = true;
                                e.NeedShow = info.Count > 0;
                                e.StartPosition = invocationNode.Position;
                                e.EndPosition = invocationNode.Range.EndPoint;
                            }
                        }
                    }

                    break;

                default:
                    base.CodeCompletion(text, textData, position, e);
                    break;
            }
        }

        /// <inheritdoc />
        public override ICodeCompletionRepository? CreateRepository()
        {
            // Goes through InternalCreateRepository, which derived parsers can override.
            ICodeCompletionRepository? result = InternalCreateRepository();

            return result;
        }

        /// <inheritdoc />
        public override SymbolLocation? FindDeclaration(Point position)
        {
            // A node that does not cover the position as a valid reference gives no declaration.
            ISyntaxNode? node = GetNodeAt(position);

            // When no node is found at all, the null node is passed on to the repository.
            if (node != null && !node.IsValidReference(position))
            {
                return null;
            }

            var repository = CompletionRepository as IPythonRepository;

            // The repository resolves the node against the model, and the symbol supplies its own
            // location.
            IPythonSymbol? symbol = repository.FindDeclaration(model, node);
            if (symbol == null)
            {
                return null;
            }

            return symbol.CreateSymbolLocation();
        }

        /// <summary>
        /// Finds references to the symbol declared at the specified position.
        /// </summary>
        protected virtual IRangeList? FindReferences(Point position, bool allDocuments = false)
        {
            // The declaration is resolved first; all references are gathered for that symbol, not
            // for the word under the caret.
            SymbolLocation? definition = FindDeclaration(position);
            IPythonSymbol? symbol = definition?.Symbol as IPythonSymbol;
            if (symbol == null)
            {
                return null;
            }

            // A null list from the model is treated as an empty one.
            var list = model.GetReferences(symbol);
            IRangeList res = new RangeList();
            if (list == null)
            {
                list = new List<SymbolReference>();
            }

            // The declaration counts as a reference when it is in source and the model's list does
            // not hold it yet.
            if (definition.InSource && FindReference(list, definition) == null)
            {
                list.Add(new SymbolReference() { Location = definition });
            }

            // Line texts are cached by lower-cased file name, starting with this document's own
            // lines.
            Dictionary<string, IStringList> fileList = new Dictionary<string, IStringList>();
            fileList.Add(FileName.ToLower(), this.Strings);

            foreach (var reference in list)
            {
                string fileName = reference.Location.FileName;
                if (string.IsNullOrEmpty(fileName))
                {
                    continue;
                }

                // Without allDocuments, references in other files are skipped, with names compared
                // case-insensitively.
                if ((!allDocuments) && (string.Compare(FileName, fileName, ignoreCase: true) != 0))
                {
                    continue;
                }

                string keyName = reference.Location.FileName.ToLower();
                // Another file is loaded once through PythonModuleLoader and reused for later
                // references in it.
                if (!fileList.TryGetValue(keyName, out IStringList? strings))
                {
                    strings = PythonModuleLoader.LoadFile(fileName);
                    fileList.Add(keyName, strings);
                }

                // Each result covers just the name and carries the text of its line for display.
                IRange nameSpan = reference.GetNameSpan();

                IFileRange range = new FileRange(nameSpan.StartPoint,
                    nameSpan.EndPoint, reference.Location.FileName, GetLineText(strings,
                    nameSpan.StartPoint.Y));

                res.Add(range);
            }

            return res;
        }

        private SymbolReference? FindReference(IList<SymbolReference> references, SymbolLocation symbolLocation)
        {
            // Matches by EqualsTo on the location, returning the first match or null.
            foreach (var reference in references)
            {
                if (reference.Location.EqualsTo(symbolLocation))
                {
                    return reference;
                }
            }

            return null;
        }

        /// <summary>
        /// Checks the node fields [position] and [position] for correspondence
        /// to the specified [position].
        /// </summary>
        protected bool IsValidArgument(ISyntaxNode node, Point position)
        {
            // The position must lie strictly after the node's start and no later than its end: for
            // a node from (4,2) to (10,2), (5,2) and (10,2) match but (4,2) does not.
            if (node.Position.Y < position.Y ||
                node.Position.Y == position.Y && node.Position.X < position.X)
            {
                if (node.Range.EndPoint.Y > position.Y)
                {
                    return true;
                }

                if (node.Range.EndPoint.Y == position.Y)
                {
                    return node.Range.EndPoint.X >= position.X;
                }
            }

            return false;
        }


        /// <summary>
        /// Determines whether node invocation expression.
        /// </summary>
        protected bool IsInvocationNode(ISyntaxNode node)
        {
            var node1 = (PythonNodeType)node.NodeType;
            return (node1 == PythonNodeType.InvocationExpression);
        }

        /// <summary>
        /// Gets the node to identify the current invocation expression.
        /// </summary>
        protected ISyntaxNode? GetInvocationNode(ISyntaxNode node, Point position,
            out int paramIndex, out int paramCount)
        {
            paramIndex = -1;
            paramCount = 0;
            // Climbs toward the root, counting arguments at an Arguments node that contains the
            // caret and stopping at the first call whose argument list contains it.
            while (node != null)
            {
                // Arguments nodes start at '(', so the caret just after '(' is inside but the
                // caret on it is not.
                if (node.NodeType == (int)PythonNodeType.Arguments)
                {
                    if (IsValidArgument(node, position))
                    {
                        // paramIndex counts the arguments that end before the caret: in "f(a, b|)"
                        // only a ends before it, giving index 1 and count 2.
                        paramIndex = 0;
                        if (node.HasChildren)
                        {
                            foreach (ISyntaxNode? child in node.ChildList)
                            {
                                if (child.NodeType == (int)PythonNodeType.Argument)
                                {
                                    Point p = child.Range.EndPoint;
                                    // An argument ending exactly at the caret is not counted, so
                                    // the hint stays on the argument being typed.
                                    if (p.Y < position.Y || p.Y == position.Y && p.X < position.X)
                                    {
                                        paramIndex++;
                                    }

                                    paramCount++;
                                }
                            }
                        }
                    }
                }

                // Only the call's first Arguments child is tested; the break ends that search
                // either way.
                if (IsInvocationNode(node))
                {
                    if (node.HasChildren)
                    {
                        foreach (ISyntaxNode? child in node.ChildList)
                        {
                            if (child.NodeType == (int)PythonNodeType.Arguments)
                            {
                                if (IsValidArgument(child, position))
                                {
                                    return node;
                                }

                                // A call whose argument list does not contain the caret is passed
                                // over, and the walk goes on to the outer call.
                                break;
                            }
                        }
                    }
                }

                node = node.Parent;
            }

            return null;
        }

        /// <summary>
        /// Gets instance of <see cref="IPythonClassifier"/>.
        /// </summary>
        protected virtual IPythonClassifier CreateClassifier()
        {
            // The default classifier; the constructor and FinishParsing both use this factory.
            return new PythonClassifier();
        }

        /// <summary>
        /// Gets instance of <see cref="IPythonSemanticModel"/>.
        /// </summary>
        protected virtual IPythonSemanticModel CreateSemanticModel()
        {
            return new PythonSemanticModel();
        }

        /// <summary>
        /// Gets instance of <see cref="ICodeCompletionRepository"/>.
        /// </summary>
        protected virtual ICodeCompletionRepository InternalCreateRepository()
        {
            return new PythonRepository(this, CaseSensitive, SyntaxTree);
        }

        /// <summary>
        /// Returns '\0' for a line or column outside the text, so PositionChanged can pass
        /// positions past the end of a line.
        /// </summary>
        private char GetCurrentChar(int x, int y)
        {
            if (Strings != null && y >= 0 && y < Strings.Count)
            {
                string s = Strings[y];
                if (x >= 0 && x < s.Length)
                {
                    return s[x];
                }
            }

            return '\0';
        }

        /// <summary>
        /// Returns an empty string for a missing line list or an index out of range, so a reference
        /// line text is never null.
        /// </summary>
        private string GetLineText(IStringList? strings, int index)
        {
            if (strings != null && index >= 0 && index < strings.Count)
            {
                return strings[index];
            }

            return string.Empty;
        }

        /// <summary>
        /// Finds the word of letters and digits around the caret on one line; false means there is
        /// no such word, as when the caret sits right after a '.'.
        /// </summary>
        private bool CalculateListMembersPosition(
            Point position, string text, out Point start, out Point end, out string name)
        {
            start = position;
            end = position;
            name = string.Empty;
            if (text.Length == 0)
            {
                return false;
            }

            bool hasName = false;

            // Starts at the character before the caret, clamped to the text; for "foo.barBaz" with
            // X = 7 it starts at 'r' (index 6).
            int i = MathUtilities.Clamp(position.X - 1, 0, text.Length - 1);

            for (; i >= 0; i--)
            {
                if (!char.IsLetterOrDigit(text[i]))
                {
                    break;
                }

                hasName = true;
            }

            if (!hasName)
            {
                return false;
            }

            // The backward scan stops on the '.' at index 3, so the word starts at 4.
            start = new Point(i + 1, position.Y);

            // The forward scan starts again at the character before the caret and runs to the end
            // of the word, index 10 in the example.
            i = MathUtilities.Clamp(position.X - 1, 0, text.Length - 1);
            hasName = false;
            for (; i < text.Length; i++)
            {
                if (!char.IsLetterOrDigit(text[i]))
                {
                    break;
                }

                hasName = true;
            }

            if (!hasName)
            {
                return false;
            }

            // The end is at least the caret column, so a word ending before the caret still
            // reaches it.
            end = new Point(Math.Max(i, position.X), position.Y);

            // In the example the name is text[4..10], "barBaz"; '_' is not a letter or digit, so
            // it splits words here.
            name = text.Substring(start.X, end.X - start.X);

            return true;
        }
    }
}
