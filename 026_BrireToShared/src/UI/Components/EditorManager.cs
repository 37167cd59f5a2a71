using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using BrireTo.Docking.WinForms;
using Veldevik.Editor;
using Veldevik.Syntax.Parsers.Python;

namespace BrireTo.Shared.UI.Components
{
    /// <summary>
    /// The edit commands of the main form's ribbon.
    /// </summary>
    public enum EditorAction
    {
        Save,
        Undo,
        Redo,
        Cut,
        Copy,
        Paste,
        Find,
        Replace,
        Goto
    }

    /// <summary>
    /// A ribbon item and the edit command it stands for.
    /// </summary>
    public class EditorActionItem
    {
        public EditorActionItem(EditorAction action, BarItem item)
        {
            Action = action;
            Item = item;
        }

        public EditorAction Action { get; private set; }
        public BarItem Item { get; private set; }
    }

    /// <summary>
    /// The code editors: one document window per open file (EditorWindow). The ribbon's edit
    /// items act on the editor last focused and are enabled only while one is open. Find and Replace
    /// open the Find window beside the editors, Go To asks for a line.
    /// </summary>
    public class EditorManager : IEditorManager
    {
        private readonly List<EditorWindow> editors = new List<EditorWindow>();
        private EditorActionItem[] items = new EditorActionItem[0];
        private EditorWindow active;
        private FindReplaceForm findForm;

        public void Init(EditorActionItem[] items)
        {
            this.items = items;
            foreach (EditorActionItem item in items)
            {
                EditorAction action = item.Action;
                item.Item.ItemClick += (sender, e) => Execute(action);
            }
            UpdateItems();
        }

        public void Open(FileInfo file)
        {
            var editor = (EditorWindow)Global.DockManager.Open(typeof(EditorWindow), file.FullName);
            if (!editors.Contains(editor))
            {
                editors.Add(editor);
                editor.Load(file);
                editor.Activated += (sender, e) => { active = (EditorWindow)sender; UpdateItems(); };
                editor.Closed += (sender, e) => { editors.Remove((EditorWindow)sender); if (active == sender) active = editors.LastOrDefault(); UpdateItems(); };
            }
            active = editor;
            UpdateItems();
        }

        public void SaveAll()
        {
            foreach (EditorWindow editor in editors.ToArray())
                editor.Save();
        }

        public void CloseAll()
        {
            foreach (EditorWindow editor in editors.ToArray())
                editor.Close(true);
        }

        /// <summary>
        /// Reads a file again that changed on disk, if it is open.
        /// </summary>
        public void Reload(FileInfo file)
        {
            foreach (EditorWindow editor in editors.Where(p => string.Equals(p.File.FullName, file.FullName, StringComparison.OrdinalIgnoreCase)))
                editor.Load(file);
        }

        private void Execute(EditorAction action)
        {
            if (active == null)
                return;
            switch (action)
            {
                case EditorAction.Save: active.Save(); break;
                case EditorAction.Undo: active.TextBox.Undo(); break;
                case EditorAction.Redo: active.TextBox.Redo(); break;
                case EditorAction.Cut: active.TextBox.Cut(); break;
                case EditorAction.Copy: active.TextBox.Copy(); break;
                case EditorAction.Paste: active.TextBox.Paste(); break;
                case EditorAction.Find:
                case EditorAction.Replace: ShowFind(action == EditorAction.Replace); break;
                case EditorAction.Goto: GoTo(); break;
            }
        }

        private void ShowFind(bool replace)
        {
            if (findForm == null || findForm.IsDisposed)
                findForm = new FindReplaceForm(() => active);
            findForm.ReplaceMode = replace;
            if (!findForm.Visible)
                findForm.Show(Global.MainForm);
            findForm.Activate();
        }

