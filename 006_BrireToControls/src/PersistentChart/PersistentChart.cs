using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraCharts;

using BrireTo.Controls.TradingTools;

namespace BrireTo.Controls.PersistentChart
{
    /// <summary>
    /// A candle chart of an instrument's trades at a data provider: the trades are gathered into
    /// time bars of the configured size (in seconds), the chart shows them on UpdateGUI. Opened
    /// with an instrument and provider (OrderBookEventArgs), kept as symbol, provider and the bar
    /// and order settings. New orders from the chart go to the host.
    /// </summary>
    public class PersistentChart : PersistentControl<PersistentChartConfiguration>
    {
        private readonly ChartControl chart = new ChartControl { Name = "chart", Dock = DockStyle.Fill };
        private readonly ObservableCollection<Bar> bars = new ObservableCollection<Bar>();
        private readonly List<Trade> pending = new List<Trade>();
        private IDataProvider provider;

        public event NewOrderFormEventHandler ViewNewOrderForm;

        public PersistentChart()
        {
            var series = new Series("Bars", ViewType.CandleStick) { View = new CandleStickSeriesView(), ArgumentScaleType = ScaleType.DateTime };
            series.SetDataMembers("OpenDateTime", "Low", "High", "Open", "Close");
            series.DataSource = bars;
            chart.Series.Add(series);
            var menu = new ContextMenuStrip();
            menu.Items.Add("New Order...", null, (s, e) => OnViewNewOrderForm());
            menu.Items.Add("Clear", null, (s, e) => { bars.Clear(); chart.RefreshData(); });
            chart.ContextMenuStrip = menu;
            Controls.Add(chart);
        }

        public Instrument Instrument { get; private set; }

        /// <summary>
        /// The bars drawn, oldest first.
        /// </summary>
        public IList<Bar> Bars => bars;

        protected override PersistentChartConfiguration OnSetArgs(IPersistentArgs args)
        {
            var chartArgs = (OrderBookEventArgs)args;
            var result = configuration ?? new PersistentChartConfiguration();
            result.Symbol = chartArgs.Instrument.Symbol;
            result.ProviderId = chartArgs.ProviderId;
            return result;
        }

        /// <summary>
        /// Leaves the instrument shown before, then subscribes the configured one.
        /// </summary>
        protected override void OnSetConfiguration(PersistentChartConfiguration configuration)
        {
            Unsubscribe();
            this.configuration = configuration;
            Instrument = framework.InstrumentManager[configuration.Symbol];
            provider = framework.ProviderManager.GetProvider(configuration.ProviderId) as IDataProvider;
            bars.Clear();
            if (Instrument == null)
                return;
            Text = Instrument.Symbol + " " + DataTypeText(configuration.BarSettings);
            framework.EventManager.Dispatcher.Trade += Dispatcher_Trade;
            framework.SubscriptionManager.Subscribe(provider, Instrument);
        }

        private static string DataTypeText(BarSettings settings) => BrireTo.Controls.Data.DataTypeConverter.Convert(DataSeriesNameHelper.BarDataType, settings.BarType, settings.BarSize);

        protected override void OnClosing(CancelEventArgs args)
        {
            Unsubscribe();
        }

        private void Unsubscribe()
        {
            framework.EventManager.Dispatcher.Trade -= Dispatcher_Trade;
            if (Instrument != null)
                framework.SubscriptionManager.Unsubscribe(provider, Instrument);
        }

        private void Dispatcher_Trade(object sender, Trade trade)
        {
            if (Instrument == null || trade.InstrumentId != Instrument.Id || (provider != null && trade.ProviderId != provider.Id))
                return;
            lock (pending) pending.Add(trade);
        }

        /// <summary>
        /// Puts the trades that came in since into their bars: a trade in the last bar's period
        /// moves its high, low, close and volume, a later one opens a new bar at the start of its
        /// period (the day's seconds in whole bar sizes).
        /// </summary>
        public void UpdateGUI()
        {
            Trade[] trades;
            lock (pending)
            {
                trades = pending.ToArray();
                pending.Clear();
            }
            if (trades.Length == 0)
                return;
            long size = Math.Max(1, configuration.BarSettings.BarSize);
            foreach (var trade in trades)
            {
                var open = trade.DateTime.Date.AddSeconds((long)trade.DateTime.TimeOfDay.TotalSeconds / size * size);
                var last = bars.Count > 0 ? bars[bars.Count - 1] : null;
                if (last != null && last.OpenDateTime == open)
                {
                    last.High = Math.Max(last.High, trade.Price);
                    last.Low = Math.Min(last.Low, trade.Price);
                    last.Close = trade.Price;
                    last.Volume += (double)trade.Size;
                }
                else if (last == null || open > last.OpenDateTime)
                {
                    bars.Add(new Bar(open, open.AddSeconds(size), trade.ProviderId, trade.InstrumentId, configuration.BarSettings.BarType, size,
                        trade.Price, trade.Price, trade.Price, trade.Price, (double)trade.Size, 0));
                }
            }
            chart.RefreshData();
        }

        private void OnViewNewOrderForm()
        {
            if (Instrument == null)
                return;
            ViewNewOrderForm?.Invoke(this, new NewOrderFormEventArgs(Instrument, configuration.ProviderId) { Qty = configuration.OrderSettings.SelectedQty });
        }
    }
}
