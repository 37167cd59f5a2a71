using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BrireTo.Controls.Tools
{
    /// <summary>
    /// The program's console output (what strategies and the framework write with Console):
    /// while the control is open, Console.Out writes into its text box.
    /// </summary>
    public class Output : FrameworkControl
    {
        private readonly TextBox textBox;
        private TextWriter previousOut;

        public Output()
        {
            textBox = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Font = new Font(FontFamily.GenericMonospace, 8.25F), BackColor = SystemColors.Window };
            var menu = new ContextMenuStrip();
            menu.Items.Add("Clear", null, (s, e) => ClearOutput());
            textBox.ContextMenuStrip = menu;
            Controls.Add(textBox);
        }

        protected override void OnInit()
        {
            previousOut = Console.Out;
            Console.SetOut(new OutputWriter(textBox));
        }

        protected override void OnClosing(CancelEventArgs args)
        {
            if (previousOut != null)
                Console.SetOut(previousOut);
        }

        public void ClearOutput()
        {
            textBox.Clear();
        }

        /// <summary>
        /// Keeps the last line in view.
        /// </summary>
        public void UpdateGUI()
        {
            if (framework == null)
                Init(null, null);
            if (textBox.TextLength > 0 && textBox.SelectionStart != textBox.TextLength)
            {
                textBox.SelectionStart = textBox.TextLength;
                textBox.ScrollToCaret();
            }
        }
    }
}
