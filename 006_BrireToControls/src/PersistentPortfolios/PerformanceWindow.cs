/*
 * A WinForms user control that lets the user pick a date range, asks the owning portfolio control
 * for performance records over that range, and plots equity and drawdown as two line series in one
 * swift-plot chart. OnInit must run first, because it stores the owner that the Request button
 * calls. Each AddRecords call rebuilds the chart from scratch. Clear empties series, panes and
 * secondary axes, then AddPane recreates a second pane and axis, which the drawdown series finds
 * by name. Export wraps the chart in a printable link and opens a preview with a header, footer
 * and watermark.
 */
using DevExpress.Utils;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Drawing;
using BrireTo.Controls.BarChart;
using BrireTo.Controls.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrireTo.Controls.PersistentPortfolios
{
    public class PerformanceWindow : UserControl
    {
        public PerformanceWindow()
        {
            InitializeComponent();
        }

        PersistentPortfolio portfolioControl;
        int lastIndex;

        /// <summary>
        /// Sets the default range to the last day. For example, if now is 10:30, From becomes
        /// yesterday at 10:30. Request later drops the time parts.
        /// </summary>
        public void OnInit(PersistentPortfolio portfolioControl)
        {
            this.portfolioControl = portfolioControl;
            Clear();
            deDT2.DateTime = DateTime.Now;
            deDT1.DateTime = deDT2.DateTime.AddDays(-1);

        }

        BrireTo.Controls.BarChart.DataSource dataSource_Equity;
        BrireTo.Controls.BarChart.DataSource dataSource_Drawdown;

        /// <summary>
        /// Replaces any earlier chart content. An empty array still creates both series, with no
        /// points.
        /// </summary>
        public void AddRecords(PortfolioPerformanceRecord[] records)
        {
            Clear();

            // This must run before the drawdown view is built, because its initializer looks up
            // "Pane 1" and "AxisY 1" by name. The equity view sets no pane, so it stays in the
            // default pane on the primary Y axis.
            AddPane();
                        

            // Each series gets its own DataSource instance. Both are filled with the same records
            // after binding.
            dataSource_Equity = new BrireTo.Controls.BarChart.DataSource(typeof(PortfolioPerformanceRecord), -1);

            //DataSource Equity
            {
                Series dsSeries = new Series();
                ((System.ComponentModel.ISupportInitialize)(dsSeries)).BeginInit();
              
                SwiftPlotSeriesView seriesView1 = new SwiftPlotSeriesView
                {
                    Antialiasing = true,
                    LineStyle = { Thickness = 2 },
                    Color = Color.FromArgb(255, 0, 176, 240)
                };

                dsSeries.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.DateTime;

                dsSeries.View = seriesView1;


                // These names must match properties of PortfolioPerformanceRecord. DateTime is the
                // argument, which is why the argument scale type is DateTime.
                dsSeries.SetDataMembers("DateTime", "Equity");
                dsSeries.DataSource = this.dataSource_Equity.Items;
                dsSeries.Name = "Equity";

                ((System.ComponentModel.ISupportInitialize)(dsSeries)).EndInit();

                chart.Series.Add(dsSeries);
                chart.PaletteName = DevExpress.XtraCharts.Palettes.Concourse.Name;

            }

            dataSource_Drawdown = new BrireTo.Controls.BarChart.DataSource(typeof(PortfolioPerformanceRecord), -1);

            //DataSource Drawdown
            {
                Series dsSeries = new Series();
                ((System.ComponentModel.ISupportInitialize)(dsSeries)).BeginInit();
                // The names used here must stay in step with the names set in AddPane.
                SwiftPlotSeriesView seriesView1 = new SwiftPlotSeriesView
                {
                    Pane = this.swiftPlotDiagram.Panes["Pane 1"],
                    AxisY = this.swiftPlotDiagram.SecondaryAxesY["AxisY 1"],

                    Antialiasing = true,
                    LineStyle = { Thickness = 2 },
                    Color = Color.FromArgb(255, 242, 76, 78)
                };

                dsSeries.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.DateTime;

                dsSeries.View = seriesView1;


                dsSeries.SetDataMembers("DateTime", "Drawdown");
                dsSeries.DataSource = this.dataSource_Drawdown.Items;
                dsSeries.Name = "Drawdown";

                ((System.ComponentModel.ISupportInitialize)(dsSeries)).EndInit();

                chart.Series.Add(dsSeries);
                chart.PaletteName = DevExpress.XtraCharts.Palettes.Concourse.Name;
            }

            // Records are added after the series are bound to the Items collections. Each record
            // goes into both sources.
            for (int i = 0; i < records.Length; i++)
            {
                dataSource_Equity.Add(records[i]);
                dataSource_Drawdown.Add(records[i]);
            }

        }

        public void UpdateGUI()
        {
        }

        /// <summary>
        /// The new pane's RowSpan of 60 is set against the default pane's 150 in
        /// InitializeComponent. BeginInit and EndInit bracket the setup of the pane and the axis.
        /// </summary>
        private void AddPane()
        {
            XYDiagramPane newPane = new XYDiagramPane();
            ((System.ComponentModel.ISupportInitialize)(newPane)).BeginInit();

            newPane.LayoutOptions.RowSpan = 60;


            newPane.Name = "Pane 1";
            newPane.PaneID = 1;
            swiftPlotDiagram.Panes.Add(newPane);

            SwiftPlotDiagramSecondaryAxisY newSecondaryAxisY = new SwiftPlotDiagramSecondaryAxisY();
            ((System.ComponentModel.ISupportInitialize)(newSecondaryAxisY)).BeginInit();


            newSecondaryAxisY.Name = "AxisY 1";
            // Without this, the drawdown axis would be forced to include zero rather than fit the
            // data.
            newSecondaryAxisY.WholeRange.AlwaysShowZeroLevel = false;
            newSecondaryAxisY.GridLines.Color = Color.FromArgb(25, 119, 119, 199);
            swiftPlotDiagram.SecondaryAxesY.Add(newSecondaryAxisY);
            ((System.ComponentModel.ISupportInitialize)(newSecondaryAxisY)).EndInit();


            ((System.ComponentModel.ISupportInitialize)(newPane)).EndInit();
        }
        /// <summary>
        /// Clearing the panes and secondary axes here keeps AddPane from adding a second "Pane 1"
        /// or "AxisY 1". The name lookups in AddRecords rely on those names being unique.
        /// </summary>
        private void Clear()
        {
            chart.DataSource = null;
            chart.Series.Clear();
            swiftPlotDiagram.Panes.Clear();
            swiftPlotDiagram.SecondaryAxesY.Clear();
            dataSource_Equity = null;
            dataSource_Drawdown = null;
        }

        private void btnRequest_Click(object sender, EventArgs e)
        {
            // Uses whole days. For example, From 3 Mar 10:30 and To 4 Mar 10:30 request 3 Mar
            // 00:00:00 through 4 Mar 23:59:59.9999999, because AddDays(1) gives 5 Mar 00:00 and
            // one tick is then removed.
            portfolioControl.RequestPortfolioPerformance(deDT1.DateTime.Date, deDT2.DateTime.Date.AddDays(1).AddTicks(-1));
        }

        private void btnExport_Click(object sender, EventArgs e)
        {

            // Stretch sizes the chart to the printable area of the A4 landscape page.
            chart.OptionsPrint.SizeMode = PrintSizeMode.Stretch;
         

            // Create a printableComponentLink.
            PrintableComponentLink link = new PrintableComponentLink();
            
       
            PrintingSystem ps = new PrintingSystem();
        

            ps.Links.AddRange(new object[] { link });
            link.Landscape = true;
            link.Component = chart;

            link.Landscape = true;

            link.PaperKind = System.Drawing.Printing.PaperKind.A4;
            link.Margins = new System.Drawing.Printing.Margins(20, 20, 48, 48);


            Watermark wtr = new Watermark();

            wtr.Text = "BRIRETO";
            wtr.TextTransparency = 200;
            wtr.Font = new System.Drawing.Font("Arial", 16, FontStyle.Bold);

            wtr.ForeColor = System.Drawing.Color.Gray;
            wtr.ShowBehind = false;

            // The watermark is set on the printing system, not on the link.
            ps.Watermark.CopyFrom(wtr);

            PageHeaderFooter phf = (PageHeaderFooter)link.PageHeaderFooter;
            phf.Header.Content.Add("Performance Chart from " + deDT1.DateTime.Date.ToShortDateString() + " to " + deDT2.DateTime.Date.ToShortDateString());
            // The empty middle entry keeps "Brireto Ltd" in the third slot. The time is UTC and
            // uses current-culture formatting.
            phf.Footer.Content.AddRange(new string[] { "Exported on " + DateTime.UtcNow.ToString() + " UTC", "", "Brireto Ltd" });
         
            // The document must be created before ps.Document is configured below.
            link.CreateDocument();

            ps.Document.AutoFitToPagesWidth = 1;
            // Each date part is zero-padded, with the year as four digits and the month and day as
            // two. For example, month 3 becomes "03", giving performance_yyyyMMdd_yyyyMMdd.
            ps.Document.Name = "performance_" + deDT1.DateTime.Year.ToString("d4") + deDT1.DateTime.Month.ToString("d2") + deDT1.DateTime.Day.ToString("d2") + "_" + 
                                deDT2.DateTime.Year.ToString("d4") + deDT2.DateTime.Month.ToString("d2") + deDT2.DateTime.Day.ToString("d2");

            // The preview takes its look from the chart's LookAndFeel.
            link.ShowRibbonPreview(chart.LookAndFeel);

        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and the default chart setup. The X axis measures in seconds and skips
        /// ranges without points, so spans with no data are collapsed. Crosshair headers show the
        /// argument's date and time, and each series label shows its name and value to two
        /// decimals.
        /// </summary>
        private void InitializeComponent()
        {
            this.chart = new DevExpress.XtraCharts.ChartControl();
            this.swiftPlotDiagram = new DevExpress.XtraCharts.SwiftPlotDiagram();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.deDT2 = new DevExpress.XtraEditors.DateEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.deDT1 = new DevExpress.XtraEditors.DateEdit();
            this.btnRequest = new DevExpress.XtraEditors.SimpleButton();
            this.btnExport = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.chart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.swiftPlotDiagram)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deDT2.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deDT2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deDT1.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deDT1.Properties)).BeginInit();
            this.groupControl1.SuspendLayout();
            this.SuspendLayout();
            this.swiftPlotDiagram.AxisY.Alignment = DevExpress.XtraCharts.AxisAlignment.Far;
            this.swiftPlotDiagram.AxisY.WholeRange.AlwaysShowZeroLevel = false;
            this.swiftPlotDiagram.AxisX.VisibleInPanesSerializable = "1";
            ((DevExpress.XtraCharts.ScaleGridOptionsBase)(this.swiftPlotDiagram.AxisX.DateTimeScaleOptions)).AggregateFunction = DevExpress.XtraCharts.AggregateFunction.None;
            ((DevExpress.XtraCharts.ScaleOptionsBase)(this.swiftPlotDiagram.AxisX.DateTimeScaleOptions)).ScaleMode = DevExpress.XtraCharts.ScaleMode.Automatic;
            this.swiftPlotDiagram.AxisX.DateTimeScaleOptions.MeasureUnit = DevExpress.XtraCharts.DateTimeMeasureUnit.Second;
            this.swiftPlotDiagram.AxisX.DateTimeScaleOptions.MeasureUnitMultiplier = 1;
            this.swiftPlotDiagram.AxisX.DateTimeScaleOptions.SkipRangesWithoutPoints = true;
            this.swiftPlotDiagram.EnableAxisXScrolling = true;
            this.swiftPlotDiagram.EnableAxisXZooming = true;
            this.swiftPlotDiagram.RuntimePaneResize = true;
            this.swiftPlotDiagram.DefaultPane.LayoutOptions.RowSpan = 150;
            this.swiftPlotDiagram.AxisX.GridLines.Color = Color.FromArgb(25, 119, 119, 119);
            this.swiftPlotDiagram.AxisY.GridLines.Color = Color.FromArgb(25, 119, 119, 119);
                       
            // 
            // chart
            // 
            this.chart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chart.Location = new System.Drawing.Point(0, 27);
            this.chart.Name = "chart";
            this.chart.SeriesSerializable = new DevExpress.XtraCharts.Series[0];
            this.chart.Size = new System.Drawing.Size(967, 608);
            this.chart.TabIndex = 0;

            this.chart.Diagram = this.swiftPlotDiagram;
            this.chart.BorderOptions.Visibility = DefaultBoolean.False;
            this.chart.CrosshairOptions.ShowOnlyInFocusedPane = false;
            this.chart.CrosshairOptions.GroupHeaderPattern = "{A:d} {A:T}";
            this.chart.SeriesTemplate.CrosshairLabelPattern = "{S}: {V:F2}";
            this.chart.Legend.Visibility = DefaultBoolean.False;
            this.chart.CrosshairOptions.ShowArgumentLine = true;
            this.chart.CrosshairOptions.ArgumentLineStyle.Thickness = 1;
            this.chart.CrosshairOptions.ShowValueLine = true;
            this.chart.CrosshairOptions.ShowValueLabels = true;
            this.chart.CrosshairOptions.LinesMode = CrosshairLinesMode.ShowForSeriesPoints;
            this.chart.CrosshairOptions.ShowGroupHeaders = true;
            this.chart.CrosshairOptions.ValueSelectionMode = CrosshairValueSelectionMode.NearestPoint;
            this.chart.CrosshairOptions.ValueLineColor = Color.FromArgb(200, 45, 162, 191);
            this.chart.CrosshairOptions.ArgumentLineColor = Color.FromArgb(200, 45, 162, 191);

            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.labelControl2);
            this.groupControl1.Controls.Add(this.deDT2);
            this.groupControl1.Controls.Add(this.labelControl1);
            this.groupControl1.Controls.Add(this.deDT1);
            this.groupControl1.Controls.Add(this.btnRequest);
            this.groupControl1.Controls.Add(this.btnExport);
            this.groupControl1.Controls.Add(this.chart);
            this.groupControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControl1.GroupStyle = DevExpress.Utils.GroupStyle.Title;
            this.groupControl1.Location = new System.Drawing.Point(0, 0);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(785, 579);
            this.groupControl1.TabIndex = 1;
            this.groupControl1.Text = "";
            // 
            // labelControl2
            // 
            this.labelControl2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControl2.Location = new System.Drawing.Point(488, 0);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(30, 20);
            this.labelControl2.TabIndex = 7;
            this.labelControl2.Padding = new System.Windows.Forms.Padding(8, 8, 8, 8);
            this.labelControl2.Text = "To";
            // 
            // deDT2
            // 
            this.deDT2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.deDT2.EditValue = null;
            this.deDT2.Location = new System.Drawing.Point(518, 1);
            this.deDT2.Name = "deDT2";
            this.deDT2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.deDT2.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.deDT2.Size = new System.Drawing.Size(140, 20);
            this.deDT2.TabIndex = 6;
            // 
            // labelControl1
            // 
            this.labelControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControl1.Location = new System.Drawing.Point(288, 0);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(50, 20);
            this.labelControl1.TabIndex = 5;
            this.labelControl1.Padding = new System.Windows.Forms.Padding(8, 8, 8, 8);
            this.labelControl1.Text = "From";
            // 
            // deDT1
            // 
            this.deDT1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.deDT1.EditValue = null;
            this.deDT1.Location = new System.Drawing.Point(338, 1);
            this.deDT1.Name = "deDT1";
            this.deDT1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.deDT1.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.deDT1.Size = new System.Drawing.Size(140, 20);
            this.deDT1.TabIndex = 4;
            // 
            // btnRequest
            // 
            this.btnRequest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRequest.Location = new System.Drawing.Point(678, 2);
            this.btnRequest.Name = "btnRequest";
            this.btnRequest.Size = new System.Drawing.Size(75, 22);
            this.btnRequest.TabIndex = 3;
            this.btnRequest.Text = "Request";
            this.btnRequest.Padding = new Padding(10, 0, 10, 0);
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
            this.btnExport.Padding = new Padding(10, 0, 10, 0);
            this.btnExport.AutoSize = true;
            this.btnExport.ImageOptions.SvgImage = Resources.dots_horizontal;
            this.btnExport.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // PerformanceWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControl1);
            this.Name = "PerformanceWindow";
            this.Size = new System.Drawing.Size(785, 579);
            ((System.ComponentModel.ISupportInitialize)(this.swiftPlotDiagram)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.deDT2.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deDT2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deDT1.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deDT1.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        private IContainer components;
        private ChartControl chart;
        private SwiftPlotDiagram swiftPlotDiagram;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.DateEdit deDT2;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.DateEdit deDT1;
        private DevExpress.XtraEditors.SimpleButton btnRequest;
        private DevExpress.XtraEditors.SimpleButton btnExport;
    }
}
