namespace BrireTo.Controls.PersistentChart
{
    using DevExpress.XtraEditors;
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// XtraForm Window for changing and saving chart Bar Settings 
    /// </summary>
    public partial class BarSettingsWindow : XtraForm
    {
        /// <summary>Type of the bar to display.</summary>
        public BarType BarType => (BarType)cbxBarType.SelectedItem;
        /// <summary>Size of the bar to display.</summary>
        public long BarSize => (long)seBarSize.Value;

        /// <summary>Type of the input bar.</summary>
        public BarInput BarInput => (BarInput)cbxBarInput.SelectedItem;
        /// <summary>Size of the input bar.</summary>
        public long InputBarSize => (long)seInputBarSize.Value;

        /// <summary>Type of the input bar.</summary>
        public BarType InputBarType => (BarType)cbxInputBarType.SelectedItem;

        /// <summary>Is session enabled.</summary>
        public bool SessionEnabled => ceSessionEnabled.Checked;
        /// <summary>Session "from" time</summary>
        public TimeSpan Session1 => (TimeSpan)tsSession1.EditValue;
        /// <summary>Session "to" time</summary>
        public TimeSpan Session2 => (TimeSpan)tsSession2.EditValue;

        /// <summary>
        /// XtraForm Window for changing and saving chart Bar Settings
        /// </summary>
        public BarSettingsWindow()
        {
            // The editors must exist before Init fills and configures them, so this call comes
            // first.
            InitializeComponent();

            Init();
        }

        private void Init()
        {
            cbxBarType.Properties.Items.Clear();
            foreach (BarType barType in Enum.GetValues(typeof(BarType)))
            {
                cbxBarType.Properties.Items.Add(barType);
            }
            // Item lists are filled from the enums, so the Bar Type and Input Bar Type getters can
            // cast SelectedItem straight back to BarType.
            cbxBarType.SelectedItem = BarType.Minute;

            // A minimum of 0 lets a zero bar size through; values stay whole numbers so the long
            // cast in BarSize keeps them.
            seBarSize.Properties.MinValue = 0;
            seBarSize.Properties.MaxValue = long.MaxValue;
            seBarSize.Value = 60;

            cbxBarInput.Properties.Items.Clear();
            foreach (BarInput barInput in Enum.GetValues(typeof(BarInput)))
            {
                cbxBarInput.Properties.Items.Add(barInput);
            }
            // This default differs from BarSettings, which starts with Tick. Selecting it raises
            // SelectedIndexChanged, which enables the input bar editors only for BarData.
            cbxBarInput.SelectedItem = BarInput.Trade;

            seInputBarSize.Properties.MinValue = 0;
            seInputBarSize.Properties.MaxValue = long.MaxValue;
            seInputBarSize.Value = 60;

            cbxInputBarType.Properties.Items.Clear();
            foreach (BarType barType in Enum.GetValues(typeof(BarType)))
            {
                cbxInputBarType.Properties.Items.Add(barType);
            }
            cbxInputBarType.SelectedItem = BarType.Minute;

            // These times show while the session editors stay disabled; they are used only once
            // the session box is checked.
            tsSession1.EditValue = new TimeSpan(9, 0, 0);
            tsSession2.EditValue = new TimeSpan(16, 30, 0);
        }

        /// <summary>Sets the settings.</summary>
        /// <param name="settings">The settings.</param>
        public void SetSettings(BarSettings settings)
        {
            cbxBarType.SelectedItem = settings.BarType;
            seBarSize.Value = settings.BarSize;
            // Setting this raises SelectedIndexChanged, so the input bar size and type editors
            // follow the stored input kind.
            cbxBarInput.SelectedItem = settings.BarInput;
            seInputBarSize.Value = settings.InputBarSize;
            cbxInputBarType.SelectedItem = settings.InputBarType;
            // CheckedChanged runs only when the value changes; an unchecked setting leaves the
            // editors disabled from the designer.
            ceSessionEnabled.Checked = settings.SessionEnabled;
            tsSession1.EditValue = settings.Session1;
            tsSession2.EditValue = settings.Session2;
        }

        /// <summary>
        /// Enables/disables input for Session times on checkbox enabled/disabled event.
        /// </summary>
        private void ceSessionEnabled_CheckedChanged(object sender, EventArgs e)
        {
            tsSession1.Enabled = ceSessionEnabled.Checked;
            tsSession2.Enabled = ceSessionEnabled.Checked;
        }

        /// <summary>
        /// Enables/disables input for Input Bar type and Size.
        /// </summary>
        private void cbxBarInput_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only BarData uses the input bar size and type; for other inputs those editors keep
            // their values but are locked.
            if ((BarInput)cbxBarInput.SelectedItem == BarInput.BarData)
            {
                seInputBarSize.Enabled = true;
                cbxInputBarType.Enabled = true;
            }
            else
            {
                seInputBarSize.Enabled = false;
                cbxInputBarType.Enabled = false;
            }
        }
    }
}
