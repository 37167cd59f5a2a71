// Stand-in for DevExpress WinForms (not served by NuGet): DevExpress.XtraEditors (forms, message box,
// buttons, labels, panels, editors, dialogs). Written from the callers in 006, 026 and 035, on plain
// Windows Forms: each editor hosts the matching Windows Forms control and edits its EditValue.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>Something whose look editors may share (a layout control).</summary>
    public interface IStyleController { }

    public enum FormShowMode { Default, AfterInitialization }

    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    /// <summary>Icon of a form.</summary>
    public class FormIconOptions
    {
        readonly Form form;
        internal FormIconOptions(Form form) { this.form = form; }

        /// <summary>
        /// SvgImage and Image are only stored, and the form's icon comes from Icon alone, unlike
        /// DevExpress, where setting either one changes the icon the form shows.
        /// </summary>
        public Utils.Svg.SvgImage SvgImage { get; set; }
        public Image Image { get; set; }
        public Icon Icon { get => form.Icon; set => form.Icon = value; }
        public bool ShowIcon { get => form.ShowIcon; set => form.ShowIcon = value; }
    }

    /// <summary>A form.</summary>
    public class XtraForm : Form
    {
        public XtraForm()
        {
            IconOptions = new FormIconOptions(this);
        }

        public FormIconOptions IconOptions { get; }
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        /// <summary>When the form first shows; AfterInitialization shows it once it is laid out.</summary>
        protected virtual FormShowMode ShowMode => FormShowMode.Default;
    }

    /// <summary>A user control.</summary>
    public class XtraUserControl : UserControl
    {
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    /// <summary>Message boxes: Windows Forms' MessageBox.</summary>
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text) => MessageBox.Show(text);
        public static DialogResult Show(string text, string caption) => MessageBox.Show(text, caption);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) => MessageBox.Show(text, caption, buttons);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(text, caption, buttons, icon);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) => MessageBox.Show(text, caption, buttons, icon, defaultButton);
        public static DialogResult Show(IWin32Window owner, string text) => MessageBox.Show(owner, text);
        public static DialogResult Show(IWin32Window owner, string text, string caption) => MessageBox.Show(owner, text, caption);
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons) => MessageBox.Show(owner, text, caption, buttons);
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(owner, text, caption, buttons, icon);
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) => MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);
    }

    /// <summary>Application-wide settings.</summary>
    public static class WindowsFormsSettings
    {
        public static bool PerMonitorDpiAware { get; private set; }

        /// <summary>Asks for per-monitor DPI awareness; on Windows Forms that is the application's manifest, so this records the wish.</summary>
        public static void SetPerMonitorDpiAware() { PerMonitorDpiAware = true; }
        /// <summary>
        /// SetDPIAware sets the same PerMonitorDpiAware flag as SetPerMonitorDpiAware and changes
        /// no process setting, whereas in DevExpress this call asks Windows to make the application
        /// DPI-aware.
        /// </summary>
        public static void SetDPIAware() { PerMonitorDpiAware = true; }
    }

    /// <summary>A button.</summary>
    public class SimpleButton : Button, ISupportInitialize
    {
        public SimpleButton()
        {
            ImageOptions.Changed += (s, e) => Image = ImageOptions.GetImage();
            TextImageRelation = TextImageRelation.ImageBeforeText;
        }

        public Utils.ImageOptions ImageOptions { get; } = new Utils.ImageOptions();
        public IStyleController StyleController { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>A label.</summary>
    public class LabelControl : Label
    {
        public new BorderStyles BorderStyle
        {
            get => base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default;
            set => base.BorderStyle = value == BorderStyles.NoBorder || value == BorderStyles.Default ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
        }

        LabelAutoSizeMode autoSizeMode = LabelAutoSizeMode.Default;

        public LabelControl()
        {
            AutoSize = true;
            ImageOptions.Changed += (s, e) => { Image = ImageOptions.GetImage(); ImageAlign = ContentAlignment.MiddleLeft; };
        }

        public Utils.ImageOptions ImageOptions { get; } = new Utils.ImageOptions();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public IStyleController StyleController { get; set; }

        public LabelAutoSizeMode AutoSizeMode
        {
            get => autoSizeMode;
            set { autoSizeMode = value; AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal; }
        }
    }

    /// <summary>A panel with a border.</summary>
    public class PanelControl : Panel, ISupportInitialize
    {
        public new BorderStyles BorderStyle
        {
            get => base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default;
            set => base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>A panel with a caption: a group box.</summary>
    public class GroupControl : GroupBox, ISupportInitialize
    {
        string caption = "";
        bool showCaption = true;

        public GroupStyle GroupStyle { get; set; }
        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();

        public bool ShowCaption
        {
            get => showCaption;
            set { showCaption = value; base.Text = value ? caption : ""; }
        }

        public override string Text
        {
            get => caption;
            set { caption = value ?? ""; base.Text = showCaption ? caption : ""; }
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>A splitter between docked controls.</summary>
    public class SplitterControl : Splitter
    {
    }

    /// <summary>One side of a SplitContainerControl.</summary>
    public class SplitGroupPanel : Panel, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>Two panels with a splitter between them.</summary>
    public class SplitContainerControl : Control, ISupportInitialize
    {
        readonly Splitter splitter = new Splitter();
        bool horizontal = true;
        int splitterPosition = 100;

        public SplitContainerControl()
        {
            Panel1 = new SplitGroupPanel();
            Panel2 = new SplitGroupPanel { Dock = DockStyle.Fill };
            Controls.Add(Panel2);
            Controls.Add(splitter);
            Controls.Add(Panel1);
            splitter.SplitterMoved += (s, e) => splitterPosition = horizontal ? Panel1.Width : Panel1.Height;
            ApplyOrientation();
        }

        public SplitGroupPanel Panel1 { get; }
        public SplitGroupPanel Panel2 { get; }

        /// <summary>True: the panels sit side by side; false: one above the other.</summary>
        public bool Horizontal { get => horizontal; set { horizontal = value; ApplyOrientation(); } }

        public int SplitterPosition { get => splitterPosition; set { splitterPosition = value; ApplyOrientation(); } }

        void ApplyOrientation()
        {
            Panel1.Dock = splitter.Dock = horizontal ? DockStyle.Left : DockStyle.Top;
            if (horizontal) Panel1.Width = splitterPosition; else Panel1.Height = splitterPosition;
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>
    /// The base of the editors: a control hosting one Windows Forms control, with an EditValue and
    /// the settings (Properties) it is edited with.
    /// </summary>
    public abstract class BaseEdit : Control, ISupportInitialize
    {
        object editValue;
        internal bool updating;

        protected BaseEdit()
        {
            Size = new Size(100, 20);
        }

        /// <summary>Puts the inner control in place.</summary>
        protected void Host(Control inner)
        {
            inner.Dock = DockStyle.Fill;
            Controls.Add(inner);
            Height = inner.PreferredSize.Height;
        }

        public virtual object EditValue
        {
            get => editValue;
            set
            {
                if (Equals(editValue, value)) return;
                editValue = value;
                if (!updating)
                {
                    updating = true;
                    try { ShowValue(value); } finally { updating = false; }
                }
                OnEditValueChanged();
            }
        }

        /// <summary>Shows a new value in the inner control.</summary>
        internal abstract void ShowValue(object value);

        /// <summary>The inner control changed: take its value.</summary>
        internal void TakeValue(object value)
        {
            if (updating) return;
            updating = true;
            try { EditValue = value; } finally { updating = false; }
        }

        public event EventHandler EditValueChanged;
        protected virtual void OnEditValueChanged() => EditValueChanged?.Invoke(this, EventArgs.Empty);

        public IStyleController StyleController { get; set; }
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();

        /// <summary>The Properties changed: show them.</summary>
        internal virtual void ApplyProperties() { }

        internal void Attach(RepositoryItem item)
        {
            item.Changed += (s, e) => ApplyProperties();
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { ApplyProperties(); }
    }

    /// <summary>A one-line text editor.</summary>
    public class TextEdit : BaseEdit
    {
        internal readonly TextBox box = new TextBox();
        readonly RepositoryItemTextEdit properties;

        public TextEdit() : this(new RepositoryItemTextEdit()) { }

        internal TextEdit(RepositoryItemTextEdit properties)
        {
            this.properties = properties;
            Attach(properties);
            Host(box);
            box.TextChanged += (s, e) => { TakeValue(box.Text); OnTextChanged(e); };
        }

        public RepositoryItemTextEdit Properties => properties;

        public override string Text { get => box.Text; set => box.Text = value ?? ""; }

        internal override void ShowValue(object value) => box.Text = properties.DisplayFormat.Format(value);

        internal override void ApplyProperties()
        {
            box.ReadOnly = properties.ReadOnly;
            if (properties.Appearance.Options.UseBackColor && !properties.Appearance.BackColor.IsEmpty) box.BackColor = properties.Appearance.BackColor;
        }
    }

    /// <summary>A multi-line text editor.</summary>
    public class MemoEdit : TextEdit
    {
        public MemoEdit()
        {
            box.Multiline = true;
            box.ScrollBars = ScrollBars.Both;
            box.AcceptsReturn = true;
            Height = 80;
        }

        public string[] Lines { get => box.Lines; set => box.Lines = value; }
    }

    /// <summary>A text editor with a drop-down list.</summary>
    public class ComboBoxEdit : BaseEdit
    {
        readonly ComboBox combo = new ComboBox();
        readonly RepositoryItemComboBox properties = new RepositoryItemComboBox();

        public ComboBoxEdit()
        {
            Attach(properties);
            properties.Items.Changed += (s, e) => FillItems();
            Host(combo);
            combo.SelectedIndexChanged += (s, e) =>
            {
                TakeValue(combo.SelectedItem);
                OnSelectedIndexChanged(e);
            };
            combo.TextChanged += (s, e) =>
            {
                if (combo.SelectedIndex < 0 && combo.DropDownStyle != ComboBoxStyle.DropDownList) TakeValue(combo.Text);
                OnTextChanged(e);
            };
            ApplyProperties();
        }

        public RepositoryItemComboBox Properties => properties;

        void FillItems()
        {
            object selected = EditValue;
            combo.BeginUpdate();
            combo.Items.Clear();
            foreach (object item in properties.Items) combo.Items.Add(item);
            combo.EndUpdate();
            updating = true;
            try { ShowValue(selected); } finally { updating = false; }
        }

        internal override void ShowValue(object value)
        {
            int index = value == null ? -1 : combo.Items.IndexOf(value);
            if (index >= 0) combo.SelectedIndex = index;
            else if (combo.DropDownStyle == ComboBoxStyle.DropDownList) combo.SelectedIndex = -1;
            else combo.Text = value?.ToString() ?? "";
        }

        internal override void ApplyProperties()
        {
            combo.DropDownStyle = properties.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
        }

        public int SelectedIndex
        {
            get => combo.SelectedIndex;
            set => combo.SelectedIndex = value;
        }

        public object SelectedItem
        {
            get => combo.SelectedItem;
            set => combo.SelectedItem = value;
        }

        public string SelectedText { get => combo.SelectedText; set => combo.SelectedText = value; }

        public override string Text { get => combo.Text; set => EditValue = value; }

        public event EventHandler SelectedIndexChanged;
        protected virtual void OnSelectedIndexChanged(EventArgs e)
        {
            SelectedIndexChanged?.Invoke(this, e);
            properties.RaiseSelectedIndexChanged(this, e);
        }
    }

    /// <summary>A numeric editor with spin buttons.</summary>
    public class SpinEdit : BaseEdit
    {
        readonly NumericUpDown spin = new NumericUpDown();
        readonly RepositoryItemSpinEdit properties = new RepositoryItemSpinEdit();

        public SpinEdit()
        {
            Attach(properties);
            Host(spin);
            spin.ValueChanged += (s, e) => { spin.DecimalPlaces = Math.Max(spin.DecimalPlaces, DecimalPlaces(null, spin.Value)); TakeValue(spin.Value); };
            ApplyProperties();
            base.EditValue = 0m;
        }

        public RepositoryItemSpinEdit Properties => properties;

        public decimal Value
        {
            get => EditValue == null ? 0m : Convert.ToDecimal(EditValue, CultureInfo.InvariantCulture);
            set => EditValue = value;
        }

        public override object EditValue
        {
            // the value is the text shown: Mono's NumericUpDown does not parse the text typed each time
            get { if (decimal.TryParse(spin.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out decimal typed)) ShowValue(typed); return base.EditValue; }
            set => base.EditValue = value == null ? 0m : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }

        internal override void ShowValue(object value)
        {
            decimal d = value == null ? 0m : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            spin.Value = Math.Max(spin.Minimum, Math.Min(spin.Maximum, d));
        }

        internal override void ApplyProperties()
        {
            bool unbounded = properties.MinValue == 0 && properties.MaxValue == 0;
            spin.Minimum = unbounded ? decimal.MinValue : properties.MinValue;
            spin.Maximum = unbounded ? decimal.MaxValue : Math.Max(properties.MinValue, properties.MaxValue);
            spin.Increment = properties.Increment;
            spin.DecimalPlaces = Math.Max(DecimalPlaces(properties.DisplayFormat.FormatString, properties.Increment), DecimalPlaces(null, spin.Value));
            spin.ThousandsSeparator = (properties.DisplayFormat.FormatString ?? "").StartsWith("n", StringComparison.OrdinalIgnoreCase);
            spin.Enabled = !properties.ReadOnly;
        }

        static int DecimalPlaces(string format, decimal increment)
        {
            format = format ?? "";
            if (format.Length >= 2 && "FfNnCcPp".IndexOf(format[0]) >= 0 && int.TryParse(format.Substring(1), out int n)) return Math.Min(n, 10);
            int dot = format.IndexOf('.');
            if (dot >= 0) return Math.Min(format.Length - dot - 1, 10);
            int places = 0;
            while (increment != Math.Round(increment) && places < 10) { increment *= 10; places++; }
            return places;
        }
    }

    /// <summary>A date (and time) editor.</summary>
    public class DateEdit : BaseEdit
    {
        readonly DateTimePicker picker = new DateTimePicker();
        readonly RepositoryItemDateEdit properties = new RepositoryItemDateEdit();

        public DateEdit()
        {
            Attach(properties);
            Host(picker);
            picker.ValueChanged += (s, e) => TakeValue(picker.Value);
            ApplyProperties();
            base.EditValue = picker.Value;
        }

        public RepositoryItemDateEdit Properties => properties;

        public DateTime DateTime
        {
            get => EditValue is DateTime d ? d : DateTime.MinValue;
            set => EditValue = value;
        }

        internal override void ShowValue(object value)
        {
            if (value is DateTime d)
            {
                if (d < picker.MinDate) d = picker.MinDate;
                if (d > picker.MaxDate) d = picker.MaxDate;
                picker.Value = d;
            }
        }

        internal override void ApplyProperties()
        {
            string mask = properties.MaskSettings.MaskExpression;
            if (string.IsNullOrEmpty(mask)) mask = properties.DisplayFormat.FormatString;
            if (string.IsNullOrEmpty(mask)) picker.Format = DateTimePickerFormat.Short;
            else { picker.Format = DateTimePickerFormat.Custom; picker.CustomFormat = mask; }
            picker.Enabled = !properties.ReadOnly;
        }
    }

    /// <summary>A time span editor: a text box holding a TimeSpan (hh:mm:ss).</summary>
    public class TimeSpanEdit : BaseEdit
    {
        readonly TextBox box = new TextBox();
        readonly RepositoryItemTimeSpanEdit properties = new RepositoryItemTimeSpanEdit();

        public TimeSpanEdit()
        {
            Attach(properties);
            Host(box);
            box.Validated += (s, e) =>
            {
                if (TimeSpan.TryParse(box.Text, CultureInfo.InvariantCulture, out TimeSpan t)) TakeValue(t);
                else ShowValue(EditValue);
            };
            base.EditValue = TimeSpan.Zero;
            ShowValue(TimeSpan.Zero);
        }

        public RepositoryItemTimeSpanEdit Properties => properties;

        public TimeSpan TimeSpan
        {
            get => EditValue is TimeSpan t ? t : TimeSpan.Zero;
            set => EditValue = value;
        }

        internal override void ShowValue(object value) => box.Text = value is TimeSpan t ? t.ToString("c", CultureInfo.InvariantCulture) : (value?.ToString() ?? "");

        internal override void ApplyProperties() => box.ReadOnly = properties.ReadOnly;
    }

    /// <summary>A check box.</summary>
    public class CheckEdit : BaseEdit
    {
        readonly CheckBox check = new CheckBox();
        readonly RepositoryItemCheckEdit properties = new RepositoryItemCheckEdit();

        public CheckEdit()
        {
            Attach(properties);
            Host(check);
            check.CheckedChanged += (s, e) => { TakeValue(check.Checked); CheckedChanged?.Invoke(this, e); };
            base.EditValue = false;
        }

        public RepositoryItemCheckEdit Properties => properties;

        public bool Checked { get => check.Checked; set => check.Checked = value; }

        public event EventHandler CheckedChanged;

        public override string Text { get => properties.Caption; set => properties.Caption = value; }

        internal override void ShowValue(object value) => check.Checked = value is bool b && b;

        internal override void ApplyProperties()
        {
            check.Text = properties.Caption ?? "";
            check.CheckAlign = properties.GlyphAlignment == HorzAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
            check.Enabled = !properties.ReadOnly;
        }
    }

    /// <summary>An image viewer.</summary>
    public class PictureEdit : BaseEdit
    {
        readonly PictureBox picture = new PictureBox();
        readonly RepositoryItemPictureEdit properties = new RepositoryItemPictureEdit();

        public PictureEdit()
        {
            Attach(properties);
            Host(picture);
            ApplyProperties();
        }

        public RepositoryItemPictureEdit Properties => properties;

        public Image Image { get => EditValue as Image; set => EditValue = value; }

        internal override void ShowValue(object value) => picture.Image = value as Image;

        internal override void ApplyProperties()
        {
            switch (properties.SizeMode)
            {
                case PictureSizeMode.Zoom: picture.SizeMode = PictureBoxSizeMode.Zoom; break;
                case PictureSizeMode.Stretch: picture.SizeMode = PictureBoxSizeMode.StretchImage; break;
                case PictureSizeMode.Squeeze: picture.SizeMode = PictureBoxSizeMode.Zoom; break;
                default: picture.SizeMode = PictureBoxSizeMode.CenterImage; break;
            }
            if (properties.Appearance.Options.UseBackColor) picture.BackColor = properties.Appearance.BackColor;
        }
    }

    /// <summary>A progress bar.</summary>
    public class ProgressBarControl : BaseEdit
    {
        readonly ProgressBar bar = new ProgressBar();
        readonly RepositoryItemProgressBar properties = new RepositoryItemProgressBar();

        public ProgressBarControl()
        {
            Attach(properties);
            Host(bar);
            ApplyProperties();
            base.EditValue = 0;
        }

        public RepositoryItemProgressBar Properties => properties;

        public int Position { get => EditValue == null ? 0 : Convert.ToInt32(EditValue); set => EditValue = value; }

        internal override void ShowValue(object value)
        {
            int v = value == null ? 0 : Convert.ToInt32(value);
            bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, v));
        }

        internal override void ApplyProperties()
        {
            bar.Minimum = properties.Minimum;
            bar.Maximum = Math.Max(properties.Minimum, properties.Maximum);
        }
    }

    /// <summary>Open-file dialog: Windows Forms' OpenFileDialog.</summary>
    public class XtraOpenFileDialog : Component
    {
        public XtraOpenFileDialog() { }
        public XtraOpenFileDialog(IContainer container) { container?.Add(this); }

        public string FileName { get; set; } = "";
        public string[] FileNames { get; private set; } = new string[0];
        public string Filter { get; set; } = "";
        public int FilterIndex { get; set; } = 1;
        public string InitialDirectory { get; set; } = "";
        public string Title { get; set; } = "";
        public bool Multiselect { get; set; }
        public bool CheckFileExists { get; set; } = true;
        public bool RestoreDirectory { get; set; }

        public DialogResult ShowDialog() => ShowDialog(null);

        public DialogResult ShowDialog(IWin32Window owner)
        {
            using (var dialog = new OpenFileDialog
            {
                FileName = FileName, Filter = Filter, FilterIndex = FilterIndex, InitialDirectory = InitialDirectory,
                Title = Title, Multiselect = Multiselect, CheckFileExists = CheckFileExists, RestoreDirectory = RestoreDirectory,
            })
            {
                DialogResult result = dialog.ShowDialog(owner);
                if (result == DialogResult.OK)
                {
                    FileName = dialog.FileName;
                    FileNames = dialog.FileNames;
                    FilterIndex = dialog.FilterIndex;
                }
                return result;
            }
        }
    }

    /// <summary>Folder dialog: Windows Forms' FolderBrowserDialog.</summary>
    public class XtraFolderBrowserDialog : Component
    {
        public XtraFolderBrowserDialog() { }
        public XtraFolderBrowserDialog(IContainer container) { container?.Add(this); }

        public string SelectedPath { get; set; } = "";
        public string Description { get; set; } = "";
        public string Title { get; set; } = "";
        public bool ShowNewFolderButton { get; set; } = true;
        /// <summary>
        /// Nothing in ShowDialog reads DialogStyle, so every style opens the same Windows Forms
        /// folder browser, while in DevExpress this setting picks the dialog's layout.
        /// </summary>
        public Utils.CommonDialogs.FolderBrowserDialogStyle DialogStyle { get; set; }

        public DialogResult ShowDialog() => ShowDialog(null);

        public DialogResult ShowDialog(IWin32Window owner)
        {
            using (var dialog = new FolderBrowserDialog
            {
                SelectedPath = SelectedPath,
                Description = string.IsNullOrEmpty(Description) ? Title : Description,
                ShowNewFolderButton = ShowNewFolderButton,
            })
            {
                DialogResult result = dialog.ShowDialog(owner);
                if (result == DialogResult.OK) SelectedPath = dialog.SelectedPath;
                return result;
            }
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Glyph, Combo, Ellipsis, Delete, Close, Right, Left, Up, Down, OK, Plus, Minus, Redo, Undo, Search, Clear, DropDown, SpinUp, SpinDown }

    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }

    public enum PictureSizeMode { Clip, Stretch, Zoom, StretchHorizontal, StretchVertical, Squeeze }

    public enum CameraMenuItemVisibility { Auto, Always, Never }

    /// <summary>Image of an editor button.</summary>
    public class EditorButtonImageOptions : Utils.ImageOptions { }

    /// <summary>A button of a button editor.</summary>
    public class EditorButton
    {
        public EditorButton() { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }

        /// <summary>
        /// The appearance objects, superTip and toolTipAnchor are accepted but dropped in this
        /// stub, and the button has no property that keeps them, unlike DevExpress's EditorButton,
        /// which keeps and uses each of them.
        /// </summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft,
            EditorButtonImageOptions imageOptions, KeyShortcut shortcut,
            SerializableAppearanceObject appearance, SerializableAppearanceObject appearanceHovered,
            SerializableAppearanceObject appearancePressed, SerializableAppearanceObject appearanceDisabled,
            string toolTip, object tag, object superTip, ToolTipAnchor toolTipAnchor)
        {
            Kind = kind; Caption = caption; Width = width; Enabled = enabled; Visible = visible; IsLeft = isLeft;
            if (imageOptions != null) ImageOptions = imageOptions;
            Shortcut = shortcut; ToolTip = toolTip; Tag = tag;
        }

        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; }
        public int Width { get; set; } = -1;
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public bool IsLeft { get; set; }
        public EditorButtonImageOptions ImageOptions { get; set; } = new EditorButtonImageOptions();

        /// <summary>The button's picture: its image, or its SVG image drawn.</summary>
        public Image Image
        {
            get => ImageOptions.GetImage();
            set { ImageOptions.Image = value; ImageChanged?.Invoke(this, EventArgs.Empty); }
        }

        internal event EventHandler ImageChanged;
        public KeyShortcut Shortcut { get; set; }
        public string ToolTip { get; set; }
        public object Tag { get; set; }
    }

    public class EditorButtonCollection : System.Collections.ObjectModel.Collection<EditorButton>
    {
        public void AddRange(EditorButton[] buttons) { foreach (var b in buttons) Add(b); }
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class OpenLinkEventArgs : EventArgs
    {
        public OpenLinkEventArgs(object editValue) { EditValue = editValue; }
        public object EditValue { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void OpenLinkEventHandler(object sender, OpenLinkEventArgs e);

    /// <summary>Items of a combo box; tells its editors when it changes.</summary>
    public class ComboBoxItemCollection : System.Collections.ObjectModel.Collection<object>
    {
        internal event EventHandler Changed;
        int updates;

        public void AddRange(object[] items) { BeginUpdate(); try { foreach (var i in items) Add(i); } finally { EndUpdate(); } }
        public void BeginUpdate() => updates++;
        public void EndUpdate() { if (--updates <= 0) { updates = 0; Changed?.Invoke(this, EventArgs.Empty); } }

        protected override void InsertItem(int index, object item) { base.InsertItem(index, item); Notify(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Notify(); }
        protected override void SetItem(int index, object item) { base.SetItem(index, item); Notify(); }
        protected override void ClearItems() { base.ClearItems(); Notify(); }

        void Notify() { if (updates == 0) Changed?.Invoke(this, EventArgs.Empty); }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Settings of an editor; also the editor of a grid column or a bar item.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        bool readOnly;

        public RepositoryItem() { }

        public event KeyPressEventHandler KeyPress;

        internal void RaiseKeyPress(object sender, KeyPressEventArgs e) => KeyPress?.Invoke(sender, e);

        public string Name { get; set; }
        public bool AutoHeight { get; set; } = true;
        public object Tag { get; set; }
        public bool ReadOnly { get => readOnly; set { readOnly = value; OnChanged(); } }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo EditFormat { get; } = new FormatInfo();
        public BorderStyles BorderStyle { get; set; }

        public event EventHandler EditValueChanged;

        internal void RaiseEditValueChanged(object sender) => EditValueChanged?.Invoke(sender, EventArgs.Empty);

        /// <summary>Editors showing these settings update themselves.</summary>
        internal event EventHandler Changed;
        protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        /// <summary>The Windows Forms control that edits a value with these settings (bar items).</summary>
        internal virtual Control CreateEditor() => new TextBox { ReadOnly = ReadOnly };

        public void BeginInit() { }
        public void EndInit() => OnChanged();
    }

    public class AdvancedModeOptions
    {
        public string Label { get; set; }
    }

    public class MaskSettings
    {
        public string MaskExpression { get; set; }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public AdvancedModeOptions AdvancedModeOptions { get; } = new AdvancedModeOptions();
        public DefaultBoolean UseAdvancedMode { get; set; }
        public MaskSettings MaskSettings { get; } = new MaskSettings();
        public bool UseMaskAsDisplayFormat { get; set; }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        TextEditStyles textEditStyle = TextEditStyles.Standard;

        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public TextEditStyles TextEditStyle { get => textEditStyle; set { textEditStyle = value; OnChanged(); } }

        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;

        internal void RaiseButtonClick(object sender, EditorButton button)
        {
            var e = new ButtonPressedEventArgs(button);
            ButtonPressed?.Invoke(sender, e);
            ButtonClick?.Invoke(sender, e);
        }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();

        public event EventHandler SelectedIndexChanged;

        internal void RaiseSelectedIndexChanged(object sender, EventArgs e) => SelectedIndexChanged?.Invoke(sender, e);

        internal override Control CreateEditor()
        {
            // A value that is not in the list still shows as text, so the text box stays and only typing is refused.
            var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDown };
            if (TextEditStyle != TextEditStyles.Standard) combo.KeyPress += (s, e) => e.Handled = true;
            foreach (var item in Items) combo.Items.Add(item);
            return combo;
        }
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        decimal increment = 1m, minValue, maxValue;

        public decimal Increment { get => increment; set { increment = value; OnChanged(); } }
        public decimal MinValue { get => minValue; set { minValue = value; OnChanged(); } }
        public decimal MaxValue { get => maxValue; set { maxValue = value; OnChanged(); } }
        public bool IsFloatValue { get; set; } = true;
    }

    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit { }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemTimeEdit CalendarTimeProperties { get; } = new RepositoryItemTimeEdit();

        internal override Control CreateEditor()
        {
            var picker = new DateTimePicker();
            string mask = MaskSettings.MaskExpression;
            if (!string.IsNullOrEmpty(mask)) { picker.Format = DateTimePickerFormat.Custom; picker.CustomFormat = mask; }
            return picker;
        }
    }

    public class RepositoryItemTimeSpanEdit : RepositoryItemButtonEdit { }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        string caption = "";
        HorzAlignment glyphAlignment;

        public string Caption { get => caption; set { caption = value ?? ""; OnChanged(); } }
        public HorzAlignment GlyphAlignment { get => glyphAlignment; set { glyphAlignment = value; OnChanged(); } }

        internal override Control CreateEditor() => new CheckBox { Text = Caption };
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        PictureSizeMode sizeMode;

        public PictureSizeMode SizeMode { get => sizeMode; set { sizeMode = value; OnChanged(); } }
        public CameraMenuItemVisibility ShowCameraMenuItem { get; set; }
        public double ZoomPercent { get; set; } = 100;
        public bool ShowMenu { get; set; } = true;
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        int minimum, maximum = 100;

        public int Minimum { get => minimum; set { minimum = value; OnChanged(); } }
        public int Maximum { get => maximum; set { maximum = value; OnChanged(); } }

        internal override Control CreateEditor() => new ProgressBar { Minimum = Minimum, Maximum = Math.Max(Minimum, Maximum) };
    }

    /// <summary>A hyperlink cell: clicking it raises OpenLink with the cell's value.</summary>
    public class RepositoryItemHyperLinkEdit : RepositoryItemButtonEdit
    {
        public bool SingleClick { get; set; }
        public Color LinkColor { get; set; } = Color.Empty;

        public event OpenLinkEventHandler OpenLink;

        internal bool HasOpenLink => OpenLink != null;

        internal void RaiseOpenLink(object sender, object value)
        {
            OpenLink?.Invoke(sender, new OpenLinkEventArgs(value));
        }
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit { }

    /// <summary>The editors a control (grid, bar manager, ribbon) owns.</summary>
    public class RepositoryItemCollection : System.Collections.ObjectModel.Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items) { foreach (var i in items) if (!Contains(i)) Add(i); }
    }
}
