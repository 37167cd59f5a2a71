using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace BrireTo.Controls.Data
{
    /// <summary>
    /// The dialog that makes or edits one data object: a date and time box, the subclass's
    /// fields, OK and Cancel. Init fills it from an object (null: a new one); after OK,
    /// GetDataObject gives the object the fields describe.
    /// </summary>
    public abstract class DataObjectEditor : XtraForm
    {
        protected PanelControl panel;
        protected SimpleButton btnOk;
        protected SimpleButton btnCancel;
        protected GroupControl groupBox1;
        protected DateEdit dtpDateTime;
        protected LabelControl label1;
        protected int providerId;
        protected int instrumentId;
        protected string priceFormat = "F2";

        protected DataObjectEditor()
        {
            panel = new PanelControl { Dock = DockStyle.Bottom, Height = 44 };
            btnOk = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(115, 12) };
            btnCancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(197, 12) };
            panel.Controls.Add(btnOk);
            panel.Controls.Add(btnCancel);
            groupBox1 = new GroupControl { Dock = DockStyle.Top, Height = 46, Text = "" };
            label1 = new LabelControl { Text = "DateTime", Location = new Point(21, 19) };
            dtpDateTime = new DateEdit { Location = new Point(115, 16) };
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(dtpDateTime);
            Controls.Add(groupBox1);
            Controls.Add(panel);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// The name of the kind of object, shown in the caption.
        /// </summary>
        protected abstract string ObjectName { get; }

        public void Init(DataObject dataObject, DateTime dateTime, string priceFormat, int instrumentId)
        {
            this.priceFormat = priceFormat;
            this.instrumentId = instrumentId;
            Text = (dataObject == null ? "New " : "Edit ") + ObjectName;
            dtpDateTime.DateTime = dataObject == null ? dateTime : dataObject.DateTime;
            int decimalPlaces = priceFormat != null && priceFormat.Length > 1 && int.TryParse(priceFormat.Substring(1), out int places) ? places : 2;
            OnInit(dataObject, decimalPlaces);
        }

        protected abstract void OnInit(DataObject dataObject, int decimalPlaces);

        public abstract DataObject GetDataObject();
    }
}
