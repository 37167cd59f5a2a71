namespace BrireTo.Shared
{
	partial class ProviderErrorListWindow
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

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.providerErrorList1 = new BrireTo.Controls.Providers.ProviderErrorList();
			this.SuspendLayout();
			// 
			// providerErrorList1
			// 
			this.providerErrorList1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.providerErrorList1.Location = new System.Drawing.Point(0, 0);
			this.providerErrorList1.Name = "providerErrorList1";
			this.providerErrorList1.Size = new System.Drawing.Size(625, 219);
			this.providerErrorList1.TabIndex = 0;
			// 
			// ProviderErrorListWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Empty;
			this.Control = this.providerErrorList1;
			this.Controls.Add(this.providerErrorList1);
			this.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.ForeColor = System.Drawing.Color.Black;
			this.InitialDockLocation = DevExpress.XtraBars.Docking.DockingStyle.Bottom;
			this.Name = "ProviderErrorListWindow";
			this.Size = new System.Drawing.Size(625, 219);
			this.ImageOptions.SvgImage = global::BrireTo.Shared.Properties.Resources.exclamation_thick_yellow;
			this.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
			this.Text = "Provider Errors";
			this.ResumeLayout(false);

		}

		#endregion

    private Controls.Providers.ProviderErrorList providerErrorList1;
  }
}
