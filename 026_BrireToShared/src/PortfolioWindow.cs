/*
 * Shows a Portfolio control filling its dock area for the account named by the window's Key. After
 * base.OnInit, the portfolio is initialised from Global.DataLoader.PortfolioEventQueue and the
 * window registers with Global.TimerManager, which it leaves again in OnClosing. Between those
 * points, IUpdatableToolWindow.Update refreshes the control. PersistState is false, unlike the
 * persistent account window.
 */
using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using System.Runtime.InteropServices;

namespace BrireTo.Shared
{
    /// <summary>
    /// Gives the class a fixed COM GUID through System.Runtime.InteropServices.
    /// </summary>
    [Guid("F15DE5AC-E88B-4FDE-8779-40D9F7E5F2E7")]

    public class PortfolioWindow : DockWindow, IUpdatableToolWindow
    {
        #region Constructor / Destructor

        public PortfolioWindow()
		{
			InitializeComponent();
		}

        #endregion
        #region Event Handling

        protected override void OnInit()
        {
            base.OnInit();

            // Key must be a string, or the cast throws InvalidCastException; account "Main" gives
            // the caption "Portfolio [Main]", and a null Key gives "Portfolio []".
            var accountName = (string)Key;
            this.Text = $"Portfolio [{accountName}]";

            portfolio.Init(Global.DataLoader.PortfolioEventQueue);

            Global.TimerManager.Add(this);
        }

        protected override void OnClosing()
        {
            Global.TimerManager.Remove(this);

            base.OnClosing();
        }

        void IUpdatableToolWindow.Update()
        {
            portfolio.UpdateGUI();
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
        private BrireTo.Controls.Portfolios.Portfolio portfolio;

        private void InitializeComponent()
        {
            this.portfolio = new BrireTo.Controls.Portfolios.Portfolio();
            this.SuspendLayout();
            // 
            // portfolio
            // 
            this.portfolio.Dock = System.Windows.Forms.DockStyle.Fill;
            this.portfolio.Location = new System.Drawing.Point(0, 0);
            this.portfolio.Name = "portfolio";
            this.portfolio.Size = new System.Drawing.Size(200, 100);
            this.portfolio.TabIndex = 0;
            // 
            // PortfolioWindow
            // 
            this.Control = this.portfolio;
            this.Controls.Add(this.portfolio);
            this.Appearance.BackColor = System.Drawing.Color.Empty;
            this.Appearance.Options.UseBackColor = true;
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.Black;
            this.ImageOptions.SvgImage = global::BrireTo.Shared.Properties.Resources.briefcase_outline;
            this.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.InitialDockLocation = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.PersistState = false;
            this.Size = new System.Drawing.Size(814, 547);
            this.ResumeLayout(false);

        }
       #endregion
    }
}
