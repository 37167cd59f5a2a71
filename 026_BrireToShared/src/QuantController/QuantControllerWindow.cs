/*
 * Hosts a QuantControllerList that fills a dock window, and on init binds it to the client held by
 * the global quant controller manager before base initialization runs.
 */
#region Using Directives

using System.Drawing;
using System.Windows.Forms;

#endregion

namespace BrireTo.Shared.QuantController
{
	public class QuantControllerWindow : DockWindow
	{
		#region Constructors

		public QuantControllerWindow()
		{
			InitializeComponent();
		}

		#endregion

		#region Overriden Methods

		protected override void OnInit()
		{
			ctrQuantController.Init(Global.QuantControllerManager.Client);

			base.OnInit();
		}

		#endregion

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components = null;

		private void InitializeComponent()
		{
			this.ctrQuantController = new BrireTo.Controls.QuantController.QuantControllerList();
			this.SuspendLayout();
			// 
			// ctrQuantController
			// 
			this.ctrQuantController.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctrQuantController.Location = new System.Drawing.Point(0, 0);
			this.ctrQuantController.Name = "ctrQuantController";
			this.ctrQuantController.Size = new System.Drawing.Size(250, 400);
			this.ctrQuantController.TabIndex = 0;
			// 
			// QuantControllerWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Control = this.ctrQuantController;
			this.Controls.Add(this.ctrQuantController);
			this.Name = "QuantControllerWindow";
			this.ImageOptions.SvgImage = global::BrireTo.Shared.Properties.Resources.brireto;
			this.Text = "Controller";
			this.ResumeLayout(false);
		}

		protected override void Dispose(bool disposing)
		{
			// InitializeComponent never assigns components, so it stays null and this disposal is
			// skipped.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		private BrireTo.Controls.QuantController.QuantControllerList ctrQuantController;
	}
}
