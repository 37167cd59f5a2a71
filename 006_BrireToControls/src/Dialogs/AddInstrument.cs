using System.Drawing;
using System.Windows.Forms;

namespace BrireTo.Controls
{
    /// <summary>
    /// Asks for the symbol of an instrument to add (to a bar request, to the instruments).
    /// </summary>
    class AddInstrument : Form
    {
        private readonly TextBox tbxSymbol = new TextBox();

        public AddInstrument()
        {
            Text = "Add Instrument";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(260, 80);

            Controls.Add(new Label { Text = "Symbol", Location = new Point(10, 14), AutoSize = true });
            tbxSymbol.SetBounds(70, 10, 180, 20);
            Controls.Add(tbxSymbol);
            DialogControls.AddButtons(this, 260, 45);
        }

        public string Symbol => tbxSymbol.Text.Trim();
    }

    /// <summary>
    /// The OK and Cancel buttons of the scenario editor's dialogs.
    /// </summary>
    static class DialogControls
    {
        public static void AddButtons(Form form, int width, int top)
        {
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.SetBounds(width - 170, top, 75, 25);
            cancel.SetBounds(width - 85, top, 75, 25);
            form.Controls.Add(ok);
            form.Controls.Add(cancel);
            form.AcceptButton = ok;
            form.CancelButton = cancel;
        }
    }
}
