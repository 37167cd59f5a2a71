/*
 * Plots TimeSeriesItem values as an antialiased line twice as thick as the tick line, reading
 * DateTime as the argument and Value as the value from the DataSource's observable Items.
 */
using DevExpress.XtraCharts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Utils;

namespace BrireTo.Controls.BarChart
{
    public class TimeSeriesView : SeriesView
    {
        Series series = null;
        public override IEnumerable<Series> Series => new Series[] { series };

        public TimeSeriesView(string name, XYDiagram xyDiagram, GroupItem groupItem) : base(name, xyDiagram, groupItem)
        {
            DataSource = new DataSource(typeof(TimeSeriesItem));
            series = new Series();
            ((ISupportInitialize)(series)).BeginInit();
            LineSeriesView TimeSeriesView = new LineSeriesView();
            TimeSeriesView.LineStyle.Thickness = 2;
            TimeSeriesView.EnableAntialiasing = DefaultBoolean.True;
            TimeSeriesView.Pane = Pane;
            TimeSeriesView.AxisY = AxisY;
            series.ArgumentScaleType = ScaleType.DateTime;
            series.View = TimeSeriesView;
            series.SetDataMembers("DateTime", "Value");
            // Binding to Items rather than to a copy keeps the line in step with DataSource,
            // including items that a MaxLength cap removes from the front.
            series.DataSource = DataSource.Items;
            series.Name = name;
            ((ISupportInitialize)(series)).EndInit();
        }
    }
}
