/*
 * Extension methods that export a grid view's rows to a CSV stream or a worksheet in the same
 * layout as DataGridViewBase's exports: a header row, then one line per row. Rows can optionally
 * be kept only when a date column falls within a range that includes both ends. Cell values come
 * from GetRowCellValue, using the loop index as the row handle.
 */
using System;
using System.IO;
using System.Globalization;
using System.Threading;

using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

using BrireTo.ExcelLib;


namespace BrireTo.Controls
{
    public static class GridViewExport
    {
        public static void WriteDataToCsv(this GridView gv, StreamWriter sw, int dateColumn, DateTime dateFrom, DateTime dateTo)
        {
            // Current list separator.
            string listSeparator = Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;
            int j;
            int numCols = gv.Columns.Count;

            for (j = 0; j < numCols; j++)
            {
                GridColumn col = gv.Columns[j];
                // A column with an empty caption is labelled by its field name.
                string header = col.Caption == string.Empty ? col.FieldName : col.Caption;

                sw.Write(header);
                if (j < numCols - 1)
                {
                    sw.Write(listSeparator);
                }
                else
                {
                    sw.Write("\r\n");
                }
            }
            for (int i = 0; i < gv.RowCount; i++)
            {
                // Unlike the DataGridViewBase exports, a dateColumn that is out of range also
                // turns the filter off instead of throwing.
                if ((dateColumn >= 0) && (dateColumn < numCols))
                {
                    // The cell must hold a DateTime or null; a null row (such as the new item row)
                    // is skipped, another value throws on the cast.
                    object date = gv.GetRowCellValue(i, gv.Columns[dateColumn]);
                    if (date == null)
                    {
                        continue;
                    }
                    DateTime dt = (DateTime)date;
                    if ((dt < dateFrom) || (dt > dateTo))
                    {
                        continue;
                    }
                }
                // Covers every column in gv.Columns, in collection order, whether or not the view
                // shows it.
                for (j = 0; j < numCols; j++)
                {
                    object obj = gv.GetRowCellValue(i, gv.Columns[j]);
                    if (obj != null)
                    {
                        // Each value goes through the shared quoting rule; a null value leaves the
                        // field empty between separators.
                        sw.Write(DataGridViewBase.CsvField(obj.ToString(), listSeparator));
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
            // Adds a blank line after the last row.
            sw.WriteLine();
        }

        /// <summary>
        /// Headers go into sheet row 1 and view row i into sheet row i + 2, so rows dropped by the
        /// date filter leave blank sheet rows; no font styles are copied.
        /// </summary>
        public static void CopyDataToWorksheet(this GridView gv, Worksheet sheet, int dateColumn, DateTime dateFrom, DateTime dateTo)
        {
            int j;
            int row = 2;
            int numCols = gv.Columns.Count;

            for (j = 0; j < numCols; j++)
            {
                GridColumn col = gv.Columns[j];

                Range rng = sheet.GetRange(1, j + 1);
                rng.Bold = true;
                string header = col.Caption == string.Empty ? col.FieldName : col.Caption;
                rng.Value = header;
            }
            for (int i = 0; i < gv.RowCount; i++)
            {
                if ((dateColumn >= 0) && (dateColumn < numCols))
                {
                    object date = gv.GetRowCellValue(i, gv.Columns[dateColumn]);
                    if (date == null)
                    {
                        continue;
                    }
                    DateTime dt = (DateTime)date;
                    if ((dt < dateFrom) || (dt > dateTo))
                    {
                        continue;
                    }
                }
                for (j = 0; j < numCols; j++)
                {
                    object obj = gv.GetRowCellValue(i, gv.Columns[j]);
                    Range rng = sheet.GetRange(i + row, j + 1);
                    if (obj != null)
                    {
                        // Written as text through ToString; a null value leaves the sheet cell
                        // empty.
                        rng.Value = obj.ToString();
                    }
                }
            }
            row += gv.RowCount;
        }
    }
}
