/*
 * Shows the program's update-check flag, provider connection timeout and order book interval in
 * three controls, copying them from Global.Options when the page is initialised and writing them
 * back on commit.
 */
using System.Drawing;
using System.Windows.Forms;
using BrireTo.Shared.Options;

namespace TorleTor.Options
{
    /// <summary>
    /// The options page of the program's own options (TorleTorOptions).
    /// </summary>
    class GeneralOptionsPanel : OptionsPanel
    {
        private CheckBox chbxCheckUpdates;
        private NumericUpDown nudConnectionTimeout;
        private NumericUpDown nudOrderBookInterval;

        public GeneralOptionsPanel()
        {
            InitializeComponent();
        }

        protected override void OnInit()
        {
            chbxCheckUpdates.Checked = Global.Options.CheckUpdates;
            // NumericUpDown rejects a Value outside its Minimum and Maximum, so the stored options
            // must lie within 1000–600000 and 50–60000 ms, or initialisation throws.
            nudConnectionTimeout.Value = Global.Options.ProviderConnectionTimeout;
            nudOrderBookInterval.Value = Global.Options.OrderBookUpdateInterval;
        }

        protected override void OnCommitChanges()
        {
            Global.Options.CheckUpdates = chbxCheckUpdates.Checked;
            Global.Options.ProviderConnectionTimeout = (int)nudConnectionTimeout.Value;
            Global.Options.OrderBookUpdateInterval = (int)nudOrderBookInterval.Value;
        }

        private void InitializeComponent()
        {
            this.chbxCheckUpdates = new CheckBox { Name = "chbxCheckUpdates", Text = "Check for updates at start", Location = new Point(12, 12), Size = new Size(300, 22) };
            this.nudConnectionTimeout = new NumericUpDown { Name = "nudConnectionTimeout", Minimum = 1000, Maximum = 600000, Increment = 1000, Location = new Point(250, 44), Size = new Size(100, 22) };
            this.nudOrderBookInterval = new NumericUpDown { Name = "nudOrderBookInterval", Minimum = 50, Maximum = 60000, Increment = 50, Location = new Point(250, 76), Size = new Size(100, 22) };
            this.SuspendLayout();
            this.Controls.Add(this.chbxCheckUpdates);
            this.Controls.Add(new Label { Text = "Provider connection timeout (ms)", Location = new Point(12, 47), Size = new Size(230, 20) });
            this.Controls.Add(this.nudConnectionTimeout);
            this.Controls.Add(new Label { Text = "Order book update interval (ms)", Location = new Point(12, 79), Size = new Size(230, 20) });
            this.Controls.Add(this.nudOrderBookInterval);
            this.Name = "GeneralOptionsPanel";
            this.Size = new Size(400, 300);
            this.ResumeLayout(false);
        }
    }
}
