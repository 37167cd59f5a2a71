/*
 * Shows trade fills as two point series, one for buys and one for sells, on the pane and axis the
 * base class resolved. Fills enter through the observable DataSource, and its change handler
 * copies each added fill into the buys or sells collection. Each of those collections drives its
 * own chart series. Calling Add directly puts a fill on the chart without it ever entering
 * DataSource.
 */
using DevExpress.Utils;
using DevExpress.XtraCharts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;

namespace BrireTo.Controls.BarChart
{
    public class FillSeriesView : SeriesView
    {
        /// <summary>
        /// These side-specific collections are what the two series read, and only Add fills them.
        /// </summary>
        ObservableCollection<Fill> buys = null;
        ObservableCollection<Fill> sells = null;
        Series seriesBuy = null;
        Series seriesSell = null;
        public override IEnumerable<Series> Series => new Series[] { seriesBuy, seriesSell };

        public FillSeriesView(string name, XYDiagram xyDiagram, GroupItem groupItem) : base(name, xyDiagram, groupItem)
        {
            DataSource = new DataSource(typeof(Fill));
            ((INotifyCollectionChanged)DataSource.Items).CollectionChanged += DataSource_CollectionChanged;
            buys = new ObservableCollection<Fill>();
            sells = new ObservableCollection<Fill>();
            seriesBuy = new Series();
            seriesSell = new Series();
            ((ISupportInitialize)(seriesBuy)).BeginInit();
            ((ISupportInitialize)(seriesSell)).BeginInit();

            // Separate views let buys and sells carry different colors; an alpha of 127 draws the
            // markers half transparent.
            PointSeriesView buyView = new PointSeriesView();
            buyView.PointMarkerOptions.Kind = MarkerKind.Circle;
            buyView.PointMarkerOptions.BorderVisible = true;
            buyView.Pane = Pane;
            buyView.AxisY = AxisY;
            buyView.Color = System.Drawing.Color.FromArgb(127, 0, 176, 240);

            PointSeriesView sellView = new PointSeriesView();
            sellView.PointMarkerOptions.Kind = MarkerKind.Circle;
            sellView.PointMarkerOptions.BorderVisible = true;
            sellView.Pane = Pane;
            sellView.AxisY = AxisY;
            sellView.Color = System.Drawing.Color.FromArgb(127, 242, 76, 78);


            seriesBuy.ArgumentScaleType = ScaleType.DateTime;
            seriesBuy.View = buyView;
            // Both series use DateTime as the argument and Price as the value, so Fill must expose
            // properties with those names, because the binding resolves them by name.
            seriesBuy.SetDataMembers("DateTime", "Price");
            seriesBuy.DataSource = buys;
            seriesBuy.Name = name + " Buy";
            seriesBuy.LabelsVisibility = DefaultBoolean.True;

            seriesSell.ArgumentScaleType = ScaleType.DateTime;
            seriesSell.View = sellView;
            seriesSell.SetDataMembers("DateTime", "Price");
            seriesSell.DataSource = sells;
            seriesSell.Name = name + " Sell";
            seriesSell.LabelsVisibility = DefaultBoolean.True;


            PointSeriesLabel LabelBuy = seriesBuy.Label as PointSeriesLabel;
            PointSeriesLabel LabelSell = seriesSell.Label as PointSeriesLabel;

            LabelBuy.Position = PointLabelPosition.Outside;
            // Buy labels lean at 45 degrees and sell labels at -135, which is exactly opposite, so
            // the two sides point away from each other.
            LabelBuy.Angle = 45;
            LabelBuy.LineLength = 20;
            LabelBuy.EnableAntialiasing = DefaultBoolean.True;
            LabelBuy.FillStyle.FillMode = FillMode.Solid;
            LabelBuy.BackColor = System.Drawing.Color.FromArgb(15, 24, 167, 155);
            LabelBuy.Border.Visibility = DefaultBoolean.False;
            LabelBuy.TextPattern = "{Text}";

            LabelSell.Position = PointLabelPosition.Outside;
            LabelSell.Angle = -135;
            LabelSell.LineLength = 20;
            LabelSell.EnableAntialiasing = DefaultBoolean.True;
            LabelSell.FillStyle.FillMode = FillMode.Solid;
            LabelSell.BackColor = System.Drawing.Color.FromArgb(15, 242, 76, 78);
            LabelSell.Border.Visibility = DefaultBoolean.False;
            LabelSell.TextPattern = "{Text}";

            ((ISupportInitialize)(seriesBuy)).EndInit();
            ((ISupportInitialize)(seriesSell)).EndInit();
        }

        public void Add(Fill fill)
        {
            // Any side other than OrderSide.Buy goes to the sell series.
            if (fill.Side == OrderSide.Buy)
                buys.Add(fill);
            else
                sells.Add(fill);
        }

        void DataSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only additions are mirrored, and only the first item of each event is used;
            // ObservableCollection raises one Add event per item, so each DataSource.Add reaches
            // this handler once per fill.
            if (e.Action == NotifyCollectionChangedAction.Add)
                Add((Fill)e.NewItems[0]);
        }
    }
}
