namespace BrireTo.Shared
{
	partial class QuoteMonitorWindow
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
			this.quoteMonitor = new BrireTo.Controls.TradingTools.QuoteMonitor();
			this.SuspendLayout();
			// 
			// quoteMonitor
			// 
			this.quoteMonitor.AllowDrop = true;
			this.quoteMonitor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.quoteMonitor.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.quoteMonitor.Location = new System.Drawing.Point(0, 0);
			this.quoteMonitor.Name = "quoteMonitor";
			this.quoteMonitor.SendOrdersEnabled = true;
			this.quoteMonitor.Size = new System.Drawing.Size(200, 100);
			this.quoteMonitor.TabIndex = 0;
			// 
			// QuoteMonitorWindow
			// 
			this.Appearance.BackColor = System.Drawing.Color.Empty;
			this.Appearance.Options.UseBackColor = true;
			this.Control = this.quoteMonitor;
			this.Controls.Add(this.quoteMonitor);
			this.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.ForeColor = System.Drawing.Color.Black;
			this.ImageOptions.SvgImage = global::BrireTo.Shared.Properties.Resources.pulse;
			this.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
			this.InitialDockLocation = DevExpress.XtraBars.Docking.DockingStyle.Fill;    
			this.PersistState = false;
			this.Size = new System.Drawing.Size(742, 429);
			this.Text = "Quote Monitor";
			this.ResumeLayout(false);

		}

		#endregion

    private BrireTo.Controls.TradingTools.QuoteMonitor quoteMonitor;
  }
}
