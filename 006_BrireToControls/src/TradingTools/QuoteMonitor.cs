using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrireTo.Installation;

namespace BrireTo.Controls.TradingTools
{
    /// <summary>
    /// Live quotes of a set of instruments from one data provider: a row per instrument with bid
    /// size, bid, ask, ask size and last trade, updated as the framework passes the provider's
    /// bids, asks and trades on. Rows can open the order book, a chart or the new order form.
    /// </summary>
    public class QuoteMonitor : FrameworkControl
    {
        private readonly ListView listView;
        private readonly Dictionary<int, ListViewItem> rows = new Dictionary<int, ListViewItem>();
        private IDataProvider dataProvider;
        private IExecutionProvider executionProvider;
        private Portfolio portfolio;
        private bool isStrategy;

        public event OrderBookEventHandler ViewChart;
        public event OrderBookEventHandler ViewOrderBook;
        public event NewOrderFormEventHandler ViewNewOrderForm;

        public QuoteMonitor()
        {
            listView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };
            foreach (var column in new[] { "Symbol", "Bid Size", "Bid", "Ask", "Ask Size", "Last", "Last Size", "Time" })
                listView.Columns.Add(column, column == "Symbol" ? 100 : 70, column == "Symbol" ? HorizontalAlignment.Left : HorizontalAlignment.Right);
            var menu = new ContextMenuStrip();
            menu.Items.Add("Order Book", null, (s, e) => Raise(ViewOrderBook));
            menu.Items.Add("Chart", null, (s, e) => Raise(ViewChart));
            menu.Items.Add("New Order", null, (s, e) => OnNewOrder());
            var remove = menu.Items.Add("Remove", null, (s, e) => { if (SelectedInstrument != null) RemoveInstrument(SelectedInstrument); });
            menu.Opening += (s, e) => { e.Cancel = SelectedInstrument == null; remove.Visible = RemoveInstrumentsEnabled; };
            listView.ContextMenuStrip = menu;
            listView.DragEnter += (s, e) => e.Effect = e.Data.GetDataPresent(typeof(Instrument)) ? DragDropEffects.Copy : DragDropEffects.None;
            listView.DragDrop += (s, e) => { if (e.Data.GetData(typeof(Instrument)) is Instrument instrument) AddInstrument(instrument); };
            Controls.Add(listView);
        }

        /// <summary>
        /// Instruments dragged from an instrument list are dropped on the rows.
        /// </summary>
        public override bool AllowDrop { get => listView.AllowDrop; set => listView.AllowDrop = value; }

        public bool SendOrdersEnabled { get; set; }
        public bool RemoveInstrumentsEnabled { get; set; } = true;

        public IDataProvider DataProvider => dataProvider;

        public IList<Instrument> Instruments => rows.Values.Select(p => (Instrument)p.Tag).ToList();

        public Instrument SelectedInstrument => listView.SelectedItems.Count == 0 ? null : (Instrument)listView.SelectedItems[0].Tag;

        /// <summary>
        /// Sets the providers and shows the instruments given (a strategy's, or none). The
        /// control's name becomes the data provider's name.
        /// </summary>
        public void Init(IDataProvider dataProvider, IExecutionProvider executionProvider, Portfolio portfolio, InstrumentList instruments, bool isStrategy)
        {
            if (framework == null)
                Init(null, null);
            this.dataProvider = dataProvider;
            this.executionProvider = executionProvider;
            this.portfolio = portfolio;
            this.isStrategy = isStrategy;
            if (dataProvider != null)
                Name = dataProvider.Name;
            framework.EventManager.Dispatcher.Bid += Dispatcher_Bid;
            framework.EventManager.Dispatcher.Ask += Dispatcher_Ask;
            framework.EventManager.Dispatcher.Trade += Dispatcher_Trade;
            framework.EventManager.Dispatcher.ProviderConnected += Dispatcher_ProviderConnected;
            if (instruments != null)
                foreach (var instrument in instruments)
                    AddInstrument(instrument);
        }

        protected override void OnClosing(CancelEventArgs args)
        {
            framework.EventManager.Dispatcher.Bid -= Dispatcher_Bid;
            framework.EventManager.Dispatcher.Ask -= Dispatcher_Ask;
            framework.EventManager.Dispatcher.Trade -= Dispatcher_Trade;
            framework.EventManager.Dispatcher.ProviderConnected -= Dispatcher_ProviderConnected;
            // a strategy subscribes its own instruments
            if (!isStrategy && dataProvider != null)
                foreach (var instrument in Instruments)
                    framework.SubscriptionManager.Unsubscribe(dataProvider, instrument);
        }

