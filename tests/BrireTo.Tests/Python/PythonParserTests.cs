using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Veldevik.Common;
using Veldevik.Syntax;
using Veldevik.Syntax.CodeCompletion;
using Veldevik.Syntax.Parsers.Python;
using Xunit;

namespace BrireTo.Tests.Python
{
    public class PythonParserTests
    {
        // line numbers (Y) from 0
        private const string Module =
            "import os, sys as system\n" +                 // 0
            "from collections import OrderedDict\n" +      // 1
            "\n" +
            "class Greeter(object):\n" +                   // 3
            "    \"\"\"Says hello.\"\"\"\n" +              // 4
            "    def __init__(self, name):\n" +            // 5
            "        self.name = name\n" +                 // 6
            "\n" +
            "    def greet(self, greeting, times=1):\n" +  // 8
            "        return greeting + self.name\n" +      // 9
            "\n" +
            "obj = Greeter(\"world\")\n" +                 // 11
            "square = lambda x: x * x\n" +                 // 12
            "print(obj.greet(\"hi\"), square(2))\n";      // 13

        private static PythonParser Parse(string text)
        {
            var parser = new PythonParser { FileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "module.py") };
            parser.Text = text;
            parser.ReparseText();
            return parser;
        }

        private static IEnumerable<ISyntaxNode> Nodes(ISyntaxNode node)
        {
            yield return node;
            foreach (ISyntaxNode child in node.ChildList)
                foreach (ISyntaxNode n in Nodes(child))
                    yield return n;
        }

        /// <summary>
        /// Types the line at the end of the text and asks for completion after its last character,
        /// as the editor does when that character is typed.
        /// </summary>
        private static CodeCompletionArgs Complete(PythonParser parser, string text, string line)
        {
            parser.Text = text + line;
            var position = new Point(line.Length, parser.Strings.Count - 1);
            var e = new CodeCompletionArgs { CompletionType = parser.GetCompletionType(line[line.Length - 1]), NeedReparse = true };
            parser.CodeCompletion(line, null, position, e);
            return e;
        }

        [Fact]
        public void ParsesClassMethodsImportsLambdaAndReportsTheSyntaxErrorWhereItIs()
        {
            PythonParser parser = Parse(Module + "if obj = 3:\n    pass\n");
            ISyntaxNode root = parser.SyntaxTree.Root;

            Assert.Equal((int)PythonNodeType.Unit, root.NodeType);
            Assert.Equal(new[] { "os", "sys", "OrderedDict" }, Nodes(root).Where(p => p.NodeType == (int)PythonNodeType.Import).Select(p => p.Name));
            ISyntaxNode greeter = root.ChildList.Single(p => p.NodeType == (int)PythonNodeType.Class);
            Assert.Equal("Greeter", greeter.Name);
            Assert.Equal(new[] { "__init__", "greet" }, greeter.ChildList.Where(p => p.NodeType == (int)PythonNodeType.Method).Select(p => p.Name));
            ISyntaxNode greet = greeter.ChildList.Last();
            Assert.Equal(new[] { "self", "greeting", "times" }, greet.FindNode((int)PythonNodeType.Parameters).ChildList.Select(p => p.Name));
            Assert.Equal(new Point(4, 8), greet.Position);
            Assert.Equal(new Point(35, 9), greet.Range.EndPoint);
            ISyntaxNode lambda = Nodes(root).Single(p => p.NodeType == (int)PythonNodeType.LambdaExpression);
            Assert.Equal("x", lambda.FindNode((int)PythonNodeType.LambdaParameter).Name);
            Assert.Equal((int)PythonNodeType.MultiplicativeExpression, lambda.ChildList.Last().NodeType);

            // the '=' where the condition's ':' should be; the rest of the line is read as statements
            ISyntaxError error = parser.SyntaxTree.GetErrors().First();
            Assert.Equal(new Point(7, 14), error.Position);
            Assert.Equal("Colon expected", error.Description);
            Assert.Equal(new Point(7, 14), parser.SyntaxTree.GetErrors().Skip(1).First().Position);
        }

