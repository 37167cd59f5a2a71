/*
 * Tests custom windows from end to end. The fixture compiles a small add-on assembly into the
 * program's folder and sets up a host form, a DockManager and a config folder of the test's own in
 * TorleTor.Global. The tests then drive the Options page through its private buttons, answering
 * its message boxes and file dialog with the ShellTestSupport helpers. Committing saves
 * customwindows.xml, and a new CustomWindowManager loading it stands in for the next program
 * start.
 */
using System;
using System.CodeDom.Compiler;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrireTo.Controls;
using BrireTo.Docking.WinForms;
using BrireTo.Shared;
using BrireTo.Shared.Options;
using Xunit;
using static BrireTo.Tests.Shell.ShellTestSupport;

namespace BrireTo.Tests.Program
{
    using Global = TorleTor.Global;

    /// <summary>
    /// Custom windows: a window type from an add-on assembly built here, added on the Options
    /// page, kept in customwindows.xml and opened from the list the program loads at start.
    /// </summary>
    [Collection("Shell")]
    public class CustomWindowTests : IDisposable
    {
        private readonly Form host = new Form { Size = new Size(800, 600) };
        /// <summary>
        /// The caller's XDG_CONFIG_HOME, put back in Dispose.
        /// </summary>
        private readonly string configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        /// <summary>
        /// Eight hex digits of a new Guid give each test's assembly a file name and namespace of
        /// its own.
        /// </summary>
        private readonly string name = "AddOn" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly string dll;

        public CustomWindowTests()
        {
            // a user's config folder of its own, so no customwindows.xml of another run is read
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", NewTempFolder().FullName);
            Global.Setup = new TorleTor.SetupInfo();
            host.Show();
            Global.MainForm = host;
            Global.DockManager = new DockManager(host);
            // the add-on, copied to the program's folder as the page asks
            dll = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".dll");
            // References the framework assemblies by name, and BrireTo.Shared.dll and
            // DevExpress.dll from the program's folder, where the compiled dll is also written.
            var parameters = new CompilerParameters(new[] { "System.dll", "System.Windows.Forms.dll" }.Concat(new[] { "BrireTo.Shared.dll", "DevExpress.dll" }.Select(p => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, p))).ToArray(), dll);
            // The assembly holds one DockWindow subclass and one plain class, so the page has to
            // skip types that are not windows.
            CompilerResults results = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(parameters,
                "namespace " + name + " { public class HelloWindow : BrireTo.Shared.DockWindow { public HelloWindow() { Text = \"Hello\"; } } public class NotAWindow { } }");
            // Any compile errors are listed in the assertion message.
            Assert.False(results.Errors.HasErrors, string.Join("\n", results.Errors.Cast<CompilerError>()));
        }

        public void Dispose()
        {
            // Docked windows are closed while the host form still exists. The globals are then
            // cleared and the add-on file deleted.
            Global.DockManager.CloseAll(true);
            host.Dispose();
            Global.MainForm = null;
            Global.DockManager = null;
            Global.CustomWindowManager = null;
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
            File.Delete(dll);
        }

        [Fact]
        public void AWindowAddedFromAnAssemblyIsSavedLoadedAgainAndOpens()
        {
            Global.CustomWindowManager = new CustomWindowManager();
            var added = new System.Collections.Generic.List<CustomWindow>();
            Global.CustomWindowManager.OnWindowAdded += added.Add;
            var page = new CustomWindowOptionsPanel { Options = new CustomWindowOptions() };
            host.Controls.Add(page);
            page.Init();

            // the warning to copy the dll first, the file dialog, then the count
            Answer<Form>(form => form.DialogResult = DialogResult.OK, form => form.GetType().Name == "MessageBoxForm" && GetField<string>(form, "msgbox_text").StartsWith("Warning!"));
            AnswerFileDialog("Select custom window assembly", "Open", dll);
            // NotAWindow is not counted, so the assembly yields one window in total.
            Assert.Equal("Total windows: 1, added: 1, already exists: 0", AnswerMessageBox(() => GetField<Button>(page, "btnAdd").PerformClick(), "Total"));
            // Adding only marks the page as changed; CommitChanges then passes the window to the
            // manager.
            Assert.True(page.OptionsChanged);
            page.CommitChanges();
            // The type name is the class's full name followed by the assembly name.
            Assert.Equal(new[] { name + ".HelloWindow, " + name }, added.Select(p => p.TypeName));
            Assert.True(File.Exists(Path.Combine(Global.Setup.Folders.Config.FullName, "customwindows.xml")));

            // the next start
            Global.CustomWindowManager = new CustomWindowManager();
            // A new manager starts empty, so the window it finds can only have come from
            // customwindows.xml.
            Global.CustomWindowManager.Load();
            CustomWindow window = Global.CustomWindowManager.CustomWindows.Single();
            Assert.Equal("HelloWindow", window.Name);
            // Opening by type runs HelloWindow's constructor, which sets the Text that is checked
            // next.
            DockControl opened = Global.DockManager.Open(window.GetWindowType());
            Assert.Equal("Hello", opened.Text);
            Assert.Contains(opened, Global.DockManager.GetDockControls());
        }

        [Fact]
        public void TheSameAssemblyAddedTwiceAddsNothingAndRemoveAsksFirst()
        {
            Global.CustomWindowManager = new CustomWindowManager();
            // The entry already holds the type name the assembly would give, so the later Add
            // counts it as existing.
            Global.CustomWindowManager.Add(new CustomWindow("HelloWindow", name + ".HelloWindow, " + name));
            var page = new CustomWindowOptionsPanel { Options = new CustomWindowOptions() };
            host.Controls.Add(page);
            page.Init();
            Answer<Form>(form => form.DialogResult = DialogResult.OK, form => form.GetType().Name == "MessageBoxForm" && GetField<string>(form, "msgbox_text").StartsWith("Warning!"));
            AnswerFileDialog("Select custom window assembly", "Open", dll);
            Assert.Equal("Total windows: 1, added: 0, already exists: 1", AnswerMessageBox(() => GetField<Button>(page, "btnAdd").PerformClick(), "Total"));
            // Nothing new was added, so the page is not marked as changed.
            Assert.False(page.OptionsChanged);

            // With no node focused, Remove only shows a message.
            Assert.Equal("No window selected.", AnswerMessageBox(() => GetField<Button>(page, "btnRemove").PerformClick()));
            var list = GetField<TreeListBase>(page, "ltvWindows");
            list.FocusedNode = list.Nodes[0];
            // Removing asks for confirmation first; answering Yes lets it go ahead.
            Answer<Form>(form => form.DialogResult = DialogResult.Yes, form => form.GetType().Name == "MessageBoxForm");
            GetField<Button>(page, "btnRemove").PerformClick();
            Assert.Empty(list.Nodes);
            // The removal reaches the manager only when the page commits.
            page.CommitChanges();
            Assert.Empty(Global.CustomWindowManager.CustomWindows);
        }
    }
}
