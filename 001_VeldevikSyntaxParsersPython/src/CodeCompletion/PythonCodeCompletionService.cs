using System.Collections.Generic;
using System.Drawing;

using Veldevik.Syntax.Parsers.Python.SemanticModel;

namespace Veldevik.Syntax.Parsers.Python.CodeCompletion
{
    /// <summary>
    /// Provides the ability to manage code completion in the source document for Python 
    /// programming language.
    /// </summary>
    public class PythonCodeCompletionService
    {
        /// <summary>
        /// Gets list of context Python symbols.
        /// </summary>
        /// <param name="model">Semantic model.</param>
        /// <param name="node">Syntax node.</param>
        /// <param name="position">Cursor position.</param>
        /// <returns>Symbols list.</returns>
        public virtual IList<IPythonSymbol> GetContextSymbols(IPythonSemanticModel model,
            ISyntaxNode node, Point position)
        {
            // Set context symbol.
            var contextSymbol = GetContextSymbol(model, node, out bool isStatic);
            // null here means no usable context, such as a cursor in a class header or parameter
            // list, and callers must handle it.
            if (contextSymbol == null)
            {
                return null;
            }

            // The walk up ContainingSymbol is taken only when the node is not a Suite. For a Suite
            // node, only the symbols of that one context are added.
            var local = !IsLocalContextNode(node);

            var symbols = new List<IPythonSymbol>();
            while (contextSymbol != null)
            {
                // Inner scopes are added before outer ones, so nearer symbols come first in the
                // list.
                AddSymbols(symbols, contextSymbol, position, isStatic);
                if (!local)
                {
                    break;
                }

                contextSymbol = contextSymbol.ContainingSymbol;
            }

            return symbols;
        }

        /// <summary>
        /// Gets list of signature Python symbols.
        /// </summary>
        /// <param name="node">Syntax node.</param>
        /// <param name="model">Semantic model.</param>
        /// <returns>Symbols list.</returns>
        public virtual IList<IPythonSymbol> GetSignatureSymbols(IPythonSemanticModel model,
            ISyntaxNode node)
        {
            var symbol = model.GetSymbol(node);

            // Calling a class invokes its constructor, so signature help shows the constructor and
            // its overloads.
            if (symbol is IPythonClassSymbol classSymbol)
            {
                symbol = classSymbol.Constructor;
            }

            if (symbol == null)
            {
                return null;
            }

            var symbols = new List<IPythonSymbol>();
            AddMethodSymbols(symbols, symbol);

            return symbols;
        }

        /// <summary>
        /// Determines whether a node is a context node; otherwise, <c>false</c>.
        /// </summary>
        /// <param name="node">Syntax node.</param>
        /// <returns>true if is valid context; otherwise, false.</returns>
        protected virtual bool IsValidContext(ISyntaxNode node)
        {
            // ClassDef and Parameters are checked before IsContextNode. ClassDef is itself a
            // context node, so without this order a class header would count as a valid context.
            while (node != null)
            {
                // It is context error if the node within a class or method parameter list.
                if (node.NodeType == (int)PythonNodeType.ClassDef
                    || node.NodeType == (int)PythonNodeType.Parameters)
                {
                    return false;
                }

                if (IsContextNode(node))
                {
                    return true;
                }

                node = node.Parent;
            }

            return false;
        }

        /// <summary>
        /// Determines whether a node is a local context node; otherwise, <c>false</c>.
        /// </summary>
        /// <param name="node">Syntax node.</param>
        /// <returns>true if is local context; otherwise, false.</returns>
        protected virtual bool IsLocalContextNode(ISyntaxNode node)
            => node.NodeType == (int)PythonNodeType.Suite;

