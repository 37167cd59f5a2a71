/*
 * Drives the editor through the ribbon items it is given, as a user would: find, match case,
 * replace, replace all, go to line, undo, redo, save and reload. It also checks that the items are
 * enabled only while an editor is open. Each test writes one file, opens it through the editor
 * manager, and finds the single editor window the dock manager holds. The find form's private
 * controls are reached by field name through the support helper. Go To dialogs are answered ahead
 * of time, before the click that shows them.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrireTo.Docking.WinForms;
using BrireTo.Shared;
using BrireTo.Shared.UI.Components;
using DevExpress.XtraBars;
using Xunit;

namespace BrireTo.Tests.Shell
{
    /// <summary>
    /// The editor's Find, Replace and Go To items and Reload, through the editor manager with the
    /// ribbon items the main form gives it.
    /// </summary>
    [Collection("Shell")]
    public class EditorTests : IDisposable
    {
        private readonly Form host = new Form();
        private readonly EditorManager editors = new EditorManager();
        /// <summary>
        /// One ribbon item per EditorAction value, captioned with its name. An action's item is
        /// found by using the action's number as an index, so the values must run 0, 1, 2 and on
        /// with no gaps.
        /// </summary>
        private readonly BarButtonItem[] items = Enum.GetValues(typeof(EditorAction)).Cast<EditorAction>().Select(p => new BarButtonItem { Caption = p.ToString() }).ToArray();
        private readonly string file = Path.Combine(ShellTestSupport.NewTempFolder().FullName, "notes.txt");

        public EditorTests()
        {
            host.Show();
            Global.MainForm = host;
            Global.DockManager = new DockManager(host);
            Global.EditorManager = editors;
            // Pairs each item with the action of the same index, which is the same mapping Click
            // relies on.
            editors.Init(items.Select((p, i) => new EditorActionItem((EditorAction)i, p)).ToArray());
        }

        public void Dispose()
        {
            // Find forms left in Application.OpenForms would carry over into the next test, whose
            // Single lookup expects exactly one find form.
            foreach (var form in Application.OpenForms.OfType<FindReplaceForm>().ToArray())
                form.Dispose();
            Global.DockManager.CloseAll(true);
            host.Dispose();
            Global.MainForm = null;
            Global.DockManager = null;
        }

        private EditorWindow Open(string text)
        {
            File.WriteAllText(file, text);
            editors.Open(new FileInfo(file));
            // Single throws if no editor is open or more than one is, so each test opens only one
            // file.
            return Global.DockManager.GetDockControls().OfType<EditorWindow>().Single();
        }

        private void Click(EditorAction action)
        {
            // Fails with the action's name if the item is disabled, rather than clicking an item
            // that would do nothing.
            Assert.True(items[(int)action].Enabled, action + " is disabled");
            items[(int)action].PerformClick();
        }

        private static void Press(FindReplaceForm form, string button)
        {
            ShellTestSupport.GetField<Button>(form, button).PerformClick();
        }

        [Fact]
        public void FindsReplacesAndGoesToALineOfTheOpenFile()
        {
            EditorWindow editor = Open("alpha beta\nBeta gamma\nbeta\n");
            Click(EditorAction.Find);
            FindReplaceForm form = Application.OpenForms.OfType<FindReplaceForm>().Single();
            Assert.True(form.Visible);
            Assert.False(form.ReplaceMode);
            ShellTestSupport.GetField<TextBox>(form, "tbxFind").Text = "beta";
            // In "alpha beta\nBeta gamma\nbeta\n" the search ignores case, so it finds beta at 6
            // and then Beta at 11, just after the newline at 10. With Match Case on, the next
            // search skips to the lowercase beta at 22, and the one after wraps back to 6.
            Press(form, "btnFindNext");
            Assert.Equal(6, editor.TextBox.SelectionStart);
            Press(form, "btnFindNext");
            Assert.Equal(11, editor.TextBox.SelectionStart);
            ShellTestSupport.GetField<CheckBox>(form, "chbMatchCase").Checked = true;
            Press(form, "btnFindNext");
            Assert.Equal(22, editor.TextBox.SelectionStart);
            Press(form, "btnFindNext");
            Assert.Equal(6, editor.TextBox.SelectionStart);

            Click(EditorAction.Replace);
            Assert.True(form.ReplaceMode);
            ShellTestSupport.GetField<TextBox>(form, "tbxReplace").Text = "delta";
            // The selected beta at 6 becomes delta, which is one character longer, so the text
            // shifts by one and the next match is found at 23. Beta at 12 is still skipped because
            // Match Case stays on.
            Press(form, "btnReplace");
            Assert.Equal("alpha delta\nBeta gamma\nbeta\n", editor.TextBox.Text);
            Assert.Equal(23, editor.TextBox.SelectionStart);
            Press(form, "btnReplaceAll");
            Assert.Equal("alpha delta\nBeta gamma\ndelta\n", editor.TextBox.Text);
            // Only the lowercase beta at 23 is left to replace, so the count is 1.
            Assert.Equal("1 occurrence(s) replaced.", ShellTestSupport.GetField<Label>(form, "lblStatus").Text);
            Press(form, "btnFindNext");
            Assert.Equal("'beta' was not found.", ShellTestSupport.GetField<Label>(form, "lblStatus").Text);

            ShellTestSupport.Answer<GoToLineForm>(p => { p.Line = 3; p.DialogResult = DialogResult.OK; });
            Click(EditorAction.Goto);
            Assert.Equal(23, editor.TextBox.SelectionStart);
            Assert.Equal(0, editor.TextBox.SelectionLength);

            Click(EditorAction.Save);
            Assert.Equal("alpha delta\nBeta gamma\ndelta\n", File.ReadAllText(file));
        }

        [Fact]
        public void UndoAndRedoGiveBackTheTextAsItWasAndSaveThat()
        {
            EditorWindow editor = Open("one\ntwo\nthree\n");
            editor.TextBox.Select(3, 0);
            editor.TextBox.SelectedText = " // A1";
            // IndexOf("three") + 5 is the end of "three", so the second insert goes just before
            // the last newline.
            editor.TextBox.Select(editor.TextBox.Text.IndexOf("three") + 5, 0);
            editor.TextBox.SelectedText = " // XY";
            // Each SelectedText assignment is its own undo step. The first Undo removes only " //
            // XY", the second removes " // A1", and Redo brings back " // A1".
            Click(EditorAction.Undo);
            Assert.Equal("one // A1\ntwo\nthree\n", editor.TextBox.Text);
            Click(EditorAction.Undo);
            Assert.Equal("one\ntwo\nthree\n", editor.TextBox.Text);
            Click(EditorAction.Redo);
            Assert.Equal("one // A1\ntwo\nthree\n", editor.TextBox.Text);
            Click(EditorAction.Save);
            Assert.Equal("one // A1\ntwo\nthree\n", File.ReadAllText(file));
        }

        [Fact]
        public void TheEditorHasTheKeysAgainOnceFindIsClosed()
        {
            EditorWindow editor = Open("alpha beta\n");
            Click(EditorAction.Find);
            FindReplaceForm form = Application.OpenForms.OfType<FindReplaceForm>().Single();
            ShellTestSupport.GetField<TextBox>(form, "tbxFind").Text = "beta";
            Press(form, "btnFindNext");
            // Find Next leaves focus in the find form, so the editor has no focus until that form
            // is closed.
            Assert.False(editor.TextBox.Focused);
            form.Close();
            Assert.False(form.Visible);
            Assert.True(editor.TextBox.Focused);
        }

        [Fact]
        public void AReplaceOfTextNotSelectedOnlyFindsItAndGoToCancelledStays()
        {
            EditorWindow editor = Open("one two\ntwo\n");
            editor.TextBox.Select(0, 3);
            // With "one" selected, Replace leaves the text unchanged. It returns true and selects
            // the next "two", at 4.
            Assert.True(editor.Replace("two", "2", true));
            Assert.Equal("one two\ntwo\n", editor.TextBox.Text);
            Assert.Equal(4, editor.TextBox.SelectionStart);
            // When nothing matches, the count stays 0 and the editor is not marked as modified.
            Assert.Equal(0, editor.ReplaceAll("three", "3", false));
            Assert.False(editor.TextBox.Modified);

            ShellTestSupport.Answer<GoToLineForm>(p => { p.Line = 2; p.DialogResult = DialogResult.Cancel; });
            Click(EditorAction.Goto);
            // A cancelled Go To leaves the caret where the find put it.
            Assert.Equal(4, editor.TextBox.SelectionStart);
        }

        [Fact]
        public void AFileChangedOnDiskAndReloadedShowsTheNewText()
        {
            EditorWindow editor = Open("old text\n");
            File.WriteAllText(file, "new text\nsecond line\n");
            // Reload reads the file again into the open editor, and the reloaded text counts as
            // unmodified.
            Global.EditorManager.Reload(new FileInfo(file));
            Assert.Equal("new text\nsecond line\n", editor.TextBox.Text);
            Assert.False(editor.TextBox.Modified);
        }

        [Fact]
        public void TheEditItemsAreEnabledOnlyWhileAnEditorIsOpen()
        {
            // Before any file is opened, every item is disabled. Opening an editor enables them
            // all, and closing it disables them again.
            Assert.All(items, p => Assert.False(p.Enabled));
            EditorWindow editor = Open("text\n");
            Assert.All(items, p => Assert.True(p.Enabled));
            editor.Close(true);
            Assert.All(items, p => Assert.False(p.Enabled));
        }
    }
}
