/*
 * Wraps Excel's interop objects in thin classes that forward each call to the COM object they
 * hold. Excel starts an Excel application on construction and exposes its workbook collection;
 * callers then go from a workbook to its worksheets and down to single cells through GetRange. The
 * Worksheets property and the indexers build a new wrapper on each access. Indexes are passed
 * straight to Excel, whose collections count from 1.
 */
using System;
using System.Linq;
using Xl = Microsoft.Office.Interop.Excel;

namespace BrireTo.ExcelLib
{
    public class Excel
    {
        private Xl.Application excel;
        private WorkbookList workbooks;
        public Excel()
        {
            excel = new Xl.ApplicationClass();
            workbooks = new WorkbookList(excel.Workbooks);
        }
        public bool Visible { get { return excel.Visible; } set { excel.Visible = value; } }
        public WorkbookList Workbooks { get { return workbooks; } }
    }

    public class Range
    {
        private Xl.Range range;
        internal Range(Xl.Range range)
        {
            this.range = range;
        }
        public bool Italic { set { range.Font.Italic = value; } }
        public bool Bold { set { range.Font.Bold = value; } }
        public bool Underline { set { range.Font.Underline = value; } }
        /// <summary>
        /// Value2 gives the raw cell value, without Excel's currency and date conversions.
        /// </summary>
        public Object Value { get { return range.Value2; } set { range.Value2 = value; } }
        public void Select() { range.Select(); }
    }
    public class Workbook
    {
        private Xl.Workbook workbook;
        internal Workbook(Xl.Workbook workbook)
        {
            this.workbook = workbook;
        }
        public WorksheetList Worksheets { get => new WorksheetList(workbook.Worksheets); }
    }
    public class WorkbookList
    {
        private Xl.Workbooks workbooks;
        internal WorkbookList(Xl.Workbooks workbooks)
        {
            this.workbooks = workbooks;
        }
        /// <summary>
        /// The single-worksheet template makes a workbook holding one sheet.
        /// </summary>
        public Workbook Add() => new Workbook(workbooks.Add(Xl.XlWBATemplate.xlWBATWorksheet));
        public Workbook this[int index] => new Workbook(workbooks[index]);
        public int Count { get => workbooks.Count; }
    }
    public class Worksheet
    {
        private Xl.Worksheet worksheet;
        internal Worksheet(Xl.Worksheet worksheet)
        {
            this.worksheet = worksheet;
        }
        public String Name { get => worksheet.Name; set => worksheet.Name = value; }
        /// <summary>
        /// Cells is 1-based, so GetRange(1, 1) is cell A1.
        /// </summary>
        public Range GetRange(int row, int column) => new Range(worksheet.Cells[row, column] as Xl.Range);
        public void Activate() => worksheet.Activate();
        public void InsertPicture(String filename)
        {
            // Insert places the picture at the current selection, so selecting A1 first puts it at
            // the sheet's top-left corner.
            GetRange(1, 1).Select();
            (worksheet.Pictures(System.Reflection.Missing.Value) as Xl.Pictures).Insert(filename, System.Reflection.Missing.Value);
        }
    }
    public class WorksheetList
    {
        private Xl.Sheets sheets;
        internal WorksheetList(Xl.Sheets sheets)
        {
            this.sheets = sheets;
        }
        public Int32 Count { get => sheets.Count; }
        /// <summary>
        /// With Before and After both missing, Excel adds the sheet before the active sheet.
        /// </summary>
        public void Add() => sheets.Add(Type.Missing, Type.Missing, 1, Xl.XlSheetType.xlWorksheet);
        /// <summary>
        /// Passing the last sheet as After appends; with 3 sheets the anchor is sheets[3] and the
        /// new sheet becomes index 4.
        /// </summary>
        public void AddLast() => sheets.Add(Type.Missing, sheets[sheets.Count], 1, Xl.XlSheetType.xlWorksheet);
        public Worksheet this[int index] => new Worksheet(sheets[index] as Xl.Worksheet);
    }
}
