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
    /// items act on the editor last focused and are enabled only while one is open; Find, Replace
    /// and Go To wait for the code editor of a later part and stay disabled.
    /// </summary>
    public class EditorManager : IEditorManager
    {
        private readonly List<EditorWindow> editors = new List<EditorWindow>();
        private EditorActionItem[] items = new EditorActionItem[0];
        private EditorWindow active;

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
            }
        }

        private void UpdateItems()
        {
            foreach (EditorActionItem item in items)
            {
                bool plainText = item.Action != EditorAction.Find && item.Action != EditorAction.Replace && item.Action != EditorAction.Goto;
                item.Item.Enabled = active != null && plainText;
            }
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
            TextBox = new SyntaxEdit { Dock = DockStyle.Fill, AcceptsTab = true, WordWrap = false, Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F) };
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

        protected override void OnClosing()
        {
            Closed?.Invoke(this, EventArgs.Empty);
            base.OnClosing();
        }
    }
}
