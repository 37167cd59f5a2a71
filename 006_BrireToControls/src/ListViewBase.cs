/*
 * A ListView with double-buffered painting and three exports of its items: to a worksheet, a CSV
 * stream and a StringBuilder. Each export writes the column header texts, then the subitem texts
 * of each item. Items can optionally be kept only when the text of a date subitem parses into a
 * range that includes both ends. CSV values are quoted through DataGridViewBase.CsvField with the
 * current culture's list separator.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using BrireTo.ExcelLib;


namespace BrireTo.Controls
{
    public class ListViewBase : ListView
    {
        public ListViewBase() : base()
        {
            // Double buffering with all painting done in WM_PAINT reduces flicker on redraws;
            // EnableNotifyMessage makes the control call OnNotifyMessage, which the override below
            // uses.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.EnableNotifyMessage, true);
        }

        protected override void OnNotifyMessage(Message m)
        {
            //Filter out the WM_ERASEBKGND message
            if (m.Msg != 0x14)
            {
                base.OnNotifyMessage(m);
            }
        }

        /// <summary>
        /// Header texts go into sheet row 1 and item i into sheet row i + 2, so items dropped by
        /// the date filter leave blank rows. When dateColumn is set, every item needs that subitem,
        /// with text DateTime.Parse accepts under the current culture; otherwise the export throws.
        /// </summary>
        public void CopyDataToWorksheet(Worksheet sheet,int dateColumn,DateTime dateFrom,DateTime dateTo)
        {
            int j;               
            int row = 2;
            int numCols = this.Columns.Count;

            for (j = 0; j < numCols; j++)
            {
                ColumnHeader ch = this.Columns[j];
                Range rng = sheet.GetRange(1, j + 1);

                rng.Bold = true;
                rng.Value = ch.Text;
            }
            for (int i = 0; i < this.Items.Count; i++)
            {
                ListViewItem lvi = this.Items[i];
                
                if (dateColumn >= 0)
                {
                    // Parsed with the current culture, so the same text can mean a different day
                    // under cultures that order day and month differently.
                    DateTime dt = DateTime.Parse(lvi.SubItems[dateColumn].Text);
                    if ((dt < dateFrom) || (dt > dateTo))
                    {
                        continue;
                    }
                }
                // Stops at whichever is smaller, the subitem count or the column count, so
                // subitems beyond the last column are not exported.
                for (j = 0; j < lvi.SubItems.Count && j < numCols; j++)
                {
                    Range rng = sheet.GetRange(i + row, j + 1);

                    // Bold, italic and underline of each subitem's font carry over to the sheet
                    // cell.
                    if (lvi.SubItems[j].Font.Italic)
                    {
                        rng.Italic = true;
                    }
                    if (lvi.SubItems[j].Font.Bold)
                    {
                        rng.Bold = true;
                    }
                    if (lvi.SubItems[j].Font.Underline)
                    {
                        rng.Underline = true;
                    }
                    rng.Value = lvi.SubItems[j].Text;
                }
            }
            row += this.Items.Count;
        }

        /// <summary>
        /// Same layout and date filter as CopyDataToWorksheet, but written as CSV lines; a dropped
        /// item produces no line.
        /// </summary>
        public void WriteDataToCsv(StreamWriter sw, int dateColumn, DateTime dateFrom, DateTime dateTo)
        {
            int j;
            // Current list separator.
            string listSeparator = Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;
            int numCols = this.Columns.Count;

            for (j = 0; j < numCols; j++)
            {
                ColumnHeader ch = this.Columns[j];

                sw.Write(ch.Text);
                if (j < numCols - 1)
                {
                    sw.Write(listSeparator);
                }
                else
                {
                    sw.Write("\r\n");
                }
            }
            for (int i = 0; i < this.Items.Count; i++)
            {
                ListViewItem lvi = this.Items[i];

                if (dateColumn >= 0)
                {
                    DateTime dt = DateTime.Parse(lvi.SubItems[dateColumn].Text);
                    if ((dt < dateFrom) || (dt > dateTo))
                    {
                        continue;
                    }
                }
                // A short item is ended after its last subitem, so every item gets its own line.
                for (j = 0; j < lvi.SubItems.Count && j < numCols; j++)
                {
                    // Subitem text is never null, so every field is written, possibly as an empty
                    // string.
                    sw.Write(DataGridViewBase.CsvField(lvi.SubItems[j].Text, listSeparator));
                    if (j < numCols - 1)
                    {
                        sw.Write(listSeparator);
                    }
                    else
                    {
                        sw.Write("\r\n");
                    }
                }
                // Reached when an item has fewer subitems than there are columns: with 2 subitems
                // and 4 columns the loop writes "a;b;" and stops at j == 2, so the line break is
                // added here.
                if (j < numCols)
                {
                    sw.Write("\r\n");
                }
            }
            // Adds a blank line after the last item.
            sw.WriteLine();
        }

        /// <summary>
        /// Builds the same text as WriteDataToCsv into a StringBuilder instead of a stream.
        /// </summary>
        public void CopyDataToSB(StringBuilder sb, int dateColumn, DateTime dateFrom, DateTime dateTo)
        {
            int j;
            // Current list separator.
            string listSeparator = Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;
            int numCols = this.Columns.Count;

            for (j = 0; j < numCols; j++)
            {
                ColumnHeader ch = this.Columns[j];

                sb.Append(ch.Text);
                if (j < numCols - 1)
                {
                    sb.Append(listSeparator);
                }
                else
                {
                    sb.Append("\r\n");
                }
            }
            for (int i = 0; i < this.Items.Count; i++)
            {
                ListViewItem lvi = this.Items[i];

                if (dateColumn >= 0)
                {
                    DateTime dt = DateTime.Parse(lvi.SubItems[dateColumn].Text);
                    if ((dt < dateFrom) || (dt > dateTo))
                    {
                        continue;
                    }
                }
                for (j = 0; j < lvi.SubItems.Count && j < numCols; j++)
                {
                    sb.Append(DataGridViewBase.CsvField(lvi.SubItems[j].Text, listSeparator));
                    if (j < numCols - 1)
                    {
                        sb.Append(listSeparator);
                    }
                    else
                    {
                        sb.Append("\r\n");
                    }
                }
                // Same closing rule as in WriteDataToCsv: a short item still ends its own line.
                if (j < numCols)
                {
                    sb.Append("\r\n");
                }
            }
            sb.AppendLine();
        }
    }
}
