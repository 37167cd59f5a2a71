/*
 * Shows an instrument's data in a dock window whose only content is an InstrumentData control
 * filling it. The window is titled from the instrument stored in Key, and the control's
 * compress-bars and CSV-export requests each open a modal form built from the series list carried
 * by the event.
 */
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using BrireTo.Controls.Data;
using BrireTo.Shared.Data.Bars;
using BrireTo.Shared.Data.Export.CSV;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BrireTo.Shared
{
    [Guid("DF3D80C7-F7EC-49E6-BC6C-8E9C280F4F1E")]
    public class InstrumentDataWindow : DockWindow
    {
        public InstrumentDataWindow()
        {
            InitializeComponent();
        }

        protected override void OnInit()
        {
            base.OnInit();
            // Key must hold an Instrument, or the cast throws; a symbol of "ABC" gives the title
            // "Data [ABC]".
            Instrument instrument = (Instrument)Key;
            Text = string.Format("Data [{0}]", instrument.Symbol);
        }

        private IContainer components;
        private InstrumentData instrumentData;

        private void instrumentData_CompressBars(object sender, DataSeriesListEventArgs e)
        {
            CompressBarsForm form = new CompressBarsForm();
            form.Init(e.SeriesList, true);
            form.ShowDialog();
            // A form shown with ShowDialog is not disposed when it closes, so it is released here.
            form.Dispose();
        }

        private void instrumentData_ExportToCSV(object sender, DataSeriesListEventArgs e)
        {
            DataSeriesExportForm form = new DataSeriesExportForm();
            form.Init(e.SeriesList);
            form.ShowDialog();
            form.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Subscribes the two event handlers and sets PersistState to false.
        /// </summary>
        private void InitializeComponent()
        {
            this.instrumentData = new BrireTo.Controls.Data.InstrumentData();
            this.SuspendLayout();
            // 
            // instrumentData
            // 
            this.instrumentData.BackColor = System.Drawing.Color.Empty;
            this.instrumentData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.instrumentData.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.instrumentData.ForeColor = System.Drawing.Color.Black;
            this.instrumentData.Location = new System.Drawing.Point(0, 0);
            this.instrumentData.Name = "instrumentData";
            this.instrumentData.Size = new System.Drawing.Size(200, 100);
            this.instrumentData.TabIndex = 0;
            this.instrumentData.CompressBars += new System.EventHandler<DataSeriesListEventArgs>(this.instrumentData_CompressBars);
            this.instrumentData.ExportToCSV += new System.EventHandler<DataSeriesListEventArgs>(this.instrumentData_ExportToCSV);
            // 
            // InstrumentDataWindow
            // 
            this.Appearance.BackColor = System.Drawing.Color.Empty;
            this.Appearance.Options.UseBackColor = true;
            this.Control = this.instrumentData;
            this.Controls.Add(this.instrumentData);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.Black;
            this.ImageOptions.SvgImage = global::BrireTo.Shared.Properties.Resources.database_search_outline;
            this.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.InitialDockLocation = DockingStyle.Fill;
            this.PersistState = false;
            this.Size = new System.Drawing.Size(644, 522);
            this.ResumeLayout(false);

        }
    }
}
