/*
 * Requests historical data from the provider held in the window's key and saves each delivered
 * batch through the framework's data manager. Start sends one request per selected instrument and
 * records its row in tasks under the request id. The dispatcher's data and end events find the row
 * by that id, save the objects, update the task and post a refresh to the UI thread. The tasks map
 * is locked on each access, and closing first unsubscribes, then cancels every request still
 * pending or processing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using BrireTo;
using BrireTo.Data;
using BrireTo.Controls.Data.Import.Historical;
using BrireTo.Shared;

namespace TorleTor
{
    /// <summary>
    /// Tools > Import > Historical > provider: asks the provider (the window's key) for the chosen
    /// data type of each chosen instrument between two times, one request (task) an instrument,
    /// and stores what arrives in the framework's data series; each task's row shows its progress.
    /// </summary>
    class ImportHistoricalDataWindow : DockWindow
    {
        private ListBox lstInstruments;
        private ComboBox cbxDataType;
        private NumericUpDown numBarSize;
        private DateTimePicker dtpFrom;
        private DateTimePicker dtpTo;
        private Button btnStart;
        private TreeList treeList;
        /// <summary>
        /// Maps request id to row; entries are only ever added, so late events for a finished
        /// request still find their row.
        /// </summary>
        private readonly Dictionary<string, ImportTaskViewItem> tasks = new Dictionary<string, ImportTaskViewItem>();

        public ImportHistoricalDataWindow()
        {
            InitializeComponent();
        }

        private IHistoricalDataProvider Provider => (IHistoricalDataProvider)Key;

        protected override void OnInit()
        {
            base.OnInit();
            Text = "Import Historical Data - " + Provider.Name;
            lstInstruments.Items.AddRange(Global.Framework.InstrumentManager.OrderBy(i => i.Symbol).Select(i => (object)i.Symbol).ToArray());
            Global.Framework.EventManager.Dispatcher.HistoricalData += Dispatcher_HistoricalData;
            Global.Framework.EventManager.Dispatcher.HistoricalDataEnd += Dispatcher_HistoricalDataEnd;
        }

        protected override void OnClosing()
        {
            // Unsubscribing before cancelling keeps the end events caused by the cancel from
            // reaching the closing window.
            Global.Framework.EventManager.Dispatcher.HistoricalData -= Dispatcher_HistoricalData;
            Global.Framework.EventManager.Dispatcher.HistoricalDataEnd -= Dispatcher_HistoricalDataEnd;
            lock (tasks)
            {
                foreach (var pair in tasks.Where(p => p.Value.Task.State == ImportTaskState.Pending || p.Value.Task.State == ImportTaskState.Processing))
                    Provider.Cancel(pair.Key);
            }
            base.OnClosing();
        }

        /// <summary>
        /// The provider's kind of request for a data type of the framework.
        /// </summary>
        private static HistoricalDataType GetRequestType(byte dataType)
        {
            // The DataType and EventTypeId values are bytes; anything unmatched, including Quote,
            // becomes a quote request.
            switch (dataType)
            {
                case DataType.Trade: return HistoricalDataType.Trade;
                case DataType.Bar: return HistoricalDataType.Bar;
                case DataType.News: return HistoricalDataType.News;
                case EventTypeId.Snapshot: return HistoricalDataType.Snapshot;
                default: return HistoricalDataType.Quote;
            }
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            if (Provider.Status != ProviderStatus.Connected)
            {
                MessageBox.Show(this, "Provider " + Provider.Name + " is not connected.", "Import Historical Data", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            var item = (DataTypeItem)cbxDataType.SelectedItem;
            foreach (string symbol in lstInstruments.SelectedItems.Cast<string>())
            {
                // A bar size is sent only when the item has a bar type, which in this list is only
                // Bar with BarType.Time; the other types send null.
                var request = new HistoricalDataSingleInstrumentRequest
                {
                    Instrument = Global.Framework.InstrumentManager.Get(symbol),
                    DataType = GetRequestType(item.DataType),
                    DateTime1 = dtpFrom.Value,
                    DateTime2 = dtpTo.Value,
                    BarType = item.BarType,
                    BarSize = item.BarType == null ? (long?)null : (long)numBarSize.Value,
                };
                // The row is registered before Send, so data that arrives at once already finds
                // it.
                var view = new ImportTaskViewItem(new ImportTask(request.Instrument));
                lock (tasks)
                    tasks.Add(request.RequestId, view);
                treeList.Nodes.Add(view);
                Provider.Send(request);
            }
        }

        private ImportTaskViewItem GetTask(string requestId)
        {
            lock (tasks)
                return requestId != null && tasks.TryGetValue(requestId, out ImportTaskViewItem view) ? view : null;
        }

        private void Dispatcher_HistoricalData(object sender, HistoricalData data)
        {
            ImportTaskViewItem view = GetTask(data.RequestId);
            if (view == null)
                return;
            // Falls back to the request's instrument when the batch carries none.
            Instrument instrument = data.Instrument ?? view.Task.Instrument;
            foreach (BrireTo.DataObject obj in data.Objects)
            {
                // Bars also pass their own type and size to Save.
                if (obj is Bar bar)
                    Global.Framework.DataManager.Save(instrument, bar, bar.Type, bar.Size);
                else
                    Global.Framework.DataManager.Save(instrument, obj);
            }
            // The total is set before OnData counts this batch's objects, so the row shows both
            // together.
            view.Task.TotalNum = data.TotalNum;
            view.Task.OnData(data.Objects.Length);
            RefreshTask(view);
        }

        private void Dispatcher_HistoricalDataEnd(object sender, HistoricalDataEnd end)
        {
            ImportTaskViewItem view = GetTask(end.RequestId);
            if (view == null)
                return;
            switch (end.Result)
            {
                case RequestResult.Completed: view.Task.OnCompleted(end.Text); break;
                case RequestResult.Cancelled: view.Task.OnCancelled(); break;
                default: view.Task.OnError(end.Text); break;
            }
            RefreshTask(view);
        }

        private void RefreshTask(ImportTaskViewItem view)
        {
            // BeginInvoke needs a window handle, so updates that arrive before the handle exists
            // or after it is gone are dropped.
            if (!IsHandleCreated)
                return;
            // The row and the tree are updated on the UI thread, whatever thread raised the event.
            BeginInvoke((Action)(() =>
            {
                view.Update();
                treeList.RefreshNode(view);
            }));
        }

        private void InitializeComponent()
        {
            this.lstInstruments = new ListBox { Dock = DockStyle.Left, Width = 140, SelectionMode = SelectionMode.MultiExtended, IntegralHeight = false };
            this.cbxDataType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 110 };
            this.cbxDataType.Items.AddRange(new object[] { new DataTypeItem(DataType.Trade), new DataTypeItem(DataType.Quote), new DataTypeItem(DataType.Bar, BarType.Time),
                new DataTypeItem(DataType.News), new DataTypeItem(EventTypeId.Snapshot) });
            this.cbxDataType.SelectedIndex = 0;
            this.numBarSize = new NumericUpDown { Minimum = 1, Maximum = 86400 * 7, Value = 60, Width = 70 };
            this.dtpFrom = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm", Width = 130, Value = DateTime.Today.AddDays(-1) };
            this.dtpTo = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm", Width = 130, Value = DateTime.Today };
            this.btnStart = new Button { Text = "Start", AutoSize = true };
            this.btnStart.Click += btnStart_Click;
            var top = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            top.Controls.AddRange(new Control[]
            {
                this.cbxDataType,
                new Label { Text = "Bar size (s)", AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, this.numBarSize,
                new Label { Text = "From", AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, this.dtpFrom,
                new Label { Text = "To", AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, this.dtpTo,
                this.btnStart,
            });
            this.treeList = new TreeList { Dock = DockStyle.Fill, Name = "treeList" };
            this.treeList.OptionsBehavior.Editable = false;
            this.treeList.OptionsView.ShowRoot = false;
            foreach (string field in new[] { ImportTaskViewItem.InstrumentFieldName, ImportTaskViewItem.StateFieldName, ImportTaskViewItem.CountFieldName, ImportTaskViewItem.MessageFieldName })
                this.treeList.Columns.AddVisible(field);
            this.SuspendLayout();
            this.Controls.Add(this.treeList);
            this.Controls.Add(this.lstInstruments);
            this.Controls.Add(top);
            this.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.InitialDockLocation = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.Size = new Size(708, 472);
            this.Text = "Import Historical Data";
            this.ResumeLayout(false);
        }
    }
}
