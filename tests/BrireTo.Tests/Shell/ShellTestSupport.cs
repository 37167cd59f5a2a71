using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace BrireTo.Tests.Shell
{
    /// <summary>
    /// The shell keeps its objects in the static BrireTo.Shared.Global, so its tests run one at a time.
    /// </summary>
    [CollectionDefinition("Shell", DisableParallelization = true)]
    public class ShellCollection
    {
    }

    internal static class ShellTestSupport
    {
        public static DirectoryInfo NewTempFolder()
        {
            var dir = new DirectoryInfo(Path.Combine(Path.GetTempPath(), "brireto-shell-" + Guid.NewGuid().ToString("N")));
            dir.Create();
            return dir;
        }

        /// <summary>
        /// Pumps the window messages until the condition holds or the time is up.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>
        /// Posts to a form's own thread through its message queue. Mono's Windows Forms context
        /// posts to the thread that first made one, which in a test run may be another test's
        /// thread, so a background worker would never report back to the form.
        /// </summary>
        private class FormSynchronizationContext : SynchronizationContext
        {
            public Control Target;

            public override void Post(SendOrPostCallback d, object state)
            {
                Target.BeginInvoke(d, state);
            }
        }

        /// <summary>
        /// Shows the form on a thread of its own whose posts go to that form, and pumps its
        /// messages until it closes.
        /// </summary>
        public static void ShowDialog(Func<Form> create, Action<Form> check)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                // keeps Windows Forms from putting its own context in place of this one
                WindowsFormsSynchronizationContext.AutoInstall = false;
                try
                {
                    var context = new FormSynchronizationContext();
                    SynchronizationContext.SetSynchronizationContext(context);
                    using (Form form = create())
                    {
                        context.Target = form;
                        form.Show();
                        Assert.True(WaitFor(() => !form.Visible || form.IsDisposed, 50), "the form did not close");
                        check(form);
                    }
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                finally
                {
                    WindowsFormsSynchronizationContext.AutoInstall = true;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromSeconds(60)), "the form's thread did not end");
            if (error != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Answers the next dialog of type T that shows, from within its modal loop.
        /// </summary>
        public static void Answer<T>(Action<T> answer, Func<T, bool> ready = null) where T : Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                var form = Application.OpenForms.OfType<T>().FirstOrDefault(p => p.Visible && (ready == null || ready(p)));
                if (form == null)
                    return;
                timer.Dispose();
                answer(form);
            };
            timer.Start();
        }

        /// <summary>
        /// Types a path into the file name box of the next file dialog with that title and
        /// presses its button.
        /// </summary>
        public static void AnswerFileDialog(string title, string button, string path)
        {
            Answer<Form>(form =>
            {
                Descendants(form).OfType<ComboBox>().First(p => p.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                Descendants(form).OfType<Button>().First(p => p.Text == button).PerformClick();
            }, form => form.Text == title);
        }

        public static IEnumerable<Control> Descendants(Control control) => control.Controls.Cast<Control>().SelectMany(p => new[] { p }.Concat(Descendants(p)));

        /// <summary>
        /// Does the action, answers the message box it shows (Mono's; the one whose text starts so, where
        /// another is answered beside it) and returns its text.
        /// </summary>
        public static string AnswerMessageBox(Action action, string start = "")
        {
            string text = null;
            Answer<Form>(form => { text = GetField<string>(form, "msgbox_text"); form.Close(); }, form => form.GetType().Name == "MessageBoxForm" && GetField<string>(form, "msgbox_text").StartsWith(start));
            action();
            return text;
        }

        public static T GetField<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);
        }
    }
}
