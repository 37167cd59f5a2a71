/*
 * A list dialog for picking several instruments. Instruments must be set first: the list shows
 * their symbols in array order, and both selection properties map list indices to positions in
 * that array.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BrireTo.Controls.Instruments
{
    /// <summary>
    /// Picks instruments of a list; the ones given as SelectedInstruments start selected.
    /// </summary>
    class InstrumentSelectorDialog : Form
    {
        private readonly ListBox lbxInstruments = new ListBox { SelectionMode = SelectionMode.MultiExtended };
        private Instrument[] instruments = new Instrument[0];

        public InstrumentSelectorDialog()
        {
            Text = "Select Instruments";
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(260, 300);

            lbxInstruments.SetBounds(10, 10, 240, 245);
            Controls.Add(lbxInstruments);
            BrireTo.Controls.DialogControls.AddButtons(this, 260, 265);
        }

        public Instrument[] Instruments
        {
            get { return instruments; }
            set
            {
                instruments = value;
                lbxInstruments.Items.Clear();
                foreach (var instrument in instruments)
                    lbxInstruments.Items.Add(instrument.Symbol);
            }
        }

        public Instrument[] SelectedInstruments
        {
            // Selected rows map back by index, so the result follows list order, not the order in
            // which rows were picked.
            get { return lbxInstruments.SelectedIndices.Cast<int>().Select(i => instruments[i]).ToArray(); }
            set
            {
                lbxInstruments.ClearSelected();
                // Instruments that are not in the list are skipped. Array.IndexOf matches by
                // Equals and selects the first equal entry.
                foreach (var instrument in value)
                {
                    int index = Array.IndexOf(instruments, instrument);
                    if (index >= 0)
                        lbxInstruments.SetSelected(index, true);
                }
            }
        }
    }
}
