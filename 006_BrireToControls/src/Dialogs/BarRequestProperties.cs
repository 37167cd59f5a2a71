/*
 * A fixed-size dialog that asks for a bar type and a bar size, with its buttons added by
 * DialogControls.AddButtons. Callers read BarType and BarSize once it closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrireTo.Controls
{
    /// <summary>
    /// Asks for the bar type and size of a new bar request (Time bars of 60 seconds to start with).
    /// </summary>
    class BarRequestProperties : Form
    {
        private readonly ComboBox cbxBarType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        /// <summary>
        /// The minimum of 1 means a zero or negative bar size cannot be entered.
        /// </summary>
        private readonly NumericUpDown nudBarSize = new NumericUpDown { Minimum = 1, Maximum = long.MaxValue, Value = 60 };

        public BarRequestProperties()
        {
            Text = "Bar Request";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(260, 110);

            Controls.Add(new Label { Text = "Bar type", Location = new Point(10, 14), AutoSize = true });
            Controls.Add(new Label { Text = "Bar size", Location = new Point(10, 44), AutoSize = true });
            cbxBarType.SetBounds(70, 10, 180, 20);
            nudBarSize.SetBounds(70, 40, 180, 20);
            foreach (BarType barType in Enum.GetValues(typeof(BarType)))
            {
                // Enum.GetValues returns a value once for every name that shares it, and the
                // Contains check lists it only once.
                if (!cbxBarType.Items.Contains(barType))
                    cbxBarType.Items.Add(barType);
            }
            cbxBarType.SelectedItem = BarType.Time;
            Controls.Add(cbxBarType);
            Controls.Add(nudBarSize);
            DialogControls.AddButtons(this, 260, 75);
        }

        public BarType BarType => (BarType)cbxBarType.SelectedItem;

        /// <summary>
        /// With no decimal places set, the control holds whole numbers, so the cast to long keeps
        /// the value.
        /// </summary>
        public long BarSize => (long)nudBarSize.Value;
    }
}
