/*
 * Hosts the order-manager control as a docked window that fills its panel. The constructor builds
 * the control, connects it to the data loader's order manager queue and registers the window with
 * the global timer manager. OnClosing removes that registration, and each Update call made through
 * IUpdatableToolWindow is passed on to the control's UpdateGUI.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrireTo.Controls;
using BrireTo.Controls.TradingTools;
using BrireTo.Controls.Orders;
using DevExpress;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using DevExpress.XtraEditors;
using System.Runtime.InteropServices;

namespace BrireTo.Shared
{
	/// <summary>
	/// Represents an order manager window in the application.
	/// </summary>
	[Guid("594dbc61-d453-4115-92ea-078c23b1f434")]
	public class OrderManagerWindow : DockWindow, IUpdatableToolWindow
    {
		#region Initialization

		public OrderManagerWindow() : base()
        {
            InitializeComponent();
            // Init needs the control that InitializeComponent creates, so these two calls must
            // stay in this order.
            orderManager.Init(Global.DataLoader.OrderManagerQueue);
            Global.TimerManager.Add(this);
        }



		protected override void OnClosing()
		{
			Global.TimerManager.Remove(this);
            base.OnClosing();
		}

        #endregion

        #region IUpdatableToolWindow Members

        void IUpdatableToolWindow.Update()
        {
            orderManager.UpdateGUI();
            return;
        }

		#endregion

		#region Designer Code

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The global:: qualified name is required because, inside this class, the bare name
		/// OrderManagerWindow would resolve to the window itself and not to the embedded control.
		/// </summary>
		private global::BrireTo.Controls.Orders.OrderManagerWindow orderManager;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.orderManager = new global::BrireTo.Controls.Orders.OrderManagerWindow();
			this.SuspendLayout();
			// 
			// orderManager
			// 
			this.orderManager.Dock = System.Windows.Forms.DockStyle.Fill;
			this.orderManager.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.orderManager.Location = new System.Drawing.Point(0, 0);
			this.orderManager.Name = "orderManager";
			this.orderManager.Size = new System.Drawing.Size(200, 100);
			this.orderManager.TabIndex = 0;

			// 
			// OrderManagerWindow
			// 
			this.Appearance.BackColor = Color.Empty;
			this.Appearance.Options.UseBackColor = true;

			this.Control = this.orderManager;
			this.Controls.Add(this.orderManager);
			this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.ForeColor = System.Drawing.Color.Black;
			this.ImageOptions.SvgImage = global::BrireTo.Shared.Properties.Resources.file_tree_outline;
			this.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
			this.InitialDockLocation = DevExpress.XtraBars.Docking.DockingStyle.Fill;
			this.Size = new System.Drawing.Size(708, 472);
			this.Text = "Order Manager";
			this.ResumeLayout(false);

		}
		#endregion

		#endregion

	}
}
