/*
 * Edits a snapshot as a type picked from a list of names plus free text. The combo lists the known
 * snapshot types ordered by type number. OnInit selects the object's type, or the first type when
 * the object is not a snapshot. GetDataObject builds a new snapshot from the choice and the text.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace BrireTo.Controls.Data
{
    /// <summary>
    /// A snapshot: its kind (chosen by name) and its values as text.
    /// </summary>
    internal class SnapshotEditor : DataObjectEditor
    {
        private readonly ComboBoxEdit cbxType = new ComboBoxEdit { Dock = DockStyle.Top };
        private readonly MemoEdit tbxData = new MemoEdit { Dock = DockStyle.Fill };

        public SnapshotEditor()
        {
            foreach (var type in SnapshotType.GetTypeNames().OrderBy(p => p.Key))
                cbxType.Properties.Items.Add(new TypeItem(type.Key, type.Value));
            Controls.Add(tbxData);
            Controls.Add(cbxType);
            tbxData.BringToFront();
            cbxType.BringToFront();
            ClientSize = new System.Drawing.Size(381, 260);
        }

        protected override string ObjectName => "Snapshot";

        protected override void OnInit(DataObject dataObject, int decimalPlaces)
        {
            if (dataObject is Snapshot snapshot)
            {
                providerId = snapshot.ProviderId;
                // Convert.ToString turns null data into an empty memo.
                tbxData.Text = Convert.ToString(snapshot.Data);
                // A type missing from the list leaves nothing selected, and GetDataObject then
                // writes type 0.
                cbxType.SelectedItem = cbxType.Properties.Items.Cast<TypeItem>().FirstOrDefault(p => p.Type == snapshot.SnapshotType);
            }
            else if (cbxType.Properties.Items.Count > 0)
                cbxType.SelectedIndex = 0;
        }

        public override DataObject GetDataObject()
        {
            byte type = (cbxType.SelectedItem as TypeItem)?.Type ?? 0;
            return new Snapshot(dtpDateTime.DateTime, providerId, instrumentId, type, tbxData.Text);
        }

        /// <summary>
        /// Pairs a type number with its name; ToString supplies the name the combo shows.
        /// </summary>
        private class TypeItem
        {
            public TypeItem(byte type, string name)
            {
                Type = type;
                Name = name;
            }

            public byte Type { get; private set; }
            public string Name { get; private set; }

            public override string ToString() => Name;
        }
    }
}
