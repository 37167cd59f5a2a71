using System.Windows.Forms;
using BrireTo.Docking.WinForms;
using BrireTo.Shared.QuantController;

namespace BrireTo.Shared
{
    /// <summary>
    /// The shell's shared objects, set by the program as it starts (Setup first, then the
    /// framework in the splash screen, the managers when the main form loads). Abstract, not static,
    /// so that the program's Global can derive from it and add its own.
    /// </summary>
    public abstract class Global
    {
        public static SetupInfo Setup { get; set; }
        public static Framework Framework { get; set; }
        public static Form MainForm { get; set; }
        public static IDockManager DockManager { get; set; }
        public static IToolWindowManager ToolWindowManager { get; set; }
        public static TimerManager TimerManager { get; set; }
        public static IEditorManager EditorManager { get; set; }
        public static CustomWindowManager CustomWindowManager { get; set; }
        public static DataLoader DataLoader { get; set; }
        public static QuantControllerManager QuantControllerManager { get; set; }
        public static Licensing.LicenseManager LicenseManager { get; set; }

        /// <summary>
        /// Date and time format of the windows, and the same with milliseconds.
        /// </summary>
        public static string TimePattern { get; set; } = "d HH:mm:ss";
        public static string TimePatternMs { get; set; } = "d HH:mm:ss.fff";
    }
}
