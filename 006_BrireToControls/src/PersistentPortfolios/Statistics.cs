/*
 * A WinForms user control that shows portfolio statistics in a grid, grouped under category header
 * rows, and lets the user request fresh results or export the grid to a print preview. OnInit must
 * run before anything else, because it stores the owning portfolio control and creates the
 * category map. The Request button shows a loading panel and asks the owner for statistics.
 * AddStatistics then rebuilds the table and hides that panel. Reset draws a line chart, a
 * histogram and a value list from the item held in selectedItem.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


using DevExpress.XtraCharts;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using BrireTo.Controls.BarChart;
using BrireTo.ExcelLib;
using System.Drawing.Printing;
using DevExpress.Utils;

using PortfolioStatisticsResult = BrireTo.Portfolios.PortfolioStatisticsResult;

namespace BrireTo.Controls.PersistentPortfolios
    {
    /// <summary>
    /// Call order matters: construct, then OnInit, then AddStatistics. AddStatistics uses the
    /// groups map that only OnInit creates.
    /// </summary>
    public class Statistics : UserControl
        {
        PersistentPortfolio portfolioControl;
        /// <summary>
        /// Source for Reset; it must be non-null whenever Reset runs, since every section reads its
        /// Name or TotalValues.
        /// </summary>
        PortfolioStatisticsItem selectedItem;

        /// <summary>
        /// Maps each category name to its header row, so each category gets exactly one header per
        /// rebuild.
        /// </summary>
        Dictionary<string, StatisticsViewItem> groups;
        /// <summary>
        /// Backing table for gcStatistics; grid row handles are used directly as indexes into it.
        /// </summary>
        BaseDataTable<StatisticsViewItem> dsStatistics;

        /// <summary>
        /// Binds the grid to the table and builds the grid's columns from the row type before any
        /// data arrives.
        /// </summary>
        public Statistics()
            {
            InitializeComponent();

            dsStatistics = new BaseDataTable<StatisticsViewItem>();
            gcStatistics.DataSource = dsStatistics;
            dsStatistics.PopulateColumns(gvStatistics);
            }

        /// <summary>
        /// Replaces the category map, so any earlier grouping state is dropped.
        /// </summary>
        public void OnInit(PersistentPortfolio portfolioControl)
            {
            this.portfolioControl = portfolioControl;

            groups = new Dictionary<string, StatisticsViewItem>();
            }

        /// <summary>
        /// Rebuilds the whole table on every call: the old rows and the category map are cleared,
        /// then hidden results are skipped. Each shown result lands directly under its category,
        /// and a header row is added the first time a category appears. Categories keep their
        /// first-seen order.
        /// </summary>
        public void AddStatistics(PortfolioStatisticsResult[] PortfolioStatisticsResults)
            {
            // hides the loading panel
            gvStatistics.HideLoadingPanel();

            dsStatistics.Rows.Clear();
            groups.Clear();
            for (int i = 0; i < PortfolioStatisticsResults.Length; i++)
                {
                var ev = PortfolioStatisticsResults[i];
                if (!ev.Show)
                    continue;

                // The header row carries the category text and the grid's current row font, which
                // gvStatistics_RowCellStyle later applies to it.
                if (!groups.ContainsKey(ev.Category))
                    {
                    var g = dsStatistics.NewRow();
                    g.Init(null, ev.Category, gvStatistics.Appearance.Row.Font);
                    groups.Add(ev.Category, g);
                    dsStatistics.Rows.Add(g);
                    }

                // Item rows get no category text; their Group value alone ties them to a header
                // for lastGroupIndex.
                var evv = dsStatistics.NewRow();
                evv.Init(ev, null, null);
                evv.Group = ev.Category;

                // Returns the index of the last row of the category, its header included. This
                // keeps each category's rows together after its header.
                int lastGroup = lastGroupIndex(ev.Category);

                // When the category ends at the last row, the item is appended. Otherwise InsertAt
                // puts it just after the row found there.
                if (lastGroup == dsStatistics.Rows.Count - 1)
                    dsStatistics.Rows.Add(evv);
                else
                    dsStatistics.Rows.InsertAt(evv, lastGroup + 1);
                }
            }
        /// <summary>
        /// Scans every row and returns the index of the last one whose Group equals the name, or 0
        /// when none match. Example: with rows [A header, A1, B header], a new A item gets 1, so
        /// AddStatistics inserts it at index 2, ahead of the B header.
        /// </summary>
        int lastGroupIndex(string group)
            {
            int index = 0;

            for (int i = 0; i < dsStatistics.Rows.Count; i++)
                {
                var r = dsStatistics[i];
                if (r != null)
                    {
                    if (r.Group == group)
                        {
                        index = i;
                        }
                    }
                }
            return index;
            }

        public void UpdateGUI()
            {
            }

        /// <summary>
        /// Rebuilds both charts and the list from selectedItem.TotalValues, dropping any previous
        /// data sources and series first.
        /// </summary>
        void Reset()
            {
            #region Chart

            this.chrtStatistics.DataSource = null;
            this.chrtStatistics.Series.Clear();

            // Both series bind to ds.Items; the points are added to ds only after the line series
            // is attached.
            BarChart.DataSource ds = new BarChart.DataSource(typeof(TimeSeriesItem), -1);
            Series s1 = new Series();

            ((System.ComponentModel.ISupportInitialize)(s1)).BeginInit();
            SwiftPlotSeriesView view = new DevExpress.XtraCharts.SwiftPlotSeriesView();
            view.Antialiasing = true;
            view.LineStyle.Thickness = 2;
            s1.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.DateTime;
            s1.View = view;
            s1.SetDataMembers("DateTime", "Value");
            s1.DataSource = ds.Items;
            s1.Name = selectedItem.Name;
            ((System.ComponentModel.ISupportInitialize)(s1)).EndInit();
            this.chrtStatistics.Series.Add(s1);

            this.chrtStatistics.PaletteName = DevExpress.XtraCharts.Palettes.Concourse.Name;

            // Each entry in TotalValues becomes one time-stamped point, indexed from 0 to Count -
            // 1.
            for (int i = 0; i < selectedItem.TotalValues.Count; i++)
                {
                ds.Add(selectedItem.TotalValues.GetTimeSeriesItem(i));
                }

            #endregion
            #region Hist

            this.chrtHist.DataSource = null;
            this.chrtHist.Series.Clear();

            // The histogram series uses Value as its argument member and shares the same item list
            // as the line chart.
            Series s2 = new Series();
            ((System.ComponentModel.ISupportInitialize)(s2)).BeginInit();
            s2.CrosshairHighlightPoints = DevExpress.Utils.DefaultBoolean.True;
            s2.ArgumentDataMember = "Value";
            s2.DataSource = ds.Items;
            s2.Name = selectedItem.Name;
            ((System.ComponentModel.ISupportInitialize)(s2)).EndInit();
            this.chrtHist.Series.Add(s2);

            this.chrtHist.PaletteName = DevExpress.XtraCharts.Palettes.Concourse.Name;
            #endregion

            ltvData.Items.Clear();
            // One list row per value: its date/time text and its formatted value.
            for (int i = 0; i < selectedItem.TotalValues.Count; i++)
                {
                var sa = new string[2];
                sa[0] = selectedItem.TotalValues.GetDateTime(i).ToString();
                // For the two duration types, the value is cast to long and written as a duration.
                // All other values use the item's Format string.
                if (selectedItem.Type == PortfolioStatisticsItem.TYPE_MAX_DRAWDOWN_DURATION || selectedItem.Type == PortfolioStatisticsItem.TYPE_MAX_TIMEUNDERWATER)
                    sa[1] = DateTimeValueToString((long)selectedItem.TotalValues[i]);
                else
                    sa[1] = selectedItem.TotalValues[i].ToString(selectedItem.Format);

                ltvData.Items.Add(new ListViewItem(sa));
                }


            }

        /// <summary>
        /// Negative row handles are not table rows, so they are skipped. Category header rows get
        /// the font saved in them by Init.
        /// </summary>
        private void gvStatistics_RowCellStyle(object sender, RowCellStyleEventArgs e)
            {
            if (e.RowHandle < 0)
                return;

            var p = dsStatistics[e.RowHandle];
            if (p.IsCategory)
                {
                e.Appearance.Font = p.Font;
                }
            }

        private void gvStatistics_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
            {
            if (e.FocusedRowHandle < 0)
                return;

            var row = dsStatistics[e.FocusedRowHandle];
            if (row != null)
                {
                }
            }

        /// <summary>
        /// Treats the value as TimeSpan ticks and writes whole days, hours, minutes and seconds,
        /// skipping zero parts. Any fraction of a second is dropped, so a value under one second,
        /// or any value of zero or less, gives an empty string.
        /// </summary>
        string DateTimeValueToString(long value)
            {
            string s = "";
            long v = value;
            if (v <= 0)
                return "";
            TimeSpan ts = new TimeSpan(v);
            if (ts.Days != 0)
                {
                s += ts.Days.ToString() + " Days ";
                }
            if (ts.Hours != 0)
                {
                s += ts.Hours.ToString() + " Hours ";
                }
            // Stops before minutes once days and hours fill 15 characters. Example: "1 Days 2
            // Hours " is 15 long, so the result is "1 Days 2 Hours".
            if (s.Length >= 15)
                return s.Substring(0, s.Length - 1);
            if (ts.Minutes != 0)
                {
                s += ts.Minutes.ToString() + " Minutes ";
                }
            // Stops before seconds at 17 characters. Example: "3 Hours 5 Minutes " is 18 long and
            // gives "3 Hours 5 Minutes"; "5 Minutes " is 10, so seconds are still added.
            if (s.Length >= 17)
                return s.Substring(0, s.Length - 1);

            if (ts.Seconds != 0)
                {
                s += ts.Seconds.ToString() + " Seconds ";
                }
            // The final Substring removes the trailing space; it is skipped only when nothing was
            // added.
            if (s.Length == 0)
                return s;
            else
                return s.Substring(0, s.Length - 1);
            }

        /// <summary>
        /// The loading panel stays up until AddStatistics hides it. portfolioControl must already
        /// be set by OnInit.
        /// </summary>
        private void btnRequest_Click(object sender, EventArgs e)
            {
            gvStatistics.ShowLoadingPanel();
            portfolioControl.RequestStatistics();
            }

        /// <summary>
        /// Sets print fonts and options on the grid view itself, then wraps the grid in a printing
        /// link. The link goes to a landscape A4 page with a watermark, a timestamped header and a
        /// three-part footer, and ends in a ribbon print preview.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
            {
            gvStatistics.OptionsPrint.PrintFooter = true;
            gvStatistics.OptionsPrint.UsePrintStyles = true;
            gvStatistics.OptionsPrint.PrintDetails = true;
            gvStatistics.OptionsPrint.PrintFilterInfo = true;
            gvStatistics.AppearancePrint.Preview.Font = new System.Drawing.Font("Arial", 8);
            gvStatistics.AppearancePrint.Row.Font = new System.Drawing.Font("Arial", 8);
            gvStatistics.AppearancePrint.HeaderPanel.Font = new System.Drawing.Font("Arial", 8);
            gvStatistics.AppearancePrint.FooterPanel.Font = new System.Drawing.Font("Arial", 8);

            gvStatistics.AppearancePrint.HeaderPanel.Options.UseFont = true;
            gvStatistics.AppearancePrint.HeaderPanel.Options.UseTextOptions = true;

            DevExpress.XtraPrinting.PrintableComponentLink link = new DevExpress.XtraPrinting.PrintableComponentLink();
            DevExpress.XtraPrinting.PrintingSystem ps = new DevExpress.XtraPrinting.PrintingSystem();
            ps.Links.AddRange(new object[] { link });
            link.Landscape = true;
            link.Component = gcStatistics;
            link.Landscape = true;
            link.PaperKind = System.Drawing.Printing.PaperKind.A4;
            // Margins are in hundredths of an inch: left, right, top, bottom.
            link.Margins = new System.Drawing.Printing.Margins(20, 20, 48, 48);

            DevExpress.XtraPrinting.Drawing.Watermark watermark = new DevExpress.XtraPrinting.Drawing.Watermark();
            watermark.Text = "BRIRETO";
            watermark.TextTransparency = 200;
            watermark.Font = new System.Drawing.Font("Arial", 16, System.Drawing.FontStyle.Bold);
            watermark.ForeColor = System.Drawing.Color.Gray;
            watermark.ShowBehind = false;
            ps.Watermark.CopyFrom(watermark);

            DevExpress.XtraPrinting.PageHeaderFooter phf = link.PageHeaderFooter as DevExpress.XtraPrinting.PageHeaderFooter;
            var ss = "Statistics as of " + DateTime.UtcNow.ToString() + " UTC";
            phf.Header.Content.Add(ss);

            string exportOn = "Exported on " + DateTime.UtcNow.ToString() + " UTC";
            // The three strings fill the footer's left, center and right sections; the center
            // stays empty.
            phf.Footer.Content.AddRange(new string[] { exportOn, "", "Brireto Ltd" });

            link.CreateDocument();
            // The document is built before these settings. AutoFitToPagesWidth of 1 scales it so
            // every column fits one page width.
            ps.Document.AutoFitToPagesWidth = 1;
            // The name is "statistics_" plus the UTC date as eight digits, year-month-day,
            // zero-padded.
            ps.Document.Name = "statistics_" + DateTime.UtcNow.Year.ToString("d4") + DateTime.UtcNow.Month.ToString("d2")
                + DateTime.UtcNow.Day.ToString("d2");
            link.ShowRibbonPreview(gcStatistics.LookAndFeel);
            return;

            }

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
            this.ltvData = new BrireTo.Controls.ListViewBase();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.splitterControl1 = new DevExpress.XtraEditors.SplitterControl();
            this.gcStatistics = new DevExpress.XtraGrid.GridControl();
            this.gvStatistics = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btnRequest = new DevExpress.XtraEditors.SimpleButton();
            this.btnExport = new DevExpress.XtraEditors.SimpleButton();
            this.tabPane1 = new DevExpress.XtraBars.Navigation.TabPane();
            this.tabNavigationPage1 = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.chrtStatistics = new DevExpress.XtraCharts.ChartControl();
            this.tabNavigationPage2 = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.chrtHist = new DevExpress.XtraCharts.ChartControl();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            ((System.ComponentModel.ISupportInitialize)(this.gcStatistics)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvStatistics)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabPane1)).BeginInit();
            this.tabPane1.SuspendLayout();
            this.tabNavigationPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chrtStatistics)).BeginInit();
            this.tabNavigationPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chrtHist)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ltvData
            // 
            this.ltvData.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ltvData.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5,
            this.columnHeader6});
            this.ltvData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ltvData.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.ltvData.FullRowSelect = true;
            this.ltvData.HideSelection = false;
            this.ltvData.Location = new System.Drawing.Point(0, 0);
            this.ltvData.Margin = new System.Windows.Forms.Padding(4);
            this.ltvData.Name = "ltvData";
            this.ltvData.Size = new System.Drawing.Size(693, 247);
            this.ltvData.TabIndex = 0;
            this.ltvData.UseCompatibleStateImageBehavior = false;
            this.ltvData.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Date Time";
            this.columnHeader5.Width = 150;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Total Value";
            this.columnHeader6.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader6.Width = 150;
            // 
            // splitterControl1
            // 
            this.splitterControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitterControl1.Location = new System.Drawing.Point(0, 380);
            this.splitterControl1.Name = "splitterControl1";
            this.splitterControl1.Size = new System.Drawing.Size(785, 12);
            this.splitterControl1.TabIndex = 7;
            this.splitterControl1.TabStop = false;
            this.splitterControl1.Visible = false;
            // 
            // gcStatistics
            // 
            this.gcStatistics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcStatistics.Location = new System.Drawing.Point(2, 28);
            this.gcStatistics.MainView = this.gvStatistics;
            this.gcStatistics.Name = "gcStatistics";
            this.gcStatistics.Size = new System.Drawing.Size(781, 350);
            this.gcStatistics.TabIndex = 8;
            this.gcStatistics.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvStatistics});
            // 
            // gvStatistics
            // 
            this.gvStatistics.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1,
            this.gridColumn2,
            this.gridColumn3,
            this.gridColumn4});
            this.gvStatistics.GridControl = this.gcStatistics;
            this.gvStatistics.Name = "gvStatistics";
            this.gvStatistics.OptionsBehavior.Editable = false;
            this.gvStatistics.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gvStatistics.OptionsView.EnableAppearanceEvenRow = true;
            this.gvStatistics.OptionsView.ShowGroupPanel = false;
            this.gvStatistics.OptionsView.ShowIndicator = false;
            this.gvStatistics.OptionsSelection.MultiSelect = true;
            this.gvStatistics.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.CellFocus;
            this.gvStatistics.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.RowSelect;
            this.gvStatistics.OptionsClipboard.CopyColumnHeaders = DevExpress.Utils.DefaultBoolean.True;
            this.gvStatistics.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gvStatistics.OptionsClipboard.PasteMode = DevExpress.Export.PasteMode.Update;
            this.gvStatistics.OptionsClipboard.ClipboardMode = DevExpress.Export.ClipboardMode.Formatted;
            this.gvStatistics.OptionsClipboard.AllowHtmlFormat = DevExpress.Utils.DefaultBoolean.False;
            this.gvStatistics.OptionsSelection.EnableAppearanceHotTrackedRow = DevExpress.Utils.DefaultBoolean.True;
            this.gvStatistics.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gvStatistics.OptionsSelection.EnableAppearanceFocusedRow = true;
            this.gvStatistics.OptionsBehavior.AlignGroupSummaryInGroupRow = DevExpress.Utils.DefaultBoolean.True;
            this.gvStatistics.OptionsView.ShowFooter = false;
            this.gvStatistics.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.gvStatistics_RowCellStyle);
            this.gvStatistics.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gvStatistics_FocusedRowChanged);
            // 
            // gridColumn1
            // 
            this.gridColumn1.Caption = "Data";
            this.gridColumn1.FieldName = "Data";
            this.gridColumn1.MinWidth = 25;
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.Visible = true;
            this.gridColumn1.VisibleIndex = 0;
            this.gridColumn1.Width = 94;
            // 
            // gridColumn2
            // 
            this.gridColumn2.Caption = "All Trades";
            this.gridColumn2.FieldName = "All Trades";
            this.gridColumn2.MinWidth = 25;
            this.gridColumn2.Name = "gridColumn2";
            this.gridColumn2.Visible = true;
            this.gridColumn2.VisibleIndex = 1;
            this.gridColumn2.Width = 94;
            // 
            // gridColumn3
            // 
            this.gridColumn3.Caption = "Long Trades";
            this.gridColumn3.FieldName = "Long Trades";
            this.gridColumn3.MinWidth = 25;
            this.gridColumn3.Name = "gridColumn3";
            this.gridColumn3.Visible = true;
            this.gridColumn3.VisibleIndex = 2;
            this.gridColumn3.Width = 94;
            // 
            // gridColumn4
            // 
            this.gridColumn4.Caption = "Short Trades";
            this.gridColumn4.FieldName = "Short Trades";
            this.gridColumn4.MinWidth = 25;
            this.gridColumn4.Name = "gridColumn4";
            this.gridColumn4.Visible = true;
            this.gridColumn4.VisibleIndex = 3;
            this.gridColumn4.Width = 94;
            // 
            // btnRequest
            // 
            this.btnRequest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRequest.Location = new System.Drawing.Point(678, 2);
            this.btnRequest.Name = "btnRequest";
            this.btnRequest.Size = new System.Drawing.Size(75, 22);
            this.btnRequest.TabIndex = 3;
            this.btnRequest.Text = "Request";
            this.btnRequest.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnRequest.AutoSize = true;
            this.btnRequest.Click += new System.EventHandler(this.btnRequest_Click);
            // 
            // btnExport
            // 
            this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.btnExport.Location = new System.Drawing.Point(12, 2);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 22);
            this.btnExport.TabIndex = 3;
            this.btnExport.Text = "Export";
            this.btnExport.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnExport.AutoSize = true;
            this.btnExport.ImageOptions.SvgImage = global::BrireTo.Controls.Properties.Resources.dots_horizontal;
            this.btnExport.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // tabPane1
            // 
            this.tabPane1.Controls.Add(this.tabNavigationPage1);
            this.tabPane1.Controls.Add(this.tabNavigationPage2);
            this.tabPane1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tabPane1.Location = new System.Drawing.Point(0, 392);
            this.tabPane1.Name = "tabPane1";
            this.tabPane1.Pages.AddRange(new DevExpress.XtraBars.Navigation.NavigationPageBase[] {
            this.tabNavigationPage1,
            this.tabNavigationPage2});
            this.tabPane1.RegularSize = new System.Drawing.Size(785, 187);
            this.tabPane1.SelectedPage = this.tabNavigationPage1;
            this.tabPane1.Size = new System.Drawing.Size(785, 187);
            this.tabPane1.TabIndex = 9;
            this.tabPane1.Text = "tabPane1";
            this.tabPane1.Visible = false;
            // 
            // tabNavigationPage1
            // 
            this.tabNavigationPage1.Caption = "Chart";
            this.tabNavigationPage1.Controls.Add(this.chrtStatistics);
            this.tabNavigationPage1.Name = "tabNavigationPage1";
            this.tabNavigationPage1.Size = new System.Drawing.Size(785, 146);
            // 
            // chrtStatistics
            // 
            this.chrtStatistics.BorderOptions.Visibility = DevExpress.Utils.DefaultBoolean.False;
            this.chrtStatistics.CrosshairOptions.ArgumentLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(45)))), ((int)(((byte)(162)))), ((int)(((byte)(191)))));
            this.chrtStatistics.CrosshairOptions.GroupHeaderPattern = "{A:d} {A:T}";
            this.chrtStatistics.CrosshairOptions.LinesMode = DevExpress.XtraCharts.CrosshairLinesMode.DrawAllGroupPoints;
            this.chrtStatistics.CrosshairOptions.ShowValueLabels = true;
            this.chrtStatistics.CrosshairOptions.ShowValueLine = true;
            this.chrtStatistics.CrosshairOptions.ValueLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(45)))), ((int)(((byte)(162)))), ((int)(((byte)(191)))));
            this.chrtStatistics.CrosshairOptions.ValueSelectionMode = DevExpress.XtraCharts.CrosshairValueSelectionMode.NearestPoint;
            this.chrtStatistics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chrtStatistics.Legend.Name = "Default Legend";
            this.chrtStatistics.Legend.Visibility = DevExpress.Utils.DefaultBoolean.False;
            this.chrtStatistics.Location = new System.Drawing.Point(0, 0);
            this.chrtStatistics.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.chrtStatistics.Name = "chrtStatistics";
            this.chrtStatistics.SeriesSerializable = new DevExpress.XtraCharts.Series[0];
            this.chrtStatistics.SeriesTemplate.CrosshairLabelPattern = "{S}: {V:F2}";
            this.chrtStatistics.Size = new System.Drawing.Size(785, 146);
            this.chrtStatistics.TabIndex = 0;
            // 
            // tabNavigationPage2
            // 
            this.tabNavigationPage2.Caption = "Histogram";
            this.tabNavigationPage2.Controls.Add(this.chrtHist);
            this.tabNavigationPage2.Name = "tabNavigationPage2";
            this.tabNavigationPage2.Size = new System.Drawing.Size(701, 146);
            // 
            // chrtHist
            // 
            this.chrtHist.BorderOptions.Visibility = DevExpress.Utils.DefaultBoolean.False;
            this.chrtHist.CrosshairOptions.ArgumentLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(45)))), ((int)(((byte)(162)))), ((int)(((byte)(191)))));
            this.chrtHist.CrosshairOptions.LinesMode = DevExpress.XtraCharts.CrosshairLinesMode.DrawAllGroupPoints;
            this.chrtHist.CrosshairOptions.ValueLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(45)))), ((int)(((byte)(162)))), ((int)(((byte)(191)))));
            this.chrtHist.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chrtHist.Legend.Name = "Default Legend";
            this.chrtHist.Legend.Visibility = DevExpress.Utils.DefaultBoolean.False;
            this.chrtHist.Location = new System.Drawing.Point(0, 0);
            this.chrtHist.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.chrtHist.Name = "chrtHist";
            this.chrtHist.SeriesSerializable = new DevExpress.XtraCharts.Series[0];
            this.chrtHist.Size = new System.Drawing.Size(701, 146);
            this.chrtHist.TabIndex = 0;
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.btnRequest);
            this.groupControl1.Controls.Add(this.btnExport);
            this.groupControl1.Controls.Add(this.gcStatistics);
            this.groupControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControl1.GroupStyle = DevExpress.Utils.GroupStyle.Card;
            this.groupControl1.Location = new System.Drawing.Point(0, 0);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(785, 380);
            this.groupControl1.TabIndex = 10;
            this.groupControl1.Text = "";
            // 
            // Statistics
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControl1);
            this.Controls.Add(this.splitterControl1);
            this.Controls.Add(this.tabPane1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "Statistics";
            this.Size = new System.Drawing.Size(785, 579);
            ((System.ComponentModel.ISupportInitialize)(this.gcStatistics)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvStatistics)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabPane1)).EndInit();
            this.tabPane1.ResumeLayout(false);
            this.tabNavigationPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chrtStatistics)).EndInit();
            this.tabNavigationPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chrtHist)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.ResumeLayout(false);
            }

        #endregion

        /// <summary>
        /// Two-column list of dates and values that Reset fills from selectedItem.
        /// </summary>
        private ListViewBase ltvData;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        /// <summary>
        /// Date-time line chart of the selected item's values, placed on the Chart tab.
        /// </summary>
        private ChartControl chrtStatistics;
        private SwiftPlotDiagram swiftPlotDiagram;
        private XYDiagram xyDiagram;
        /// <summary>
        /// Histogram of the same values, placed on the Histogram tab.
        /// </summary>
        private ChartControl chrtHist;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SplitterControl splitterControl1;
        private GridControl gcStatistics;
        private GridView gvStatistics;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
        private DevExpress.XtraEditors.SimpleButton btnRequest;
        private DevExpress.XtraEditors.SimpleButton btnExport;
        /// <summary>
        /// Holds both chart tabs; the designer creates it hidden.
        /// </summary>
        private DevExpress.XtraBars.Navigation.TabPane tabPane1;
        private DevExpress.XtraBars.Navigation.TabNavigationPage tabNavigationPage1;
        private DevExpress.XtraBars.Navigation.TabNavigationPage tabNavigationPage2;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        }
    }
