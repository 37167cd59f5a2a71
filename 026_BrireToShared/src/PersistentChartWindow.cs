/*
 * Docks a persistent chart control and keeps it refreshed. Timer registration happens in OnInit
 * and is undone in OnClosing. Update refreshes the chart only when an instrument is set, so a
 * chart without one is skipped. When the chart asks for a new order form, a NewOrderWindow keyed
 * by the request's GUID string is opened and receives the same arguments through
 * PersistentWindow.SetArgs.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrireTo.Controls;
using BrireTo.Controls.TradingTools;
using BrireTo.Controls.PersistentChart;

namespace BrireTo.Shared
{
	/// <summary>
	/// Represents a persistent chart window in the application.
	/// </summary>
	public class PersistentChartWindow : PersistentWindow, IUpdatableToolWindow
    {
		#region Initialization

		public PersistentChartWindow() : base()
        {
			InitializeComponent();
            // The handler is attached only after InitializeComponent, because persistentChart1
            // does not exist until that call creates it.
            persistentChart1.ViewNewOrderForm += QuoteMonitor_ViewNewOrderForm;
        }

		protected override void OnInit()
		{
            base.OnInit();

            Global.TimerManager.Add((IUpdatableToolWindow)this);
        }

        protected override void OnClosing()
        {
            Global.TimerManager.Remove((IUpdatableToolWindow)this);
            base.OnClosing();
        }

        #endregion

        #region IUpdatableToolWindow Members

        void	IUpdatableToolWindow.Update()
		{
			if (persistentChart1.Instrument != null)
			{
				persistentChart1.UpdateGUI();
			}
			return;
		}

		#endregion

		/// <summary>
		/// SetArgs throws ArgumentNullException if the opened window's Control does not implement
		/// IPersistentControl.
		/// </summary>
		private void QuoteMonitor_ViewNewOrderForm(object sender, NewOrderFormEventArgs args)
		{
			((PersistentWindow)Global.DockManager.Open(typeof(NewOrderWindow), args.GetGUIDstring())).SetArgs(args);
		}

		#region Designer Code

		private System.ComponentModel.IContainer components = null;

		private global::BrireTo.Controls.PersistentChart.PersistentChart persistentChart1;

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
			this.persistentChart1 = new global::BrireTo.Controls.PersistentChart.PersistentChart();
			this.SuspendLayout();
			// 
			// persistentChart1
			// 
			this.persistentChart1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.persistentChart1.Location = new System.Drawing.Point(0, 0);
			this.persistentChart1.Name = "persistentChart1";
			this.persistentChart1.Size = new System.Drawing.Size(585, 365);
			this.persistentChart1.TabIndex = 0;
			// 
			// PersistentChartWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

			this.Control = this.persistentChart1;
			this.Controls.Add(this.persistentChart1);
            this.UseGuidAsKey = true;
			this.InitialDockLocation = DevExpress.XtraBars.Docking.DockingStyle.Fill;
			this.ImageOptions.SvgImage = global::BrireTo.Shared.Properties.Resources.chart_line;
			this.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
			this.Name = "PersistentChartWindow";
			this.PersistState = true;
			this.Size = new System.Drawing.Size(585, 365);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion
	}
}
