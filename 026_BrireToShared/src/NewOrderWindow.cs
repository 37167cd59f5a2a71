/*
 * Hosts a NewOrderForm inside a persistent dock window that opens docked on the right. OnInit
 * stretches the window to the full height of the screen's working area and subscribes to the
 * hosted control's OnArgsChanged event. OnClosing removes that subscription. Whenever new args
 * arrive, the window caption, the dock panel caption and the control name are all set to the args
 * text.
 */
using System.Windows.Forms;

using DevExpress.XtraBars.Docking;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using System.Drawing;
using BrireTo.Controls;
using BrireTo.Controls.TradingTools;

namespace BrireTo.Shared
{
    public class NewOrderWindow : PersistentWindow
    {
        #region Constructor / Destructor

        public NewOrderWindow()
		{
			InitializeComponent();
		}

        #endregion

       #region Event Handling

       protected override void OnInit()
       {
            base.OnInit();

            // Uses the working area of the screen holding this window, so the height excludes the
            // taskbar and replaces the designer's 650.
            var workingArea = Screen.GetWorkingArea(this);

            Text = newOrderForm.Name;
            ClientSize = new Size(402,workingArea.Height);
            Size = new Size(402, workingArea.Height);

            (Control as IPersistentControl).OnArgsChanged += NewOrderWindow_OnArgsChanged;

        }

        protected override void OnClosing()
        {
            (Control as IPersistentControl).OnArgsChanged -= NewOrderWindow_OnArgsChanged;

            base.OnClosing();
        }

        /// <summary>
        /// Copies args.Text into three places so the window, its panel and the control all show the
        /// same name, then disables fill docking on the panel.
        /// </summary>
        private void NewOrderWindow_OnArgsChanged(IPersistentArgs args)
        {
            var c = Control as IPersistentControl;

            Text = args.Text;
            Panel.Text = Text;
            c.Name = Text;

            Panel.Options.AllowDockFill = false; 
        }

        #endregion

        #region Component Designer Code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private Controls.TradingTools.NewOrderForm newOrderForm;

        private void InitializeComponent()
        {
            this.newOrderForm = new BrireTo.Controls.TradingTools.NewOrderForm();
            this.SuspendLayout();
            // 
            // newOrderForm
            // 
            this.newOrderForm.AllowDrop = true;
            this.newOrderForm.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.newOrderForm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.newOrderForm.Location = new System.Drawing.Point(0, 0);
            this.newOrderForm.Margin = new System.Windows.Forms.Padding(2);
            this.newOrderForm.Name = "New Order";
            this.newOrderForm.Size = new System.Drawing.Size(402, 337);
            this.newOrderForm.TabIndex = 0;
            // 
            // NewOrderWindow
            // 
            this.Control = this.newOrderForm;
            this.Controls.Add(this.newOrderForm);
            ((System.Windows.Forms.UserControl)this.Control).AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ImageOptions.SvgImage = global::BrireTo.Shared.Properties.Resources.pulse;
            this.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.InitialDockLocation = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Size = new System.Drawing.Size(402, 650);
            this.ClientSize = new System.Drawing.Size(402, 650);
            this.Text = "Trade";
            this.PersistState = true;
            this.ResumeLayout(false);

        }
       #endregion
    }
}