        /// <summary>
        /// Determines whether a node is a block or statement node; otherwise, <c>false</c>.
        /// </summary>
        /// <param name="node">Syntax node.</param>
        /// <returns>true if is block or statement; otherwise, false.</returns>
        protected virtual bool IsBlockOrStatementNode(ISyntaxNode node)
            => node.NodeType == (int)PythonNodeType.Unit
               || node.NodeType == (int)PythonNodeType.MethodDef
               || node.NodeType == (int)PythonNodeType.Block
               || node.NodeType == (int)PythonNodeType.Statement
               || node.NodeType == (int)PythonNodeType.SimpleStatement
               || node.NodeType == (int)PythonNodeType.CompoundStatement
               || node.NodeType == (int)PythonNodeType.IfStatement
               || node.NodeType == (int)PythonNodeType.WhileStatement
               || node.NodeType == (int)PythonNodeType.ForStatement;

        /// <summary>
        /// Determines whether a node is a context node; otherwise, <c>false</c>.
        /// </summary>
        /// <param name="node">Syntax node.</param>
        /// <returns>true if is context; otherwise, false.</returns>
        protected virtual bool IsContextNode(ISyntaxNode node)
            => node.NodeType == (int)PythonNodeType.Unit
            || node.NodeType == (int)PythonNodeType.Import
            || node.NodeType == (int)PythonNodeType.ImportFrom
            || node.NodeType == (int)PythonNodeType.ClassDef
            || node.NodeType == (int)PythonNodeType.Suite
            || IsBlockOrStatementNode(node);

        /// <summary>
        /// Adds method symbols to the list.
        /// </summary>
        /// <param name="symbols">Symbols list.</param>
        /// <param name="symbol">Symbol.</param>
        protected void AddMethodSymbols(IList<IPythonSymbol> symbols, IPythonSymbol symbol)
        {
            // The resolved symbol comes first, and other overloads follow in member order.
            symbols.Add(symbol);

            if (symbol.ContainingSymbol is IPythonClassSymbol type)
            {
                foreach (var member in type.Members)
                {
                    // The reference comparison keeps the symbol from being listed twice. Only
                    // methods are taken, so a same-named field is skipped.
                    if (member != symbol && member.Name == symbol.Name && member is IPythonMethodSymbol)
                    {
                        symbols.Add(member);
                    }
                }
            }
        }

        /// <summary>
        /// Adds symbols to the list.
        /// </summary>
        /// <param name="list">Symbols list.</param>
        /// <param name="symbols">Symbols.</param>
        protected virtual void AddSymbolList(IList<IPythonSymbol> list, IList<IPythonSymbol> symbols)
        {
            foreach (var symbol in symbols)
            {
                list.Add(symbol);
            }
        }

        /// <summary>
        /// Determines whether symbol is constructor; otherwise, <c>false</c>.
        /// </summary>
        /// <param name="symbol">The symbol.</param>
        /// <returns>true if symbol is constructor; otherwise, false.</returns>
        protected virtual bool IsConstructor(IPythonSymbol symbol) =>
            symbol is IPythonMethodSymbol methodSymbol && methodSymbol.IsConstructor;

        /// <summary>
        /// Determines whether the scope is valid.
        /// </summary>
        /// <param name="symbol">The symbol.</param>
        /// <param name="isStatic">Whether static members are requested.</param>
        /// <returns>
        /// True if the scope is valid; otherwise, false.
        /// </returns>
        protected virtual bool IsValidScope(IPythonSymbol symbol, bool isStatic) => isStatic ? (symbol.Scope & PythonScope.Static) != 0 :
                   (symbol.Scope & PythonScope.Instance) != 0;

        /// <summary>
        /// Determines whether a position is valid.
        /// </summary>
        /// <param name="symbol">The symbol.</param>
        /// <param name="position">The position.</param>
        /// <returns>
        /// True if the position is valid; otherwise, false.
        /// </returns>
        protected virtual bool IsValidPosition(IPythonSymbol symbol, Point position)
        {
            if (symbol is IPythonLocalVariableSymbol)
            {
                var location = symbol.Location;
                // A local variable appears only from its declaration point on, inclusive. Declared
                // at (5, 3), it shows for a cursor at (5, 3) but not at (4, 3).
                return location.Y < position.Y || (location.Y == position.Y && location.X <= position.X);
            }

            return true;
        }

