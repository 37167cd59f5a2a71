/*
 * Opens a Python file and a text file in the editor on a real form and checks three things on the
 * Python one. The parser must colour reserved words, strings, comments and the names it binds to
 * classes and methods. Typing a member access must list the class's members. The editor and dock
 * managers are global, so they are set before opening and cleared in finally. The Shell collection
 * keeps this test from running alongside others that use the same globals.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrireTo.Docking.WinForms;
using BrireTo.Shared;
using BrireTo.Shared.UI.Components;
using BrireTo.Tests.Shell;
using Veldevik.Editor;
using Veldevik.Syntax;
using Veldevik.Syntax.CodeCompletion;
using Veldevik.Syntax.Parsers.Python;
using Xunit;

namespace BrireTo.Tests.Python
{
    /// <summary>
    /// xUnit runs tests of one collection one at a time, which these tests need because they share
    /// the Global state.
    /// </summary>
    [Collection("Shell")]
    public class PythonEditorTests
    {
        [Fact]
        public void OpensAPythonFileColouredByTheParserAndOffersItsMemberList()
        {
            DirectoryInfo folder = ShellTestSupport.NewTempFolder();
            string file = Path.Combine(folder.FullName, "strategy.py");
            // The source gives every style something to hit: a class, a method, a comment, a
            // one-line string, and a string spanning two lines.
            File.WriteAllText(file,
                "class Greeter(object):\n" +
                "    \"\"\"Says\n" +
                "    hello.\"\"\"\n" +
                "    def greet(self, greeting):\n" +
                "        return greeting  # said\n" +
                "\n" +
                "obj = Greeter()\n" +
                "text = \"world\"\n");
            // The text file holds Python-like text, yet it must get no parser, so the parser is
            // chosen by file type and not by content.
            File.WriteAllText(Path.Combine(folder.FullName, "notes.txt"), "class Greeter\n");

            using (var form = new Form())
            {
                form.Show();
                Global.DockManager = new DockManager(form);
                var editors = new EditorManager();
                Global.EditorManager = editors;
                try
                {
                    editors.Open(new FileInfo(file));
                    editors.Open(new FileInfo(Path.Combine(folder.FullName, "notes.txt")));
                    EditorWindow[] windows = Global.DockManager.GetDockControls().OfType<EditorWindow>().ToArray();
                    SyntaxEdit edit = windows.Single(p => p.File.Name == "strategy.py").TextBox;
                    Assert.IsType<PythonParser>(edit.Parser);
                    Assert.Null(windows.Single(p => p.File.Name == "notes.txt").TextBox.Parser);
                    Assert.False(edit.Modified);

                    // Selects the first character of the first place the text occurs and reads its
                    // colour. For example, "greet(" first occurs in the def line, since "Greeter("
                    // differs in case.
                    Color Colour(string text)
                    {
                        edit.Select(edit.Text.IndexOf(text), 1);
                        return edit.SelectionColor;
                    }
                    Color Style(string name) => edit.Parser.Scheme.Styles.FindLexStyle(name).ForeColor;

                    Assert.Equal(Style("Reswords"), Colour("class"));
                    Assert.Equal(Style("Strings"), Colour("\"world\""));
                    // the second line of a triple-quoted string, lexed in the state the first left
                    Assert.Equal(Style("Strings"), Colour("hello."));
                    Assert.Equal(Style("Comments"), Colour("# said"));
                    // names the parser's semantic model bound to a class or a method
                    Assert.Equal(Style("Types"), Colour("Greeter()"));
                    Assert.Equal(Style("Methods"), Colour("greet("));
                    Assert.NotEqual(Style("Reswords"), Style("Types"));

                    // The caret goes to the end and "obj." is typed there. Completion on '.' must
                    // then offer exactly greet, the one member of the class obj was bound to.
                    edit.Select(edit.TextLength, 0);
                    edit.SelectedText = "obj.";
                    edit.CodeCompletion('.');
                    Assert.True(edit.MemberListVisible);
                    Assert.Equal(new[] { "greet" }, edit.MemberList.Items.Cast<IListMember>().Select(p => p.Name));
                }
                finally
                {
                    // Editors are closed and both globals reset even when an assertion fails, so
                    // later Shell tests start clean.
                    editors.CloseAll();
                    Global.EditorManager = null;
                    Global.DockManager = null;
                }
            }
        }
    }
}
