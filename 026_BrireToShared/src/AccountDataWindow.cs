/*
 * Wraps an account data control in a dockable window titled "Account". The constructor creates the
 * child and fills the window with it, and the window starts docked to fill its host.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace BrireTo.Shared
{
    public class AccountDataWindow : DockWindow
    {
        public AccountDataWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The designer container is released only on explicit disposal, and the base class is then
        /// always disposed as well.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;

        private BrireTo.Controls.Data.Account.AccountData accountData;

        private void InitializeComponent()
        {
            this.accountData = new BrireTo.Controls.Data.Account.AccountData();
            this.SuspendLayout();
            // 
            // accountData
            // 
            this.accountData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.accountData.Location = new System.Drawing.Point(0, 0);
            this.accountData.Name = "accountData";
            this.accountData.Size = new System.Drawing.Size(541, 400);
            this.accountData.TabIndex = 0;
            // 
            // AccountDataWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Empty;
            this.Control = this.accountData;
            this.Controls.Add(this.accountData);
            this.InitialDockLocation = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "AccountDataWindow";
            this.Size = new System.Drawing.Size(541, 400);
            this.Text = "Account";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
