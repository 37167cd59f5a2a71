/*
 * Hosts an instrument list as a docked window and turns its view requests into other docked
 * windows. A data request opens an InstrumentDataWindow for the chosen instrument, and a chart
 * request opens a PersistentChartWindow with the event's GUID string, then passes it the event
 * arguments.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BrireTo.Controls.Instruments;
using BrireTo.Controls.TradingTools;
using BrireTo.Data;

namespace BrireTo.Shared
{
    /// <summary>
    /// This is the window that shows the instrument lists.
    /// </summary>
    [System.Runtime.InteropServices.Guid("ae13150a-01df-4b9a-8815-a0b08b649525")]
    public class InstrumentListWindow : DockWindow
    {
        private System.ComponentModel.IContainer components;
        private BrireTo.Controls.Instruments.InstrumentList instrumentList;

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public InstrumentListWindow()
        {
            InitializeComponent();

            // Subscribed only after InitializeComponent, because the list is created there.
            // ViewData is wired inside InitializeComponent instead.
            instrumentList.ViewChart += InstrumentList_ViewChart;
        }
        #endregion
        #region Methods

        private void instrumentList_ViewData(object sender, InstrumentEventArgs args)
        {
            Global.DockManager.Open(typeof(InstrumentDataWindow), args.Instrument);
        }

        private void InstrumentList_ViewChart(object sender, OrderBookEventArgs args)
        {
            // The cast assumes Open returns a PersistentChartWindow; any other result throws here.
            PersistentChartWindow frm = (PersistentChartWindow)Global.DockManager.Open(
                typeof(PersistentChartWindow), args.GetGUIDstring());
            frm.SetArgs(args);
        }
        #endregion

        #region Designer
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Base disposal runs even when there is no components container.
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            instrumentList = new BrireTo.Controls.Instruments.InstrumentList();
            SuspendLayout();
            // 
            // instrumentList
            // 
            instrumentList.BackColor = Color.Empty;
            instrumentList.Dock = DockStyle.Fill;
            instrumentList.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            instrumentList.ForeColor = Color.Black;
            instrumentList.Location = new Point(0, 0);
            instrumentList.Name = "instrumentList";
            instrumentList.Size = new Size(250, 400);
            instrumentList.TabIndex = 0;
            instrumentList.ViewChartEnabled = true;
            instrumentList.ViewDataEnabled = true;
            instrumentList.ViewData += instrumentList_ViewData;
            // 
            // InstrumentListWindow
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Empty;
            Control = instrumentList;
            Controls.Add(instrumentList);
            Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            ForeColor = Color.Black;
            Name = "InstrumentListWindow";
            ImageOptions.SvgImage = Properties.Resources.dots_horizontal;
            ImageOptions.SvgImageSize = new Size(16, 16);
            InitialDockLocation = DevExpress.XtraBars.Docking.DockingStyle.Left;
            Size = new Size(230, 400);
            Text = "Instruments";
            ResumeLayout(false);
        }
        #endregion
    }
}
