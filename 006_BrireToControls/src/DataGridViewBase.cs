/*
 * A DataGridView that adds header context menus and exports of its rows. Init, called once columns
 * exist, gives each header that has no menu its own menu. The first column's menu lists the other
 * columns in display order as visibility toggles; the other columns share a Hide item and a single
 * AutoSizeMode submenu whose checked item follows SetAutoSizeMode. The chosen mode is read from
 * and written back to a ControlSettings under "<Name>@DataGridViewAutoSizeColumnsMode". Three
 * exports write the header row and then the rows, optionally filtered on a date column, to a
 * worksheet, a CSV stream or a StringBuilder.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Threading;
using System.Data.Common;
using System.Windows.Forms;
using System.Collections.Generic;

using BrireTo.ExcelLib;
using BrireTo.Controls;



namespace BrireTo.Controls
{
    public class DataGridViewBase : DataGridView
    {
        /// <summary>
        /// Built once by SetupAutoSizeList and placed in every column's item list. SetAutoSizeMode
        /// walks its items, so it may only be called after Init has run on a grid with columns.
        /// </summary>
        ToolStripMenuItem menuItemAutoSizeMode;
        /// <summary>
        /// May be null, in which case the auto-size mode is neither restored nor saved.
        /// </summary>
        ControlSettings settings; // Settings to store.
        /// <summary>
        /// Item lists keyed by column index, from 1 upward. Each list is built once and reused
        /// every time that column's menu opens.
        /// </summary>
        Dictionary<int,List<ToolStripItem>> menuItems;

        public DataGridViewBase() : base()
        {
            menuItems = new Dictionary<int, List<ToolStripItem>>();
            MouseUp += DataGridViewBase_MouseUp;
        }

        /// <summary>
        /// Does nothing on a grid without columns, so it must be called after the columns are
        /// added. A second call keeps the existing header menus and item lists but replaces the
        /// settings reference.
        /// </summary>
        public void Init(ControlSettings settings = null)
        {
            string key;

            if (Columns.Count == 0)
            {
                return;
            }
            this.settings = settings;

            // Setup headers context menu.
            for (int colIdx = 0; colIdx < Columns.Count; colIdx++)
            {
                // Header menus start empty and get their items at opening time; the Tag keeps the
                // column index that ColumnMenu_Opening reads.
                if (Columns[colIdx].HeaderCell.ContextMenuStrip == null)
                {
                    ContextMenuStrip ctxHeaders = new ContextMenuStrip();
                    ctxHeaders.Tag = colIdx;
                    ctxHeaders.Opening += ColumnMenu_Opening;
                    Columns[colIdx].HeaderCell.ContextMenuStrip = ctxHeaders;
                }
            }
            SetupAutoSizeList(); // Setup "AutoSizeModes" menu item. It will be shared with all columns.
            // Starts at 1 because the menu for column 0 is built fresh from the column list each
            // time it opens.
            for (int colIdx = 1; colIdx < Columns.Count; colIdx++)
            {
                SetupHeaderCtx(Columns[colIdx]);
            }
            // Set "AutoSizeMode".
            key = $"{Name}@DataGridViewAutoSizeColumnsMode"; // General control settings.
            DataGridViewAutoSizeColumnsMode value = DataGridViewAutoSizeColumnsMode.Fill;
            // Without settings or a stored value the grid uses Fill; a stored value that does not
            // parse also falls back to Fill through GetEnumValue.
            if (settings != null && settings.ContainsKey(key))
            {
                value = settings.GetEnumValue(key, value);
            }
            // Also ticks the matching submenu item and writes the mode back to the settings.
            SetAutoSizeMode(value);
        }

        void SetupHeaderCtx(DataGridViewColumn column)
        {
            // Built only once per column index; later Init calls reuse the existing list.
            if (!menuItems.ContainsKey(column.Index))
            {
                List<ToolStripItem> items = new List<ToolStripItem>();

                ToolStripMenuItem menItem = new ToolStripMenuItem();
                menItem.Text = "Hide";
                menItem.Tag = column;
                menItem.Click += ctxHeaders_Hide_Click;
                items.Add(menItem);
                ToolStripSeparator sep = new ToolStripSeparator();
                items.Add(sep);
                // The same submenu object is added to every column's list.
                items.Add(menuItemAutoSizeMode);

                menuItems.Add(column.Index, items);
            }
        }

        void SetupAutoSizeList()
        {
            if (menuItemAutoSizeMode != null)
            {
                return;
            }
            menuItemAutoSizeMode = new ToolStripMenuItem();
            menuItemAutoSizeMode.Text = "AutoSizeMode";
            // One item per enum member, tagged with that member so the click handler can apply it.
            foreach (DataGridViewAutoSizeColumnsMode autoSizeMode in Enum.GetValues(typeof(DataGridViewAutoSizeColumnsMode)))
            {
                ToolStripMenuItem menItem = new ToolStripMenuItem();
                menItem.Text = autoSizeMode.ToString();
                menItem.Tag = autoSizeMode;
                menItem.Click += ctxHeaders_AutoSizeMode_Click;
                menuItemAutoSizeMode.DropDownItems.Add(menItem);
            }
        }

        void ColumnMenu_Opening(object sender,System.ComponentModel.CancelEventArgs e)
        {
            ContextMenuStrip ctx = (ContextMenuStrip)sender;
            // The column index stored in Tag by Init decides which menu is shown.
            int colIdx = (int)ctx.Tag;

            if (colIdx == 0)
            {
                ctxFirstColumn_Opening(ctx, e);
            }
            else
            {
                // A ToolStripItem belongs to one strip at a time, so the shared items are re-added
                // on every opening; this moves the AutoSizeMode submenu into the menu being
                // opened.
                ctx.Items.Clear();
                foreach (var menItem in menuItems[colIdx])
                {
                    ctx.Items.Add(menItem);
                }
            }
            // An empty menu, for example column 0's menu on a grid with a single column, is not
            // shown.
            e.Cancel = ctx.Items.Count == 0;
        }

        void ctxFirstColumn_Opening(object sender,System.ComponentModel.CancelEventArgs e)
        {
            ContextMenuStrip ctx = (ContextMenuStrip)sender;

            // Rebuilt on each opening so the check marks show the current Visible states and the
            // items follow the current display order.
            ctx.Items.Clear();
            foreach (var col in GetColumns())
            {
                ToolStripMenuItem menItem = new ToolStripMenuItem();
                menItem.Text = col.HeaderText;
                menItem.Checked = col.Visible;
                menItem.Tag = col;
                menItem.Click += ctxFirstColumn_Item_Click;
                ctx.Items.Add(menItem);
            }
        }

        void ctxFirstColumn_Item_Click(object sender,EventArgs e)
        {
            // Checked was set from Visible when the menu opened, so its negation toggles the
            // column: a visible column, shown checked, gets hidden.
            ToolStripMenuItem menItem = (ToolStripMenuItem)sender;

            ((DataGridViewColumn)menItem.Tag).Visible = !menItem.Checked;
        }

        void ctxHeaders_Hide_Click(object sender,EventArgs e)
        {
            ToolStripMenuItem menItem = (ToolStripMenuItem)sender;
            // Hide.
            DataGridViewColumn column = (DataGridViewColumn)menItem.Tag;

            column.Visible = false;
        }

        void ctxHeaders_AutoSizeMode_Click(object sender,EventArgs e)
        {
            ToolStripMenuItem menItem = (ToolStripMenuItem)sender;
            // The Tag holds the enum member assigned in SetupAutoSizeList.
            DataGridViewAutoSizeColumnsMode mode = (DataGridViewAutoSizeColumnsMode)menItem.Tag;

            // Check the right item.
            SetAutoSizeMode(mode);
        }

        public void SetAutoSizeMode(DataGridViewAutoSizeColumnsMode mode)
        {
            string key;

            // Exactly one item ends up checked, since each enum member has exactly one item.
            for (int itemIdx = 0; itemIdx < menuItemAutoSizeMode.DropDownItems.Count; itemIdx++)
            {
                ToolStripMenuItem menItemAsm = (ToolStripMenuItem)menuItemAutoSizeMode.DropDownItems[itemIdx];
                menItemAsm.Checked = (DataGridViewAutoSizeColumnsMode)menItemAsm.Tag == mode;
            }
            // Set "AutoSizeMode"
            AutoSizeColumnsMode = mode;
            // Store new mode
            if (settings != null)
            {
                // Same key format that Init reads, so the last chosen mode is restored by the next
                // Init that receives these settings.
                key = $"{Name}@DataGridViewAutoSizeColumnsMode"; // General control settings.
                settings[key] = mode.ToString();
            }
        }

        /// <summary>
        /// Returns every column except index 0, ordered by DisplayIndex. Display indexes are unique
        /// within a grid, so SortedList.Add meets no duplicate keys.
        /// </summary>
        IList<DataGridViewColumn> GetColumns()
        {
            SortedList<int, DataGridViewColumn> columns = new SortedList<int, DataGridViewColumn>();

            for (int j = 1; j < ColumnCount; j++)
            {
                DataGridViewColumn col = Columns[j];
                columns.Add(col.DisplayIndex, col);
            }
            return columns.Values;
        }

        /// <summary>
        /// Headers go into sheet row 1 and grid row i into sheet row i + 2, so rows dropped by the
        /// date filter leave blank sheet rows. A negative dateColumn turns the filter off, and the
        /// date range includes both of its ends.
        /// </summary>
        public void CopyDataToWorksheet(Worksheet sheet,int dateColumn,DateTime dateFrom,DateTime dateTo)
        {
            int j;
            int row = 2;
            int numCols = Columns.Count;

            for (j = 0; j < numCols; j++)
            {
                DataGridViewColumn col = Columns[j];
                Range rng = sheet.GetRange(1, j + 1);

                rng.Bold = true;
                rng.Value = col.HeaderText;
            }
            for (int i = 0; i < RowCount; i++)
            {
                DataGridViewRow dgvRow = Rows[i];
                
                if (dateColumn >= 0)
                {
                    // The cell must hold a DateTime or null; a null row is skipped, another value throws on the cast.
                    if (dgvRow.Cells[dateColumn].Value == null)
                    {
                        continue;
                    }
                    DateTime dt = (DateTime)dgvRow.Cells[dateColumn].Value;
                    if ((dt < dateFrom) || (dt > dateTo))
                    {
                        continue;
                    }
                }
                // Bold, italic and underline are taken only from the cell's own style font; styles
                // set on the row or the grid are not looked at here.
                for (j = 0; j < dgvRow.Cells.Count && j < numCols; j++)
                {
                    Range rng = sheet.GetRange(i + row, j + 1);
                    Font f = dgvRow.Cells[j].Style.Font;

                    if (f != null)
                    {
                        if (f.Italic)
                        {
                            rng.Italic = true;
                        }
                        if (f.Bold)
                        {
                            rng.Bold = true;
                        }
                        if (f.Underline)
                        {
                            rng.Underline = true;
                        }
                    }
                    // A null cell leaves the sheet cell empty; any other value is written as text
                    // through ToString.
                    if (dgvRow.Cells[j].Value != null)
                    {
                        rng.Value = dgvRow.Cells[j].Value.ToString();
                    }
                }
            }
            row += RowCount;
        }

        /// <summary>
        /// Fields are separated by the current culture's list separator, for example ";" in
        /// cultures where "," is the decimal separator. The date filter works as in
        /// CopyDataToWorksheet, but a dropped row produces no line at all.
        /// </summary>
        public void WriteDataToCsv(StreamWriter sw, int dateColumn, DateTime dateFrom, DateTime dateTo)
        {
            // Current list separator.
            string listSeparator = Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;
            int j;
            int numCols = Columns.Count;

            for (j = 0; j < numCols; j++)
            {
                DataGridViewColumn col = Columns[j];

                sw.Write(col.HeaderText);
                if (j < numCols - 1)
                {
                    sw.Write(listSeparator);
                }
                else
                {
                    sw.Write("\r\n");
                }
            }
            for (int i = 0; i < RowCount; i++)
            {
                DataGridViewRow dgvRow = Rows[i];

                if (dateColumn >= 0)
                {
                    if (dgvRow.Cells[dateColumn].Value == null)
                    {
                        continue;
                    }
                    DateTime dt = (DateTime)dgvRow.Cells[dateColumn].Value;
                    if ((dt < dateFrom) || (dt > dateTo))
                    {
                        continue;
                    }
                }
                for (j = 0; j < dgvRow.Cells.Count && j < numCols; j++)
                {
                    if (dgvRow.Cells[j].Value != null)
                    {
                        // Values containing the separator, a quote or a line break are quoted.
                        sw.Write(CsvField(dgvRow.Cells[j].Value.ToString(), listSeparator));
                    }
                    if (j < numCols - 1)
                    {
                        sw.Write(listSeparator);
                    }
                    else
                    {
                        sw.Write("\r\n");
                    }
                }
            }
            // Adds one more line break after the last row's "\r\n", leaving a blank line at the
            // end of the output.
            sw.WriteLine();
        }

        /// <summary>
        /// A CSV value, quoted when it holds the separator, a quote or a line break; the other
        /// exports of this part write their values through it too.
        /// </summary>
        internal static string CsvField(string value, string separator)
        {
            // A value holding the separator, a quote or a line break is wrapped in quotes with its
            // inner quotes doubled: with separator ";", the value a;b becomes "a;b", and say "hi"
            // becomes "say ""hi""". The value must not be null, and callers check for null before
            // calling.
            if (value.Contains(separator) || value.Contains("\"") || value.Contains("\r") || value.Contains("\n"))
            {
                return "\"" + value.Replace("\"", "\"\"") + "\"";
            }
            return value;
        }

        /// <summary>
        /// Builds the same text as WriteDataToCsv, appended to a StringBuilder instead of a stream.
        /// </summary>
        public void CopyDataToSB(StringBuilder sb, int dateColumn, DateTime dateFrom, DateTime dateTo)
        {
            // Current list separator.
            string listSeparator = Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;
            int j;
            int numCols = Columns.Count;

            for (j = 0; j < numCols; j++)
            {
                DataGridViewColumn col = Columns[j];
                sb.Append(col.HeaderText);

                if (j < numCols - 1)
                {
                    sb.Append(listSeparator);
                }
                else
                {
                    sb.Append("\r\n");
                }
            }
            for (int i = 0; i < RowCount; i++)
            {
                DataGridViewRow dgvRow = Rows[i];

                if (dateColumn >= 0)
                {
                    if (dgvRow.Cells[dateColumn].Value == null)
                    {
                        continue;
                    }
                    DateTime dt = (DateTime)dgvRow.Cells[dateColumn].Value;
                    if ((dt < dateFrom) || (dt > dateTo))
                    {
                        continue;
                    }
                }
                for (j = 0; j < dgvRow.Cells.Count && j < numCols; j++)
                {
                    if (dgvRow.Cells[j].Value != null)
                    {
                        sb.Append(CsvField(dgvRow.Cells[j].Value.ToString(), listSeparator));
                    }
                    if (j < numCols - 1)
                    {
                        sb.Append(listSeparator);
                    }
                    else
                    {
                        sb.Append("\r\n");
                    }
                }
            }
            sb.AppendLine();
        }

        /// <summary>
        /// A right-click outside every cell and header clears the selection and the current cell,
        /// unless a cell is being edited, in which case nothing changes.
        /// </summary>
        void DataGridViewBase_MouseUp(object sender, MouseEventArgs e)
        {
            if (MouseButtons.Right == e.Button)
            {
                if (this.HitTest(e.X, e.Y).Type == DataGridViewHitTestType.None)
                {
                    if (IsCurrentCellInEditMode)
                    {
                        return;
                    }
                    ClearSelection();
                    CurrentCell = null;
                }
            }
        }
    }
}
