using System.Windows.Forms;

namespace TorleTor.Projects.UI
{
    internal partial class NewSolutionForm
    {
        #region Instance Fields

        private System.ComponentModel.IContainer components = null;
        private ColumnHeader columnHeader1;
        private DevExpress.XtraEditors.XtraFolderBrowserDialog dlgBrowseFolder;
        private DevExpress.Utils.SvgImageCollection imgProjectTemplates;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnBrowse;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.TextEdit tbxSolutionName;
        private DevExpress.XtraEditors.TextEdit tbxSolutionLocation;
        private BrireTo.Controls.TreeListBase ltvProjectTemplates1;
        private DevExpress.XtraEditors.CheckEdit chbxCreateDirectory;

        #endregion Instance Fields

        #region Class Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #endregion Class Methods

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.dlgBrowseFolder = new DevExpress.XtraEditors.XtraFolderBrowserDialog(this.components);
            this.imgProjectTemplates = new DevExpress.Utils.SvgImageCollection(this.components);
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnBrowse = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.tbxSolutionName = new DevExpress.XtraEditors.TextEdit();
            this.tbxSolutionLocation = new DevExpress.XtraEditors.TextEdit();
            this.ltvProjectTemplates1 = new BrireTo.Controls.TreeListBase();
            this.chbxCreateDirectory = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.imgProjectTemplates)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbxSolutionName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbxSolutionLocation.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ltvProjectTemplates1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chbxCreateDirectory.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Template";
            this.columnHeader1.Width = 383;
            // 
            // dlgBrowseFolder
            // 
            this.dlgBrowseFolder.DialogStyle = DevExpress.Utils.CommonDialogs.FolderBrowserDialogStyle.Wide;
            this.dlgBrowseFolder.SelectedPath = "xtraFolderBrowserDialog1";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(141, 327);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(68, 30);
            this.btnOK.TabIndex = 9;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(238, 327);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(68, 30);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(362, 246);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(74, 30);
            this.btnBrowse.TabIndex = 11;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(12, 236);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(41, 19);
            this.labelControl1.TabIndex = 12;
            this.labelControl1.Text = "Name";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(12, 268);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(59, 19);
            this.labelControl2.TabIndex = 13;
            this.labelControl2.Text = "Location";
            // 
            // tbxSolutionName
            // 
            this.tbxSolutionName.Location = new System.Drawing.Point(87, 233);
            this.tbxSolutionName.Name = "tbxSolutionName";
            this.tbxSolutionName.Size = new System.Drawing.Size(269, 26);
            this.tbxSolutionName.TabIndex = 14;
            this.tbxSolutionName.TextChanged += new System.EventHandler(this.tbxSolutionName_TextChanged);
            // 
            // tbxSolutionLocation
            // 
            this.tbxSolutionLocation.Location = new System.Drawing.Point(87, 265);
            this.tbxSolutionLocation.Name = "tbxSolutionLocation";
            this.tbxSolutionLocation.Properties.ReadOnly = true;
            this.tbxSolutionLocation.Size = new System.Drawing.Size(269, 26);
            this.tbxSolutionLocation.TabIndex = 15;
            // 
            // ltvProjectTemplates1
            // 
            this.ltvProjectTemplates1.DefaultColumnCaption = "Text";
            this.ltvProjectTemplates1.DefaultColumnVisible = true;
            this.ltvProjectTemplates1.Location = new System.Drawing.Point(12, 12);
            this.ltvProjectTemplates1.Name = "ltvProjectTemplates1";
            this.ltvProjectTemplates1.OptionsBehavior.Editable = false;
            this.ltvProjectTemplates1.OptionsMenu.ShowExpandCollapseItems = false;
            this.ltvProjectTemplates1.OptionsSelection.SelectNodesOnRightClick = true;
            this.ltvProjectTemplates1.OptionsView.ShowColumns = false;
            this.ltvProjectTemplates1.OptionsView.ShowIndicator = false;
            this.ltvProjectTemplates1.SelectedNode = null;
            this.ltvProjectTemplates1.Size = new System.Drawing.Size(418, 205);
            this.ltvProjectTemplates1.TabIndex = 16;
            this.ltvProjectTemplates1.AfterFocusNode += new DevExpress.XtraTreeList.NodeEventHandler(this.ltvProjectTemplates1_AfterFocusNode);
            // 
            // chbxCreateDirectory
            // 
            this.chbxCreateDirectory.EditValue = true;
            this.chbxCreateDirectory.Location = new System.Drawing.Point(87, 297);
            this.chbxCreateDirectory.Name = "chbxCreateDirectory";
            this.chbxCreateDirectory.Properties.Caption = "Create directory for solution";
            this.chbxCreateDirectory.Size = new System.Drawing.Size(245, 27);
            this.chbxCreateDirectory.TabIndex = 17;
            // 
            // NewSolutionForm
            // 
            this.Appearance.ForeColor = System.Drawing.Color.Black;
            this.Appearance.Options.UseFont = true;
            this.Appearance.Options.UseForeColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 23F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(446, 382);
            this.Controls.Add(this.chbxCreateDirectory);
            this.Controls.Add(this.ltvProjectTemplates1);
            this.Controls.Add(this.tbxSolutionLocation);
            this.Controls.Add(this.tbxSolutionName);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewSolutionForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New Solution";
            ((System.ComponentModel.ISupportInitialize)(this.imgProjectTemplates)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbxSolutionName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbxSolutionLocation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ltvProjectTemplates1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chbxCreateDirectory.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Component Designer generated code
    }
}
