/*
 * Binds a parsed Python syntax tree to symbols. Build resets state, picks a code environment,
 * creates the module symbol and walks the tree from its root through BindNode, which dispatches on
 * node type to specialised Bind methods that recurse back through BindNode. Scopes are kept as a
 * stack of PythonContext objects: a context is pushed for each scope-forming node and popped in a
 * finally block, and name lookup walks this stack from the top. Each resolved node is recorded in
 * a node-to-symbol map, and reference nodes are also collected per symbol. GetSymbolType reads
 * these maps, both for callers after Build and for the assignment, for-loop and element-access
 * binders during the walk.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Veldevik.Common;
using Veldevik.Common.Python;

namespace Veldevik.Syntax.Parsers.Python.SemanticModel
{
    /// <summary>
    /// Describes semantic model for Python code.
    /// </summary>
    public class PythonSemanticModel : IPythonSemanticModel
    {
        /// <summary>
        /// Maps each bound syntax node, declaration or reference, to its symbol. AddSymbol
        /// overwrites an earlier entry, so the last binding of a node wins. Build clears it, so a
        /// model holds the results of one build only.
        /// </summary>
        private IDictionary<ISyntaxNode, IPythonSymbol> symbols =
            new Dictionary<ISyntaxNode, IPythonSymbol>();

        /// <summary>
        /// For each symbol, the nodes that refer to it, with at most one entry per node. Shared
        /// built-in object and primitive type symbols never get an entry (see AddSymbol).
        /// </summary>
        private IDictionary<IPythonSymbol, IList<SymbolReference>> symbolReferences =
          new Dictionary<IPythonSymbol, IList<SymbolReference>>();

        /// <summary>
        /// Gets or sets a value indicating whether suppress errors in binder.
        /// </summary>
        public static bool SuppressErrors { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether code is global (executable).
        /// </summary>
        public bool IsGlobal { get; set; } = true;

        /// <summary>
        /// Gets or sets a code environment for analysis contained by this semantic model.
        /// </summary>
        public ICodeEnvironment? CodeEnvironment { get; set; }

        /// <summary>
        /// Gets module symbol.
        /// </summary>
        public IPythonModuleSymbol ModuleSymbol { get; private set; } = default!;

        /// <summary>
        /// Returns symbol for the specified syntax node.
        /// </summary>
        /// <param name="node">Syntax node which is a declaration or reference for a symbol.</param>
        /// <returns>Symbol for the specified syntax node or <see langword="null"/> if symbol cannot be found.</returns>
        public virtual IPythonSymbol? GetSymbol(ISyntaxNode node)
        {
            // This is only a lookup in the map filled during Build, so it gives null before Build
            // and for any node the binder never resolved.
            if (symbols.TryGetValue(node, out var symbol))
                return symbol;
            return null;
        }

        /// <summary>
        /// Gets list of symbol references for the specified symbol.
        /// </summary>
        /// <param name="symbol">Symbol for which we would like to find references (usages) in source code.</param>
        /// <returns>List of symbol references or <see langword="null"/> if symbol has no references
        /// or symbols is not defined.</returns>
        public virtual IList<SymbolReference>? GetReferences(IPythonSymbol symbol)
        {
            // A symbol with no recorded references gives null rather than an empty list, so
            // callers must check for null.
            if (symbolReferences.TryGetValue(symbol, out var refs))
                return refs;
            return null;
        }

        /// <summary>
        /// Returns symbol type for the specified node.
        /// </summary>
        /// <param name="node">Node for which symbol type should found.</param>
        public virtual IPythonTypeSymbol? GetSymbolType(ISyntaxNode node)
        {
            // Discards the static flag; callers that must tell a type reference from an instance
            // use the two-argument overload.
            return GetSymbolType(node, out var _);
        }

        /// <summary>
        /// Returns symbol type for the specified symbol.
        /// </summary>
        public virtual IPythonTypeSymbol? GetSymbolType(IPythonSymbol symbol, out bool isStatic)
        {
            // The flag is true only for a type symbol itself, as in C.x, or for an import whose
            // module reports IsStatic. Every other kind yields its declared type with false.
            isStatic = false;
            if (symbol is IPythonTypeSymbol typeSymbol)
            {
                isStatic = true;
                return typeSymbol;
            }

            // Each member kind exposes its type through its own property. The first matching
            // interface wins, so a symbol implementing several is typed by the earliest one in
            // this order. A method yields its return type.
            if (symbol is IPythonLocalVariableSymbol localVariableSymbol)
                return localVariableSymbol.VariableType;

            if (symbol is IPythonFieldSymbol fieldSymbol)
                return fieldSymbol.FieldType;

            if (symbol is IPythonPropertySymbol propertySymbol)
                return propertySymbol.PropertyType;

            if (symbol is IPythonEventSymbol eventSymbol)
                return eventSymbol.EventType;

            if (symbol is IPythonParameterSymbol parameterSymbol)
                return parameterSymbol.ParameterType;

            if (symbol is IPythonMethodSymbol methodSymbol)
                return methodSymbol.ReturnType;

            // An import is typed as its module, which stays null when LoadModule found nothing in
            // BindImportNode.
            if (symbol is IPythonImportSymbol importSymbol)
            {
                isStatic = importSymbol.Module != null && importSymbol.Module.IsStatic;
                return importSymbol.Module;
            }

            return null;
        }

        /// <summary>
        /// Returns symbol type for the specified node.
        /// </summary>
        /// <param name="node">Node for which symbol type should found.</param>
        /// <param name="isStatic">Parameter returns <see langword="true"/> if symbol refers to type or namespace,
        /// otherwise <see langword="false"/> (refers to instance).</param>
        public virtual IPythonTypeSymbol? GetSymbolType(ISyntaxNode node, out bool isStatic)
        {
            isStatic = false;
            // Literal and operator nodes are typed from their shape. Anything not settled here
            // falls through to the symbol lookup at the end.
            switch (node.NodeType)
            {
                case (int)PythonNodeType.PrimaryExpression:
                    // The literal's token type is read from this attribute and used only when it
                    // is an int. Token types not listed below leave the node untyped here: Complex
                    // is typed as float and Hex as string.
                    var attr = node.FindAttribute("Type Specifier");
                    if (attr != null)
                    {
                        var val = attr.Value;
                        if (val is int)
                        {
                            switch ((int)val)
                            {
                                case (int)PythonTokenType.Int:
                                    return PythonPrimitiveTypeSymbol.IntType;
                                case (int)PythonTokenType.Float:
                                case (int)PythonTokenType.Complex:
                                    return PythonPrimitiveTypeSymbol.FloatType;
                                case (int)PythonTokenType.Boolean:
                                    return PythonPrimitiveTypeSymbol.BoolType;
                                case (int)PythonTokenType.Hex:
                                case (int)PythonTokenType.String:
                                    return PythonPrimitiveTypeSymbol.StringType;
                            }
                        }
                    }

                    break;
                // Binary and comparison nodes take the type of their first child. For 2 + 3.5 the
                // left child is an Int literal, so the node gets IntType. An untyped first child
                // sends the node to the reference lookup below.
                case (int)PythonNodeType.CompareExpression:
                case (int)PythonNodeType.BitOperation:
                case (int)PythonNodeType.AdditiveExpression:
                case (int)PythonNodeType.MultiplicativeExpression:
                case (int)PythonNodeType.ExponentExpression:
                    if (node.HasChildren)
                    {
                        var type = GetSymbolType(node.ChildList[0]);
                        if (type != null)
                            return type;
                    }

                    break;
                case (int)PythonNodeType.ParenthesizedExpression:
                    if (node.HasChildren)
                    {
                        var child = node.ChildList[0];
                        // A parenthesized expression can wrap an expression list, so the search
                        // goes one level deeper to reach the actual operand.
                        if (child.NodeType == (int)PythonNodeType.ExpressionList
                            && child.HasChildren)
                        {
                            child = child.ChildList[0];
                        }

                        var type = GetSymbolType(child);
                        if (type != null)
                            return type;
                    }

                    break;
                case (int)PythonNodeType.TupleExpression:
                    return PythonObjectTypeSymbol.TupleType;
                // For a or b the type comes from a alone. When a has no type the node falls
                // through to the reference lookup rather than trying b.
                case (int)PythonNodeType.OrTest:
                    if (node.HasChildren)
                    {
                        var type = GetSymbolType(node.ChildList[0]);
                        if (type != null)
                            return type;
                    }

                    break;
                // These kinds are typed as bool without looking at their operands.
                case (int)PythonNodeType.AndTest:
                case (int)PythonNodeType.NotTest:
                case (int)PythonNodeType.ComparisonOperator:
                case (int)PythonNodeType.TypeComparisonExpression:
                    return PythonPrimitiveTypeSymbol.BoolType;
                case (int)PythonNodeType.Lambda:
                    return PythonObjectTypeSymbol.FunctionType;
                case (int)PythonNodeType.ListExpression:
                    return PythonObjectTypeSymbol.ListType;
                case (int)PythonNodeType.SetExpression:
                    return PythonObjectTypeSymbol.SetType;
                case (int)PythonNodeType.DictExpression:
                    return PythonObjectTypeSymbol.DictType;
            }

            // Names and attribute references carry IsSymbolReference. Their type comes from the
            // symbol bound to them, which also sets isStatic.
            if (node.Options.HasOption(SyntaxNodeOptions.IsSymbolReference))
            {
                var symbol = GetSymbol(node);
                if (symbol != null)
                    return GetSymbolType(symbol, out isStatic);
            }

            return null;
        }

        /// <summary>
        /// Build semantic model for the specified python file file. This actually populates
        /// the <see cref="PythonSemanticModel.ModuleSymbol"/> property, and all the code inside of it (namespaces, classes, methods, statements and expressions).
        /// </summary>
        /// <param name="parser">Python file parser.</param>
        public virtual void Build(PythonParser parser)
        {
            // Clearing both maps first lets one model be rebuilt for a new parse without stale
            // nodes from the previous tree.
            symbols.Clear();
            symbolReferences.Clear();

            // The environment has to be set before binding, because LoadModule passes it to the
            // module loader when imports are resolved.
            CodeEnvironment = GetCodeEnvironment(parser);

            // ModuleSymbol must exist before BindUnit, because CreateContext attaches it to the
            // context of the File node, which becomes the outermost scope.
            ModuleSymbol = CreateModuleSymbol(parser);
            ModuleSymbol.IsGlobal = IsGlobal;

            if (parser == null)
                return;

            // Context stack for the walk. It starts empty, and every push in the binders is
            // matched by a pop in a finally block, so it is empty again when BindUnit returns.
            List<PythonContext> contexts = new List<PythonContext>();
            BindUnit(parser.SyntaxTree, contexts);
        }

        /// <summary>
        /// Creates module symbol.
        /// </summary>
        /// <param name="parser">Python parser.</param>
        /// <returns>Module symbol.</returns>
        protected virtual IPythonModuleSymbol CreateModuleSymbol(PythonParser parser)
        {
            return new PythonModuleSymbol(parser.FileName, string.Empty, null, parser?.Classifier);
        }

        /// <summary>
        /// Prefers the environment supplied by the parser. Otherwise it builds one whose only
        /// search folder is the directory of the parsed file. A relative or empty file name gives
        /// an empty folder string, which still produces an environment. Null is returned only when
        /// Path.GetDirectoryName yields null, as it does for a root path.
        /// </summary>
        protected ICodeEnvironment? GetCodeEnvironment(PythonParser parser)
        {
            if (parser.CodeEnvironment != null)
                return parser.CodeEnvironment;

            string fileName = parser.FileName;
            var codeFolder = !string.IsNullOrEmpty(fileName) && PathUtilities.IsPathFullyQualified(fileName) ?
                Path.GetDirectoryName(fileName) : string.Empty;
            if (codeFolder != null)
            {
                return new CodeEnvironment(
                null,
                new string[] { codeFolder },
                null,
                null,
                default(TechnologyEnvironment));
            }

            return null;
        }

        /// <summary>
        /// Raises error.
        /// </summary>
        /// <param name="node">Node which represents variable/struct/class, etc., that can't be resolved.</param>
        /// <param name="pos">Error position.</param>
        /// <param name="endPos">End position of the error.</param>
        protected virtual void BindError(ISyntaxNode node, Point pos, Point endPos)
        {
            // SuppressErrors is static and defaults to true, so unresolved names add no errors in
            // any model until it is set to false.
            if (SuppressErrors)
                return;
            var error = new SyntaxError(pos, node.Name, "Can't find declaration");
            // A negative Y marks an unknown end, which leaves the error range's end point at its
            // default.
            if (endPos.Y >= 0)
                error.Range.EndPoint = endPos;
            error.ErrorType = SyntaxErrorType.Critical;

            node.AddError(error);
        }

        /// <summary>
        /// Raises error.
        /// </summary>
        /// <param name="node">Node which represents variable/struct/class, etc., that can't be resolved.</param>
        protected virtual void BindError(ISyntaxNode node)
        {
            // Defaults to the node's name position and range end. When the node has a Name
            // attribute, the error covers just that text: a name foo at (4, 10) gives the range
            // (4, 10) to (7, 10).
            Point namePos = node.GetNamePosition();
            Point endPos = node.Range.EndPoint;
            var attr = node.FindAttribute(PythonNodeType.Name.ToString());
            if (attr != null)
            {
                namePos = attr.Position;
                endPos = new Point(attr.Position.X + attr.Value.ToString().Length, attr.Position.Y);
            }

            BindError(node, namePos, endPos);
        }

        /// <summary>
        /// Binding starts at the tree root; a null tree leaves the model with only its module
        /// symbol.
        /// </summary>
        protected virtual void BindUnit(ISyntaxTree tree, IList<PythonContext> contexts)
        {
            if (tree == null)
                return;

            BindNode(tree.Root, contexts);
        }

        /// <summary>
        /// Used for both class and function definitions. The base list is bound before the body and
        /// outside the definition's own context, since DoBindChildNodes has not pushed it yet. So
        /// base names resolve in the enclosing scope, and BaseType is set before any super() call
        /// inside the body is bound.
        /// </summary>
        protected virtual void BindClass(ISyntaxNode node, IList<PythonContext> contexts)
        {
            // Resolves the definition node itself if it is marked as a reference. A definition
            // without children is left at that.
            DoBindNode(node, contexts);

            if (!node.HasChildren)
                return;

            // The class symbol is taken from the map as it stands now. When none is recorded or
            // there is no base list, the children are bound without separate base handling.
            var symbol = GetSymbol(node) as IPythonClassSymbol;
            var baseList = node.FindNode((int)PythonNodeType.BaseList);
            if (symbol != null && baseList != null)
            {
                BindNode(baseList, contexts);
                if (baseList.HasChildren)
                {
                    symbol.BaseType = GetSymbol(baseList.ChildList[0]) as IPythonClassSymbol;
                }

                // The base list is skipped here so it is not bound a second time inside the class
                // context.
                DoBindChildNodes(node, contexts, baseList);
            }
            else
            {
                DoBindChildNodes(node, contexts, null);
            }
        }

        /// <summary>
        /// Only nodes flagged IsSymbolReference are looked up; other nodes are left to the caller's
        /// child walk. A miss is reported at the name range that FindDeclaration writes back into
        /// pos and endPos.
        /// </summary>
        protected virtual void DoBindNode(ISyntaxNode node, IList<PythonContext> contexts)
        {
            if (node.Options.HasOption(SyntaxNodeOptions.IsSymbolReference))
            {
                var pos = node.Position;
                var endPos = node.Range.EndPoint;
                var symbol = FindDeclaration(node, contexts, ref pos, ref endPos);

                if (symbol != null)
                {
                    AddSymbol(node, symbol);
                }
                else
                {
                    BindError(node, pos, endPos);
                }
            }
        }

        /// <summary>
        /// Picks the value element that matches a target's index. A target with no counterpart,
        /// such as the third name in a, b, c = 1, 2, gets null and stays untyped.
        /// </summary>
        protected virtual ISyntaxNode? GetInitializer(ISyntaxNode node, int index)
        {
            if (index >= node.ChildCount)
                return null;
            return node.ChildList[index];
        }

        /// <summary>
        /// Children are bound first, so targets and values already have symbols. The last child is
        /// taken as the value and every earlier child as a target list, so a = b = value types both
        /// targets from the same value.
        /// </summary>
        protected virtual void BindAssigmentStatement(ISyntaxNode node, IList<PythonContext> contexts)
        {
            BindChildNodes(node, contexts);

            if (node.ChildCount >= 2)
            {
                var init = node.ChildList[node.ChildCount - 1];
                if (init.HasChildren)
                {
                    for (int i = 0; i < node.ChildCount - 1; i++)
                    {
                        var declNode = node.ChildList[i];
                        // Tuple targets are not typed here. Within a target list, the n-th name is
                        // paired with the n-th child of the value node: for x, y = 1, 'a', x
                        // becomes int and y becomes string.
                        if (declNode.HasChildren && declNode.NodeType != (int)PythonNodeType.TupleExpression)
                        {
                            foreach (var child in declNode.ChildList)
                            {
                                if (IsDeclarationNode(child) || IsMemberAccessExpression(child))
                                {
                                    var valueNode = GetInitializer(init, child.Index);
                                    if (valueNode != null)
                                    {
                                        var symbol = GetSymbol(child);
                                        if (symbol != null)
                                        {
                                            var symbolType = GetSymbolType(valueNode);
                                            if (symbolType != null)
                                            {
                                                // A list value assigned within a multi-name target
                                                // list is widened to object. So a, b = [1], 2 types
                                                // a as object, while x = [1] keeps ListType.
                                                if (symbolType == PythonObjectTypeSymbol.ListType && declNode.ChildList.Count > 1)
                                                    symbolType = PythonObjectTypeSymbol.ObjectType;

                                                // Only the property matching the symbol's kind is
                                                // set. Symbols of other kinds, such as parameters,
                                                // keep their type.
                                                if (symbol is IPythonLocalVariableSymbol localVariableSymbol)
                                                    localVariableSymbol.VariableType = symbolType;

                                                if (symbol is IPythonFieldSymbol fieldSymbol)
                                                    fieldSymbol.FieldType = symbolType;

                                                if (symbol is IPythonPropertySymbol propertysymbol)
                                                    propertysymbol.PropertyType = symbolType;

                                                if (symbol is IPythonEventSymbol eventSymbol)
                                                    eventSymbol.EventType = symbolType;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The parenthesized node takes the symbol of the first element of its bound inner
        /// expression. No reference is recorded, so the wrapper is not listed as a separate usage.
        /// </summary>
        protected virtual void BindParenthesizedExpression(ISyntaxNode node, IList<PythonContext> contexts)
        {
            if (!node.HasChildren)
            {
                DoBindNode(node, contexts);
                return;
            }

            var expr = node.ChildList[0];
            BindNode(expr, contexts);
            if (expr != null && expr.HasChildren)
            {
                var symbol = GetSymbol(expr.ChildList[0]);
                if (symbol != null)
                    AddSymbol(node, symbol, false);
            }
        }

        /// <summary>
        /// Elements are bound in the current scope. The tuple node itself maps to TupleType, and
        /// because AddSymbol filters built-in types, no reference list is created for it.
        /// </summary>
        protected virtual void BindTupleExpression(ISyntaxNode node, IList<PythonContext> contexts)
        {
            if (!node.HasChildren)
            {
                DoBindNode(node, contexts);
                return;
            }

            DoBindChildNodes(node, contexts, null);
            AddSymbol(node, PythonObjectTypeSymbol.TupleType);
        }

        /// <summary>
        /// Handles both indexing and slicing. The node itself is not looked up; its type comes from
        /// the container via GetElementSymbolType. A list, dict, tuple or set gives object and a
        /// string gives string. Any other container type, or none, is reported as a bind error.
        /// </summary>
        protected virtual void BindElementAccess(ISyntaxNode node, IList<PythonContext> contexts)
        {
            DoBindChildNodes(node, contexts, null);

            if (node.HasChildren)
            {
                var type = GetSymbolType(node.ChildList[0]);
                var typeSymbol = GetElementSymbolType(type);

                if (typeSymbol != null)
                {
                    AddSymbol(node, typeSymbol, false);
                }
                else
                {
                    BindError(node);
                }
            }
        }

        /// <summary>
        /// The first parameter of a non-static method gets the method's containing class as its
        /// type, so self.x can resolve through BindMemberAccess. For def f(self, n) inside class C,
        /// self gets C. A parameter still untyped afterwards, such as n, becomes object.
        /// </summary>
        protected virtual void BindMethodParameter(ISyntaxNode node, IList<PythonContext> contexts)
        {
            BindChildNodes(node, contexts);

            if (GetSymbol(node) is IPythonParameterSymbol parameterSymbol)
            {
                if (node.Index == 0)
                {
                    var methodSymbol = GetContainingSymbol(contexts) as IPythonMethodSymbol;
                    if (methodSymbol != null && !methodSymbol.IsStatic)
                    {
                        if (methodSymbol?.ContainingSymbol is IPythonClassSymbol typeSymbol)
                            parameterSymbol.ParameterType = typeSymbol;
                    }
                }

                if (parameterSymbol.ParameterType == null)
                    parameterSymbol.ParameterType = PythonObjectTypeSymbol.ObjectType;
            }
        }

        /// <summary>
        /// Lambda parameters always become object, replacing any type they already had.
        /// </summary>
        protected virtual void BindLambdaParameter(ISyntaxNode node, IList<PythonContext> contexts)
        {
            BindChildNodes(node, contexts);

            if (GetSymbol(node) is IPythonParameterSymbol parameterSymbol)
            {
                parameterSymbol.ParameterType = PythonObjectTypeSymbol.ObjectType;
            }
        }

        /// <summary>
        /// Here init is the ExpressionList of loop variables and target is the Expression whose
        /// first child is iterated. Loop variables are typed from the iterable's element type:
        /// range gives int, a string gives string and containers give object. Only plain Variable
        /// children bound to local variables are typed.
        /// </summary>
        protected virtual void BindForStatement(ISyntaxNode node, IList<PythonContext> contexts)
        {
            BindChildNodes(node, contexts);

            var init = node.FindNode((int)PythonNodeType.ExpressionList);
            var target = node.FindNode((int)PythonNodeType.Expression);

            if (init != null && target != null)
            {
                for (int i = 0; i < init.ChildCount; i++)
                {
                    var child = init.ChildList[i];
                    if (child.NodeType == (int)PythonNodeType.Variable)
                    {
                        var symbol = GetSymbol(child);
                        if (symbol is IPythonLocalVariableSymbol localVariableSymbol)
                        {
                            // With no iterable child there is no item type, which
                            // GetElementSymbolType turns into null and the variable into a bind
                            // error.
                            var itemType = target.ChildCount > 0 ? GetSymbolType(target.ChildList[0]) : null;
                            var typeSymbol = GetElementSymbolType(itemType);

                            if (typeSymbol != null)
                            {
                                localVariableSymbol.VariableType = typeSymbol;
                            }
                            else
                            {
                                BindError(child);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For obj.attr, the object is bound first and its type decides where attr is looked up.
        /// When that type is a class, a local class context is pushed so FindDeclaration searches
        /// only that class. isStatic tells the context whether access goes through the type, as in
        /// C.attr, or through an instance. Any other type, including none, is a bind error for the
        /// whole node.
        /// </summary>
        protected virtual void BindMemberAccess(ISyntaxNode node, IList<PythonContext> contexts)
        {
            if (!node.HasChildren)
            {
                DoBindNode(node, contexts);
                return;
            }

            var child = node.ChildList[0];
            BindNode(child, contexts);

            var symbol = GetSymbolType(child, out var isStatic);
            if (symbol is IPythonClassSymbol classSymbol)
            {
                // An assignment target like self.x = 0 inside the class's own __init__ or __new__
                // declares a field. It is added before the class context is created and loaded and
                // the name is looked up, so the new field is present for that lookup.
                if (IsAssignmentStatement(node.Parent) && InClassConstructor(classSymbol, contexts))
                {
                    classSymbol.AddField(node.Name);
                }

                var context = new PythonClassContext(this, classSymbol);
                contexts.Add(context);
                try
                {
                    context.IsLocal = true;
                    context.IsStatic = isStatic;
                    context.Load();
                    DoBindNode(node, contexts);
                }
                finally
                {
                    // Popped in finally so that an exception during lookup cannot leave the class
                    // scope on the stack.
                    contexts.RemoveAt(contexts.Count - 1);
                }
            }
            else
            {
                BindError(node);
            }
        }

        /// <summary>
        /// For super(...), the callee child is bound directly to the base class of the nearest
        /// enclosing class, so super().m resolves m in the base. If that class has no base, super
        /// is bound as an ordinary name. Otherwise the argument list is bound before the remaining
        /// children. Either way, the node in skip is left out of the child pass so it is not bound
        /// twice.
        /// </summary>
        protected virtual void BindInvocationExpression(ISyntaxNode node, IList<PythonContext> contexts)
        {
            ISyntaxNode? skip = null;
            if (node.HasChildren)
            {
                var child = node.ChildList[0];

                if (child.Name == "super")
                {
                    // Walks outward through containing symbols, so inside a method the method's
                    // class is found. Only the first class reached is considered.
                    for (IPythonSymbol? symbol = GetContainingSymbol(contexts); symbol != null; symbol = symbol.ContainingSymbol)
                    {
                        if (symbol is IPythonClassSymbol classSymbol)
                        {
                            if (classSymbol.BaseType == null)
                                break;
                            AddSymbol(child, classSymbol.BaseType);
                            skip = child;
                            break;
                        }
                    }
                }
            }

            if (skip == null)
            {
                var argList = node.FindNode((int)PythonNodeType.ArgumentList);

                if (argList != null)
                {
                    BindNode(argList, contexts);
                }

                skip = argList;
            }

            DoBindChildNodes(node, contexts, skip);

            // The call node maps to the callee's symbol with no reference added, so the call is
            // not listed as a separate usage of the callee.
            if (node.HasChildren)
            {
                var symbol = GetSymbol(node.ChildList[0]);
                if (symbol != null)
                {
                    AddSymbol(node, symbol, false);
                }
            }
        }

        /// <summary>
        /// Gives the element type of an iterable or indexable type. Dict, list, tuple and set give
        /// object, range gives int and string gives string. Anything else, including null, gives
        /// null, which the callers report as a bind error.
        /// </summary>
        protected virtual IPythonTypeSymbol? GetElementSymbolType(IPythonTypeSymbol? typeSymbol)
        {
            if (typeSymbol != null)
            {
                if (typeSymbol == PythonObjectTypeSymbol.DictType ||
                    typeSymbol == PythonObjectTypeSymbol.ListType ||
                    typeSymbol == PythonObjectTypeSymbol.TupleType ||
                    typeSymbol == PythonObjectTypeSymbol.SetType)
                    return PythonObjectTypeSymbol.ObjectType;

                if (typeSymbol == PythonObjectTypeSymbol.RangeType)
                    return PythonPrimitiveTypeSymbol.IntType;

                if (typeSymbol == PythonPrimitiveTypeSymbol.StringType)
                    return PythonPrimitiveTypeSymbol.StringType;
            }

            return null;
        }

        protected virtual void BindChildNodes(ISyntaxNode node, IList<PythonContext> contexts)
        {
            BindChildNodes(node, contexts, null);
        }

        /// <summary>
        /// Resolves the node itself, then binds its children in the node's own scope.
        /// </summary>
        protected virtual void BindChildNodes(ISyntaxNode node, IList<PythonContext> contexts, ISyntaxNode? skipNode)
        {
            DoBindNode(node, contexts);
            DoBindChildNodes(node, contexts, skipNode);
        }

        /// <summary>
        /// If the node forms a scope (see CreateContext), its context is pushed for the children
        /// and popped in finally. skipNode is compared by reference, so only that exact child is
        /// skipped.
        /// </summary>
        protected virtual void DoBindChildNodes(ISyntaxNode node, IList<PythonContext> contexts, ISyntaxNode? skipNode)
        {
            if (node.HasChildren)
            {
                var context = GetContext(node, contexts);
                if (context != null)
                {
                    contexts.Add(context);
                }

                try
                {
                    foreach (var childNode in node.ChildList)
                    {
                        if (childNode != skipNode)
                        {
                            BindNode(childNode, contexts);
                        }
                    }
                }
                finally
                {
                    if (context != null)
                    {
                        contexts.RemoveAt(contexts.Count - 1);
                    }
                }
            }
        }

        /// <summary>
        /// A method without children is not bound at all, not even its own name.
        /// </summary>
        protected virtual void BindMethod(ISyntaxNode node, IList<PythonContext> contexts)
        {
            if (!node.HasChildren)
                return;

            BindChildNodes(node, contexts);
        }

        /// <summary>
        /// The module name comes from the node's own name or, when that is empty, from its
        /// DottedName child. The module is loaded only while the import symbol has none, and its
        /// description is copied; failure to load is a bind error. Names imported from the module
        /// are then bound in a local module context, so they resolve only against that module. When
        /// the symbol or module is missing, that context is made with a null module.
        /// </summary>
        protected virtual void BindImportNode(ISyntaxNode node, IList<PythonContext> contexts)
        {
            DoBindNode(node, contexts);

            var detailNode = node;
            if (string.IsNullOrEmpty(node.Name))
            {
                detailNode = node.FindNode((int)PythonNodeType.DottedName);
                if (detailNode != null)
                    DoBindNode(detailNode, contexts);
            }

            if (detailNode == null)
                return;

            var symbol = GetSymbol(detailNode) as IPythonImportSymbol;
            if (symbol != null)
            {
                if (symbol.Module == null)
                {
                    symbol.Module = LoadModule(symbol.ModuleName);
                    if (symbol.Module != null)
                    {
                        symbol.Description = symbol.Module.Description;
                    }
                }

                if (symbol.Module == null)
                {
                    BindError(node);
                }
            }

            if (!detailNode.HasChildren)
                return;

            var context = new PythonModuleContext(this, symbol?.Module);
            contexts.Add(context);
            try
            {
                context.IsLocal = true;
                context.Load();
                DoBindChildNodes(detailNode, contexts, null);
            }
            finally
            {
                contexts.RemoveAt(contexts.Count - 1);
            }
        }

        /// <summary>
        /// Central dispatch for the walk: each node kind goes to its binder, and every binder
        /// recurses back here for its children. Function and class definitions share BindClass.
        /// OrTest, BaseList, PrimaryExpression and unlisted kinds resolve the node and then its
        /// children.
        /// </summary>
        protected virtual void BindNode(ISyntaxNode node, IList<PythonContext> contexts)
        {
            switch (node.NodeType)
            {
                case (int)PythonNodeType.AssignExpression:
                    BindAssigmentStatement(node, contexts);
                    break;
                case (int)PythonNodeType.Subscription:
                case (int)PythonNodeType.Slicing:
                    BindElementAccess(node, contexts);
                    break;
                case (int)PythonNodeType.ForStatement:
                    BindForStatement(node, contexts);
                    break;
                case (int)PythonNodeType.Parameter:
                    BindMethodParameter(node, contexts);
                    break;
                case (int)PythonNodeType.LambdaParameter:
                    BindLambdaParameter(node, contexts);
                    break;
                case (int)PythonNodeType.ParenthesizedExpression:
                    BindParenthesizedExpression(node, contexts);
                    break;
                case (int)PythonNodeType.TupleExpression:
                    BindTupleExpression(node, contexts);
                    break;
                case (int)PythonNodeType.AttributeReference:
                    BindMemberAccess(node, contexts);
                    break;
                case (int)PythonNodeType.CallExpression:
                    BindInvocationExpression(node, contexts);
                    break;
                case (int)PythonNodeType.OrTest:
                    BindChildNodes(node, contexts);
                    break;
                case (int)PythonNodeType.Method:
                    BindMethod(node, contexts);
                    break;
                case (int)PythonNodeType.FunctionDefinition:
                case (int)PythonNodeType.ClassDefinition:
                    BindClass(node, contexts);
                    break;
                case (int)PythonNodeType.BaseList:
                case (int)PythonNodeType.PrimaryExpression:
                    BindChildNodes(node, contexts);
                    break;
                case (int)PythonNodeType.ImportStatement:
                    BindImportNode(node, contexts);
                    break;
                default:
                    BindChildNodes(node, contexts);
                    break;
            }
        }

        /// <summary>
        /// Loads module which corresponds to the specified module name.
        /// </summary>
        /// <param name="moduleName">Module name.</param>
        /// <returns>Module symbol.</returns>
        protected virtual IPythonModuleSymbol? LoadModule(string moduleName)
        {
            // Resolves through the module loader with the environment chosen in Build. Null means
            // the module was not found.
            return PythonModuleLoader.LoadModule(CodeEnvironment, moduleName, null);
        }

        /// <summary>
        /// Gives the innermost module for the current scope: the containing symbol itself when it
        /// is a module, else its ContainingModule. On an empty stack it gives null.
        /// </summary>
        protected IPythonModuleSymbol? GetModuleSymbol(IList<PythonContext> contexts)
        {
            var symbol = GetContainingSymbol(contexts);
            if (symbol == null)
                return null;
            if (symbol is IPythonModuleSymbol namespaceSymbol)
                return namespaceSymbol;
            return symbol.ContainingModule;
        }

        /// <summary>
        /// Searches from the top of the stack and returns the first context symbol found. Contexts
        /// whose Symbol is null are passed over, and null is returned when none has one.
        /// </summary>
        protected IPythonSymbol? GetContainingSymbol(IList<PythonContext> contexts)
        {
            for (int i = contexts.Count - 1; i >= 0; i--)
            {
                var context = contexts[i];
                if (context.Symbol != null)
                {
                    return context.Symbol;
                }
            }

            return null;
        }

        /// <summary>
        /// Chooses the context for scope-forming nodes. The file gets the module context,
        /// definitions and methods get contexts for their bound symbols, and block statements, for
        /// loops and lambdas get contexts tied to the enclosing symbol. Other nodes open no scope
        /// and return null.
        /// </summary>
        protected virtual PythonContext? CreateContext(ISyntaxNode node, IList<PythonContext> contexts)
        {
            switch (node.NodeType)
            {
                case (int)PythonNodeType.File:
                    return new PythonModuleContext(this, node, ModuleSymbol);
                case (int)PythonNodeType.FunctionDefinition:
                case (int)PythonNodeType.ClassDefinition:
                    return new PythonClassContext(this, node, GetSymbol(node!), GetContainingSymbol(contexts));
                case (int)PythonNodeType.BlockStatement:
                case (int)PythonNodeType.IfStatement:
                case (int)PythonNodeType.ElIfStatement:
                case (int)PythonNodeType.TryStatement:
                case (int)PythonNodeType.ExceptStatement:
                case (int)PythonNodeType.FinallyStatement:
                case (int)PythonNodeType.ElseStatement:
                case (int)PythonNodeType.WhileStatement:
                    return new PythonBlockContext(this, node, GetContainingSymbol(contexts));
                case (int)PythonNodeType.ForStatement:
                    return new PythonForStatementContext(this, node, GetContainingSymbol(contexts));
                case (int)PythonNodeType.Method:
                    return new PythonMethodContext(this, node, GetSymbol(node), GetContainingSymbol(contexts));
                case (int)PythonNodeType.Lambda:
                    return new PythonLambdaContext(this, node, GetContainingSymbol(contexts));
            }

            return null;
        }

        /// <summary>
        /// The new context is loaded before use. Its symbol, if any, is then recorded for the node,
        /// which is how definition nodes get their declaration symbols.
        /// </summary>
        protected virtual PythonContext? GetContext(ISyntaxNode node, IList<PythonContext> contexts)
        {
            var context = CreateContext(node, contexts);
            if (context != null)
            {
                context.Load();

                if (context.Symbol != null)
                {
                    AddSymbol(node, context.Symbol);
                }
            }

            return context;
        }

        /// <summary>
        /// Returns the nearest context on the stack whose node is the file or a namespace
        /// definition. Contexts without a node are skipped.
        /// </summary>
        protected PythonContext? FindNamespaceOrUnitContext(IList<PythonContext> contexts)
        {
            for (int i = contexts.Count - 1; i >= 0; i--)
            {
                var context = contexts[i];

                if (context.Node != null)
                {
                    if (context.Node.NodeType == (int)PythonNodeType.File ||
                        context.Node.NodeType == (int)PythonNodeType.NamespaceDefinition)
                    {
                        return context;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Records or replaces the node's symbol. With addReference set, the node is also added
        /// once to the symbol's reference list. Shared built-in type symbols such as TupleType are
        /// kept out of that list, so they do not collect the node of every literal.
        /// </summary>
        protected virtual void AddSymbol(ISyntaxNode node, IPythonSymbol symbol, bool addReference = true)
        {
            if (symbols.ContainsKey(node))
            {
                symbols[node] = symbol;
            }
            else
            {
                symbols.Add(node, symbol);
            }

            if (!addReference)
                return;

            if (PythonObjectTypeSymbol.ContainsType(symbol) || PythonPrimitiveTypeSymbol.ContainsType(symbol))
                return;

            // The list is created on the first reference to a symbol.
            if (!symbolReferences.TryGetValue(symbol, out var references))
            {
                references = new List<SymbolReference>();
                symbolReferences.Add(symbol, references);
            }

            var reference = FindReference(references, node);
            if (reference == null)
            {
                reference = CreateSymbolReference(node, symbol);
                references.Add(reference);
            }
        }

        /// <summary>
        /// Linear search by node reference. It keeps a node from being listed twice when that node
        /// is bound again.
        /// </summary>
        protected SymbolReference? FindReference(IList<SymbolReference> references, ISyntaxNode node)
        {
            foreach (var reference in references)
            {
                if (reference.Node == node)
                    return reference;
            }

            return null;
        }

        /// <summary>
        /// The location is built by the node for the given symbol, and the span is the node's whole
        /// range.
        /// </summary>
        protected SymbolReference CreateSymbolReference(ISyntaxNode node, IPythonSymbol symbol)
        {
            var location = node.CreateSymbolLocation(symbol);
            return new SymbolReference()
            {
                Location = location,
                Span = node.Range,
                Node = node
            };
        }

        protected bool IsMemberAccessExpression(ISyntaxNode node)
        {
            return node.NodeType == (int)PythonNodeType.AttributeReference;
        }

        /// <summary>
        /// Only the nearest enclosing method counts, so code in a function nested inside __init__
        /// does not declare fields.
        /// </summary>
        protected bool InClassConstructor(IPythonSymbol classSymbol, IList<PythonContext> contexts)
        {
            for (IPythonSymbol? symbol = GetContainingSymbol(contexts); symbol != null; symbol = symbol.ContainingSymbol)
            {
                if (symbol is IPythonMethodSymbol methodSymbol)
                    return InClassConstructor(methodSymbol, classSymbol);
            }

            return false;
        }

        /// <summary>
        /// True for the left-hand target list of an assignment, meaning an ExpressionList that is
        /// the first child of an AssignExpression.
        /// </summary>
        protected bool IsAssignmentStatement(ISyntaxNode? node)
        {
            return node != null &&
                node.NodeType == (int)PythonNodeType.ExpressionList
                && node.Parent != null
                && node.Parent.NodeType == (int)PythonNodeType.AssignExpression
                && node.Index == 0;
        }

        /// <summary>
        /// A constructor is a method named __init__ or __new__ whose containing symbol is the class
        /// itself. A method of the same name in another class does not match.
        /// </summary>
        protected virtual bool InClassConstructor(IPythonMethodSymbol symbol, IPythonSymbol classSymbol)
        {
            return (symbol.Name == "__init__" || symbol.Name == "__new__")
                && symbol.ContainingSymbol == classSymbol;
        }

        /// <summary>
        /// Lists the node kinds that declare names. BindAssigmentStatement uses it to pick the
        /// targets it types.
        /// </summary>
        protected virtual bool IsDeclarationNode(ISyntaxNode node)
        {
            switch (node.NodeType)
            {
                case (int)PythonNodeType.DottedName:
                case (int)PythonNodeType.NamespaceDefinition:
                case (int)PythonNodeType.FunctionDefinition:
                case (int)PythonNodeType.ClassDefinition:
                case (int)PythonNodeType.Field:
                case (int)PythonNodeType.Variable:
                case (int)PythonNodeType.Method:
                case (int)PythonNodeType.Parameter:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Writes the node's name range back through the ref parameters, so a failed lookup is
        /// reported on the name rather than the whole node.
        /// </summary>
        protected virtual IPythonSymbol? FindDeclaration(ISyntaxNode node, IList<PythonContext> contexts,
            ref Point position, ref Point endPos)
        {
            var range = node.GetNameRange();
            position = range.StartPoint;
            endPos = range.EndPoint;
            return FindDeclaration(node, contexts, position);
        }

        /// <summary>
        /// Searches from the innermost context outward and returns the first hit. A context marked
        /// IsLocal ends the search after it has been checked; this confines attribute and
        /// import-member lookups to the class or module context pushed for them. If nothing is
        /// found, null is returned.
        /// </summary>
        protected IPythonSymbol? FindDeclaration(ISyntaxNode node, IList<PythonContext> contexts,
            Point position)
        {
            IPythonSymbol? symbol = null;
            for (int i = contexts.Count - 1; i >= 0; i--)
            {
                var context = contexts[i];
                symbol = context.FindDeclaration(node, position);
                if (symbol != null)
                {
                    return symbol;
                }

                if (context.IsLocal)
                    break;
            }

            return symbol;
        }

        /// <summary>
        /// True when the node or any ancestor is a DottedName, that is, when the node lies within a
        /// dotted module path.
        /// </summary>
        protected virtual bool IsModuleNode(ISyntaxNode node)
        {
            while (node != null)
            {
                if (node.NodeType == (int)PythonNodeType.DottedName)
                    return true;
                node = node.Parent;
            }

            return false;
        }

        /// <summary>
        /// Returns the nearest enclosing AssignExpression, starting from the parent. It gives null
        /// when the node is not inside an assignment.
        /// </summary>
        protected ISyntaxNode? FindAssignmentNode(ISyntaxNode node)
        {
            var result = node.Parent;

            while (result != null)
            {
                if (result.NodeType == (int)PythonNodeType.AssignExpression)
                    break;
                result = result.Parent;
            }

            return result;
        }
    }
}
