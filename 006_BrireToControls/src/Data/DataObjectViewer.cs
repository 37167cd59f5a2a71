using System;
using System.Windows.Forms;

namespace BrireTo.Controls.Data
{
    /// <summary>
    /// Shows the objects of a data series in a virtual list: the row number, then the columns
    /// the subclass gives. GetEditor gives the form that edits one object of the series (null:
    /// the series is read-only).
    /// </summary>
    public abstract class DataObjectViewer : UserControl
    {
        protected DataSeries dataSeries;
        protected readonly ListView listView;

        protected DataObjectViewer()
        {
            listView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, VirtualMode = true, HideSelection = false };
            listView.RetrieveVirtualItem += ListView_RetrieveVirtualItem;
            Controls.Add(listView);
        }

        public DataSeries DataSeries => dataSeries;

        public virtual void SetDataSeries(DataSeries series)
        {
            dataSeries = series;
            listView.BeginUpdate();
            listView.Columns.Clear();
            listView.Columns.Add(CreateColumnHeader("#", 60, HorizontalAlignment.Right));
            listView.Columns.AddRange(GetCustomColumnHeaders());
            listView.VirtualListSize = series == null ? 0 : (int)series.Count;
            listView.EndUpdate();
        }

        /// <summary>
        /// The texts of one row, as the list shows it.
        /// </summary>
        public string[] GetRow(int index)
        {
            var subItems = GetCustomSubItems(index);
            var row = new string[subItems.Length + 1];
            row[0] = (index + 1).ToString();
            subItems.CopyTo(row, 1);
            return row;
        }

        public abstract DataObjectEditor GetEditor();

        protected abstract ColumnHeader[] GetCustomColumnHeaders();

        protected abstract string[] GetCustomSubItems(int index);

        protected ColumnHeader CreateColumnHeader(string text, int width, HorizontalAlignment textAlign)
        {
            return new ColumnHeader { Text = text, Width = width, TextAlign = textAlign };
        }

        private void ListView_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            e.Item = new ListViewItem(GetRow(e.ItemIndex));
        }
    }
}
