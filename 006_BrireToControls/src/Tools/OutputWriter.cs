/*
 * Sends text written through a StringWriter into a TextBox instead of the writer's own buffer.
 * Each Write overload converts its value with ToString, using the current culture, and passes it
 * to Add. Each WriteLine overload goes through AddLine, which adds Environment.NewLine first. Add
 * runs the append on the text box's thread when the caller is on another one.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace BrireTo.Controls.Tools
{
    internal class OutputWriter : StringWriter
    {
        private TextBox textBox;

        public OutputWriter(TextBox textBox)
        {
            this.textBox = textBox;
        }

        public override void Write(bool value)
        {
            Add(value.ToString());
        }

        public override void Write(char value)
        {
            Add(value.ToString());
        }

        public override void Write(char[] buffer)
        {
            // The char array becomes a string and goes through the Write(string) override; a null
            // array gives an empty string.
            Write(new string(buffer));
        }

        public override void Write(decimal value)
        {
            Add(value.ToString());
        }

        public override void Write(double value)
        {
            Add(value.ToString());
        }

        public override void Write(float value)
        {
            Add(value.ToString());
        }

        public override void Write(int value)
        {
            Add(value.ToString());
        }

        public override void Write(long value)
        {
            Add(value.ToString());
        }

        public override void Write(string value)
        {
            Add(value);
        }

        public override void Write(uint value)
        {
            Add(value.ToString());
        }

        public override void Write(ulong value)
        {
            Add(value.ToString());
        }

        public override void WriteLine()
        {
            // A bare WriteLine appends only the newline.
            AddLine(String.Empty);
        }

        public override void WriteLine(bool value)
        {
            AddLine(value.ToString());
        }

        public override void WriteLine(char value)
        {
            AddLine(value.ToString());
        }

        public override void WriteLine(decimal value)
        {
            AddLine(value.ToString());
        }

        public override void WriteLine(double value)
        {
            AddLine(value.ToString());
        }

        public override void WriteLine(float value)
        {
            AddLine(value.ToString());
        }

        public override void WriteLine(int value)
        {
            AddLine(value.ToString());
        }

        public override void WriteLine(long value)
        {
            AddLine(value.ToString());
        }

        public override void WriteLine(uint value)
        {
            AddLine(value.ToString());
        }

        public override void WriteLine(ulong value)
        {
            AddLine(value.ToString());
        }

        public override void WriteLine(string value)
        {
            AddLine(value);
        }

        /// <summary>
        /// All overridden writes end here, so this is the single place text reaches the text box.
        /// </summary>
        private void Add(string line)
        {
            Action action = new Action(() =>
            {
                // Any exception from AppendText is swallowed, so a write never throws to its
                // caller.
                try { textBox.AppendText(line); }
                catch { }
            });

            // Invoke waits until the UI thread has run the append, so a caller's writes appear in
            // the order made.
            if (textBox.InvokeRequired)
                textBox.Invoke(action);
            else
                action.Invoke();
        }

        private void AddLine(string line)
        {
            // Example: WriteLine(42) calls AddLine("42"), which appends "42" followed by
            // Environment.NewLine.
            Add(String.Format("{0}{1}", line, Environment.NewLine));
        }
    }
}
