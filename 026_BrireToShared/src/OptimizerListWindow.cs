/*
 * Wraps an OptimizerList that fills this dock window, with a Segoe UI 8.25pt font, a chart_scatter
 * 16x16 SVG icon and the title "Optimizers". No dock location is set here, so placement is left to
 * the base window.
 */
using System.Windows.Forms;

using DevExpress.XtraBars.Docking;

namespace BrireTo.Shared
{
	public class OptimizerListWindow : DockWindow
	{
        #region Constructor / Destructor

        public OptimizerListWindow()
		{
			InitializeComponent();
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
        private Controls.Optimization.OptimizerList optimizerList;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptimizerListWindow));
            this.optimizerList = new BrireTo.Controls.Optimization.OptimizerList();
            this.SuspendLayout();
            // 
            // optimizerList
            // 
            this.optimizerList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.optimizerList.Location = new System.Drawing.Point(0, 0);
            this.optimizerList.Name = "optimizerList";
            this.optimizerList.Size = new System.Drawing.Size(250, 400);
            this.optimizerList.TabIndex = 0;
            // 
            // OptimizerListWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Empty;
            this.Control = this.optimizerList;
            this.Controls.Add(this.optimizerList);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "OptimizerListWindow";
            this.ImageOptions.SvgImage = global::BrireTo.Shared.Properties.Resources.chart_scatter;
            this.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.Text = "Optimizers";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
