// Stand-in for DevExpress WinForms (not served by NuGet): DevExpress.Utils and its sub-namespaces.
// Written from the callers in 006, 026, 028 and 035, on plain Windows Forms; only the members they use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default = 0, True = 1, False = 2 }

    public enum FormatType { None, Numeric, DateTime, Custom }

    public enum HorzAlignment { Default, Near, Center, Far }

    public enum VertAlignment { Default, Top, Center, Bottom }

    public enum GroupStyle { Default, Standard, Light, Title, Card, Inherited }

    public enum ToolTipAnchor { Default, Object, Cursor }

    /// <summary>Display format of an editor or a column: a .NET format string.</summary>
    public class FormatInfo
    {
        public string FormatString { get; set; } = "";
        public FormatType FormatType { get; set; } = FormatType.None;

        internal string Format(object value)
        {
            if (value == null) return "";
            if (string.IsNullOrEmpty(FormatString) || FormatType == FormatType.None) return value.ToString();
            if (value is IFormattable f)
            {
                string fs = FormatString;
                if (fs.Contains("{")) return string.Format(fs, value);
                return f.ToString(fs, null);
            }
            return value.ToString();
        }
    }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseTextOptions { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }
    }

    /// <summary>Colours and font of one visual element.</summary>
    public class AppearanceObject
    {
        public Color BackColor { get; set; } = Color.Empty;
        public Color ForeColor { get; set; } = Color.Empty;
        public Font Font { get; set; }
        public System.Drawing.Drawing2D.LinearGradientMode GradientMode { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
    }

    public class SerializableAppearanceObject : AppearanceObject { }

    /// <summary>A keyboard shortcut of a bar item.</summary>
    public class KeyShortcut
    {
        public KeyShortcut(Keys key) { Key = key; }
        public Keys Key { get; }
    }

    /// <summary>Images of an item: an SVG image (drawn at SvgImageSize) or a bitmap.</summary>
    public class ImageOptions
    {
        Svg.SvgImage svgImage;
        Image image;
        internal event EventHandler Changed;

        public Svg.SvgImage SvgImage { get => svgImage; set { svgImage = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public Size SvgImageSize { get; set; } = new Size(16, 16);
        public Image Image { get => image; set { image = value; Changed?.Invoke(this, EventArgs.Empty); } }

        /// <summary>The bitmap to show: the image, or the SVG image rendered at SvgImageSize.</summary>
        internal Image GetImage()
        {
            if (image != null) return image;
            if (svgImage != null) return svgImage.Render(SvgImageSize.IsEmpty ? new Size(16, 16) : SvgImageSize);
            return null;
        }
    }

    /// <summary>A list of SVG images, indexed like an ImageList.</summary>
    public class SvgImageCollection : System.ComponentModel.Component, System.ComponentModel.ISupportInitialize
    {
        public SvgImageCollection() { }
        public SvgImageCollection(System.ComponentModel.IContainer container) { container?.Add(this); }

        void System.ComponentModel.ISupportInitialize.BeginInit() { }
        void System.ComponentModel.ISupportInitialize.EndInit() { }

        public Size ImageSize { get; set; } = new Size(16, 16);
        public SvgImageList Images { get; } = new SvgImageList();
        public int Count => Images.Count;
        public Svg.SvgImage this[int index] => Images[index];

        /// <summary>The images as a plain ImageList, for Windows Forms controls.</summary>
        internal ImageList ToImageList()
        {
            var list = new ImageList { ImageSize = ImageSize, ColorDepth = ColorDepth.Depth32Bit };
            foreach (var img in Images) list.Images.Add(img.Render(ImageSize));
            return list;
        }

        public class SvgImageList : List<Svg.SvgImage>
        {
        }
    }
}

namespace DevExpress.Utils.Svg
{
    /// <summary>
    /// An SVG image. It keeps the SVG text; drawing it gives a blank bitmap of the requested size
    /// (a placeholder: plain Windows Forms has no SVG renderer).
    /// </summary>
    public class SvgImage
    {
        public SvgImage() { }

        public SvgImage(Stream stream)
        {
            using (var reader = new StreamReader(stream)) Source = reader.ReadToEnd();
        }

        public string Source { get; private set; } = "";

        public static SvgImage FromStream(Stream stream) => new SvgImage(stream);

        public static SvgImage FromFile(string path)
        {
            using (var fs = File.OpenRead(path)) return new SvgImage(fs);
        }

        public static implicit operator SvgImage(byte[] data) => data == null ? null : new SvgImage(new MemoryStream(data));

        internal Image Render(Size size)
        {
            if (size.Width <= 0 || size.Height <= 0) size = new Size(16, 16);
            return new Bitmap(size.Width, size.Height);
        }
    }

    /// <summary>A named palette colour.</summary>
    public class SvgColor
    {
        public SvgColor(string name, Color value) { Name = name; Value = value; }
        public string Name { get; }
        public Color Value { get; }
    }

    /// <summary>Named colours of a skin palette.</summary>
    public class SvgPalette
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>(StringComparer.OrdinalIgnoreCase);

        public SvgPalette(string name = "") { Name = name; }
        public string Name { get; }

        /// <summary>The colour of that name, or the fallback (a colour name, or Color.ToString() text).</summary>
        public SvgColor GetSvgColor(string name, string defaultColor)
        {
            if (colors.TryGetValue(name ?? "", out var c)) return new SvgColor(name, c);
            string text = defaultColor ?? "";
            int open = text.IndexOf('['), close = text.LastIndexOf(']');
            if (open >= 0 && close > open) text = text.Substring(open + 1, close - open - 1);
            Color fallback;
            try { fallback = text.StartsWith("#") ? ColorTranslator.FromHtml(text) : Color.FromName(text); }
            catch (Exception) { fallback = Color.Empty; }
            return new SvgColor(name, fallback);
        }

        internal void SetSvgColor(string name, Color color) => colors[name] = color;
    }
}

namespace DevExpress.Utils.Menu
{
    /// <summary>A menu item with a caption and a click handler.</summary>
    public class DXMenuItem
    {
        public DXMenuItem() { }
        public DXMenuItem(string caption) { Caption = caption; }
        public DXMenuItem(string caption, EventHandler click) : this(caption) { if (click != null) Click += click; }

        public string Caption { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public bool BeginGroup { get; set; }
        public object Tag { get; set; }
        public event EventHandler Click;

        internal void OnClick() => Click?.Invoke(this, EventArgs.Empty);

        internal virtual ToolStripItem CreateToolStripItem()
        {
            var item = new ToolStripMenuItem(Caption) { Enabled = Enabled, Visible = Visible };
            item.Click += (s, e) => OnClick();
            return item;
        }
    }

    public class DXMenuItemCollection : List<DXMenuItem> { }

    /// <summary>A menu item that holds other items.</summary>
    public class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem() { }
        public DXSubMenuItem(string caption) : base(caption) { }

        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();

        internal override ToolStripItem CreateToolStripItem()
        {
            var item = new ToolStripMenuItem(Caption) { Enabled = Enabled, Visible = Visible };
            foreach (var child in Items) item.DropDownItems.Add(child.CreateToolStripItem());
            return item;
        }

        /// <summary>The items as a context menu.</summary>
        internal ContextMenuStrip ToContextMenuStrip()
        {
            var menu = new ContextMenuStrip();
            foreach (var child in Items)
            {
                if (child.BeginGroup && menu.Items.Count > 0) menu.Items.Add(new ToolStripSeparator());
                menu.Items.Add(child.CreateToolStripItem());
            }
            return menu;
        }
    }

    public class DXPopupMenu : DXSubMenuItem
    {
        public DXPopupMenu() { }
    }
}

namespace DevExpress.Utils.Drawing
{
    /// <summary>States of a painted object.</summary>
    public enum ObjectState { Normal = 0, Hot = 1, Pressed = 2, Disabled = 4, Selected = 8 }
}

namespace DevExpress.Utils.Win
{
    /// <summary>A window that pops up over its owner.</summary>
    public interface IPopupControl
    {
        Control PopupWindow { get; }
    }
}

namespace DevExpress.Utils.CommonDialogs
{
    public enum FolderBrowserDialogStyle { Default, Compact, Wide }
}
