// Stand-in for DevExpress WinForms (not served by NuGet): DevExpress.XtraPrinting and
// DevExpress.XtraPrinting.Drawing. Written from the callers in 006 (order list, statistics and
// performance exports), on plain Windows Forms printing: a link prints its component (a grid's rows
// as a table, any other control as its picture) with header, footer and watermark, shown in a
// print preview window.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraPrinting.Drawing
{
    /// <summary>A text printed across each page.</summary>
    public class Watermark
    {
        public string Text { get; set; } = "";
        public Font Font { get; set; } = new Font("Arial", 48F);
        public Color ForeColor { get; set; } = Color.Gray;
        public int TextTransparency { get; set; } = 50;
        public bool ShowBehind { get; set; } = true;

        public void CopyFrom(Watermark source)
        {
            if (source == null) return;
            Text = source.Text;
            Font = source.Font;
            ForeColor = source.ForeColor;
            TextTransparency = source.TextTransparency;
            ShowBehind = source.ShowBehind;
        }
    }
}

namespace DevExpress.XtraPrinting
{
    using DevExpress.XtraPrinting.Drawing;

    /// <summary>Texts of a page header or footer: left, centre and right.</summary>
    public class PageArea
    {
        /// <summary>
        /// This stub draws each text exactly as it stands. DevExpress also replaces page-info
        /// placeholders, such as page numbers, inside these texts.
        /// </summary>
        public List<string> Content { get; } = new List<string>();
        public Font Font { get; set; } = new Font("Arial", 8F);
    }

    public class PageHeaderFooter
    {
        public PageArea Header { get; } = new PageArea();
        public PageArea Footer { get; } = new PageArea();
    }

    public class PrintingDocument
    {
        public string Name { get; set; } = "Document";
        /// <summary>
        /// This stub never reads this value. DevExpress scales the printed document to fit this
        /// many pages wide.
        /// </summary>
        public int AutoFitToPagesWidth { get; set; }
    }

    public class LinkCollection : List<object>
    {
        readonly PrintingSystem system;
        internal LinkCollection(PrintingSystem system) { this.system = system; }

        public new void Add(object link)
        {
            base.Add(link);
            if (link is PrintableComponentLink l) l.PrintingSystem = system;
        }

        public new void AddRange(IEnumerable<object> links) { foreach (var l in links) Add(l); }
    }

    /// <summary>Holds the links to print, the watermark and the document settings.</summary>
    public class PrintingSystem : Component
    {
        public PrintingSystem() { Links = new LinkCollection(this); }

        public LinkCollection Links { get; }
        public Watermark Watermark { get; } = new Watermark();
        public PrintingDocument Document { get; } = new PrintingDocument();
    }

    /// <summary>Prints a component: a grid as a table, another control as its picture.</summary>
    public class PrintableComponentLink : Component
    {
        int row;

        public PrintableComponentLink() { }
        public PrintableComponentLink(PrintingSystem system) { system?.Links.Add(this); }

        public object Component { get; set; }
        public PrintingSystem PrintingSystem { get; set; }
        public bool Landscape { get; set; }
        public PaperKind PaperKind { get; set; } = PaperKind.A4;
        public Margins Margins { get; set; } = new Margins(50, 50, 50, 50);
        public object PageHeaderFooter { get; set; } = new PageHeaderFooter();

        /// <summary>Gets the pages ready; they are drawn when previewed or printed.</summary>
        public void CreateDocument() { row = 0; }

        public void ShowPreview() => ShowRibbonPreview(null);

        /// <summary>Shows the pages in a print preview window.</summary>
        public void ShowRibbonPreview(LookAndFeel.UserLookAndFeel lookAndFeel)
        {
            using (var document = CreatePrintDocument())
            using (var preview = new PrintPreviewDialog { Document = document, Width = 900, Height = 700, Text = document.DocumentName })
            {
                preview.ShowDialog();
            }
        }

        public void Print()
        {
            using (var document = CreatePrintDocument()) document.Print();
        }

        PrintDocument CreatePrintDocument()
        {
            var document = new PrintDocument { DocumentName = PrintingSystem?.Document.Name ?? "Document" };
            document.DefaultPageSettings.Landscape = Landscape;
            document.DefaultPageSettings.Margins = Margins;
            var size = PrinterSettingsSizes().FirstOrDefault(s => s.Kind == PaperKind);
            if (size != null) document.DefaultPageSettings.PaperSize = size;
            document.BeginPrint += (s, e) => row = 0;
            document.PrintPage += PrintPage;
            return document;
        }

