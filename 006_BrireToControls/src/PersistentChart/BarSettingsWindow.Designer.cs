namespace BrireTo.Controls.PersistentChart
{
    partial class BarSettingsWindow
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.cbxBarType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.seBarSize = new DevExpress.XtraEditors.SpinEdit();
            this.cbxBarInput = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.seInputBarSize = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.cbxInputBarType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.ceSessionEnabled = new DevExpress.XtraEditors.CheckEdit();
            this.tsSession1 = new DevExpress.XtraEditors.TimeSpanEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.tsSession2 = new DevExpress.XtraEditors.TimeSpanEdit();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.cbxBarType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seBarSize.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxBarInput.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seInputBarSize.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxInputBarType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceSessionEnabled.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tsSession1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tsSession2.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(31, 14);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(51, 16);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "Bar Type";
            // 
            // cbxBarType
            // 
            this.cbxBarType.Location = new System.Drawing.Point(149, 11);
            this.cbxBarType.Name = "cbxBarType";
            this.cbxBarType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbxBarType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbxBarType.Size = new System.Drawing.Size(191, 22);
            this.cbxBarType.TabIndex = 1;
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(31, 43);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(47, 16);
            this.labelControl2.TabIndex = 2;
            this.labelControl2.Text = "Bar Size";
            // 
            // seBarSize
            // 
            this.seBarSize.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.seBarSize.Location = new System.Drawing.Point(149, 39);
            this.seBarSize.Name = "seBarSize";
            this.seBarSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.seBarSize.Size = new System.Drawing.Size(191, 24);
            this.seBarSize.TabIndex = 3;
            // 
            // cbxBarInput
            // 
            this.cbxBarInput.Location = new System.Drawing.Point(149, 69);
            this.cbxBarInput.Name = "cbxBarInput";
            this.cbxBarInput.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbxBarInput.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbxBarInput.Size = new System.Drawing.Size(191, 22);
            this.cbxBarInput.TabIndex = 5;
            this.cbxBarInput.SelectedIndexChanged += new System.EventHandler(this.cbxBarInput_SelectedIndexChanged);
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(31, 72);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(52, 16);
            this.labelControl3.TabIndex = 4;
            this.labelControl3.Text = "Bar Input";
            // 
            // seInputBarSize
            // 
            this.seInputBarSize.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.seInputBarSize.Location = new System.Drawing.Point(149, 97);
            this.seInputBarSize.Name = "seInputBarSize";
            this.seInputBarSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.seInputBarSize.Size = new System.Drawing.Size(191, 24);
            this.seInputBarSize.TabIndex = 7;
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(31, 101);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(80, 16);
            this.labelControl4.TabIndex = 6;
            this.labelControl4.Text = "Input Bar Size";
            // 
            // cbxInputBarType
            // 
            this.cbxInputBarType.Location = new System.Drawing.Point(149, 127);
            this.cbxInputBarType.Name = "cbxInputBarType";
            this.cbxInputBarType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbxInputBarType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbxInputBarType.Size = new System.Drawing.Size(191, 22);
            this.cbxInputBarType.TabIndex = 9;
            // 
            // labelControl5
            // 
            this.labelControl5.Location = new System.Drawing.Point(31, 130);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(84, 16);
            this.labelControl5.TabIndex = 8;
            this.labelControl5.Text = "Input Bar Type";
            // 
            // ceSessionEnabled
            // 
            this.ceSessionEnabled.Location = new System.Drawing.Point(29, 155);
            this.ceSessionEnabled.Name = "ceSessionEnabled";
            this.ceSessionEnabled.Properties.Caption = "Is Session Enabled";
            this.ceSessionEnabled.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.ceSessionEnabled.Size = new System.Drawing.Size(146, 24);
            this.ceSessionEnabled.TabIndex = 10;
            this.ceSessionEnabled.CheckedChanged += new System.EventHandler(this.ceSessionEnabled_CheckedChanged);
            // 
            // tsSession1
            // 
            this.tsSession1.EditValue = System.TimeSpan.Parse("00:00:00");
            this.tsSession1.Location = new System.Drawing.Point(149, 185);
            this.tsSession1.Name = "tsSession1";
            this.tsSession1.Enabled = false;
            this.tsSession1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.tsSession1.Size = new System.Drawing.Size(191, 22);
            this.tsSession1.TabIndex = 11;
            // 
            // labelControl6
            // 
            this.labelControl6.Location = new System.Drawing.Point(31, 188);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(55, 16);
            this.labelControl6.TabIndex = 12;
            this.labelControl6.Text = "Session 1";
            // 
            // labelControl7
            // 
            this.labelControl7.Location = new System.Drawing.Point(31, 216);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(55, 16);
            this.labelControl7.TabIndex = 14;
            this.labelControl7.Text = "Session 2";
            // 
            // tsSession2
            // 
            this.tsSession2.EditValue = System.TimeSpan.Parse("00:00:00");
            this.tsSession2.Location = new System.Drawing.Point(149, 213);
            this.tsSession2.Name = "tsSession2";
            this.tsSession2.Enabled = false;
            this.tsSession2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.tsSession2.Size = new System.Drawing.Size(191, 22);
            this.tsSession2.TabIndex = 13;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(68, 255);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(94, 29);
            this.btnOK.TabIndex = 15;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(218, 255);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(94, 29);
            this.btnCancel.TabIndex = 16;
            this.btnCancel.Text = "Cancel";
            // 
            // BarSettingsWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(372, 308);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.labelControl7);
            this.Controls.Add(this.tsSession2);
            this.Controls.Add(this.labelControl6);
            this.Controls.Add(this.tsSession1);
            this.Controls.Add(this.ceSessionEnabled);
            this.Controls.Add(this.cbxInputBarType);
            this.Controls.Add(this.labelControl5);
            this.Controls.Add(this.seInputBarSize);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.cbxBarInput);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.seBarSize);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.cbxBarType);
            this.Controls.Add(this.labelControl1);
            this.Name = "BarSettingsWindow";
            this.Text = "Bar Settings";
            ((System.ComponentModel.ISupportInitialize)(this.cbxBarType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seBarSize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxBarInput.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seInputBarSize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxInputBarType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceSessionEnabled.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tsSession1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tsSession2.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.ComboBoxEdit cbxBarType;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.SpinEdit seBarSize;
        private DevExpress.XtraEditors.ComboBoxEdit cbxBarInput;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.SpinEdit seInputBarSize;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.ComboBoxEdit cbxInputBarType;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.CheckEdit ceSessionEnabled;
        private DevExpress.XtraEditors.TimeSpanEdit tsSession1;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.TimeSpanEdit tsSession2;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
    }
}
