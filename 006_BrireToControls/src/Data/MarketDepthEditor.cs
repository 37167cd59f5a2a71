/*
 * Lets the user edit or create level 2 events by handing the work to a sub-editor chosen by type.
 * When OnInit supplied an existing object, OnLoad opens the sub-editor matching its TypeId and
 * closes this form before it is shown. Otherwise this form shows a type picker, and on OK,
 * OnFormClosing opens the sub-editor for the chosen type. GetDataObject returns what the
 * sub-editor produced, or null if nothing was accepted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BrireTo.Controls.Data;
using Terminal.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout;

namespace BrireTo.Controls.Data
{
	internal class MarketDepthEditor : DataObjectEditor
	{
		/// <summary>
		/// Type ids matched against Event.TypeId; 7 has no picker entry, so it is reached only when
		/// an existing object carries it.
		/// </summary>
		private const byte Level2Type = 7;
		private const byte Level2SnapshotType = 8;
		private const byte Level2UpdateType = 9;

		/// <summary>
		/// Maps each picker caption to a type id; its keys fill cbxType, and the selected caption
		/// is looked up here on close.
		/// </summary>
		private Dictionary<string, byte> types;
		private DataObject result;
		private DataObject dataObject;
		private int decimalPlaces;

		public MarketDepthEditor()
		{
			InitializeComponent();

			types = new Dictionary<string, byte>();
			types.Add("Level2Update", Level2UpdateType);
			types.Add("Level2Snapshot", Level2SnapshotType);
			foreach (string key in types.Keys)
				cbxType.Properties.Items.Add(key);

			// Preselecting the first item keeps cbxType.EditValue non-null, so the dictionary
			// lookup in OnFormClosing finds a key.
			cbxType.SelectedItem = cbxType.Properties.Items[0];
		}

		protected override string ObjectName
		{
			get { return "Level2"; }
		}

		protected override void OnInit(DataObject dataObject, int decimalPlaces)
		{
			this.dataObject = dataObject;
			this.decimalPlaces = decimalPlaces;
		}

		public override DataObject GetDataObject()
		{
			return result;
		}

		protected override void OnLoad(EventArgs e)
		{
			// For an existing object this form only dispatches: the sub-editor does the editing.
			if (dataObject != null)
			{
				DataObjectEditor dataObjectEditor = GetEditor(((Event)dataObject).TypeId);
				if (dataObjectEditor == null)
				{
					DialogResult = DialogResult.Abort;
					MessageBox.Show(string.Format("Editor for type:{0} is not implemented", ((Event)dataObject).TypeId));
				}
				else
				{
					dataObjectEditor.Init(dataObject, dtpDateTime.DateTime, priceFormat, instrumentId);
					if (dataObjectEditor.ShowDialog(this) == DialogResult.OK)
					{
						result = dataObjectEditor.GetDataObject();
						DialogResult = DialogResult.OK;
					}
					dataObjectEditor.Dispose();
				}
			}
			// Closing inside OnLoad ends the form before it appears, and the base load step is
			// skipped for that case.
			if (dataObject != null)
				Close();
			else
				base.OnLoad(e);
		}

		private DataObjectEditor GetEditor(byte type)
		{
			DataObjectEditor result = null;
			// Ids without a case fall through and return null, which both callers report as not
			// implemented.
			switch (type)
			{
				case Level2Type:
					result = new Level2Editor();
					break;
				case Level2UpdateType:
					result = new Level2UpdateEditor();
					break;
				case Level2SnapshotType:
					result = new Level2SnapshotEditor();
					break;
			}
			return result;
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Only a new object confirmed with OK opens a sub-editor; for example, choosing
			// "Level2Snapshot" looks up 8, and GetEditor(8) returns a Level2SnapshotEditor.
			if (dataObject == null && DialogResult == DialogResult.OK)
			{
				byte type = types[(string)cbxType.EditValue];
				DataObjectEditor dataObjectEditor = GetEditor(type);
				if (dataObjectEditor == null)
				{
					DialogResult = DialogResult.Abort;
					MessageBox.Show(string.Format("Editor for type:{0} is not implemented", type));
				}
				else
				{
					dataObjectEditor.Init(dataObject, dtpDateTime.DateTime, priceFormat, instrumentId);
					if (dataObjectEditor.ShowDialog(this) == DialogResult.OK)
						result = dataObjectEditor.GetDataObject();
					else
						DialogResult = DialogResult.Abort;
					dataObjectEditor.Dispose();
				}
			}
			base.OnFormClosing(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			groupControl2 = new DevExpress.XtraEditors.GroupControl();
			cbxType = new DevExpress.XtraEditors.ComboBoxEdit();
			labelControl1 = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(panel)).BeginInit();
			panel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(groupBox1)).BeginInit();
			groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(dtpDateTime.Properties.CalendarTimeProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(dtpDateTime.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(groupControl2)).BeginInit();
			groupControl2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(cbxType.Properties)).BeginInit();
			SuspendLayout();
			// 
			// panel
			// 
			panel.Location = new System.Drawing.Point(5, 86);
			panel.Size = new System.Drawing.Size(371, 44);
			// 
			// btnCancel
			// 
			btnCancel.Location = new System.Drawing.Point(197, 12);
			btnCancel.Margin = new System.Windows.Forms.Padding(4);
			// 
			// btnOk
			// 
			btnOk.Location = new System.Drawing.Point(115, 12);
			btnOk.Margin = new System.Windows.Forms.Padding(4);
			// 
			// groupBox1
			// 
			groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
			groupBox1.Location = new System.Drawing.Point(5, 0);
			groupBox1.Margin = new System.Windows.Forms.Padding(4);
			groupBox1.Size = new System.Drawing.Size(371, 46);
			groupBox1.Visible = false;
			// 
			// dtpDateTime
			// 
			dtpDateTime.EditValue = null;
			dtpDateTime.Location = new System.Drawing.Point(115, 16);
			dtpDateTime.Margin = new System.Windows.Forms.Padding(4);
			dtpDateTime.Size = new System.Drawing.Size(240, 22);
			dtpDateTime.Visible = false;
			// 
			// label1
			// 
			label1.Location = new System.Drawing.Point(21, 19);
			label1.Visible = false;
			// 
			// groupControl2
			// 
			groupControl2.Controls.Add(cbxType);
			groupControl2.Controls.Add(labelControl1);
			groupControl2.Dock = System.Windows.Forms.DockStyle.Fill;
			groupControl2.GroupStyle = DevExpress.Utils.GroupStyle.Card;
			groupControl2.Location = new System.Drawing.Point(5, 46);
			groupControl2.Name = "groupControl2";
			groupControl2.ShowCaption = false;
			groupControl2.Size = new System.Drawing.Size(371, 40);
			groupControl2.TabIndex = 19;
			// 
			// cbxType
			// 
			cbxType.Location = new System.Drawing.Point(115, 11);
			cbxType.Name = "cbxType";
			cbxType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
			cbxType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			cbxType.Size = new System.Drawing.Size(160, 22);
			cbxType.TabIndex = 22;
			// 
			// labelControl1
			// 
			labelControl1.Location = new System.Drawing.Point(21, 14);
			labelControl1.Name = "labelControl1";
			labelControl1.Size = new System.Drawing.Size(28, 16);
			labelControl1.TabIndex = 19;
			labelControl1.Text = "Type";
			// 
			// MarketDepthEditor
			// 
			Appearance.Options.UseFont = true;
			AutoScaleDimensions = new System.Drawing.SizeF(8F, 19F);
			ClientSize = new System.Drawing.Size(381, 130);
			Controls.Add(groupControl2);
			IconOptions.ShowIcon = false;
			Margin = new System.Windows.Forms.Padding(4);
			Name = "MarketDepthEditor";
			Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
			Controls.SetChildIndex(panel, 0);
			Controls.SetChildIndex(groupBox1, 0);
			Controls.SetChildIndex(groupControl2, 0);
			((System.ComponentModel.ISupportInitialize)(panel)).EndInit();
			panel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(groupBox1)).EndInit();
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(dtpDateTime.Properties.CalendarTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(dtpDateTime.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(groupControl2)).EndInit();
			groupControl2.ResumeLayout(false);
			groupControl2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(cbxType.Properties)).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion

		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.GroupControl groupControl2;
		private LabelControl labelControl1;
		private ComboBoxEdit cbxType;
	}
}
