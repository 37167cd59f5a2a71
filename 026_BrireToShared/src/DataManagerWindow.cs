/*
 * Hosts a data manager control in a dockable window and turns its requests into actions. Viewing
 * an instrument opens an instrument data window through the global dock manager. Compress and
 * export requests each build a form, initialize it with the chosen series list and show it
 * modally.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using BrireTo.Controls.Data;

#endregion

namespace BrireTo.Shared
{
    public class DataManagerWindow : DockWindow
    {
        public DataManagerWindow()
        {
            InitializeComponent();
        }


        private void dataManager_ViewData(object sender, InstrumentEventArgs args)
        {
            // The window type is given together with the instrument from the event, so the opened
            // window receives that instrument.
            Global.DockManager.Open(typeof(InstrumentDataWindow), args.Instrument);
        }

        private void dataManager_CompressBars(object sender, DataSeriesListEventArgs e)
        {
            // ShowDialog blocks until the user closes the form, so Dispose runs only after the
            // dialog has finished.
            var f = new Data.Bars.CompressBarsForm();
            f.Init(e.SeriesList, true);
            f.ShowDialog();
            f.Dispose();
        }

        private void dataManager_ExportToCSV(object sender, DataSeriesListEventArgs e)
        {
            var f = new Data.Export.CSV.DataSeriesExportForm();
            f.Init(e.SeriesList);
            f.ShowDialog();
            f.Dispose();
        }

        private void dataManager_Load(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;

        private BrireTo.Controls.Data.DataManager dataManager;

        /// <summary>
        /// The handlers above are subscribed here, so none of them can fire before the constructor
        /// has called this method.
        /// </summary>
        private void InitializeComponent()
        {
            this.dataManager = new BrireTo.Controls.Data.DataManager();
            this.SuspendLayout();
            // 
            // dataManager
            // 
            this.dataManager.BackColor = System.Drawing.Color.Empty;
            this.dataManager.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataManager.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dataManager.Location = new System.Drawing.Point(0, 0);
            this.dataManager.Name = "dataManager";
            this.dataManager.Size = new System.Drawing.Size(200, 100);
            this.dataManager.TabIndex = 0;
            this.dataManager.ViewData += new BrireTo.Controls.Data.InstrumentEventHandler(this.dataManager_ViewData);
            this.dataManager.CompressBars += new System.EventHandler<BrireTo.Controls.Data.DataSeriesListEventArgs>(this.dataManager_CompressBars);
            this.dataManager.ExportToCSV += new System.EventHandler<BrireTo.Controls.Data.DataSeriesListEventArgs>(this.dataManager_ExportToCSV);
            this.dataManager.Load += new System.EventHandler(this.dataManager_Load);
            // 
            // DataManagerWindow
            // 
            this.Appearance.BackColor = System.Drawing.Color.Empty;
            this.Appearance.Options.UseBackColor = true;
            this.Control = this.dataManager;
            this.Controls.Add(this.dataManager);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.Black;
            this.ImageOptions.SvgImage = BrireTo.Shared.Properties.Resources.database_outline;
            this.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.InitialDockLocation = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.Size = new System.Drawing.Size(660, 481);
            this.Text = "Data Manager";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
