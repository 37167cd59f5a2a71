/*
 * Imports a CSV or text file into one instrument's data by running the selected template's Engine
 * on a worker task. Init must run first: it loads templates from the XML file, or falls back to
 * three built-in ones, and fills the template and instrument lists. The templates keep the same
 * order as the template combo, so the selected index picks the template. Import checks the inputs,
 * adds a stock instrument when the symbol is unknown and starts the engine. The engine's error and
 * progress events and the task's end post log lines and progress to the UI thread. While an import
 * runs, the buttons are disabled and the form cannot be closed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using BrireTo;
using BrireTo.Data;
using BrireTo.Shared;
using BrireTo.Shared.Data.Import.CSV;
using FileInfo = System.IO.FileInfo;

namespace TorleTor
{
    /// <summary>
    /// Tools > Import > CSV: imports a text file into an instrument's data series after one of
    /// the templates of the templates file (built-in ones when the file is missing), through the
    /// template's engine. Rows the engine cannot read are listed and skipped.
    /// </summary>
    /// <remarks>
    /// The templates file: &lt;Templates&gt;&lt;Template Name="" Separator="Comma" HeaderLineCount="1"
    /// Culture="en-US" DataType="Bar" BarSize="60" BarDateTime="BeginTime"&gt;&lt;Column Type="DateTime"
    /// Format="yyyy-MM-dd HH:mm:ss" /&gt;...&lt;/Template&gt;&lt;/Templates&gt;; attributes left out keep their defaults.
    /// </remarks>
    class ImportWizardForm : XtraForm
    {
        /// <summary>
        /// Maps the DataType attribute to a data type, ignoring case; a name outside these six
        /// throws KeyNotFoundException while loading.
        /// </summary>
        private static readonly Dictionary<string, byte> DataTypes = new Dictionary<string, byte>(StringComparer.OrdinalIgnoreCase)
        {
            { "Trade", DataType.Trade }, { "Quote", DataType.Quote }, { "Bid", DataType.Bid },
            { "Ask", DataType.Ask }, { "Bar", DataType.Bar }, { "Level2", DataType.Level2 },
        };

        /// <summary>
        /// Kept in the same order as the template combo's items.
        /// </summary>
        private List<Template> templates = new List<Template>();
        private TextBox txtFile;
        private Button btnBrowse;
        private ComboBox cbxTemplate;
        private Label lblColumns;
        private ComboBox cbxInstrument;
        private Button btnImport;
        private Button btnClose;
        private ProgressBar progressBar;
        private ListBox lstLog;
        private bool importing;

        public ImportWizardForm()
        {
            InitializeComponent();
        }

        public void Init(FileInfo templatesFile)
        {
            // A missing file falls back to the built-in templates instead of failing.
            templates = templatesFile.Exists ? LoadTemplates(templatesFile) : GetDefaultTemplates();
            cbxTemplate.Items.AddRange(templates.Select(t => (object)t.Name).ToArray());
            if (cbxTemplate.Items.Count > 0)
                cbxTemplate.SelectedIndex = 0;
            // With no framework the instrument list stays empty, but a symbol can still be typed.
            if (Global.Framework != null)
                cbxInstrument.Items.AddRange(Global.Framework.InstrumentManager.OrderBy(i => i.Symbol).Select(i => (object)i.Symbol).ToArray());
        }

        /// <summary>
        /// Any unparsable attribute throws and aborts the whole load: Enum.Parse throws
        /// ArgumentException, int and long parsing throw FormatException, an unknown culture throws
        /// CultureNotFoundException, and an unknown data type throws KeyNotFoundException. Numbers
        /// are always read with the invariant culture, whatever the template's own Culture says.
        /// </summary>
        internal static List<Template> LoadTemplates(FileInfo file)
        {
            var result = new List<Template>();
            var doc = new XmlDocument();
            doc.Load(file.FullName);
            foreach (XmlElement e in doc.SelectNodes("/Templates/Template"))
            {
                var template = new Template(e.GetAttribute("Name"));
                if (e.HasAttribute("Separator"))
                    template.Options.Separator = (Separator)Enum.Parse(typeof(Separator), e.GetAttribute("Separator"), true);
                if (e.HasAttribute("HeaderLineCount"))
                    template.Options.HeaderLineCount = int.Parse(e.GetAttribute("HeaderLineCount"), CultureInfo.InvariantCulture);
                if (e.HasAttribute("Culture"))
                    template.Options.CultureInfo = new CultureInfo(e.GetAttribute("Culture"));
                if (e.HasAttribute("DataType"))
                    template.DataOptions.DataType = DataTypes[e.GetAttribute("DataType")];
                if (e.HasAttribute("BarSize"))
                    template.DataOptions.BarSize = long.Parse(e.GetAttribute("BarSize"), CultureInfo.InvariantCulture);
                if (e.HasAttribute("BarDateTime"))
                    template.DataOptions.BarDateTime = (BarDateTime)Enum.Parse(typeof(BarDateTime), e.GetAttribute("BarDateTime"), true);
                // Columns are added in document order; a column without a Type attribute makes
                // Enum.Parse throw.
                foreach (XmlElement c in e.SelectNodes("Column"))
                    template.Columns.Add(new Column((ColumnType)Enum.Parse(typeof(ColumnType), c.GetAttribute("Type"), true), c.GetAttribute("Format")));
                result.Add(template);
            }
            return result;
        }

        private static List<Template> GetDefaultTemplates()
        {
            // Every built-in template skips one header line; all other options keep their
            // defaults.
            Template Make(string name, byte dataType, params ColumnType[] columns)
            {
                var template = new Template(name);
                template.Options.HeaderLineCount = 1;
                template.DataOptions.DataType = dataType;
                template.Columns.AddRange(columns.Select(c => new Column(c)));
                return template;
            }
            return new List<Template>
            {
                Make("Bars 1 min (DateTime, Open, High, Low, Close, Volume)", DataType.Bar, ColumnType.DateTime, ColumnType.Open, ColumnType.High, ColumnType.Low, ColumnType.Close, ColumnType.Volume),
                Make("Trades (DateTime, Price, Size)", DataType.Trade, ColumnType.DateTime, ColumnType.Price, ColumnType.Size),
                Make("Quotes (DateTime, Bid, BidSize, Ask, AskSize)", DataType.Quote, ColumnType.DateTime, ColumnType.Bid, ColumnType.BidSize, ColumnType.Ask, ColumnType.AskSize),
            };
        }

        /// <summary>
        /// Null when nothing is chosen; otherwise relies on the templates and the combo items
        /// sharing one order.
        /// </summary>
        private Template SelectedTemplate => cbxTemplate.SelectedIndex < 0 ? null : templates[cbxTemplate.SelectedIndex];

        private void cbxTemplate_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Lists the template's columns as their ToString gives them, joined by commas.
            lblColumns.Text = SelectedTemplate == null ? string.Empty : string.Join(", ", SelectedTemplate.Columns);
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = "CSV files (*.csv;*.txt)|*.csv;*.txt|All files (*.*)|*.*" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                txtFile.Text = dialog.FileName;
                // The file name is suggested as the symbol only when the instrument box is empty;
                // for example, ES.csv gives ES.
                if (cbxInstrument.Text.Length == 0)
                    cbxInstrument.Text = System.IO.Path.GetFileNameWithoutExtension(dialog.FileName);
            }
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            string symbol = cbxInstrument.Text.Trim();
            // The file path is not trimmed, so it must exist exactly as typed.
            if (!System.IO.File.Exists(txtFile.Text) || SelectedTemplate == null || symbol.Length == 0)
            {
                XtraMessageBox.Show(this, "Choose an existing file, a template and an instrument.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            var file = new FileInfo(txtFile.Text);
            Instrument instrument = Global.Framework.InstrumentManager.Get(symbol);
            if (instrument == null)
            {
                // An unknown symbol becomes a new Stock instrument before the import starts.
                instrument = new Instrument(InstrumentType.Stock, symbol);
                Global.Framework.InstrumentManager.Add(instrument);
                lstLog.Items.Add("Instrument " + symbol + " added");
            }

            Engine engine = Engine.Create(SelectedTemplate);
            // Import runs on a worker task, so these events are posted to the UI thread.
            engine.Error += (s, args) => Post(() => lstLog.Items.Add(string.Format("Row {0}, column {1}: {2}", args.Row, args.Column, args.Message)));
            // Progress is clamped to 0..100, the progress bar's default range; for example, 130
            // shows as 100.
            engine.Progress += (s, args) => Post(() => progressBar.Value = Math.Max(0, Math.Min(100, args.Progress)));
            SetImporting(true);
            // ContinueWith runs on both success and failure; on failure the innermost exception's
            // message is logged, otherwise t.Result is shown as the object count. Only this
            // callback clears the importing flag.
            Task.Run(() => engine.Import(file, instrument, Global.Framework)).ContinueWith(t => Post(() =>
            {
                lstLog.Items.Add(t.IsFaulted
                    ? "Import failed: " + t.Exception.GetBaseException().Message
                    : string.Format("{0:n0} objects imported from {1} into {2}", t.Result, file.Name, symbol));
                SetImporting(false);
            }));
        }

        private void SetImporting(bool value)
        {
            importing = value;
            // Close is disabled as well, and OnFormClosing refuses any other way of closing while
            // the flag is set.
            btnImport.Enabled = btnBrowse.Enabled = btnClose.Enabled = !value;
            if (value)
                progressBar.Value = 0;
        }

        /// <summary>
        /// BeginInvoke needs a window handle, so updates are dropped while none exists.
        /// </summary>
        private void Post(Action action)
        {
            if (IsHandleCreated)
                BeginInvoke(action);
        }

        /// <summary>
        /// Cancelling here also covers closing from the title bar.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The engine writes into the framework's series until it is done.
            if (importing)
                e.Cancel = true;
            base.OnFormClosing(e);
        }

        /// <summary>
        /// The log, which fills the form, is added first, so the docked table and button panel take
        /// their space before it fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtFile = new TextBox { Width = 360 };
            this.btnBrowse = new Button { Text = "...", Width = 30 };
            this.btnBrowse.Click += btnBrowse_Click;
            this.cbxTemplate = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 360 };
            this.cbxTemplate.SelectedIndexChanged += cbxTemplate_SelectedIndexChanged;
            this.lblColumns = new Label { AutoSize = true, ForeColor = Color.DimGray };
            this.cbxInstrument = new ComboBox { DropDownStyle = ComboBoxStyle.DropDown, Width = 200 };
            this.btnImport = new Button { Text = "Import", AutoSize = true };
            this.btnImport.Click += btnImport_Click;
            this.btnClose = new Button { Text = "Close", AutoSize = true, DialogResult = DialogResult.Cancel };
            this.progressBar = new ProgressBar { Width = 360 };
            this.lstLog = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };

            var table = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 3 };
            table.Controls.Add(new Label { Text = "File", AutoSize = true }, 0, 0);
            table.Controls.Add(this.txtFile, 1, 0);
            table.Controls.Add(this.btnBrowse, 2, 0);
            table.Controls.Add(new Label { Text = "Template", AutoSize = true }, 0, 1);
            table.Controls.Add(this.cbxTemplate, 1, 1);
            table.Controls.Add(this.lblColumns, 1, 2);
            table.Controls.Add(new Label { Text = "Instrument", AutoSize = true }, 0, 3);
            table.Controls.Add(this.cbxInstrument, 1, 3);
            table.Controls.Add(this.progressBar, 1, 4);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { this.btnClose, this.btnImport });

            this.SuspendLayout();
            this.Controls.Add(this.lstLog);
            this.Controls.Add(buttons);
            this.Controls.Add(table);
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(520, 360);
            this.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Import CSV";
            this.ResumeLayout(false);
        }
    }
}