        /// <summary>
        /// Adds a row for the instrument and, outside a strategy, subscribes it at the data
        /// provider, counted with the other windows' subscriptions (SubscriptionManager). The row
        /// starts with the last quote the framework holds.
        /// </summary>
        public void AddInstrument(Instrument instrument)
        {
            if (rows.ContainsKey(instrument.Id))
                return;
            var item = new ListViewItem(new[] { instrument.Symbol, "", "", "", "", "", "", "" }) { Tag = instrument };
            rows[instrument.Id] = item;
            listView.Items.Add(item);
            if (dataProvider != null)
            {
                var bid = framework.DataManager.GetBid(instrument.Id, dataProvider.Id);
                var ask = framework.DataManager.GetAsk(instrument.Id, dataProvider.Id);
                if (bid != null) SetTick(item, 1, bid);
                if (ask != null) SetTick(item, 3, ask);
                if (!isStrategy)
                    framework.SubscriptionManager.Subscribe(dataProvider, instrument);
            }
        }

        public void RemoveInstrument(Instrument instrument)
        {
            if (!rows.TryGetValue(instrument.Id, out ListViewItem item))
                return;
            rows.Remove(instrument.Id);
            listView.Items.Remove(item);
            if (!isStrategy && dataProvider != null)
                framework.SubscriptionManager.Unsubscribe(dataProvider, instrument);
        }

        private string InstrumentsFile => Path.Combine(AppDataFolders.Config.FullName, "QuoteMonitor_" + Name + ".txt");

        /// <summary>
        /// Shows the instruments saved for this monitor (one symbol a line); unknown symbols are
        /// skipped.
        /// </summary>
        public void LoadInstruments()
        {
            if (!File.Exists(InstrumentsFile))
                return;
            foreach (var symbol in File.ReadAllLines(InstrumentsFile))
            {
                var instrument = framework.InstrumentManager.Get(symbol.Trim());
                if (instrument != null)
                    AddInstrument(instrument);
            }
        }

        public void SaveInstruments()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(InstrumentsFile));
            File.WriteAllLines(InstrumentsFile, Instruments.Select(p => p.Symbol));
        }

        /// <summary>
        /// A provider that connects after the rows were shown (a window restored at start, an
        /// account switch) gets their subscriptions then.
        /// </summary>
        private void Dispatcher_ProviderConnected(object sender, ProviderEventArgs args)
        {
            if (!isStrategy && dataProvider != null && args.Provider == (IProvider)dataProvider)
                foreach (var instrument in Instruments)
                    dataProvider.Subscribe(instrument);
        }

        private bool IsMine(Tick tick) => dataProvider != null && tick.ProviderId == dataProvider.Id && rows.ContainsKey(tick.InstrumentId);

        private void Dispatcher_Bid(object sender, Bid bid)
        {
            if (IsMine(bid) && !(framework.Mode != FrameworkMode.Simulation && UpdatedSuspened))
                InvokeAction(() => { if (rows.TryGetValue(bid.InstrumentId, out ListViewItem item)) SetTick(item, 1, bid); });
        }

        private void Dispatcher_Ask(object sender, Ask ask)
        {
            if (IsMine(ask) && !(framework.Mode != FrameworkMode.Simulation && UpdatedSuspened))
                InvokeAction(() => { if (rows.TryGetValue(ask.InstrumentId, out ListViewItem item)) SetTick(item, 3, ask); });
        }

        private void Dispatcher_Trade(object sender, Trade trade)
        {
            if (IsMine(trade) && !(framework.Mode != FrameworkMode.Simulation && UpdatedSuspened))
                InvokeAction(() => { if (rows.TryGetValue(trade.InstrumentId, out ListViewItem item)) SetTick(item, 5, trade); });
        }

        /// <summary>
        /// Bids fill size then price (columns 1, 2), asks price then size (3, 4), trades price
        /// then size (5, 6); the time column shows the last tick's time.
        /// </summary>
        private void SetTick(ListViewItem item, int column, Tick tick)
        {
            var instrument = (Instrument)item.Tag;
            string price = tick.Price.ToString(instrument.PriceFormat);
            string size = tick.Size.ToString("G29");
            if (column == 1)
            {
                item.SubItems[1].Text = size;
                item.SubItems[2].Text = price;
            }
            else
            {
                item.SubItems[column].Text = price;
                item.SubItems[column + 1].Text = size;
            }
            item.SubItems[7].Text = tick.DateTime.ToString("HH:mm:ss.fff");
        }

        private void Raise(OrderBookEventHandler handler)
        {
            var instrument = SelectedInstrument;
            if (instrument != null && dataProvider != null)
                handler?.Invoke(this, new OrderBookEventArgs(instrument, dataProvider.Id));
        }

        private void OnNewOrder()
        {
            var instrument = SelectedInstrument;
            if (instrument == null || dataProvider == null || !SendOrdersEnabled)
                return;
            ViewNewOrderForm?.Invoke(this, new NewOrderFormEventArgs(instrument, dataProvider.Id) { Portfolio = portfolio });
        }
    }
}