        static IEnumerable<PaperSize> PrinterSettingsSizes()
        {
            try { return new PrinterSettings().PaperSizes.Cast<PaperSize>().ToList(); }
            catch (Exception) { return Enumerable.Empty<PaperSize>(); }
        }

        void PrintPage(object sender, PrintPageEventArgs e)
        {
            var g = e.Graphics;
            var bounds = e.MarginBounds;
            var hf = PageHeaderFooter as PageHeaderFooter ?? new PageHeaderFooter();
            var watermark = PrintingSystem?.Watermark;

            if (watermark != null && watermark.ShowBehind) DrawWatermark(g, e.PageBounds, watermark);

            int headerHeight = DrawArea(g, hf.Header, new Rectangle(bounds.Left, bounds.Top - 30, bounds.Width, 24));
            DrawArea(g, hf.Footer, new Rectangle(bounds.Left, bounds.Bottom + 6, bounds.Width, 24));

            e.HasMorePages = false;
            switch (Component)
            {
                case XtraGrid.GridControl grid:
                    e.HasMorePages = DrawGrid(g, grid.grid, bounds);
                    break;
                case Control control when control.Width > 0 && control.Height > 0:
                    using (var bitmap = new Bitmap(control.Width, control.Height))
                    {
                        control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
                        float scale = Math.Min(bounds.Width / (float)bitmap.Width, bounds.Height / (float)bitmap.Height);
                        bool stretch = control is XtraCharts.ChartControl chart && chart.OptionsPrint.SizeMode == XtraCharts.Printing.PrintSizeMode.Stretch;
                        if (stretch) g.DrawImage(bitmap, bounds);
                        else g.DrawImage(bitmap, bounds.Left, bounds.Top, bitmap.Width * scale, bitmap.Height * scale);
                    }
                    break;
            }

            if (watermark != null && !watermark.ShowBehind) DrawWatermark(g, e.PageBounds, watermark);
        }

        static int DrawArea(Graphics g, PageArea area, Rectangle bounds)
        {
            var aligns = new[] { StringAlignment.Near, StringAlignment.Center, StringAlignment.Far };
            for (int i = 0; i < area.Content.Count && i < 3; i++)
            {
                if (string.IsNullOrEmpty(area.Content[i])) continue;
                using (var format = new StringFormat { Alignment = aligns[i], LineAlignment = StringAlignment.Center })
                    g.DrawString(area.Content[i], area.Font, Brushes.Black, bounds, format);
            }
            return bounds.Height;
        }

        static void DrawWatermark(Graphics g, Rectangle page, Watermark watermark)
        {
            if (string.IsNullOrEmpty(watermark.Text)) return;
            int alpha = Math.Max(0, Math.Min(255, 255 - watermark.TextTransparency));
            using (var brush = new SolidBrush(Color.FromArgb(alpha, watermark.ForeColor)))
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                g.DrawString(watermark.Text, watermark.Font, brush, page, format);
        }

        /// <summary>Draws the grid's rows from the current one; true when more pages are needed.</summary>
        bool DrawGrid(Graphics g, DataGridView grid, Rectangle bounds)
        {
            var columns = grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
            if (columns.Count == 0) return false;
            using (var font = new Font("Arial", 8F))
            using (var bold = new Font("Arial", 8F, FontStyle.Bold))
            {
                float total = columns.Sum(c => (float)c.Width);
                float scale = bounds.Width / total;
                float lineHeight = font.GetHeight(g) + 4;
                float y = bounds.Top;
                float x = bounds.Left;
                foreach (var c in columns)
                {
                    var cell = new RectangleF(x, y, c.Width * scale, lineHeight);
                    g.DrawString(c.HeaderText, bold, Brushes.Black, cell);
                    x += c.Width * scale;
                }
                y += lineHeight;
                g.DrawLine(Pens.Black, bounds.Left, y, bounds.Right, y);
                while (row < grid.Rows.Count)
                {
                    if (y + lineHeight > bounds.Bottom) return true;
                    x = bounds.Left;
                    foreach (var c in columns)
                    {
                        var cell = new RectangleF(x, y, c.Width * scale, lineHeight);
                        g.DrawString(grid.Rows[row].Cells[c.Index].FormattedValue?.ToString() ?? "", font, Brushes.Black, cell);
                        x += c.Width * scale;
                    }
                    y += lineHeight;
                    row++;
                }
            }
            return false;
        }
    }
}
