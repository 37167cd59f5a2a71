/*
 * Dockable window that lists build errors and warnings, one row per CompilerError showing its
 * kind, code, text, file name, line and column. SetErrors replaces the whole list and ClearErrors
 * empties it.
 */
using System.CodeDom.Compiler;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;

namespace BrireTo.Shared
{
    /// <summary>
    /// The errors and warnings of the last build (see ToolWindowManager.SetErrors).
    /// </summary>
    public class ErrorListWindow : DockWindow
    {
        private ListView listView;

        public ErrorListWindow()
        {
            InitializeComponent();
        }

        public void ClearErrors()
        {
            listView.Items.Clear();
        }

        public void SetErrors(CompilerErrorCollection errors)
        {
            // BeginUpdate and EndUpdate hold redrawing until all rows are added.
            listView.BeginUpdate();
            listView.Items.Clear();
            foreach (CompilerError error in errors)
            {
                // Only the file part of the path is shown; an error with no file gets an empty
                // cell.
                listView.Items.Add(new ListViewItem(new[]
                {
                    error.IsWarning ? "Warning" : "Error",
                    error.ErrorNumber,
                    error.ErrorText,
                    string.IsNullOrEmpty(error.FileName) ? string.Empty : Path.GetFileName(error.FileName),
                    error.Line.ToString(),
                    error.Column.ToString()
                }));
            }
            listView.EndUpdate();
        }

        private void InitializeComponent()
        {
            this.listView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, Name = "listView" };
            foreach (var column in new[] { "", "Code", "Description", "File", "Line", "Column" })
                this.listView.Columns.Add(column, column == "Description" ? 400 : 60);
            this.SuspendLayout();
            this.Controls.Add(this.listView);
            this.Control = this.listView;
            this.ImageOptions.SvgImage = global::BrireTo.Shared.Properties.Resources.exclamation_thick_yellow;
            this.InitialDockLocation = DockingStyle.Bottom;
            this.Size = new System.Drawing.Size(600, 200);
            this.Text = "Error List";
            this.ResumeLayout(false);
        }
    }
}
