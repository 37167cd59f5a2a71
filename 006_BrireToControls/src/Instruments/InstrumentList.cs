using System;
using System.Linq;
using System.Windows.Forms;
using BrireTo.Controls.Data;
using BrireTo.Controls.TradingTools;

namespace BrireTo.Controls.Instruments
{
    /// <summary>
    /// The framework's instruments, one row each (symbol, type, currency, description), kept in
    /// step with the instrument manager; adds and removes instruments there, and asks the host
    /// to show an instrument's data or chart.
    /// </summary>
    public class InstrumentList : FrameworkControl
    {
        private readonly ListView listView;
        private readonly ContextMenuStrip menu;
        private readonly ToolStripMenuItem menuViewData;
        private readonly ToolStripMenuItem menuViewChart;

        public event InstrumentEventHandler ViewData;
        public event OrderBookEventHandler ViewChart;

        public InstrumentList()
        {
            listView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false, Sorting = SortOrder.Ascending };
            listView.Columns.Add("Symbol", 100);
            listView.Columns.Add("Type", 80);
            listView.Columns.Add("Currency", 60);
            listView.Columns.Add("Description", 200);
            menu = new ContextMenuStrip();
            menuViewData = new ToolStripMenuItem("View Data", null, (s, e) => OnViewData());
            menuViewChart = new ToolStripMenuItem("View Chart", null, (s, e) => OnViewChart());
            var menuRemove = new ToolStripMenuItem("Remove", null, (s, e) => RemoveSelected());
            menu.Items.AddRange(new ToolStripItem[] { menuViewData, menuViewChart, new ToolStripSeparator(), new ToolStripMenuItem("Add...", null, (s, e) => AddNew()), menuRemove });
            menu.Opening += (s, e) => menuViewData.Enabled = menuViewChart.Enabled = menuRemove.Enabled = SelectedInstrument != null;
            listView.ContextMenuStrip = menu;
            listView.DoubleClick += (s, e) => OnViewData();
            listView.ItemDrag += (s, e) => DoDragDrop(((ListViewItem)e.Item).Tag, DragDropEffects.Copy);
            Controls.Add(listView);
        }

        public bool ViewDataEnabled { get => menuViewData.Visible; set => menuViewData.Visible = value; }
        public bool ViewChartEnabled { get => menuViewChart.Visible; set => menuViewChart.Visible = value; }

        public Instrument SelectedInstrument => listView.SelectedItems.Count == 0 ? null : (Instrument)listView.SelectedItems[0].Tag;

        protected override void OnInit()
        {
            listView.BeginUpdate();
            listView.Items.Clear();
            foreach (var instrument in framework.InstrumentManager)
                listView.Items.Add(CreateItem(instrument));
            listView.EndUpdate();
            framework.EventManager.Dispatcher.InstrumentAdded += Dispatcher_InstrumentAdded;
            framework.EventManager.Dispatcher.InstrumentDeleted += Dispatcher_InstrumentDeleted;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs args)
        {
            framework.EventManager.Dispatcher.InstrumentAdded -= Dispatcher_InstrumentAdded;
            framework.EventManager.Dispatcher.InstrumentDeleted -= Dispatcher_InstrumentDeleted;
        }

        /// <summary>
        /// Adds a new instrument to the framework; the row appears through the manager's event.
        /// An existing symbol is refused.
        /// </summary>
        public Instrument AddInstrument(InstrumentType type, string symbol, string description = null, byte currencyId = CurrencyId.USD)
        {
            if (string.IsNullOrWhiteSpace(symbol))
                throw new ArgumentException("The symbol is empty.", nameof(symbol));
            if (framework.InstrumentManager.Contains(symbol))
                throw new ArgumentException("Instrument " + symbol + " already exists.", nameof(symbol));
            var instrument = new Instrument(type, symbol.Trim(), description ?? string.Empty, currencyId);
            framework.InstrumentManager.Add(instrument);
            return instrument;
        }

        /// <summary>
        /// Adds a stock of the symbol the user types; a refused symbol is told.
        /// </summary>
        private void AddNew()
        {
            using (var dialog = new AddInstrument())
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                try
                {
                    AddInstrument(InstrumentType.Stock, dialog.Symbol);
                }
                catch (ArgumentException e)
                {
                    MessageBox.Show(this, e.Message, "Instruments", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Deletes the selected instrument from the framework after the user agrees.
        /// </summary>
        private void RemoveSelected()
        {
            var instrument = SelectedInstrument;
            if (instrument != null && MessageBox.Show(this, "Remove instrument " + instrument.Symbol + "?", "Instruments", MessageBoxButtons.YesNo) == DialogResult.Yes)
                RemoveInstrument(instrument);
        }

        public void RemoveInstrument(Instrument instrument)
        {
            framework.InstrumentManager.Delete(instrument);
        }

        private void OnViewData()
        {
            var instrument = SelectedInstrument;
            if (instrument != null && ViewDataEnabled)
                ViewData?.Invoke(this, new InstrumentEventArgs(instrument));
        }

        private void OnViewChart()
        {
            var instrument = SelectedInstrument;
            if (instrument != null && ViewChartEnabled)
                ViewChart?.Invoke(this, new OrderBookEventArgs(instrument, 0));
        }

        private void Dispatcher_InstrumentAdded(object sender, Instrument instrument)
        {
            InvokeAction(() => listView.Items.Add(CreateItem(instrument)));
        }

        private void Dispatcher_InstrumentDeleted(object sender, Instrument instrument)
        {
            InvokeAction(() =>
            {
                foreach (var item in listView.Items.Cast<ListViewItem>().Where(p => p.Tag == instrument).ToList())
                    listView.Items.Remove(item);
            });
        }

        private static ListViewItem CreateItem(Instrument instrument)
        {
            return new ListViewItem(new[] { instrument.Symbol, instrument.Type.ToString(), CurrencyId.GetName(instrument.CurrencyId), instrument.Description }) { Tag = instrument };
        }
    }
}
