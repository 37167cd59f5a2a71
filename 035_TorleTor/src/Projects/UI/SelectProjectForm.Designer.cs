using System.Windows.Forms;

namespace TorleTor.Projects.UI
{
    internal partial class SelectProjectForm
    {
        #region Instance Fields

        private System.ComponentModel.IContainer components = null;
        private ColumnHeader columnHeader1;
        private ImageList imgProjects;
        private BrireTo.Controls.TreeListBase ltvProjects;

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
            this.imgProjects = new System.Windows.Forms.ImageList(this.components);
            this.ltvProjects = new BrireTo.Controls.TreeListBase();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.ltvProjects)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Name";
            this.columnHeader1.Width = 191;
            // 
            // imgProjects
            // 
            this.imgProjects.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imgProjects.ImageSize = new System.Drawing.Size(16, 16);
            this.imgProjects.TransparentColor = System.Drawing.Color.Empty;
            // 
            // ltvProjects
            // 
            this.ltvProjects.DefaultColumnCaption = "Name";
            this.ltvProjects.DefaultColumnVisible = true;
            this.ltvProjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ltvProjects.Location = new System.Drawing.Point(0, 0);
            this.ltvProjects.Name = "ltvProjects";
            this.ltvProjects.OptionsBehavior.Editable = false;
            this.ltvProjects.OptionsMenu.ShowExpandCollapseItems = false;
            this.ltvProjects.OptionsSelection.MultiSelect = true;
            this.ltvProjects.OptionsSelection.SelectNodesOnRightClick = true;
            this.ltvProjects.OptionsView.ShowIndicator = false;
            this.ltvProjects.SelectedNode = null;
            this.ltvProjects.Size = new System.Drawing.Size(225, 204);
            this.ltvProjects.TabIndex = 2;
            this.ltvProjects.AfterFocusNode += new DevExpress.XtraTreeList.NodeEventHandler(this.treeListBase1_AfterFocusNode);
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.btnCancel);
            this.panelControl1.Controls.Add(this.btnOK);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControl1.Location = new System.Drawing.Point(0, 204);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(225, 62);
            this.panelControl1.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(120, 15);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(58, 34);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(45, 14);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(58, 34);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            // 
            // SelectProjectForm
            // 
            this.Appearance.ForeColor = System.Drawing.Color.Black;
            this.Appearance.Options.UseFont = true;
            this.Appearance.Options.UseForeColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 23F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(225, 266);
            this.Controls.Add(this.ltvProjects);
            this.Controls.Add(this.panelControl1);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectProjectForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Solution Projects";
            ((System.ComponentModel.ISupportInitialize)(this.ltvProjects)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        
        #endregion

        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOK;

    }
}
