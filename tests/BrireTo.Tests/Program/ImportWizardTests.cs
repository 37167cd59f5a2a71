/*
 * Shows the import wizard on a template file path in an empty temporary folder and presses Import
 * with no file chosen. A timer finds the message window that appears, recognised by sharing the
 * wizard's title, and closes it. The test then checks that a message did appear and that the
 * wizard is still visible.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrireTo.Tests.Shell;
using TorleTor;
using Xunit;

namespace BrireTo.Tests.Program
{
    [Collection("Shell")]
    public class ImportWizardTests
    {
        /// <summary>
        /// Import with the File field empty says what is missing, and the wizard stays open.
        /// </summary>
        [Fact]
        public void ImportWithNoFileAsksForOne()
        {
            using (var form = new ImportWizardForm())
            {
                form.Init(new FileInfo(Path.Combine(ShellTestSupport.NewTempFolder().FullName, "csv.templates.xml")));
                form.Show();
                Form message = null;
                using (var timer = new Timer { Interval = 100 })
                {
                    // The message box is modal and blocks PerformClick. This WinForms timer ticks
                    // in the box's own message loop, so it can find and close the box, letting the
                    // click return.
                    timer.Tick += (s, e) =>
                    {
                        message = Application.OpenForms.Cast<Form>().FirstOrDefault(p => p != form && p.Visible && p.Text == form.Text);
                        message?.Close();
                    };
                    timer.Start();
                    ShellTestSupport.GetField<Button>(form, "btnImport").PerformClick();
                }
                Assert.NotNull(message);
                Assert.True(form.Visible);
            }
        }
    }
}
