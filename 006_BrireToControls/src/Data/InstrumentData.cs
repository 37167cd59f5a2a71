/*
 * Shows one instrument's stored series in a multi-select tree, with a viewer for the focused
 * series in the lower panel. The instrument comes from Init's first argument or from the
 * Instrument setter, and either path ends in RefreshSeries, which rebuilds the tree. Focusing a
 * node swaps the lower viewer for one chosen by the series' data type. Compress and export go to
 * the host as events, while delete asks first, deletes through the framework's data manager and
 * rebuilds.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;

namespace BrireTo.Controls.Data
{
    /// <summary>
    /// The stored series of one instrument: one row per data type (bars by type and size) with
    /// its count and first and last time. Series can be compressed or exported (through the host)
    /// or deleted. The objects of the focused series show below, in the viewer of its data type.
    /// The instrument is given by Init's first argument or set through Instrument.
    /// </summary>
    public class InstrumentData : FrameworkControl
    {
        private readonly TreeList trvSeries = new TreeList { Name = "trvSeries", Dock = DockStyle.Fill };
        private readonly SplitContainer splitContainer = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
        private Instrument instrument;

        public event EventHandler<DataSeriesListEventArgs> CompressBars;
        public event EventHandler<DataSeriesListEventArgs> ExportToCSV;

        public InstrumentData()
        {
            foreach (var field in new[] { DataSeriesViewItem.DataSeriesFieldName, DataSeriesViewItem.CountFieldName, DataSeriesViewItem.DateTime1FieldName, DataSeriesViewItem.DateTime2FieldName })
                trvSeries.Columns.Add(new TreeListColumn { FieldName = field, Caption = field, Visible = true, Width = 120 });
            trvSeries.OptionsSelection.MultiSelect = true;
            var menu = new ContextMenuStrip();
            var miCompress = new ToolStripMenuItem("Compress Bars...", null, (s, e) => CompressBars?.Invoke(this, new DataSeriesListEventArgs(SelectedSeries)));
            var miExport = new ToolStripMenuItem("Export to CSV...", null, (s, e) => ExportToCSV?.Invoke(this, new DataSeriesListEventArgs(SelectedSeries)));
            var miDelete = new ToolStripMenuItem("Delete", null, (s, e) => DeleteSelected());
            menu.Items.AddRange(new ToolStripItem[] { miCompress, miExport, miDelete, new ToolStripSeparator(), new ToolStripMenuItem("Refresh", null, (s, e) => RefreshSeries()) });
            menu.Opening += (s, e) =>
            {
                var selected = trvSeries.Selection.OfType<DataSeriesViewItem>().ToList();
                // Compress is enabled only when every selected series is of the bar data type.
                miCompress.Enabled = selected.Count > 0 && selected.All(p => p.DataType == DataSeriesNameHelper.BarDataType);
                miExport.Enabled = miDelete.Enabled = selected.Count > 0;
            };
            trvSeries.ContextMenuStrip = menu;
            trvSeries.FocusedNodeChanged += (s, e) => ShowObjects();
            splitContainer.Panel1.Controls.Add(trvSeries);
            Controls.Add(splitContainer);
        }

        public Instrument Instrument
        {
            get { return instrument; }
            set
            {
                instrument = value;
                // While framework is null the setter only stores the instrument, and the
                // RefreshSeries in OnInit shows it later.
                if (framework != null)
                    RefreshSeries();
            }
        }

        public DataSeries[] SelectedSeries => trvSeries.Selection.OfType<DataSeriesViewItem>().Select(p => p.DataSeries).ToArray();

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (!IsInitialized && Framework.Current != null && !DesignMode)
                Init(null, null);
        }

        protected override void OnInit()
        {
            // An Instrument given as the first argument replaces any set earlier. Otherwise the
            // current instrument is kept; if that is null, no series are shown.
            if (args.Length > 0 && args[0] is Instrument given)
                instrument = given;
            RefreshSeries();
        }

        public void RefreshSeries()
        {
            trvSeries.BeginUpdate();
            // Focus is dropped before the nodes are cleared. ShowObjects, which runs on focus
            // changes, disposes the viewer and shows nothing while no DataSeriesViewItem is
            // focused.
            trvSeries.FocusedNode = null;
            trvSeries.Nodes.Clear();
            if (instrument != null)
            {
                foreach (var series in framework.DataManager.GetDataSeriesList(instrument))
                {
                    byte dataType = DataSeriesNameHelper.GetDataType(series);
                    if (DataSeriesNameHelper.TryGetBarTypeSize(series, out BarType barType, out long barSize))
                        trvSeries.Nodes.Add(new DataSeriesViewItem(series, dataType, barType, barSize));
                    else
                        trvSeries.Nodes.Add(new DataSeriesViewItem(series, dataType));
                }
            }
            trvSeries.EndUpdate();
        }

        /// <summary>
        /// The focused series' objects in the viewer of its data type.
        /// </summary>
        private void ShowObjects()
        {
            // Old viewers are disposed, not just removed. ToList is needed because disposing a
            // control takes it out of the collection being walked.
            foreach (Control control in splitContainer.Panel2.Controls.Cast<Control>().ToList())
                control.Dispose();
            if (!(trvSeries.FocusedNode is DataSeriesViewItem item))
                return;
            DataObjectViewer viewer;
            // News and snapshot series get their own viewers; every other type, bars included,
            // uses the default viewer.
            switch (item.DataType)
            {
                case BrireTo.Data.DataType.News: viewer = new NewsViewer(); break;
                case EventTypeId.Snapshot: viewer = new SnapshotViewer(); break;
                default: viewer = new DefaultObjectViewer(); break;
            }
            viewer.Dock = DockStyle.Fill;
            viewer.SetDataSeries(item.DataSeries);
            splitContainer.Panel2.Controls.Add(viewer);
        }

        private void DeleteSelected()
        {
            var series = SelectedSeries;
            // Deletes only after a Yes, then rebuilds the tree, which also clears the lower
            // viewer.
            if (series.Length == 0 || MessageBox.Show(this, "Delete " + series.Length + " series?", "Instrument Data", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            foreach (var item in series)
                framework.DataManager.DeleteDataSeries(item);
            RefreshSeries();
        }
    }
}
