// Stand-in for the editor framework's text editor control (Veldevik.Editor): a rich text box whose
// text a syntax parser reads. It colours the text by the parser's lexer styles and, when a code
// completion character is typed, shows what the parser's code completion offers: a member list to
// pick from, or the signatures of the call being typed. It keeps its own undo and redo of the text.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Veldevik.Syntax;
using Veldevik.Syntax.CodeCompletion;
using Veldevik.Syntax.Lexer;

namespace Veldevik.Editor
{
    public class SyntaxEdit : RichTextBox
    {
        private ISyntaxParser parser;
        private bool colouring;
        private readonly Stack<string> undo = new Stack<string>(), redo = new Stack<string>();
        private string shown = string.Empty;
        private int typedAt = -1;

        public SyntaxEdit()
        {
            MemberList = new ListBox { IntegralHeight = false, Size = new Size(220, 160), Visible = false };
            MemberList.DoubleClick += (sender, e) => InsertSelectedMember();
            // Drawn as GDI+ draws it: under Mono the text renderer leaves this bordered label empty.
            ParameterTip = new Label { AutoSize = true, BorderStyle = BorderStyle.FixedSingle, BackColor = SystemColors.Info, Visible = false, UseCompatibleTextRendering = true };
        }

        /// <summary>
        /// The parser behind the text, or null for plain text.
        /// </summary>
        public ISyntaxParser Parser
        {
            get { return parser; }
            set
            {
                parser = value;
                Colorize();
            }
        }

        /// <summary>
        /// The member list, shown over the editor below the caret; the keys stay with the editor.
        /// </summary>
        public ListBox MemberList { get; }

        public bool MemberListVisible => MemberList.Visible;

        /// <summary>
        /// The signatures of the call being typed, shown below the caret.
        /// </summary>
        public Label ParameterTip { get; }

        /// <summary>
        /// Parses the text again and colours every token by its lexer style.
        /// </summary>
        public void Colorize()
        {
            if (parser == null || colouring)
                return;
            colouring = true;
            int start = SelectionStart, length = SelectionLength;
            try
            {
                parser.Text = Text;
                parser.ReparseText();
                ILexStyles styles = parser.Scheme.Styles;
                string[] lines = Lines;
                int offset = 0, state = 0;
                for (int i = 0; i < lines.Length; i++)
                {
                    foreach (LexToken token in parser.LexLine(i, lines[i], ref state))
                    {
                        ILexStyle style = token.Style >= 0 && token.Style < styles.Count ? styles[token.Style] : null;
                        Select(offset + token.Start, token.Length);
                        SelectionColor = style != null ? style.ForeColor : ForeColor;
                    }
                    offset += lines[i].Length + 1;
                }
            }
            finally
            {
                Select(start, length);
                colouring = false;
            }
        }

        /// <summary>
        /// Asks the parser for the completion the typed character calls for at the caret and shows it.
        /// </summary>
        public void CodeCompletion(char ch)
        {
            if (parser == null)
                return;
            CodeCompletionType type = parser.GetCompletionType(ch);
            if (type == CodeCompletionType.None)
                return;
            int line = GetLineFromCharIndex(SelectionStart);
            var position = new Point(SelectionStart - GetFirstCharIndexFromLine(line), line);
            parser.Text = Text;
            var e = new CodeCompletionArgs { CompletionType = type, NeedReparse = true };
            parser.CodeCompletion(line < Lines.Length ? Lines[line] : string.Empty, null, position, e);
            if (!e.NeedShow)
                return;
            if (e.Provider is IParameterInfo info)
                ShowParameters(info);
            else if (e.Provider is IListMembers members)
                ShowMembers(members, e.SelIndex);
        }

