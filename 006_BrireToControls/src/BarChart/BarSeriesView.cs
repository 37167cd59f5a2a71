/*
 * Builds a candlestick chart series bound to an observable collection of Bar items, drawn on the
 * pane and secondary Y axis the base class resolved. It also adds a custom label to the diagram's
 * primary Y axis and exposes it through Label for the caller to position and fill.
 */
using DevExpress.Utils;
using DevExpress.XtraCharts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace BrireTo.Controls.BarChart
{
    public class BarSeriesView : SeriesView
    {
        Series series;
        public override IEnumerable<Series> Series => new Series[] { series };

        public BarSeriesView(string name, XYDiagram xyDiagram, GroupItem groupItem) : base(name, xyDiagram, groupItem)
        {
            DataSource = new DataSource(typeof(Bar));
            series = new Series();
            series.Name = name;
            ((ISupportInitialize)(series)).BeginInit();
            // The argument comes from OpenDateTime, and the value members follow in the order low,
            // high, open, close; the {OV}, {HV}, {LV} and {CV} placeholders below pick those
            // values by role.
            series.SetFinancialDataMembers("OpenDateTime", "Low", "High", "Open", "Close");
            series.ArgumentScaleType = ScaleType.DateTime;
            series.CrosshairLabelPattern = "Open:\t{OV}\nHigh:\t{HV}\nLow:\t{LV}\nClose:\t{CV}";
            series.DataSource = DataSource.Items;
            CandleStickSeriesView BarView = new CandleStickSeriesView();
            BarView.LineThickness = 1;
            BarView.Pane = Pane;
            BarView.AxisY = AxisY;
            BarView.Color = Color.FromArgb(255, 24, 167, 155);
            BarView.ReductionOptions.Color = Color.FromArgb(255, 242, 76, 78);
            // A candle takes the reduction color when its close is below the previous candle's
            // close, not when it is below its own open.
            BarView.ReductionOptions.ColorMode = ReductionColorMode.PreviousCloseToCurrentClose;
            BarView.ReductionOptions.FillMode = CandleStickFillMode.AlwaysFilled;
            BarView.Color = Color.FromArgb(255, 0, 176, 240);
            BarView.LevelLineLength = 0.1;
            BarView.LineThickness = 1;
            series.View = BarView;
            Label = new CustomAxisLabel();
            Label.AxisValueSerializable = "-1";
            Label.BackColor = System.Drawing.Color.FromArgb(247, 138, 9);
            Label.Border.Visibility = DefaultBoolean.False;
            Label.TextColor = System.Drawing.Color.White;
            xyDiagram.AxisY.CustomLabels.Add(Label);
            ((ISupportInitialize)(series)).EndInit();
        }
    }
}
