using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using BrireTo.Controls.TradingTools;

namespace BrireTo.Shared
{
    /// <summary>
    /// Shows a live PersistentPortfolio under the fixed caption "Account", fed from
    /// Global.DataLoader.PortfolioEventQueue and refreshed through Global.TimerManager between
    /// OnInit and OnClosing. When the portfolio asks for an order form, the window opens a
    /// NewOrderWindow through Global.DockManager. The window then hands it the request args, so
    /// order entry from the account view goes through that window.
    /// </summary>
    public class PersistentPortfolioWindow : DockWindow, IUpdatableToolWindow
    {
        #region Constructor / Destructor

        public PersistentPortfolioWindow()
		{

			InitializeComponent();

        }

        #endregion
        #region Event Handling

        protected override void OnInit()
        {
            // IsLive is set before base.OnInit and portfolio.Init run, so the flag is already in
            // place during both.
            portfolio.IsLive = true;

            base.OnInit();

            this.Text = "Account";

            portfolio.Init(Global.DataLoader.PortfolioEventQueue);
            portfolio.OnNewOrderForm += Portfolio_OnNewOrderForm;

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

        private void Portfolio_OnNewOrderForm(NewOrderFormEventArgs args)
        {
            // Keyed by the args' GUID string. The "as" cast gives null if the opened window is not
            // a NewOrderWindow, and then SetArgs throws NullReferenceException.
            var w = Global.DockManager.Open(typeof(NewOrderWindow), args.GetGUIDstring()) as NewOrderWindow;
            w.SetArgs(args);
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
        private BrireTo.Controls.PersistentPortfolios.PersistentPortfolio portfolio;

        private void InitializeComponent()
        {
            this.portfolio = new BrireTo.Controls.PersistentPortfolios.PersistentPortfolio();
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
            // PersistentPortfolioWindow
            // 
            this.Control = this.portfolio;
            this.Controls.Add(this.portfolio);
            this.Appearance.BackColor = System.Drawing.Color.Empty;
            this.Appearance.Options.UseBackColor = true;
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.Black;
            this.ImageOptions.SvgImage = global::BrireTo.Shared.Properties.Resources.briefcase_outline;
            this.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.InitialDockLocation = DevExpress.XtraBars.Docking.DockingStyle.Bottom;
            this.PersistState = true;
            this.Size = new System.Drawing.Size(814, 347);
            this.ResumeLayout(false);

        }
       #endregion
    }
}
