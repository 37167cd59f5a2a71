/*
 * Base class for quote-monitor windows, whose subclasses supply the title and the data and
 * execution providers. OnInit sets the window title, turns off instrument removal, initialises the
 * monitor with the two providers and no portfolio or instrument list, and then loads its
 * instruments. OnClosing saves the instruments again. Requests raised by the monitor open an order
 * book window that gets the event args. They can also open a chart or new-order window keyed by
 * the args' GUID string and filled through SetArgs.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrireTo.Controls;
using System.IO;
using BrireTo.Controls.TradingTools;

namespace BrireTo.Shared
{
    public abstract class PersistentQuoteMonitorWindow : DockWindow
    {
        #region Window Title

        protected abstract string WindowTitle { get; }

        #endregion

        #region Initialization

        public PersistentQuoteMonitorWindow() : base()
        {
            InitializeComponent();

            quoteMonitor.ViewChart += new OrderBookEventHandler(QuoteMonitor_ViewChart);
            quoteMonitor.ViewOrderBook += new OrderBookEventHandler(QuoteMonitor_ViewOrderBook);
            quoteMonitor.ViewNewOrderForm += new NewOrderFormEventHandler(QuoteMonitor_ViewNewOrderForm);
        }

        protected override void OnInit()
        {
            base.OnInit();

            // This replaces the designer title "Stream" with the subclass's WindowTitle.
            this.Text = WindowTitle;

            quoteMonitor.RemoveInstrumentsEnabled = false;
            quoteMonitor.Init(GetDataProvider(), GetExecutionProvider(), (Portfolio)null, (InstrumentList)null, false);
            quoteMonitor.LoadInstruments();
        }

		#endregion

		protected abstract IDataProvider GetDataProvider();
        protected abstract IExecutionProvider GetExecutionProvider();

		protected override void OnClosing()
        {
            quoteMonitor.SaveInstruments();
            base.OnClosing();
        }

        private void QuoteMonitor_ViewOrderBook(object sender, OrderBookEventArgs args)
        {
            // The order book window gets the args object itself as its key. The chart and
            // new-order windows are instead keyed by GUID string and configured afterwards.
            Global.DockManager.Open(typeof(OrderBookWindow), (object)args);
        }

		private void QuoteMonitor_ViewChart(object sender, OrderBookEventArgs args)
		{
			((PersistentWindow)Global.DockManager.Open(typeof(PersistentChartWindow), args.GetGUIDstring())).SetArgs(args);
		}

		private void QuoteMonitor_ViewNewOrderForm(object sender, NewOrderFormEventArgs args)
        {
			((PersistentWindow)Global.DockManager.Open(typeof(NewOrderWindow), args.GetGUIDstring())).SetArgs(args);
		}

        #region Designer Code

        private System.ComponentModel.IContainer components = null;

        private global::BrireTo.Controls.TradingTools.QuoteMonitor quoteMonitor;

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
			this.quoteMonitor = new global::BrireTo.Controls.TradingTools.QuoteMonitor();
			this.SuspendLayout();
			// 
			// quoteMonitor
			// 
			this.quoteMonitor.AllowDrop = true;
			this.quoteMonitor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.quoteMonitor.Location = new System.Drawing.Point(0, 0);
			this.quoteMonitor.Margin = new System.Windows.Forms.Padding(2);
			this.quoteMonitor.Name = "Stream";
			this.quoteMonitor.SendOrdersEnabled = true;
			this.quoteMonitor.Size = new System.Drawing.Size(200, 100);
			this.quoteMonitor.TabIndex = 0;
			// 
			// PersistentQuoteMonitorWindow
			// 
			this.Control = this.quoteMonitor;
			this.Controls.Add(this.quoteMonitor);
			this.ImageOptions.SvgImage = global::BrireTo.Shared.Properties.Resources.pulse;
			this.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
			this.InitialDockLocation = DevExpress.XtraBars.Docking.DockingStyle.Right;
			this.Margin = new System.Windows.Forms.Padding(2);
			this.Size = new System.Drawing.Size(340, 325);
			this.Text = "Stream";
			this.ResumeLayout(false);

		}
		#endregion

		#endregion
	}
}
