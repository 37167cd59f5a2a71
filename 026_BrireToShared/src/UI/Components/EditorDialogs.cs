using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrireTo.Shared.UI.Components
{
    /// <summary>
    /// The Find and Replace window of the ribbon's edit items: it stays open beside the editors and
    /// acts on the editor last focused. In Find mode the replace box and buttons are hidden.
    /// </summary>
    public class FindReplaceForm : Form
    {
        private readonly Func<EditorWindow> editor;
        private readonly TextBox tbxFind = new TextBox { Location = new Point(100, 12), Size = new Size(220, 22) };
        private readonly Label lblReplace = new Label { Text = "Replace with:", Location = new Point(12, 45), AutoSize = true };
        private readonly TextBox tbxReplace = new TextBox { Location = new Point(100, 42), Size = new Size(220, 22) };
        private readonly CheckBox chbMatchCase = new CheckBox { Text = "Match case", Location = new Point(12, 75), AutoSize = true };
        private readonly Button btnFindNext = new Button { Text = "Find Next", Location = new Point(330, 10), Size = new Size(90, 25) };
        private readonly Button btnReplace = new Button { Text = "Replace", Location = new Point(330, 40), Size = new Size(90, 25) };
        private readonly Button btnReplaceAll = new Button { Text = "Replace All", Location = new Point(330, 70), Size = new Size(90, 25) };
        private readonly Label lblStatus = new Label { Location = new Point(12, 105), Size = new Size(408, 20) };

        public FindReplaceForm(Func<EditorWindow> editor)
        {
            this.editor = editor;
            Controls.AddRange(new Control[] { new Label { Text = "Find what:", Location = new Point(12, 15), AutoSize = true }, tbxFind, lblReplace, tbxReplace, chbMatchCase, btnFindNext, btnReplace, btnReplaceAll, lblStatus });
            btnFindNext.Click += (sender, e) => Act(p => Report(p.FindNext(tbxFind.Text, chbMatchCase.Checked)));
            btnReplace.Click += (sender, e) => Act(p => Report(p.Replace(tbxFind.Text, tbxReplace.Text, chbMatchCase.Checked)));
            btnReplaceAll.Click += (sender, e) => Act(p => lblStatus.Text = $"{p.ReplaceAll(tbxFind.Text, tbxReplace.Text, chbMatchCase.Checked)} occurrence(s) replaced.");
            AcceptButton = btnFindNext;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(432, 130);
        }

        /// <summary>
        /// Shows the replace box and buttons (Replace) or hides them (Find).
        /// </summary>
        public bool ReplaceMode
        {
            get { return tbxReplace.Visible; }
            set
            {
                lblReplace.Visible = tbxReplace.Visible = btnReplace.Visible = btnReplaceAll.Visible = value;
                Text = value ? "Replace" : "Find";
            }
        }

        private void Act(Action<EditorWindow> action)
        {
            EditorWindow window = editor();
            if (window != null && tbxFind.Text.Length > 0)
                action(window);
        }

        private void Report(bool found)
        {
            lblStatus.Text = found ? string.Empty : $"'{tbxFind.Text}' was not found.";
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Closed by the user it only hides, so the next Find opens it with the last text, and
            // gives the keys back to the editor (under Mono the hidden window would keep them).
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
                editor()?.TextBox.Focus();
            }
            base.OnFormClosing(e);
        }
    }

    /// <summary>
    /// Asks for the line to go to, from 1 to the editor's last line.
    /// </summary>
    public class GoToLineForm : Form
    {
        private readonly NumericUpDown nudLine = new NumericUpDown { Location = new Point(12, 32), Size = new Size(260, 22), Minimum = 1 };

        public GoToLineForm(int current, int count)
        {
            Text = "Go To Line";
            nudLine.Maximum = Math.Max(1, count);
            nudLine.Value = Math.Min(Math.Max(1, current), nudLine.Maximum);
            var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(116, 64), Size = new Size(75, 25) };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(197, 64), Size = new Size(75, 25) };
            Controls.AddRange(new Control[] { new Label { Text = $"Line number (1 - {count}):", Location = new Point(12, 12), AutoSize = true }, nudLine, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(284, 100);
        }

        public int Line
        {
            get { return (int)nudLine.Value; }
            set { nudLine.Value = value; }
        }
    }
}