        /// <summary>
        /// Text set anew (a file read) starts the undo history afresh.
        /// </summary>
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; undo.Clear(); redo.Clear(); }
        }

        /// <summary>
        /// Takes back the last edit (characters typed in a row are one edit).
        /// </summary>
        public new void Undo() => Restore(undo, redo);

        /// <summary>
        /// Puts back the last edit undone.
        /// </summary>
        public new void Redo() => Restore(redo, undo);

        private void Restore(Stack<string> from, Stack<string> to)
        {
            if (from.Count == 0)
                return;
            string text = from.Pop(), current = Text;
            to.Push(current);
            shown = text;
            base.Text = text;
            int at = 0;
            while (at < text.Length && at < current.Length && text[at] == current[at])
                at++;
            Select(at, 0);
            ScrollToCaret();
            typedAt = -1;
            Modified = true;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            string text = Text;
            if (text != shown)
            {
                bool typed = text.Length == shown.Length + 1;
                if (!typed || SelectionStart != typedAt + 1)
                    undo.Push(shown);
                redo.Clear();
                typedAt = typed ? SelectionStart : -1;
                shown = text;
            }
            base.OnTextChanged(e);
            Colorize();
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!e.Handled && parser != null && parser.CodeCompletionChars.Contains(e.KeyChar))
            {
                // the character is in the text once the key press is through
                char ch = e.KeyChar;
                BeginInvoke(new Action(() => CodeCompletion(ch)));
            }
        }

        /// <summary>
        /// While the member list shows, the arrows move in it, Enter or Tab types the chosen member
        /// and Escape closes it; Escape also closes the signatures.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (MemberList.Visible && MemberList.Items.Count > 0)
            {
                switch (e.KeyCode)
                {
                    case Keys.Down:
                    case Keys.Up:
                        int index = MemberList.SelectedIndex + (e.KeyCode == Keys.Down ? 1 : -1);
                        MemberList.SelectedIndex = Math.Max(0, Math.Min(MemberList.Items.Count - 1, index));
                        e.Handled = e.SuppressKeyPress = true;
                        return;
                    case Keys.Enter:
                    case Keys.Tab:
                        InsertSelectedMember();
                        e.Handled = e.SuppressKeyPress = true;
                        return;
                }
            }
            if (e.KeyCode == Keys.Escape)
                HidePopups();
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Ctrl+Z and Ctrl+Y undo and redo through the editor's own history.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.Control | Keys.Z))
                Undo();
            else if (keyData == (Keys.Control | Keys.Y))
                Redo();
            else
                return base.ProcessCmdKey(ref msg, keyData);
            return true;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            HidePopups();
            base.OnMouseDown(e);
        }

        private void ShowMembers(IListMembers members, int selIndex)
        {
            MemberList.BeginUpdate();
            MemberList.Items.Clear();
            for (int i = 0; i < members.Count; i++)
                MemberList.Items.Add(members[i]);
            MemberList.EndUpdate();
            MemberList.SelectedIndex = selIndex >= 0 && selIndex < MemberList.Items.Count ? selIndex : 0;
            ShowBelowCaret(MemberList);
        }

        private void ShowParameters(IParameterInfo info)
        {
            var lines = new List<string>();
            for (int i = 0; i < info.Count; i++)
                lines.Add(info[i].Name + info[i].GetParamText(info.UseHtmlFormatting));
            ParameterTip.Text = string.Join(Environment.NewLine, lines);
            ShowBelowCaret(ParameterTip);
        }

        /// <summary>
        /// Shows the control over the editor, on the editor's parent, below the caret.
        /// </summary>
        private void ShowBelowCaret(Control control)
        {
            HidePopups();
            if (Parent == null)
                return;
            if (control.Parent != Parent)
                Parent.Controls.Add(control);
            Point caret = GetPositionFromCharIndex(SelectionStart);
            control.Location = Parent.PointToClient(PointToScreen(new Point(caret.X, caret.Y + Font.Height + 2)));
            control.Visible = true;
            control.BringToFront();
        }

        private void HidePopups()
        {
            MemberList.Visible = false;
            ParameterTip.Visible = false;
        }

        /// <summary>
        /// Types the chosen member's name at the caret.
        /// </summary>
        private void InsertSelectedMember()
        {
            if (MemberList.SelectedItem is IListMember member)
                SelectedText = member.Name;
            HidePopups();
            Focus();
        }
    }
}