        /// <summary>
        /// Valid code of common forms reads without errors: a relative import from the parent, a
        /// class with empty parentheses, annotated parameters, a line starting with an operator
        /// inside parentheses, a class and a decorated function inside a function, an except
        /// clause listing classes and one naming its exception.
        /// </summary>
        [Fact]
        public void ReadsCommonFormsOfValidCodeWithoutErrors()
        {
            PythonParser parser = Parse(
                "from .. import pkg\n" +                                       // 0
                "import functools\n" +                                         // 1
                "class Empty():\n" +                                           // 2
                "    pass\n" +                                                 // 3
                "def scale(value: float, factor: float = 2.0) -> float:\n" +   // 4
                "    total = (value\n" +                                       // 5
                "             * factor)\n" +                                   // 6
                "    return total\n" +                                         // 7
                "def outer(f):\n" +                                            // 8
                "    class Inner(object):\n" +                                 // 9
                "        pass\n" +                                             // 10
                "    @functools.wraps(f)\n" +                                  // 11
                "    def inner():\n" +                                         // 12
                "        try:\n" +                                             // 13
                "            return f()\n" +                                   // 14
                "        except (KeyError, IndexError):\n" +                   // 15
                "            pass\n" +                                         // 16
                "        except ValueError as error:\n" +                      // 17
                "            return error\n" +                                 // 18
                "    return inner\n");                                         // 19
            ISyntaxNode root = parser.SyntaxTree.Root;

            Assert.Empty(parser.SyntaxTree.GetErrors());
            // the default after an annotation is the parameter's, as without one
            ISyntaxNode parameters = root.ChildList.Single(p => p.Name == "scale").FindNode((int)PythonNodeType.Parameters);
            Assert.Equal(new[] { "value", "factor" }, parameters.ChildList.Select(p => p.Name));
            Assert.True(parameters.ChildList[1].HasChildren);
            Assert.Contains(Nodes(root), p => p.NodeType == (int)PythonNodeType.Class && p.Name == "Inner");
            // the name after 'as' is the variable the clause declares, not the class
            ISyntaxNode error = Nodes(root).Single(p => p.NodeType == (int)PythonNodeType.LocalVariable && p.Parent.NodeType == (int)PythonNodeType.ExceptStatement);
            Assert.Equal("error", error.Name);
            Assert.Equal(new Point(29, 17), error.Position);
        }

        /// <summary>
        /// A triple-quoted string ends at its third closing quote: a one-line docstring is the
        /// class's description without quotes, and code after such a string on its line is read.
        /// </summary>
        [Fact]
        public void EndsATripleQuotedStringAtItsThirdClosingQuote()
        {
            PythonParser parser = Parse(Module + "label = \"\"\"total\"\"\"; count = 1\n");

            Assert.Contains(Nodes(parser.SyntaxTree.Root), p => p.NodeType == (int)PythonNodeType.LocalVariable && p.Name == "count");
            var e = new CodeCompletionArgs { CompletionType = CodeCompletionType.ToolTip };
            parser.CodeCompletion(parser.Text, null, new Point(8, 11), e);
            Assert.EndsWith("\r\nSays hello.", ((IQuickInfo)e.Provider).Text);
        }

        [Fact]
        public void FindsAMethodsDeclarationAndItsReferences()
        {
            PythonParser parser = Parse(Module);

            // the call obj.greet(...) on line 13
            SymbolLocation declaration = parser.FindDeclaration(new Point(12, 13));
            Assert.Equal(parser.FileName, declaration.FileName);
            Assert.Equal(new Point(8, 8), new Point(declaration.Column, declaration.Line));

            var references = new RangeList();
            Assert.Equal(2, parser.FindReferences(new Point(12, 13), references));
            Assert.Equal(new[] { new Point(8, 8), new Point(10, 13) }, references.Select(p => p.StartPoint).OrderBy(p => p.Y));
            Assert.Equal("print(obj.greet(\"hi\"), square(2))", ((IFileRange)references.Single(p => p.StartPoint.Y == 13)).LineText);

            // a parameter: its declaration and its use in the body
            SymbolLocation parameter = parser.FindDeclaration(new Point(15, 9));
            Assert.Equal(new Point(20, 8), new Point(parameter.Column, parameter.Line));
        }