        private void GoTo()
        {
            SyntaxEdit textBox = active.TextBox;
            using (var form = new GoToLineForm(textBox.GetLineFromCharIndex(textBox.SelectionStart) + 1, textBox.Lines.Length))
            {
                if (form.ShowDialog(Global.MainForm) == DialogResult.OK)
                    active.GoToLine(form.Line);
            }
        }

        private void UpdateItems()
        {
            foreach (EditorActionItem item in items)
                item.Item.Enabled = active != null;
        }
    }

    /// <summary>
    /// A document window editing one text file (its key is the file's path). A Python file is
    /// edited with the Python parser behind it: coloured by its lexer and with its code completion.
    /// </summary>
    public class EditorWindow : DockControl
    {
        public EditorWindow()
        {
            TextBox = new SyntaxEdit { Dock = DockStyle.Fill, AcceptsTab = true, WordWrap = false, HideSelection = false, Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F) };
            TextBox.Enter += (sender, e) => Activated?.Invoke(this, EventArgs.Empty);
            Controls.Add(TextBox);
            Control = TextBox;
            InitialDockLocation = DockingStyle.Fill;
            PersistState = false;
        }

        public event EventHandler Activated;
        public event EventHandler Closed;

        public SyntaxEdit TextBox { get; private set; }
        public FileInfo File { get; private set; }

        public void Load(FileInfo file)
        {
            File = file;
            Text = file.Name;
            if (Panel != null)
                Panel.Text = file.Name;
            TextBox.Parser = string.Equals(file.Extension, ".py", StringComparison.OrdinalIgnoreCase) ? new PythonParser { FileName = file.FullName } : null;
            TextBox.Text = System.IO.File.ReadAllText(file.FullName);
            TextBox.Modified = false;
        }

        public void Save()
        {
            if (File == null || !TextBox.Modified)
                return;
            System.IO.File.WriteAllText(File.FullName, TextBox.Text);
            TextBox.Modified = false;
        }

        /// <summary>
        /// Selects the next occurrence of the text after the selection, going on from the top
        /// when none follows; false if the text has none.
        /// </summary>
        public bool FindNext(string text, bool matchCase)
        {
            StringComparison comparison = matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            string all = TextBox.Text;
            int start = Math.Min(TextBox.SelectionStart + TextBox.SelectionLength, all.Length);
            int index = all.IndexOf(text, start, comparison);
            if (index < 0)
                index = all.IndexOf(text, 0, comparison);
            if (index < 0)
                return false;
            TextBox.Select(index, text.Length);
            TextBox.ScrollToCaret();
            return true;
        }

        /// <summary>
        /// Replaces the selection if it is the text sought, then selects the next occurrence.
        /// </summary>
        public bool Replace(string text, string replacement, bool matchCase)
        {
            if (string.Equals(TextBox.SelectedText, text, matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase))
            {
                TextBox.SelectedText = replacement;
                TextBox.Modified = true;
            }
            return FindNext(text, matchCase);
        }

        /// <summary>
        /// Replaces every occurrence of the text and returns how many there were.
        /// </summary>
        public int ReplaceAll(string text, string replacement, bool matchCase)
        {
            StringComparison comparison = matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            int count = 0;
            for (int index = TextBox.Text.IndexOf(text, comparison); index >= 0; index = TextBox.Text.IndexOf(text, index + replacement.Length, comparison))
            {
                TextBox.Select(index, text.Length);
                TextBox.SelectedText = replacement;
                count++;
            }
            if (count > 0)
                TextBox.Modified = true;
            return count;
        }

        /// <summary>
        /// Puts the caret at the start of a line (counted from 1) and scrolls to it.
        /// </summary>
        public void GoToLine(int line)
        {
            TextBox.Select(TextBox.GetFirstCharIndexFromLine(Math.Max(0, Math.Min(line, TextBox.Lines.Length) - 1)), 0);
            TextBox.ScrollToCaret();
            TextBox.Focus();
        }

        protected override void OnClosing()
        {
            Closed?.Invoke(this, EventArgs.Empty);
            base.OnClosing();
        }
    }
}
