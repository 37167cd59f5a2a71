/*
 * Shows a portfolio's equity and drawdown as two time-series lines in a DevExpress chart: equity
 * in the default pane, drawdown in a second pane with its own Y axis. OnInit resets the chart,
 * then binds to the portfolio registered under the given name if it exists yet. After the initial
 * copy, each Performance.Updated event appends only the points past lastIndex, so both data
 * sources grow step by step. UpdateGUI runs the same binding attempt on the control's UI thread.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraCharts;

namespace BrireTo.Controls.Portfolios;

public class PerformanceWindow : UserControl {
  private string name;
  private BrireTo.Portfolio portfolio;

  /// <summary>
  /// Index of the last equity point copied into the data sources, or -1 when none exist. For
  /// example, 5 loaded points give 4, and a later update with Count 7 adds indices 5 and 6.
  /// </summary>
  private int lastIndex;
  private BarChart.DataSource dataSource_Equity, dataSource_Drawdown;

  private IContainer components;

  private ChartControl chart;
  private DevExpress.XtraCharts.SwiftPlotDiagram swiftPlotDiagram;

  public PerformanceWindow() {
    InitializeComponent();
  }

  public BrireTo.Portfolio Portfolio => portfolio;

  /// <summary>
  /// Clear runs first so the old portfolio's handler is removed before rebinding. UpdateGUI_ is
  /// called directly here, not through Invoke, so this must run on the UI thread.
  /// </summary>
  public void OnInit(Portfolio portfolioControl) {
    name = portfolioControl.PortfolioName;
    Clear();
    UpdateGUI_();
  }

  public void UpdateGUI() {
    MethodInvoker MethodInvoker = () => UpdateGUI_();
    // Invoke blocks the caller until UpdateGUI_ has run on the UI thread.
    Invoke(MethodInvoker);
  }
  private void UpdateGUI_() {
    BrireTo.Portfolio Portfolio2 = Framework.Current.PortfolioManager.Portfolios[name];
    // Binding happens once. If the named portfolio is not in the manager yet, nothing is built,
    // and a later UpdateGUI call can bind it.
    if(portfolio == null && Portfolio2 != null) {
      portfolio = Portfolio2;
      PortfolioPerformance portfolioPerformance = portfolio.Performance;

      // add a panel
      AddPane();

      // EQUITY: Binding
      dataSource_Equity = new BarChart.DataSource(typeof(TimeSeriesItem), -1);

      Series series_Equity = new Series();
      series_Equity.BeginInit();

      SwiftPlotSeriesView view_Equity = new SwiftPlotSeriesView();
      view_Equity.Antialiasing = true;
      view_Equity.LineStyle.Thickness = 2;

      series_Equity.ArgumentScaleType = ScaleType.DateTime;
      series_Equity.View     = view_Equity;
      series_Equity.SetDataMembers("DateTime", "Value");
      series_Equity.DataSource = dataSource_Equity.Items;
      series_Equity.Name = "Equity";

      series_Equity.EndInit();
      chart.Series.Add(series_Equity);

      chart.PaletteName = Palettes.Concourse.Name;

      // DRAWDOWN: Binding
      dataSource_Drawdown = new BarChart.DataSource(typeof(TimeSeriesItem), -1);

      Series series_Drawdown = new Series();
      series_Drawdown.BeginInit();

      SwiftPlotSeriesView view_Drawdown = new SwiftPlotSeriesView();
      // Looks up the pane and axis by the names AddPane gave them, so AddPane must run before
      // this.
      view_Drawdown.Pane = swiftPlotDiagram.Panes["Pane 1"];
      view_Drawdown.AxisY = swiftPlotDiagram.SecondaryAxesY["AxisY 1"];
      view_Drawdown.Antialiasing = true;
      view_Drawdown.LineStyle.Thickness = 2;

      series_Drawdown.ArgumentScaleType = ScaleType.DateTime;
      series_Drawdown.View = view_Drawdown;
      series_Drawdown.SetDataMembers("DateTime", "Value");
      series_Drawdown.DataSource = dataSource_Drawdown.Items;
      series_Drawdown.Name = "Drawdown";

      series_Drawdown.EndInit();
      chart.Series.Add(series_Drawdown);

      chart.PaletteName = Palettes.Concourse.Name;

      // add data to be updated
      for(int i = 0; i < portfolioPerformance.EquitySeries.Count; i++) {
        dataSource_Equity.Add(portfolioPerformance.EquitySeries.GetTimeSeriesItem(i));
        dataSource_Drawdown.Add(portfolioPerformance.DrawdownSeries.GetTimeSeriesItem(i));
      }
      lastIndex = portfolioPerformance.EquitySeries.Count - 1;

      // set up events
      portfolioPerformance.Updated += new System.EventHandler(performance_Updated);
    }
  }

  private void AddPane() {
    // add to diagram
    DevExpress.XtraCharts.XYDiagramPane XYdiagramPane = new DevExpress.XtraCharts.XYDiagramPane();
    XYdiagramPane.BeginInit();

    // panes
    XYdiagramPane.LayoutOptions.RowSpan = 60;
    XYdiagramPane.Name = "Pane 1";
    XYdiagramPane.PaneID = 1;
    swiftPlotDiagram.Panes.Add(XYdiagramPane);

    // secondary axis Y
    DevExpress.XtraCharts.SwiftPlotDiagramSecondaryAxisY axisY = new DevExpress.XtraCharts.SwiftPlotDiagramSecondaryAxisY();
    axisY.BeginInit();
    axisY.Name = "AxisY 1";
    axisY.WholeRange.AlwaysShowZeroLevel = false;
    axisY.GridLines.Color = System.Drawing.Color.FromArgb(25, 119, 119, 199);
    swiftPlotDiagram.SecondaryAxesY.Add(axisY);

    axisY.EndInit();
    XYdiagramPane.EndInit();
  }

  private void performance_Updated(object sender, System.EventArgs e) {
    if(portfolio == null) return;

    PortfolioPerformance performance = portfolio.Performance;
    // Starts just past the last copied point, so repeated events never add a point twice.
    for(int i = lastIndex + 1; i < performance.EquitySeries.Count; i++) {
      dataSource_Equity.Add(performance.EquitySeries.GetTimeSeriesItem(i));
      dataSource_Drawdown.Add(performance.DrawdownSeries.GetTimeSeriesItem(i));
    }
    lastIndex = performance.EquitySeries.Count - 1;
  }

  /// <summary>
  /// Removing the panes and secondary axes lets AddPane recreate "Pane 1" and "AxisY 1" on rebind
  /// without duplicates.
  /// </summary>
  private void Clear() {
    // equity
    chart.DataSource = null;
    chart.Series.Clear();

    // panes
    swiftPlotDiagram.Panes.Clear();

    // drawdown
    swiftPlotDiagram.SecondaryAxesY.Clear();

    // clear
    if(portfolio != null) portfolio.Performance.Updated -= performance_Updated;
    portfolio = null;
    dataSource_Equity = null;
    dataSource_Drawdown = null;
  }

  /// <summary> 
  /// Clean up any resources being used.
  /// </summary>
  /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
  protected override void Dispose(bool disposing)
  {
    if(disposing && (components != null)) {
      components.Dispose();
    }
    // Detaches from the portfolio so its Updated event stops calling into a disposed control.
    if(disposing && portfolio != null) {
      portfolio.Performance.Updated -= performance_Updated;
    }
    base.Dispose(disposing);
  }

  #region Component Designer generated code
  /// <summary> 
  /// Required method for Designer support - do not modify 
  /// the contents of this method with the code editor.
  /// </summary>
  private void InitializeComponent() {
    chart = new ChartControl();

    // diagram
    swiftPlotDiagram = new SwiftPlotDiagram();

    ((ISupportInitialize)(chart)).BeginInit();
    ((ISupportInitialize)(swiftPlotDiagram)).BeginInit();
    SuspendLayout();

    // Axis Y
    swiftPlotDiagram.AxisY.Alignment = AxisAlignment.Far;
    swiftPlotDiagram.AxisY.WholeRange.AlwaysShowZeroLevel = false;

    // Axis X
    swiftPlotDiagram.AxisX.VisibleInPanesSerializable = "1";
    swiftPlotDiagram.AxisX.DateTimeScaleOptions.AggregateFunction = AggregateFunction.None;
    swiftPlotDiagram.AxisX.DateTimeScaleOptions.ScaleMode = ScaleMode.Automatic;
    swiftPlotDiagram.AxisX.DateTimeScaleOptions.MeasureUnit = DateTimeMeasureUnit.Second;
    swiftPlotDiagram.AxisX.DateTimeScaleOptions.MeasureUnitMultiplier = 1;
    swiftPlotDiagram.AxisX.DateTimeScaleOptions.SkipRangesWithoutPoints = true;
    swiftPlotDiagram.EnableAxisXScrolling = true;
    swiftPlotDiagram.EnableAxisXZooming = true;

    swiftPlotDiagram.RuntimePaneResize = true;
    swiftPlotDiagram.DefaultPane.LayoutOptions.RowSpan = 150;
    swiftPlotDiagram.AxisX.GridLines.Color = System.Drawing.Color.FromArgb(25, 119, 119, 119);
    swiftPlotDiagram.AxisY.GridLines.Color = System.Drawing.Color.FromArgb(25, 119, 119, 119);

    // chart
    chart.Dock         = DockStyle.Fill;
    chart.Location     = new System.Drawing.Point(0, 27);
    chart.Name         = "chart";
    chart.SeriesSerializable = new DevExpress.XtraCharts.Series[0] {};
    chart.Size         = new System.Drawing.Size(967, 608);
    chart.TabIndex     = 0;
    chart.Diagram      = swiftPlotDiagram;
    chart.BorderOptions.Visibility              = DevExpress.Utils.DefaultBoolean.False;
    chart.CrosshairOptions.ShowOnlyInFocusedPane = false;
    chart.CrosshairOptions.GroupHeaderPattern   = "{A:d} {A:T}";
    chart.SeriesTemplate.CrosshairLabelPattern  = "{S}: {V:F2}";
    chart.Legend.Visibility                     = DevExpress.Utils.DefaultBoolean.False;
    chart.CrosshairOptions.ShowArgumentLine     = true;
    chart.CrosshairOptions.ArgumentLineStyle.Thickness = 1;
    chart.CrosshairOptions.ShowValueLine        = true;
    chart.CrosshairOptions.ShowValueLabels      = true;
    chart.CrosshairOptions.LinesMode            = CrosshairLinesMode.DrawForGroups;
    chart.CrosshairOptions.ShowGroupHeaders     = true;
    chart.CrosshairOptions.ValueSelectionMode   = CrosshairValueSelectionMode.MinDistance;
    chart.CrosshairOptions.ValueLineColor       = System.Drawing.Color.FromArgb(200, 45, 162, 191);
    chart.CrosshairOptions.ArgumentLineColor    = System.Drawing.Color.FromArgb(200, 45, 162, 191);

    // this
    Font = new System.Drawing.Font("Segoe UI", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
    Name = "PerformanceWindow";
    Size = new System.Drawing.Size(931, 432);
    Controls.Add(chart);

    ((ISupportInitialize)(swiftPlotDiagram)).EndInit();
    ((ISupportInitialize)(chart)).EndInit();
    ResumeLayout(false);
  }
  #endregion
}
