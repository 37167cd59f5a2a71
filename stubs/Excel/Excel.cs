// Stand-in for Microsoft.Office.Interop.Excel: the interop members that 009_BrireToExcelLib calls.
// No Excel process is started; workbooks, worksheets, cell values, fonts and inserted pictures are
// kept in memory, so what a caller wrote can be read back.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlWBATemplate
    {
        xlWBATChart = -4109,
        xlWBATExcel4IntlMacroSheet = 4,
        xlWBATExcel4MacroSheet = 3,
        xlWBATWorksheet = -4167
    }

    public enum XlSheetType
    {
        xlChart = -4109,
        xlDialogSheet = -4116,
        xlExcel4IntlMacroSheet = 4,
        xlExcel4MacroSheet = 3,
        xlWorksheet = -4167
    }

    public interface Application
    {
        bool Visible { get; set; }
        Workbooks Workbooks { get; }
    }

    public class ApplicationClass : Application
    {
        private readonly Workbooks workbooks;

        public ApplicationClass()
        {
            workbooks = new Workbooks(this);
        }

        public bool Visible { get; set; }
        public Workbooks Workbooks => workbooks;
    }

    public class Workbooks
    {
        private readonly List<Workbook> items = new List<Workbook>();

        internal Workbooks(Application application)
        {
            Application = application;
        }

        public Application Application { get; }
        public int Count => items.Count;

        /// <summary>Adds a workbook; xlWBATWorksheet (or a missing template) gives one worksheet.</summary>
        public Workbook Add(object Template)
        {
            var workbook = new Workbook();
            // Template is ignored here, so every new workbook gets exactly one worksheet, whereas
            // Excel, given no template, adds its configured default number of sheets.
            workbook.Worksheets.Add(Missing.Value, Missing.Value, 1, XlSheetType.xlWorksheet);
            items.Add(workbook);
            return workbook;
        }

        /// <summary>1-based, as in Excel.</summary>
        public Workbook this[object Index] => items[Convert.ToInt32(Index) - 1];
    }

    public class Workbook
    {
        private readonly Sheets sheets;

        public Workbook()
        {
            sheets = new Sheets(this);
        }

        public Sheets Worksheets => sheets;
        public Sheets Sheets => sheets;
        public object ActiveSheet { get; internal set; }
    }

    public class Sheets
    {
        private readonly List<Worksheet> items = new List<Worksheet>();
        private readonly Workbook workbook;
        private int created;

        internal Sheets(Workbook workbook)
        {
            this.workbook = workbook;
        }

        public int Count => items.Count;

        /// <summary>1-based, as in Excel.</summary>
        public object this[object Index] => items[Convert.ToInt32(Index) - 1];

        /// <summary>
        /// Inserts Count new sheets before Before, after After, or (neither given) before the active
        /// sheet; the last one added becomes the active sheet and is returned.
        /// </summary>
        public object Add(object Before, object After, object Count, object Type)
        {
            int index;
            if (Before is Worksheet before)
            {
                index = items.IndexOf(before);
            }
            else if (After is Worksheet after)
            {
                index = items.IndexOf(after) + 1;
            }
            else
            {
                index = workbook.ActiveSheet is Worksheet active ? items.IndexOf(active) : 0;
            }
            if (index < 0)
            {
                throw new ArgumentException("The sheet is not in this workbook.");
            }
            int count = Count == null || Count == Missing.Value ? 1 : Convert.ToInt32(Count);
            Worksheet sheet = null;
            for (int i = 0; i < count; i++)
            {
                // Type is never read, so an xlChart request still yields a worksheet, unlike
                // Excel, which adds a chart sheet for it.
                sheet = new Worksheet(workbook, "Sheet" + (++created));
                items.Insert(index + i, sheet);
            }
            workbook.ActiveSheet = sheet;
            return sheet;
        }
    }

    public class Worksheet
    {
        private readonly Dictionary<(int, int), Range> cells = new Dictionary<(int, int), Range>();
        private readonly Pictures pictures;

        internal Worksheet(Workbook parent, string name)
        {
            pictures = new Pictures(this);
            Parent = parent;
            Name = name;
        }

        public Workbook Parent { get; }
        public string Name { get; set; }
        public CellRange Cells => new CellRange(this);
        public Range ActiveCell { get; internal set; }

        internal Range GetCell(int row, int column)
        {
            if (row < 1 || column < 1)
            {
                // Excel reports an out-of-range cell as a COMException; this stub throws
                // ArgumentOutOfRangeException instead, and Range.Select and Pictures.Insert
                // likewise throw .NET exceptions where Excel would raise a COMException.
                throw new ArgumentOutOfRangeException(row < 1 ? "row" : "column", "Rows and columns are 1-based.");
            }
            if (!cells.TryGetValue((row, column), out Range range))
            {
                range = new Range(this, row, column);
                cells.Add((row, column), range);
            }
            return range;
        }

        public void Activate()
        {
            Parent.ActiveSheet = this;
        }

        public object Pictures(object Index)
        {
            // Index is ignored and the whole collection is returned, whereas Excel returns the
            // single picture at Index when one is passed.
            return pictures;
        }

        /// <summary>Pictures.Insert places a picture at the active cell.</summary>
        internal Range PictureCell => ActiveCell ?? GetCell(1, 1);

        public class CellRange
        {
            private readonly Worksheet sheet;

            internal CellRange(Worksheet sheet)
            {
                this.sheet = sheet;
            }

            public object this[object RowIndex, object ColumnIndex] => sheet.GetCell(Convert.ToInt32(RowIndex), Convert.ToInt32(ColumnIndex));
        }
    }

    public class Range
    {
        internal Range(Worksheet sheet, int row, int column)
        {
            Worksheet = sheet;
            Row = row;
            Column = column;
            Font = new Font();
        }

        public Worksheet Worksheet { get; }
        public int Row { get; }
        public int Column { get; }
        public Font Font { get; }
        public object Value2 { get; set; }

        /// <summary>Selecting needs the sheet to be the active one, as in Excel.</summary>
        public object Select()
        {
            if (Worksheet.Parent.ActiveSheet != Worksheet)
            {
                throw new InvalidOperationException("Select method of Range class failed");
            }
            Worksheet.ActiveCell = this;
            return true;
        }
    }

    public class Font
    {
        public object Bold { get; set; } = false;
        public object Italic { get; set; } = false;
        public object Underline { get; set; } = false;
    }

    public class Picture
    {
        internal Picture(string filename, Range topLeft)
        {
            Filename = filename;
            TopLeftCell = topLeft;
        }

        public string Filename { get; }
        public Range TopLeftCell { get; }
    }

    public class Pictures
    {
        private readonly List<Picture> items = new List<Picture>();
        private readonly Worksheet sheet;

        internal Pictures(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        public int Count => items.Count;
        public Picture Item(object Index) => items[Convert.ToInt32(Index) - 1];

        public Picture Insert(string Filename, object Converter)
        {
            if (!System.IO.File.Exists(Filename))
            {
                throw new System.IO.FileNotFoundException("Unable to get the Insert property of the Pictures class", Filename);
            }
            var picture = new Picture(Filename, sheet.PictureCell);
            items.Add(picture);
            return picture;
        }
    }
}
