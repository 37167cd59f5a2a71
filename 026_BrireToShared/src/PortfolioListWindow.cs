/*
 * Docks a portfolio list control that fills the window. The constructor creates the control,
 * connects it to the data loader's portfolio manager event queue and registers the window with the
 * global timer manager, which OnClosing undoes. Update is passed on to the list's UpdateGUI. A
 * ViewPortfolio request from the list, wired in InitializeComponent, opens a PortfolioWindow keyed
 * by the portfolio name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrireTo.Controls;
using BrireTo.Controls.Portfolios;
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
	/// Represents a portfolios list window in the application.
	/// </summary>
	[Guid("3387245c-b138-4d75-8382-cf6553892422")]
	public class PortfolioListWindow : DockWindow, IUpdatableToolWindow
    {
		#region Initialization

		public PortfolioListWindow() : base()
        {
            InitializeComponent();
            // Init depends on the portfolioList that InitializeComponent creates, so this call
            // must come after it.
            portfolioList.Init(Global.DataLoader.PortfolioManagerEventQueue);
            Global.TimerManager.Add(this);
        }

		protected override void OnClosing()
		{
			// This removal pairs with the Add in the constructor, and both calls use this same
			// instance.
			Global.TimerManager.Remove(this);
			base.OnClosing();
		}

		#endregion

		#region IUpdatableToolWindow Members

		void IUpdatableToolWindow.Update()
        {
            portfolioList.UpdateGUI();
            return;
        }

		#endregion

		private void portfolioList_ViewPortfolio(object sender, BrireTo.Controls.Portfolios.PortfolioNameEventArgs args)
		{
			Global.DockManager.Open(typeof(PortfolioWindow), args.PortfolioName);
		}

        #region Designer Code

        private System.ComponentModel.IContainer components = null;

        private global::BrireTo.Controls.Portfolios.PortfolioList portfolioList;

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
			this.portfolioList = new global::BrireTo.Controls.Portfolios.PortfolioList();
			this.SuspendLayout();
			// 
			// portfolioList
			// 
			this.portfolioList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.portfolioList.BackColor = System.Drawing.Color.Empty;
			this.portfolioList.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.portfolioList.ForeColor = System.Drawing.Color.Black;
			this.portfolioList.Location = new System.Drawing.Point(0, 0);
			this.portfolioList.Name = "portfolioList";
			this.portfolioList.Size = new System.Drawing.Size(250, 400);
			this.portfolioList.TabIndex = 0;
			this.portfolioList.ViewPortfolio += new global::BrireTo.Controls.Portfolios.PortfolioNameEventHandler(this.portfolioList_ViewPortfolio);
			// 
			// PortfolioListWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = Color.Empty;
			this.Control = this.portfolioList;
			this.Controls.Add(this.portfolioList);
			this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.ForeColor = System.Drawing.Color.Black;
			this.Name = "PortfolioListWindow";
			this.ImageOptions.SvgImage = global::BrireTo.Shared.Properties.Resources.briefcase_outline;
			this.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
			this.Text = "Portfolios";
			this.ResumeLayout(false);

		}
		#endregion

		#endregion
	}
}
