using BrireTo.Shared.UI.Components;
using TorleTor.Options;
using TorleTor.Projects;

namespace TorleTor
{
    /// <summary>
    /// The program's shared objects: the shell's (BrireTo.Shared.Global) and the program's own.
    /// Setup and EditorManager are the program's types; setting them sets the shell's as well,
    /// since the shell reads BrireTo.Shared.Global.
    /// </summary>
    class Global : BrireTo.Shared.Global
    {
        private static SetupInfo setup;
        private static EditorManager editorManager;

        public static new SetupInfo Setup
        {
            get { return setup; }
            set
            {
                setup = value;
                BrireTo.Shared.Global.Setup = value;
            }
        }

        public static new EditorManager EditorManager
        {
            get { return editorManager; }
            set
            {
                editorManager = value;
                BrireTo.Shared.Global.EditorManager = value;
            }
        }

        public static SolutionManager SolutionManager { get; set; }
        public static SolutionRunner SolutionRunner { get; set; }
        public static MSBuildOptions MSBuildOptions { get; set; }
        public static AppSettings AppSettings { get; set; }
        public static TorleTorOptions Options { get; set; }
        public static LicenseManager ApplicationLicenseManager { get; set; }
    }
}