        /// <summary>
        /// Adds the symbols to the list.
        /// </summary>
        /// <param name="symbols">The symbols.</param>
        /// <param name="symbol">The symbol.</param>
        /// <param name="position">The position.</param>
        /// <param name="isStatic">Whether static members are requested.</param>
        protected virtual void AddSymbols(IList<IPythonSymbol> symbols, IPythonSymbol symbol, Point position,
            bool isStatic)
        {
            // A symbol can be a block, a class, a method and a module at once, so every matching
            // branch adds its members.
            if (symbol is IPythonBlockSymbol blockSymbol)
            {
                foreach (var member in blockSymbol.BlockMembers)
                {
                    if (IsValidPosition(member, position))
                    {
                        symbols.Add(member);
                    }
                }
            }

            if (symbol is IPythonClassSymbol typeSymbol)
            {
                foreach (var member in typeSymbol.Members)
                {
                    // Constructors are left out of member lists; they are reached through the
                    // class in signature help.
                    if (IsValidScope(member, isStatic) && IsValidPosition(member, position)
                        && !IsConstructor(member))
                    {
                        symbols.Add(member);
                    }
                }
            }

            if (symbol is IPythonMethodSymbol methodSymbol)
            {
                foreach (var parameter in methodSymbol.Parameters)
                {
                    symbols.Add(parameter);
                }
            }

            if (symbol is IPythonModuleSymbol module && module.IsGlobal)
            {
                foreach (var import in module.Imports)
                {
                    symbols.Add(import);

                    if (import.Module != null)
                    {
                        if (import.Declarations.ContainsKey("*"))
                        {
                            // For a wildcard import, the maximum point makes every local variable
                            // pass the position check, and false limits it to instance-scoped
                            // members.
                            AddSymbols(symbols, import.Module, new Point(int.MaxValue, int.MaxValue), false);
                        }
                        else
                        {
                            // Declarations map an alias to the imported name. Names the module
                            // does not define are skipped rather than listed unresolved.
                            foreach (var alias in import.Declarations.Keys)
                            {
                                var name = import.Declarations[alias];
                                var member = import.Module.FindMember(name);
                                if (member != null)
                                {
                                    symbols.Add(new PythonAliasSymbol(alias, import, member));
                                }
                            }
                        }
                    }
                }

                foreach (var type in module.GlobalTypes)
                {
                    symbols.Add(type);
                }
            }
        }

        /// <summary>
        /// Gets context symbol.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="node">The node.</param>
        /// <param name="isStatic">Whether static members are requested.</param>
        /// <returns>The Python symbol.</returns>
        protected virtual IPythonSymbol GetContextSymbol(IPythonSemanticModel model, ISyntaxNode node,
            out bool isStatic)
        {
            // isStatic must be assigned on every path because it is an out parameter; it is only
            // set true by GetSymbolType.
            isStatic = false;
            if (!IsValidContext(node))
            {
                return null;
            }

            var contextNode = FindContextNode(node);
            if (contextNode == null)
            {
                return null;
            }

            switch (contextNode.NodeType)
            {
                case (int)PythonNodeType.Suite:
                    // For a Suite, the type of its first child supplies the members, and
                    // GetSymbolType reports whether that reference is static.
                    return contextNode.HasChildren ? model.GetSymbolType(contextNode.ChildList[0], out isStatic) : null;
                default:
                    return model.GetSymbol(contextNode);
            }
        }

        /// <summary>
        /// Gets the context node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>The context node.</returns>
        protected virtual ISyntaxNode FindContextNode(ISyntaxNode node)
        {
            // This returns the nearest enclosing context node, the node itself included. It only
            // fails for a node with no context ancestor at all.
            while (node != null)
            {
                if (IsContextNode(node))
                {
                    return node;
                }

                node = node.Parent;
            }

            return null;
        }
    }
}