        [Fact]
        public void ListsTheMembersOfAClassInstanceAndOfAString()
        {
            var parser = Parse(string.Empty);

            CodeCompletionArgs e = Complete(parser, Module, "obj.");
            var members = (IListMembers)e.Provider;
            Assert.True(e.NeedShow);
            // the method and the field __init__ assigns; the constructor is left out
            Assert.Equal(new[] { "greet", "name" }, Enumerable.Range(0, members.Count).Select(i => members[i].Name).OrderBy(p => p));

            e = Complete(parser, Module, "s = \"\".");
            members = (IListMembers)e.Provider;
            string[] names = Enumerable.Range(0, members.Count).Select(i => members[i].Name).ToArray();
            Assert.Contains("upper", names);
            Assert.Contains("split", names);
        }

        [Fact]
        public void ShowsTheParametersOfTheCallBeingTyped()
        {
            var parser = Parse(string.Empty);

            CodeCompletionArgs e = Complete(parser, Module, "obj.greet(\"hi\",");
            var info = (IParameterInfo)e.Provider;
            Assert.True(e.NeedShow);
            IListMember greet = info[0];
            Assert.Equal("greet", greet.Name);
            Assert.Equal(new[] { "self", "greeting", "times" }, greet.Parameters.Select(p => p.Name));
            // the caret is in the second argument
            Assert.Equal(1, greet.CurrentParamIndex);
            Assert.Equal("(self, greeting, times)", greet.GetParamText(false));

            // a built-in method: str.replace, one signature
            e = Complete(parser, Module, "\"a b\".replace(");
            info = (IParameterInfo)e.Provider;
            Assert.Equal(1, info.Count);
            Assert.Equal(0, info[0].CurrentParamIndex);
            Assert.Equal("(oldvalue, newvalue, count) -> str", info[0].GetParamText(false));
        }

        /// <summary>
        /// A module beside the file, imported by its name, lists its function and class.
        /// </summary>
        [Fact]
        public void ListsTheMembersOfAModuleBesideTheFile()
        {
            string folder = BrireTo.Tests.Shell.ShellTestSupport.NewTempFolder().FullName;
            File.WriteAllText(Path.Combine(folder, "helpers.py"), "def double(x):\n    return x * 2\n\nclass Tool(object):\n    pass\n");
            var parser = new PythonParser { FileName = Path.Combine(folder, "module.py") };

            var members = (IListMembers)Complete(parser, "import os, helpers\n", "helpers.").Provider;
            Assert.Equal(new[] { "double", "Tool" }, Enumerable.Range(0, members.Count).Select(i => members[i].Name));
        }

        [Fact]
        public void OffersNothingWhereNoSymbolIsKnown()
        {
            var parser = Parse(string.Empty);

            // a name nothing declares has no members
            CodeCompletionArgs e = Complete(parser, Module, "unknown.");
            Assert.Null(e.Provider);
            Assert.False(e.NeedShow);

            // a call of a name nothing declares has no signature
            e = Complete(parser, Module, "unknown(");
            Assert.Null(e.Provider);

            // a keyword names no symbol; nor does a literal
            parser = Parse(Module);
            Assert.Null(parser.FindDeclaration(new Point(1, 3)));
            Assert.Null(parser.FindDeclaration(new Point(16, 11)));
            Assert.Equal(0, parser.FindReferences(new Point(1, 3), new RangeList()));
        }
    }
}
