/*
 * Shows an orders control inside a dockable window that starts docked to fill its host. The
 * constructor builds the child once, sizes it to fill the window and registers it as the window's
 * Control.
 */
#region Using Directives

using System.ComponentModel;
using System.Windows.Forms;

#endregion

namespace BrireTo.Shared
{
    public class AccountDataOrdersWindow : DockWindow
    {
        public AccountDataOrdersWindow()
        {
            InitializeComponent();
        }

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

        private BrireTo.Controls.Orders.AccountDataOrders accountDataOrders;

        private void InitializeComponent()
        {
            this.accountDataOrders = new BrireTo.Controls.Orders.AccountDataOrders();
            this.SuspendLayout();
            // 
            // accountDataOrders
            // 
            this.accountDataOrders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.accountDataOrders.Location = new System.Drawing.Point(35, 43);
            this.accountDataOrders.Name = "accountDataOrders";
            this.accountDataOrders.Size = new System.Drawing.Size(467, 238);
            this.accountDataOrders.TabIndex = 0;
            // 
            // AccountDataOrdersWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Control = this.accountDataOrders;
            this.Controls.Add(this.accountDataOrders);
            this.Name = "AccountDataOrdersWindow";
            this.InitialDockLocation = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.Size = new System.Drawing.Size(622, 395);
            this.Text = "Orders";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
