/*
 * Plots Tick items from its DataSource as a thin line series, reading DateTime as the argument and
 * Price as the value, on the pane and axis the base class resolved.
 */
using DevExpress.XtraCharts;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BrireTo.Controls.BarChart
{
    public class TickSeriesView : SeriesView
    {
        Series series = null;
        public override IEnumerable<Series> Series => new Series[] { series };

        public TickSeriesView(string name, XYDiagram xyDiagram, GroupItem groupItem) : base(name, xyDiagram, groupItem)
        {
            DataSource = new DataSource(typeof(Tick));
            series = new Series();
            ((ISupportInitialize)(series)).BeginInit();
            LineSeriesView TickView = new LineSeriesView();
            TickView.LineStyle.Thickness = 1;
            TickView.Pane = Pane;
            TickView.AxisY = AxisY;
            series.ArgumentScaleType = ScaleType.DateTime;
            series.View = TickView;
            series.SetDataMembers("DateTime", "Price");
            // The series binds to the observable Items collection itself, so ticks added to
            // DataSource, and ticks purged from it, show up on the chart.
            series.DataSource = DataSource.Items;
            series.Name = name;
            ((ISupportInitialize)(series)).EndInit();
        }

    }
}
