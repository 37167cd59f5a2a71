// Stand-in for the editor framework's text editor control (Veldevik.Editor): a rich text box whose
// text a syntax parser reads. It colours the text by the parser's lexer styles and, when a code
// completion character is typed, shows what the parser's code completion offers: a member list to
// pick from, or the signatures of the call being typed.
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
        private readonly ToolStripDropDown dropDown = new ToolStripDropDown { AutoSize = false, Padding = Padding.Empty };
        private readonly ToolTip parameterTip = new ToolTip();
        private ISyntaxParser parser;
        private bool colouring;

        public SyntaxEdit()
        {
            MemberList = new ListBox { IntegralHeight = false, Size = new Size(220, 160) };
            MemberList.DoubleClick += (sender, e) => InsertSelectedMember();
            MemberList.KeyDown += MemberList_KeyDown;
            dropDown.Items.Add(new ToolStripControlHost(MemberList) { AutoSize = false, Size = MemberList.Size, Margin = Padding.Empty, Padding = Padding.Empty });
            dropDown.Size = MemberList.Size;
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
        /// The list the member list shows.
        /// </summary>
        public ListBox MemberList { get; }

        public bool MemberListVisible => dropDown.Visible;

        /// <summary>
        /// The signatures shown for the call being typed, empty when none.
        /// </summary>
        public string ParameterText { get; private set; } = string.Empty;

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

        protected override void OnTextChanged(EventArgs e)
        {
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

        private void ShowMembers(IListMembers members, int selIndex)
        {
            MemberList.BeginUpdate();
            MemberList.Items.Clear();
            for (int i = 0; i < members.Count; i++)
                MemberList.Items.Add(members[i]);
            MemberList.EndUpdate();
            if (MemberList.Items.Count > 0)
                MemberList.SelectedIndex = selIndex >= 0 && selIndex < MemberList.Items.Count ? selIndex : 0;
            Point caret = GetPositionFromCharIndex(SelectionStart);
            dropDown.Show(this, new Point(caret.X, caret.Y + Font.Height + 2));
            MemberList.Focus();
        }

        private void ShowParameters(IParameterInfo info)
        {
            var lines = new List<string>();
            for (int i = 0; i < info.Count; i++)
                lines.Add(info[i].Name + info[i].GetParamText(info.UseHtmlFormatting));
            ParameterText = string.Join(Environment.NewLine, lines);
            Point caret = GetPositionFromCharIndex(SelectionStart);
            parameterTip.Show(ParameterText, this, caret.X, caret.Y + Font.Height + 2, 5000);
        }

        private void MemberList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab)
            {
                InsertSelectedMember();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                dropDown.Close();
                Focus();
            }
        }

        /// <summary>
        /// Types the chosen member's name at the caret.
        /// </summary>
        private void InsertSelectedMember()
        {
            if (MemberList.SelectedItem is IListMember member)
                SelectedText = member.Name;
            dropDown.Close();
            Focus();
        }
    }
}
