/*
 * Docks an Output control at the bottom of the main window. The window takes part in
 * Global.TimerManager only between OnInit and OnClosing. Through the explicit
 * IUpdatableToolWindow.Update it forwards to output.UpdateGUI, and ClearOutput is passed straight
 * to the control.
 */
using System.Windows.Forms;

using DevExpress.XtraBars.Docking;

namespace BrireTo.Shared
{
	public class OutputWindow : DockWindow, IUpdatableToolWindow
	{
        #region Constructor / Destructor

        public OutputWindow()
		{
			InitializeComponent();
		}

        #endregion

        #region Event Handling

        protected override void OnInit()
        {
            base.OnInit();

            Global.TimerManager.Add(this);
        }

        protected override void OnClosing()
        {
            // Removal comes before base.OnClosing so the manager stops calling Update before the
            // base closing work runs.
            Global.TimerManager.Remove(this);
            base.OnClosing();
        }

        public void ClearOutput()
        {
            output.ClearOutput();
        }

        void IUpdatableToolWindow.Update()
        {
            output.UpdateGUI();
        }

        #endregion


        #region Component Designer Code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        private System.ComponentModel.IContainer components;
        private Controls.Tools.Output output;

        private void InitializeComponent()
        {
            this.output = new BrireTo.Controls.Tools.Output();
            this.SuspendLayout();
            // 
            // output
            // 
            this.output.Dock = System.Windows.Forms.DockStyle.Fill;
            this.output.Location = new System.Drawing.Point(0, 0);
            this.output.Name = "output";
            this.output.Size = new System.Drawing.Size(597, 191);
            this.output.TabIndex = 0;
            // 
            // OutputWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Empty;
            this.Control = this.output;
            this.Controls.Add(this.output);
            this.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.InitialDockLocation = DevExpress.XtraBars.Docking.DockingStyle.Bottom;
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "OutputWindow";
            this.Size = new System.Drawing.Size(597, 191);
            this.ImageOptions.SvgImage = global::BrireTo.Shared.Properties.Resources.console;
            this.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.Text = "Output";
            this.ResumeLayout(false);

        }

       #endregion
    }
}
