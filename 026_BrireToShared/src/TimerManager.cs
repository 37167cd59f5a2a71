/*
 * Runs a WinForms timer that calls Update on every registered tool window, first after one second
 * and then about every 128 ms. Add starts the timer on first use, and Add, Remove and the tick
 * handler all work on the list under the same lock. Each tick stops the timer before updating and
 * restarts it in finally, even after a failure.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrireTo.Shared
{
    public class TimerManager
    {
        private System.Windows.Forms.Timer timer;
        private bool started;
        private List<IUpdatableToolWindow> windows = new List<IUpdatableToolWindow>();

        public void Start()
        {
            // A second call returns at once, so Add can call Start every time without creating
            // another timer.
            if (started == true) return;
            started = true;

            timer = new System.Windows.Forms.Timer();
            timer.Interval = 1000;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Stopping first keeps a slow Update from letting further ticks pile up while the
                // loop runs.
                timer.Stop();

                lock (windows)
                {
                    foreach (IUpdatableToolWindow window in windows)
                        window.Update();
                }
            }
            catch(Exception ex)
            {
                // An exception is logged and the restart below still runs.
                Console.WriteLine("GUI exception " + ex);
            }
            finally
            {
                timer.Interval = 128;
                timer.Enabled = true;
            }
        }

        public void Add(IUpdatableToolWindow window)
        {
            Start();

            lock (windows)
            {
                windows.Add(window);
            }
        }

        public void Remove(IUpdatableToolWindow window)
        {
            lock (windows)
            {
                windows.Remove(window);
            }
        }
    }
}
