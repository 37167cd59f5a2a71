/*
 * Requests instrument definitions from the provider in the window's key and lets the user add the
 * listed ones to the framework. Only one request is live at a time. Its id, kept in requestId,
 * filters the dispatcher's definition and end events, which post list and status updates to the UI
 * thread. Starting a new request, or closing the window, cancels the old one. Add takes the
 * selected rows, or the focused row when none is selected, and skips blank symbols and symbols
 * already present.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using BrireTo;
using BrireTo.Controls.Data.Import.Instruments;
using BrireTo.Shared;

namespace TorleTor
{
    /// <summary>
    /// Tools > Import > Instruments > provider: asks the provider (the window's key) for its
    /// instrument definitions, filtered by symbol, exchange and type, lists what comes back and
    /// adds the chosen ones to the framework's instruments (under the symbol shown in the row).
    /// </summary>
    class ImportInstrumentsWindow : DockWindow
    {
        private TextBox txtSymbol;
        private TextBox txtExchange;
        private ComboBox cbxType;
        private Button btnRequest;
        private Button btnAdd;
        private Label lblStatus;
        private TreeList treeList;
        /// <summary>
        /// Id of the live request, or null once its end event has arrived; events carrying any
        /// other id are dropped.
        /// </summary>
        private string requestId;

        public ImportInstrumentsWindow()
        {
            InitializeComponent();
        }

        private IInstrumentProvider Provider => (IInstrumentProvider)Key;

        protected override void OnInit()
        {
            base.OnInit();
            Text = "Import Instruments - " + Provider.Name;
            Global.Framework.EventManager.Dispatcher.InstrumentDefinition += Dispatcher_InstrumentDefinition;
            Global.Framework.EventManager.Dispatcher.InstrumentDefinitionEnd += Dispatcher_InstrumentDefinitionEnd;
        }

        protected override void OnClosing()
        {
            if (requestId != null)
                Provider.Cancel(requestId);
            Global.Framework.EventManager.Dispatcher.InstrumentDefinition -= Dispatcher_InstrumentDefinition;
            Global.Framework.EventManager.Dispatcher.InstrumentDefinitionEnd -= Dispatcher_InstrumentDefinitionEnd;
            base.OnClosing();
        }

        private void btnRequest_Click(object sender, EventArgs e)
        {
            if (Provider.Status != ProviderStatus.Connected)
            {
                MessageBox.Show(this, "Provider " + Provider.Name + " is not connected.", "Import Instruments", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // A running request is cancelled first, and its late batches, whose id no longer
            // matches, are ignored.
            if (requestId != null)
                Provider.Cancel(requestId);
            treeList.Nodes.Clear();
            // Blank filter text becomes null; the (All) entry is a string, so it fails the
            // InstrumentType pattern and also sends null.
            var request = new InstrumentDefinitionRequest
            {
                FilterSymbol = txtSymbol.Text.Trim().Length == 0 ? null : txtSymbol.Text.Trim(),
                FilterExchange = txtExchange.Text.Trim().Length == 0 ? null : txtExchange.Text.Trim(),
                FilterType = cbxType.SelectedItem is InstrumentType type ? type : (InstrumentType?)null,
            };
            // Stored before Send, so replies that arrive at once already match.
            requestId = request.Id;
            lblStatus.Text = "Requesting...";
            Provider.Send(request);
        }

        private void Dispatcher_InstrumentDefinition(object sender, InstrumentDefinition definition)
        {
            if (definition.RequestId != requestId)
                return;
            Post(() =>
            {
                foreach (Instrument instrument in definition.Instruments)
                    treeList.Nodes.Add(new InstrumentViewItem(instrument));
                // For example, after 250 rows of a reported 1000 it shows 250 of 1,000; with no
                // total above zero only the row count is shown.
                lblStatus.Text = definition.TotalNum > 0
                    ? string.Format("{0:n0} of {1:n0}", treeList.Nodes.Count, definition.TotalNum)
                    : string.Format("{0:n0}", treeList.Nodes.Count);
            });
        }

        private void Dispatcher_InstrumentDefinitionEnd(object sender, InstrumentDefinitionEnd end)
        {
            if (end.RequestId != requestId)
                return;
            // Cleared on the event's thread, so closing afterwards does not cancel a request that
            // has ended.
            requestId = null;
            Post(() => lblStatus.Text = string.Format("{0}: {1:n0} instruments {2}", end.Result, treeList.Nodes.Count, end.Text));
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            List<InstrumentViewItem> items = treeList.Selection.OfType<InstrumentViewItem>().ToList();
            // Falls back to the focused row only when nothing is selected.
            if (items.Count == 0 && treeList.FocusedNode is InstrumentViewItem focused)
                items.Add(focused);
            var skipped = new List<string>();
            int added = 0;
            foreach (InstrumentViewItem item in items)
            {
                // The row's symbol may have been edited; an instrument of that symbol is not added twice.
                if (string.IsNullOrWhiteSpace(item.Symbol) || Global.Framework.InstrumentManager.Contains(item.Symbol))
                {
                    skipped.Add(item.Symbol);
                    continue;
                }
                // The row's possibly edited symbol is written into the instrument before it is
                // added.
                item.Instrument.Symbol = item.Symbol;
                Global.Framework.InstrumentManager.Add(item.Instrument);
                added++;
            }
            lblStatus.Text = string.Format("{0} added", added) + (skipped.Count == 0 ? string.Empty : ", already there: " + string.Join(", ", skipped));
        }

        private void Post(Action action)
        {
            // BeginInvoke needs a window handle, so updates are dropped while none exists.
            if (IsHandleCreated)
                BeginInvoke(action);
        }

        /// <summary>
        /// The type combo holds (All) at index 0, then the InstrumentType values; Distinct drops
        /// enum names that share a value. Only the Symbol column can be edited.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtSymbol = new TextBox { Width = 100 };
            this.txtExchange = new TextBox { Width = 80 };
            this.cbxType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 90 };
            this.cbxType.Items.Add("(All)");
            foreach (InstrumentType type in Enum.GetValues(typeof(InstrumentType)).Cast<InstrumentType>().Distinct())
                this.cbxType.Items.Add(type);
            this.cbxType.SelectedIndex = 0;
            this.btnRequest = new Button { Text = "Request", AutoSize = true };
            this.btnRequest.Click += btnRequest_Click;
            this.btnAdd = new Button { Text = "Add", AutoSize = true };
            this.btnAdd.Click += btnAdd_Click;
            this.lblStatus = new Label { AutoSize = true, Padding = new Padding(0, 6, 0, 0) };
            var top = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            top.Controls.AddRange(new Control[]
            {
                new Label { Text = "Symbol", AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, this.txtSymbol,
                new Label { Text = "Exchange", AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, this.txtExchange,
                new Label { Text = "Type", AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, this.cbxType,
                this.btnRequest, this.btnAdd, this.lblStatus,
            });
            this.treeList = new TreeList { Dock = DockStyle.Fill, Name = "treeList" };
            this.treeList.OptionsSelection.MultiSelect = true;
            this.treeList.OptionsView.ShowRoot = false;
            foreach (string field in new[] { InstrumentViewItem.SymbolFieldName, InstrumentViewItem.InstrumentTypeFieldName, InstrumentViewItem.ExchangeFieldName, InstrumentViewItem.CurrencyFieldName, InstrumentViewItem.MaturityFieldName })
                this.treeList.Columns.AddVisible(field).OptionsColumn.AllowEdit = field == InstrumentViewItem.SymbolFieldName;
            this.SuspendLayout();
            this.Controls.Add(this.treeList);
            this.Controls.Add(top);
            this.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.InitialDockLocation = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.Size = new Size(708, 472);
            this.Text = "Import Instruments";
            this.ResumeLayout(false);
        }
    }
}
