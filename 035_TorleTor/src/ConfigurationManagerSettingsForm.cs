/*
 * Shows the configuration manager's connection settings in a fixed dialog and turns the edited
 * fields back into a settings object. SetSettings fills the controls from existing settings, and
 * the mode combo's change handler then enables only the fields that mode uses. GetSettings reads
 * the controls back, trimming all text except the password, and always marks the result as not
 * default.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using BrireTo.Configurations;

namespace TorleTor
{
    /// <summary>
    /// The connection settings of the configuration manager, asked for at the first start (see
    /// Program): where the configuration comes from, and the database or service and login it
    /// needs. OK gives settings that are no longer default.
    /// </summary>
    class ConfigurationManagerSettingsForm : XtraForm
    {
        private ComboBox cbxMode;
        private TextBox tbxConnectionString;
        private TextBox tbxServiceURL;
        private TextBox tbxUserName;
        private TextBox tbxPassword;
        private Button btnOK;
        private Button btnCancel;

        public ConfigurationManagerSettingsForm()
        {
            InitializeComponent();
            foreach (ConfigurationMode mode in Enum.GetValues(typeof(ConfigurationMode)))
                cbxMode.Items.Add(mode);
            // Setting the mode raises the change handler wired in InitializeComponent, so with
            // Open every text box starts disabled.
            cbxMode.SelectedItem = ConfigurationMode.Open;
        }

        public void SetSettings(ConfigurationManagerSettings settings)
        {
            cbxMode.SelectedItem = settings.ConfigurationMode;
            tbxConnectionString.Text = settings.DatabaseConnectionString;
            tbxServiceURL.Text = settings.ServiceURL;
            tbxUserName.Text = settings.UserName;
            tbxPassword.Text = settings.Password;
        }

        /// <summary>
        /// Every text field except the password is trimmed, so spaces in a password are kept;
        /// IsDefault is always false here.
        /// </summary>
        public ConfigurationManagerSettings GetSettings()
        {
            return new ConfigurationManagerSettings
            {
                IsDefault = false,
                ConfigurationMode = (ConfigurationMode)cbxMode.SelectedItem,
                DatabaseConnectionString = tbxConnectionString.Text.Trim(),
                ServiceURL = tbxServiceURL.Text.Trim(),
                UserName = tbxUserName.Text.Trim(),
                Password = tbxPassword.Text
            };
        }

        /// <summary>
        /// Only the fields the chosen mode uses can be edited.
        /// </summary>
        private void cbxMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The cast needs a selected item; the list holds only ConfigurationMode values, which
            // the constructor adds.
            var mode = (ConfigurationMode)cbxMode.SelectedItem;
            tbxConnectionString.Enabled = mode == ConfigurationMode.Database;
            tbxServiceURL.Enabled = mode == ConfigurationMode.Service;
            // User name and password serve both Database and Service; any other mode, such as
            // Open, disables every text box.
            tbxUserName.Enabled = tbxPassword.Enabled = mode == ConfigurationMode.Database || mode == ConfigurationMode.Service;
        }

        /// <summary>
        /// Lays out five labelled rows 32 pixels apart, starting at y=16, so top ends at 176; the
        /// buttons then sit at 184 and the client height is 224.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbxMode = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Name = "cbxMode" };
            this.tbxConnectionString = new TextBox { Name = "tbxConnectionString" };
            this.tbxServiceURL = new TextBox { Name = "tbxServiceURL" };
            this.tbxUserName = new TextBox { Name = "tbxUserName" };
            this.tbxPassword = new TextBox { Name = "tbxPassword", UseSystemPasswordChar = true };
            this.btnOK = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK };
            this.btnCancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            this.SuspendLayout();

            var rows = new (string, Control)[]
            {
                ("Configuration", this.cbxMode),
                ("Database connection", this.tbxConnectionString),
                ("Service URL", this.tbxServiceURL),
                ("User name", this.tbxUserName),
                ("Password", this.tbxPassword),
            };
            int top = 16;
            foreach (var (text, control) in rows)
            {
                this.Controls.Add(new Label { Text = text, Location = new Point(12, top + 3), Size = new Size(130, 20) });
                control.Location = new Point(150, top);
                control.Size = new Size(300, 22);
                this.Controls.Add(control);
                top += 32;
            }
            this.cbxMode.SelectedIndexChanged += new EventHandler(this.cbxMode_SelectedIndexChanged);

            this.btnOK.Location = new Point(294, top + 8);
            this.btnOK.Size = new Size(75, 25);
            this.btnCancel.Location = new Point(375, top + 8);
            this.btnCancel.Size = new Size(75, 25);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(466, top + 48);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigurationManagerSettingsForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Connection Settings";
            this.ResumeLayout(false);
        }
    }
}
