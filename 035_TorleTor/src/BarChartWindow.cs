using System;
using System.Drawing;
using System.Windows.Forms;
using BrireTo.Shared;

namespace TorleTor
{
    /// <summary>
    /// View > Bar Chart: the groups of the framework's group dispatcher that carry a Pad field,
    /// drawn by the bar chart control and redrawn on each shared timer tick.
    /// </summary>
    class BarChartWindow : DockWindow, IUpdatableToolWindow
    {
        private BrireTo.Controls.BarChart.BarChart barChart;

        public BarChartWindow()
        {
            InitializeComponent();
        }

        protected override void OnInit()
        {
            base.OnInit();
            // The chart's queue exists only once the control is initialised, so the timer starts after.
            Global.TimerManager.Add(this);
        }

        protected override void OnClosing()
        {
            Global.TimerManager.Remove(this);
            base.OnClosing();
        }

        void IUpdatableToolWindow.Update()
        {
            if (!IsUpdateSuspended)
                barChart.UpdateGUI();
        }

        private void InitializeComponent()
        {
            this.barChart = new BrireTo.Controls.BarChart.BarChart();
            this.SuspendLayout();
            this.barChart.Dock = DockStyle.Fill;
            this.barChart.Name = "barChart";
            this.Control = this.barChart;
            this.Controls.Add(this.barChart);
            this.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.InitialDockLocation = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.Size = new Size(708, 472);
            this.Text = "Bar Chart";
            this.ResumeLayout(false);
        }
    }
}
