/*
 * Lists the framework's stored series grouped by data type. RefreshSeries rebuilds the type tree
 * from every series and keeps the earlier choice focused; ShowSeries then fills the right-hand
 * list with the series of that type whose instrument can be resolved. A change notification only
 * sets a flag, and a half-second UI timer refreshes when it finds the flag set. View, compress and
 * export are raised as events for the host, while delete is done here after a prompt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;

namespace BrireTo.Controls.Data
{
    /// <summary>
    /// The series the framework's data manager stores: the data types on the left (bars by type
    /// and size), the instruments' series of the chosen type on the right (symbol, count, first
    /// and last time). From the list the user views an instrument's data, compresses or exports
    /// series (through the host) or deletes them.
    /// </summary>
    public class DataManager : FrameworkControl
    {
        private readonly TreeList trvDataTypes = new TreeList { Name = "trvDataTypes", Dock = DockStyle.Left, Width = 160 };
        private readonly ListView lvSeries = new ListView { Name = "lvSeries", Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };
        private readonly ToolStripMenuItem miCompress;
        /// <summary>
        /// The type whose series are listed. ShowSeries sets it, and RefreshSeries and the menu's
        /// Opening handler read it.
        /// </summary>
        private DataTypeItem shownType;
        private readonly Timer refreshTimer = new Timer { Interval = 500 };
        /// <summary>
        /// Set by the data manager's event and cleared by the timer on the UI thread; volatile
        /// makes the write seen by the timer without locking.
        /// </summary>
        private volatile bool seriesChanged;

        public event InstrumentEventHandler ViewData;
        public event EventHandler<DataSeriesListEventArgs> CompressBars;
        public event EventHandler<DataSeriesListEventArgs> ExportToCSV;

        public DataManager()
        {
            foreach (var column in new[] { "Instrument", "Object Count", "First DateTime", "Last DateTime" })
                lvSeries.Columns.Add(column, 120);
            var menu = new ContextMenuStrip();
            var miView = new ToolStripMenuItem("View Data", null, (s, e) => OnViewData());
            // The series are read from the selection at the moment the item is clicked.
            miCompress = new ToolStripMenuItem("Compress Bars...", null, (s, e) => CompressBars?.Invoke(this, new DataSeriesListEventArgs(SelectedSeries)));
            var miExport = new ToolStripMenuItem("Export to CSV...", null, (s, e) => ExportToCSV?.Invoke(this, new DataSeriesListEventArgs(SelectedSeries)));
            var miDelete = new ToolStripMenuItem("Delete", null, (s, e) => DeleteSelected());
            menu.Items.AddRange(new ToolStripItem[] { miView, miCompress, miExport, miDelete, new ToolStripSeparator(), new ToolStripMenuItem("Refresh", null, (s, e) => RefreshSeries()) });
            // Item states are worked out each time the menu opens, so they always match the
            // current selection and shown type.
            menu.Opening += (s, e) =>
            {
                bool selected = lvSeries.SelectedItems.Count > 0;
                miView.Enabled = lvSeries.SelectedItems.Count == 1;
                miCompress.Enabled = selected && shownType?.DataType == DataSeriesNameHelper.BarDataType;
                miExport.Enabled = miDelete.Enabled = selected;
            };
            lvSeries.ContextMenuStrip = menu;
            lvSeries.DoubleClick += (s, e) => OnViewData();
            // A node that is not a DataTypeNode, or no node at all, passes null and shows an empty
            // list.
            trvDataTypes.FocusedNodeChanged += (s, e) => ShowSeries((e.Node as DataTypeNode)?.Item);
            Controls.Add(lvSeries);
            Controls.Add(trvDataTypes);
        }

        /// <summary>
        /// The cast holds because ShowSeries adds only InstrumentDataSeriesViewItem rows to
        /// lvSeries.
        /// </summary>
        public DataSeries[] SelectedSeries => lvSeries.SelectedItems.Cast<InstrumentDataSeriesViewItem>().Select(p => p.Series.DataSeries).ToArray();

        /// <summary>
        /// The host window only creates the control: it joins the current framework once shown.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (!IsInitialized && Framework.Current != null && !DesignMode)
                Init(null, null);
        }

        /// <summary>
        /// Shows the series, and again half a second after they change (an import adds them on
        /// another thread).
        /// </summary>
        protected override void OnInit()
        {
            RefreshSeries();
            framework.DataManager.DataSeriesChanged += DataManager_DataSeriesChanged;
            refreshTimer.Tick += (s, e) =>
            {
                // The flag is cleared before the refresh, so a change arriving during the refresh
                // sets it again and is picked up on the next tick rather than lost.
                if (!seriesChanged)
                    return;
                seriesChanged = false;
                RefreshSeries();
            };
            refreshTimer.Start();
        }

        private void DataManager_DataSeriesChanged(object sender, EventArgs e)
        {
            seriesChanged = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && framework != null)
            {
                framework.DataManager.DataSeriesChanged -= DataManager_DataSeriesChanged;
                refreshTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Reads the stored series again; the data type chosen stays chosen while it has series.
        /// </summary>
        public void RefreshSeries()
        {
            // The type is remembered by its string form, because the tree is rebuilt with new
            // DataTypeItem objects.
            string selected = shownType?.ToString();
            var items = new Dictionary<string, DataTypeItem>();
            foreach (var series in framework.DataManager.GetDataSeriesList())
            {
                var item = GetDataTypeItem(series);
                // Keyed by the string form, so every series of the same type and bar size yields a
                // single node.
                items[item.ToString()] = item;
            }
            trvDataTypes.BeginUpdate();
            trvDataTypes.Nodes.Clear();
            DataTypeNode focused = null;
            // Sorted by data type, then bar type, then bar size, so among time bars 60 comes
            // before 300.
            foreach (var item in items.Values.OrderBy(p => p.DataType).ThenBy(p => p.BarType).ThenBy(p => p.BarSize))
            {
                var node = new DataTypeNode(item);
                trvDataTypes.Nodes.Add(node);
                // Focus goes to the first node and moves to the node matching the previous choice
                // if that type still has series. With no series at all there is no node, and
                // ShowSeries gets null.
                if (focused == null || item.ToString() == selected)
                    focused = node;
            }
            trvDataTypes.EndUpdate();
            trvDataTypes.FocusedNode = focused;
            ShowSeries(focused?.Item);
        }

        private static DataTypeItem GetDataTypeItem(DataSeries series)
        {
            byte dataType = DataSeriesNameHelper.GetDataType(series);
            // Bar series carry a bar type and size. Any other series is grouped by its data type
            // alone.
            if (DataSeriesNameHelper.TryGetBarTypeSize(series, out BarType barType, out long barSize))
                return new DataTypeItem(dataType, barType, barSize);
            return new DataTypeItem(dataType);
        }

        private void ShowSeries(DataTypeItem item)
        {
            shownType = item;
            var selected = item?.ToString();
            lvSeries.BeginUpdate();
            lvSeries.Items.Clear();
            // Reads the full series list again and compares each series' type string with the
            // chosen one.
            if (selected != null)
            {
                foreach (var series in framework.DataManager.GetDataSeriesList())
                {
                    var instrument = DataSeriesNameHelper.GetInstrument(series, framework);
                    if (instrument != null && GetDataTypeItem(series).ToString() == selected)
                        lvSeries.Items.Add(new InstrumentDataSeriesViewItem(new InstrumentDataSeries(instrument, series)));
                }
            }
            lvSeries.EndUpdate();
        }

        private void OnViewData()
        {
            if (lvSeries.SelectedItems.Count == 1)
                ViewData?.Invoke(this, new InstrumentEventArgs(((InstrumentDataSeriesViewItem)lvSeries.SelectedItems[0]).Series.Instrument));
        }

        private void DeleteSelected()
        {
            var series = SelectedSeries;
            // Nothing is deleted unless the user answers Yes.
            if (series.Length == 0 || MessageBox.Show(this, "Delete " + series.Length + " series?", "Data Manager", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            foreach (var item in series)
                framework.DataManager.DeleteDataSeries(item);
            // Rebuilds right away instead of waiting for the timer.
            RefreshSeries();
        }
    }
}
