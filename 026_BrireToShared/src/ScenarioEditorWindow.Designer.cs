namespace BrireTo.Shared
{
	partial class ScenarioEditorWindow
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
			this.scenarioEditorFrameworkControl = new BrireTo.Controls.ScenarioEditorFrameworkControl();
			this.SuspendLayout();
			// 
			// scenarioEditorFrameworkControl
			// 
			this.scenarioEditorFrameworkControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.scenarioEditorFrameworkControl.Location = new System.Drawing.Point(0, 0);
			this.scenarioEditorFrameworkControl.Name = "scenarioEditorFrameworkControl";
			this.scenarioEditorFrameworkControl.Size = new System.Drawing.Size(391, 310);
			this.scenarioEditorFrameworkControl.TabIndex = 0;
			// 
			// ScenarioEditorWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Control = this.scenarioEditorFrameworkControl;
			this.Controls.Add(this.scenarioEditorFrameworkControl);
			this.InitialDockLocation = DevExpress.XtraBars.Docking.DockingStyle.Fill;
			this.Name = "ScenarioEditorWindow";
			this.PersistState = false;
			this.Size = new System.Drawing.Size(391, 310);
			this.ImageOptions.SvgImage = global::BrireTo.Shared.Properties.Resources.file_code;
			this.Text = "ScenarioEditor";
			this.ResumeLayout(false);

		}

		#endregion

    private BrireTo.Controls.ScenarioEditorFrameworkControl scenarioEditorFrameworkControl;
  }
}
