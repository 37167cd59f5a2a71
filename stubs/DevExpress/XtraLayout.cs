// Stand-in for DevExpress WinForms (not served by NuGet): DevExpress.XtraLayout (layout control,
// groups, items). Written from the callers in 006 (NewOrderForm), on plain Windows Forms: the layout
// control puts each visible item's caption and control in its row (rows from the items' designed
// locations); hidden items free their row and the rows below move up.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility { Always, Never, OnlyInCustomization, OnlyInRuntime }
}

namespace DevExpress.XtraLayout
{
    /// <summary>An item of a layout: a place with a caption.</summary>
    public abstract class BaseLayoutItem : Component, ISupportInitialize
    {
        LayoutVisibility visibility;
        string text = "";
        bool textVisible = true;

        public string Name { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public Size TextSize { get; set; }
        public string Text { get => text; set { text = value ?? ""; Owner?.Arrange(); } }
        public bool TextVisible { get => textVisible; set { textVisible = value; Owner?.Arrange(); } }
        public LayoutVisibility Visibility { get => visibility; set { visibility = value; Owner?.Arrange(); } }
        public bool Visible => visibility == LayoutVisibility.Always || visibility == LayoutVisibility.OnlyInRuntime;
        public LayoutControlGroup Parent { get; internal set; }
        internal LayoutControl Owner => Parent?.Owner;

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>An item holding one control.</summary>
    public class LayoutControlItem : BaseLayoutItem
    {
        Control control;

        public Control Control
        {
            get => control;
            set { control = value; Owner?.Arrange(); }
        }
    }

    /// <summary>
    /// This stub never places an empty space item, because only control items are laid out, so it
    /// takes no room. In DevExpress, an empty space item keeps its area free.
    /// </summary>
    public class EmptySpaceItem : BaseLayoutItem { }

    public class LayoutItemCollection : System.Collections.ObjectModel.Collection<BaseLayoutItem>
    {
        readonly LayoutControlGroup group;
        internal LayoutItemCollection(LayoutControlGroup group) { this.group = group; }

        public void AddRange(BaseLayoutItem[] items) { foreach (var i in items) Add(i); }

        protected override void InsertItem(int index, BaseLayoutItem item) { base.InsertItem(index, item); item.Parent = group; group.Owner?.Arrange(); }
        protected override void RemoveItem(int index) { this[index].Parent = null; base.RemoveItem(index); group.Owner?.Arrange(); }
    }

    /// <summary>A group of layout items.</summary>
    public class LayoutControlGroup : BaseLayoutItem
    {
        int updates;

        public LayoutControlGroup() { Items = new LayoutItemCollection(this); }

        public LayoutItemCollection Items { get; }
        public bool GroupBordersVisible { get; set; } = true;
        public GroupStyle GroupStyle { get; set; }
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        internal LayoutControl RootOf { get; set; }
        internal new LayoutControl Owner => RootOf ?? Parent?.Owner;
        internal bool Updating => updates > 0 || (Parent?.Updating ?? false);

        public void BeginUpdate() => updates++;

        public void EndUpdate()
        {
            if (--updates > 0) return;
            updates = 0;
            Owner?.Arrange();
        }

        /// <summary>
        /// Nested groups are flattened into their control items, and hidden groups are skipped.
        /// This stub never draws a group's own caption or border, while DevExpress draws them when
        /// GroupBordersVisible is true.
        /// </summary>
        internal IEnumerable<LayoutControlItem> AllItems()
        {
            foreach (var item in Items)
            {
                if (item is LayoutControlItem lci) yield return lci;
                else if (item is LayoutControlGroup g && g.Visible) foreach (var i in g.AllItems()) yield return i;
            }
        }
    }

    /// <summary>Lays out controls in rows, each with its caption.</summary>
    public class LayoutControl : Control, ISupportInitialize, XtraEditors.IStyleController
    {
        LayoutControlGroup root;
        int updates;
        readonly List<(string text, Rectangle bounds)> captions = new List<(string, Rectangle)>();

        public LayoutControl()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            Root = new LayoutControlGroup();
        }

        public LayoutControlGroup Root
        {
            get => root;
            set { if (root != null) root.RootOf = null; root = value; if (value != null) value.RootOf = this; Arrange(); }
        }

        public void BeginUpdate() => updates++;

        public void EndUpdate()
        {
            if (--updates > 0) return;
            updates = 0;
            Arrange();
        }

        void ISupportInitialize.BeginInit() => updates++;
        void ISupportInitialize.EndInit() => EndUpdate();

        /// <summary>Places the visible items row by row, in the order of their designed locations.</summary>
        internal void Arrange()
        {
            if (updates > 0 || root == null || root.Updating) return;
            captions.Clear();
            var all = root.AllItems().ToList();
            foreach (var item in all.Where(i => !i.Visible && i.Control != null)) item.Control.Visible = false;
            int y = 2, right = 0;
            foreach (var row in all.Where(i => i.Visible).GroupBy(i => i.Location.Y).OrderBy(r => r.Key))
            {
                int height = 0;
                foreach (var item in row.OrderBy(i => i.Location.X))
                {
                    int h = Math.Max(item.Size.Height, 20);
                    int textWidth = item.TextVisible && item.Text.Length > 0 ? Math.Max(item.TextSize.Width, TextRenderer.MeasureText(item.Text, Font).Width) + 4 : 0;
                    int width = item.Size.Width > 0 ? item.Size.Width : Width - item.Location.X;
                    if (item.Size.Width > 0) right = Math.Max(right, item.Location.X + width);
                    if (textWidth > 0) captions.Add((item.Text, new Rectangle(item.Location.X + 2, y, textWidth, h)));
                    if (item.Control != null)
                    {
                        if (item.Control.Parent != this) Controls.Add(item.Control);
                        item.Control.Visible = true;
                        int ch = Math.Min(h - 4, Math.Max(item.Control.Height, 20));
                        item.Control.Bounds = new Rectangle(item.Location.X + 2 + textWidth, y + (h - ch) / 2, Math.Max(10, width - textWidth - 4), ch);
                    }
                    height = Math.Max(height, h);
                }
                y += height;
            }
            // never narrower than the items' designed places
            MinimumSize = new Size(right + 4, 0);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (var (text, bounds) in captions)
                TextRenderer.DrawText(e.Graphics, text, Font, bounds, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            Arrange();
        }
    }
}
