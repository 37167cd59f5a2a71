/*
 * Shows the installation folder and application data folder paths from Global.Setup in two
 * read-only text boxes, grouped under "Directories" and docked at the top. InitializeComponent
 * builds the layout, OnInit fills in the paths, and Dispose releases the component container.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace BrireTo.Shared.Options
{
    internal class ConfigurationOptionsPanel : OptionsPanel
    {
        private System.ComponentModel.IContainer components;
        private GroupControl groupControl1;
        private TextEdit tbxAppData;
        private LabelControl labelControl2;
        private TextEdit tbxBase;
        private LabelControl labelControl1;

        public ConfigurationOptionsPanel()
        {
            InitializeComponent();
        }
        protected override void OnInit()
        {
            // FullName gives each folder's absolute path.
            tbxBase.Text = Global.Setup.Folders.Base.FullName;
            tbxAppData.Text = Global.Setup.Folders.AppData.FullName;

        }

        protected override void Dispose(bool disposing)
        {
            // The null check is needed because InitializeComponent never assigns components.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            groupControl1 = new GroupControl();
            tbxAppData = new TextEdit();
            labelControl2 = new LabelControl();
            tbxBase = new TextEdit();
            labelControl1 = new LabelControl();
            ((System.ComponentModel.ISupportInitialize)groupControl1).BeginInit();
            groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)tbxAppData.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)tbxBase.Properties).BeginInit();
            SuspendLayout();
            // 
            // groupControl1
            // 
            groupControl1.Controls.Add(tbxAppData);
            groupControl1.Controls.Add(labelControl2);
            groupControl1.Controls.Add(tbxBase);
            groupControl1.Controls.Add(labelControl1);
            groupControl1.Dock = DockStyle.Top;
            groupControl1.GroupStyle = GroupStyle.Title;
            groupControl1.Location = new Point(0, 0);
            groupControl1.Name = "groupControl1";
            groupControl1.Size = new Size(1347, 200);
            groupControl1.TabIndex = 1;
            groupControl1.Text = "Directories";
            // 
            // tbxAppData
            // 
            tbxAppData.Location = new Point(21, 129);
            tbxAppData.Name = "tbxAppData";
            tbxAppData.Properties.ReadOnly = true;
            tbxAppData.Size = new Size(623, 22);
            tbxAppData.TabIndex = 3;
            // 
            // labelControl2
            // 
            labelControl2.Location = new Point(21, 107);
            labelControl2.Name = "labelControl2";
            labelControl2.Size = new Size(128, 16);
            labelControl2.TabIndex = 2;
            labelControl2.Text = "Application data folder";
            // 
            // tbxBase
            // 
            tbxBase.Location = new Point(21, 64);
            tbxBase.Name = "tbxBase";
            tbxBase.Properties.ReadOnly = true;
            tbxBase.Size = new Size(623, 22);
            tbxBase.TabIndex = 1;
            // 
            // labelControl1
            // 
            labelControl1.Location = new Point(21, 42);
            labelControl1.Name = "labelControl1";
            labelControl1.Size = new Size(99, 16);
            labelControl1.TabIndex = 0;
            labelControl1.Text = "Installation folder";
            // 
            // ConfigurationOptionsPanel
            // 
            AutoScaleDimensions = new SizeF(8f, 19f);
            Controls.Add(groupControl1);
            Margin = new Padding(4);
            Name = "ConfigurationOptionsPanel";
            Size = new Size(1347, 992);
            ((System.ComponentModel.ISupportInitialize)groupControl1).EndInit();
            groupControl1.ResumeLayout(false);
            groupControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)tbxAppData.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)tbxBase.Properties).EndInit();
            ResumeLayout(false);
        }

    }
}
