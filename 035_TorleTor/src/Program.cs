/*
 * Starts the desktop application: it fixes the culture, sets visual styles and DPI, creates the
 * global setup, settings and build options, and applies the skin. If the configuration settings
 * are still the defaults, the settings dialog must be accepted, or the program exits. A splash
 * form then runs in its own message loop; an error it records is shown and ends the program before
 * the main form opens. After the main form closes, the framework is disposed.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using BrireTo.Configurations;
using BrireTo.Shared;

namespace TorleTor
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Invariant culture for every thread created later, so numbers and dates format and
            // parse the same whatever the machine's locale.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.InvariantCulture;

            Application.EnableVisualStyles();
            WindowsFormsSettings.SetPerMonitorDpiAware();
            Application.SetCompatibleTextRenderingDefault(false);

            Global.Setup = new SetupInfo();
            Global.AppSettings = new AppSettings();
            // Must exist before the splash screen runs, since its SDK task writes SDKVersion here.
            Global.MSBuildOptions = new MSBuildOptions();

            UserLookAndFeel.Default.SetSkinStyle(DevExpress.LookAndFeel.SkinStyle.WXI, "Darkness");
            // The skin manager registers the program's skins and applies the one chosen last, which
            // it saves again whenever the choice changes.
            new BrireTo.Skins.SkinManager();

            var config = new BrireTo.Configurations.ConfigurationManager(loadFile: false);
            if (config.Settings.IsDefault)
            {
                var dlg = new ConfigurationManagerSettingsForm();
                dlg.SetSettings(config.Settings);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    var settings = dlg.GetSettings();
                    // The dialog's values are copied field by field into the existing settings
                    // object, which is then saved.
                    config.Settings.IsDefault = settings.IsDefault;
                    config.Settings.ConfigurationMode = settings.ConfigurationMode;
                    config.Settings.DatabaseConnectionString = settings.DatabaseConnectionString;
                    config.Settings.ServiceURL = settings.ServiceURL;
                    config.Settings.UserName = settings.UserName;
                    config.Settings.Password = settings.Password;
                    config.SaveSettings();
                }
                else
                {
                    // Cancelling ends the program without saving anything.
                    return;
                }
            }

            var splashForm = new SplashScreen();
            // Returns when the splash form closes; its Error is checked before anything else
            // starts.
            Application.Run(splashForm);
            if (splashForm.Error != null)
            {
                System.Windows.Forms.MessageBox.Show(splashForm.Error.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            var mainForm = new MainForm();
            Application.Run(mainForm);

            // Reverses the false set when the framework is created during startup, immediately
            // before the final Dispose.
            Global.Framework.IsDisposable = true;
            Global.Framework.Dispose();
        }
    }
}
