/*
 * Dialog that edits a single News item: OnInit loads an existing item into the form, and
 * GetDataObject builds a new News from the form's contents.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Terminal.Data;

namespace BrireTo.Controls.Data
{
	internal class NewsEditor : DataObjectEditor
	{
		byte urgency;
		string url;

		public NewsEditor()
		{
			InitializeComponent();

			DateTimeFormatInfo dateTimeFormat = DateTimeFormatInfo.CurrentInfo;
			string format = dateTimeFormat.ShortDatePattern + " " + dateTimeFormat.LongTimePattern;
			// The mask follows the current culture by combining its short date and long time
			// patterns, so seconds can be entered.
			dtpDateTime.Properties.MaskSettings.MaskExpression = format;
		}

		protected override string ObjectName
		{
			get { return "News"; }
		}

		protected override void OnInit(DataObject dataObject, int decimalPlaces)
		{
			News news = dataObject as News;
			if (news != null)
			{
				providerId = news.ProviderId;
				urgency = news.Urgency;
				url = news.Url;
				tbxHeadline.Text = news.Headline;
				tbxText.Text = news.Text;
			}
			else
			{
				// Without a News item the fields that have no control reset, while the headline
				// and text boxes keep whatever they already hold.
				providerId = 0;
				urgency = 0;
				url = string.Empty;
			}
		}

		public override DataObject GetDataObject()
		{
			// Urgency and url have no control on the form, so the values loaded in OnInit pass
			// through unchanged; headline and text are trimmed.
			return new News(dtpDateTime.DateTime, providerId, instrumentId, urgency, url, tbxHeadline.Text.Trim(), tbxText.Text.Trim());
		}
		#region Windows Form Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			tbxHeadline = new DevExpress.XtraEditors.TextEdit();
			tbxText = new DevExpress.XtraEditors.MemoEdit();
			((System.ComponentModel.ISupportInitialize)panel).BeginInit();
			panel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)groupBox1).BeginInit();
			groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)dtpDateTime.Properties.CalendarTimeProperties).BeginInit();
			((System.ComponentModel.ISupportInitialize)dtpDateTime.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)tbxHeadline.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)tbxText.Properties).BeginInit();
			SuspendLayout();
			// 
			// panel
			// 
			panel.Location = new System.Drawing.Point(4, 320);
			panel.Size = new System.Drawing.Size(824, 49);
			// 
			// btnCancel
			// 
			btnCancel.Location = new System.Drawing.Point(692, 8);
			btnCancel.Size = new System.Drawing.Size(72, 28);
			// 
			// btnOk
			// 
			btnOk.Location = new System.Drawing.Point(614, 8);
			btnOk.Size = new System.Drawing.Size(72, 28);
			// 
			// groupBox1
			// 
			groupBox1.Controls.Add(tbxText);
			groupBox1.Controls.Add(tbxHeadline);
			groupBox1.Size = new System.Drawing.Size(824, 320);
			groupBox1.Controls.SetChildIndex(label1, 0);
			groupBox1.Controls.SetChildIndex(dtpDateTime, 0);
			groupBox1.Controls.SetChildIndex(tbxHeadline, 0);
			groupBox1.Controls.SetChildIndex(tbxText, 0);
			// 
			// dtpDateTime
			// 
			dtpDateTime.EditValue = null;
			dtpDateTime.Location = new System.Drawing.Point(96, 24);
			dtpDateTime.Size = new System.Drawing.Size(180, 22);
			// 
			// label1
			// 
			label1.Location = new System.Drawing.Point(24, 24);
			// 
			// tbxHeadline
			// 
			tbxHeadline.Location = new System.Drawing.Point(24, 65);
			tbxHeadline.Name = "tbxHeadline";
			tbxHeadline.Size = new System.Drawing.Size(740, 22);
			tbxHeadline.TabIndex = 6;
			// 
			// tbxText
			// 
			tbxText.Location = new System.Drawing.Point(24, 105);
			tbxText.Name = "tbxText";
			tbxText.Size = new System.Drawing.Size(740, 183);
			tbxText.TabIndex = 7;
			// 
			// NewsEditor
			// 
			Appearance.Options.UseFont = true;
			AutoScaleDimensions = new System.Drawing.SizeF(8F, 19F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(832, 369);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			IconOptions.ShowIcon = false;
			Name = "NewsEditor";
			Text = "News";
			((System.ComponentModel.ISupportInitialize)panel).EndInit();
			panel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)groupBox1).EndInit();
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)dtpDateTime.Properties.CalendarTimeProperties).EndInit();
			((System.ComponentModel.ISupportInitialize)dtpDateTime.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)tbxHeadline.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)tbxText.Properties).EndInit();
			ResumeLayout(false);
			PerformLayout();

		}
		#endregion

		private System.ComponentModel.IContainer components;
		private TextEdit tbxHeadline;
		private MemoEdit tbxText;
	}
}
