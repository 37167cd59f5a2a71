/*
 * Checks the dock manager's whole window cycle on a bare form: opening tool and document windows
 * by type and key, the open and close events, closing one window, then saving and restoring layout
 * and settings through XML files. Two small window types give the manager something to host. The
 * tool window records its title and whether a saved workspace was applied to it, so the test can
 * see both hooks run. The restore uses a second manager on the same form, which reads the settings
 * file first and the layout file second.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using BrireTo.Docking.WinForms;
using BrireTo.Shared;
using BrireTo.Shared.UI.Docking;
using DevExpress.XtraBars.Docking;
using Xunit;

namespace BrireTo.Tests.Shell
{
    /// <summary>
    /// Starts docked on the left. Its title is built from its key once it is initialised, and
    /// Restored becomes true only when the manager applies a saved workspace to it.
    /// </summary>
    public class TestToolWindow : DockWindow
    {
        public bool Restored;

        public TestToolWindow()
        {
            InitialDockLocation = DockingStyle.Left;
        }

        protected override void OnInit()
        {
            base.OnInit();
            Text = "Tool " + Key;
        }

        public override void AfterApplyWorkspace()
        {
            Restored = true;
        }
    }

    /// <summary>
    /// Sets no dock location, and the test expects it to open in the Fill area.
    /// </summary>
    public class TestDocumentWindow : DockWindow
    {
    }

    [Collection("Shell")]
    public class DockManagerTests
    {
        [Fact]
        public void OpensByTypeAndKeyClosesAndRestoresSavedLayout()
        {
            using (var form = new Form())
            {
                var manager = new DockManager(form);
                var opened = new List<DockControl>();
                var closed = new List<DockControl>();
                manager.OnOpenControl += opened.Add;
                manager.OnCloseControl += closed.Add;

                DockControl a = manager.Open(typeof(TestToolWindow), "A");
                // A second Open with the same type and key returns the window already open and
                // raises no second open event, so opened holds three windows, not four.
                Assert.Same(a, manager.Open(typeof(TestToolWindow), "A"));
                DockControl b = manager.Open(typeof(TestToolWindow), "B");
                DockControl doc = manager.Open(typeof(TestDocumentWindow));
                Assert.Equal(new[] { a, b, doc }, opened);
                Assert.Equal("Tool A", a.Panel.Text);
                Assert.Equal(new[] { doc }, manager.GetDockControls(DockingStyle.Fill));

                b.Close(true);
                Assert.Equal(new[] { b }, closed);
                // Closing b raises one close event and removes it from the list; the other windows
                // keep the order they were opened in.
                Assert.Equal(new[] { a, doc }, manager.GetDockControls());

                a.Settings.SetValue("Columns", "Symbol,Price");
                a.Panel.Dock = DockingStyle.Right;

                // saved as the main form saves them, to the config folder's windows.*.xml
                DirectoryInfo config = ShellTestSupport.NewTempFolder();
                string layoutFile = Path.Combine(config.FullName, "windows.layout.xml"), settingsFile = Path.Combine(config.FullName, "windows.settings.xml");
                using (var stream = new FileStream(layoutFile, FileMode.Create))
                    new XmlSerializer(typeof(LayoutInfo)).Serialize(stream, manager.GetLayout());
                // Settings are taken after CloseAll(false), so the manager still holds what the
                // closed windows stored; the restored Columns value below depends on this.
                manager.CloseAll(false);
                using (var stream = new FileStream(settingsFile, FileMode.Create))
                    new XmlSerializer(typeof(SettingsInfo)).Serialize(stream, manager.GetSettings());
                Assert.Empty(manager.GetDockControls());

                var restored = new DockManager(form);
                using (var stream = new FileStream(settingsFile, FileMode.Open))
                    restored.SetSettings((SettingsInfo)new XmlSerializer(typeof(SettingsInfo)).Deserialize(stream));
                using (var stream = new FileStream(layoutFile, FileMode.Open))
                    restored.SetLayout((LayoutInfo)new XmlSerializer(typeof(LayoutInfo)).Deserialize(stream));

                DockControl[] windows = restored.GetDockControls();
                // The closed window b is not brought back, and the document window has no key, so
                // its key reads as null.
                Assert.Equal(new object[] { "A", null }, windows.Select(p => p.Key));
                var tool = (TestToolWindow)windows[0];
                Assert.True(tool.Restored);
                Assert.Equal(DockingStyle.Right, tool.Panel.Dock);
                Assert.Equal("Symbol,Price", tool.Settings.GetStringValue("Columns", ""));
            }
        }
    }
}
