/*
 * Drives the status bar. A pool thread refreshes the clock mode and time labels about once a
 * second through the main form's Invoke, and simulator events move a progress bar. Progress only
 * rises during a run, and a stop resets it to zero. The clock loop ends when shutdown starts or
 * the main form refuses the Invoke.
 */
using System;
using BrireTo;
using BrireTo.Shared;
using DevExpress.XtraBars;
using System.Threading;

namespace TorleTor
{
    class StatusStripHelper
    {
        BarEditItem progressBar;
        BarStaticItem labelMode, labelDateTime;

        int ProgressValue
        {
            get
            {
                // Assumes EditValue holds an int; any other value makes this cast throw.
                return (int)progressBar.EditValue;
            }
            set
            {
                progressBar.EditValue = value;
            }
        }

        public StatusStripHelper(BarEditItem progressBar, BarStaticItem labelMode, BarStaticItem labelDateTime)
        {
            this.progressBar = progressBar;
            this.labelMode = labelMode;
            this.labelDateTime = labelDateTime;

            // Starts the clock at construction, so Global.Framework and the main form must already
            // exist.
            ThreadPool.QueueUserWorkItem(ClockThread);
            Global.Framework.EventManager.Dispatcher.SimulatorProgress += Dispatcher_SimulatorProgress;
            Global.Framework.EventManager.Dispatcher.SimulatorStop += Dispatcher_SimulatorStop;
        }

        private void Dispatcher_SimulatorProgress(object sender, SimulatorProgressEventArgs args)
        {
            SetProgress(args.Percent);
        }

        private void Dispatcher_SimulatorStop(object sender, EventArgs e)
        {
            SetProgress(0);
        }

        private void SetProgress(int percent)
        {
            // With the bar at 40, a report of 35 is dropped and 60 is shown; 0 always passes, so a
            // stop clears the bar.
            if (percent == 0 || percent > ProgressValue)
            {
                Action action = () =>
                {
                    ProgressValue = percent;
                };
                // Invoke blocks the simulator's thread until the UI thread has set the value.
                BrireTo.Shared.Global.MainForm.Invoke(action);
            }
        }

        private void ClockThread(object obj)
        {
            while (!Environment.HasShutdownStarted)
            {
                Action action = () =>
                {
                    labelMode.Caption = Global.Framework.Clock.Mode.ToString();
                    labelDateTime.Caption = Global.Framework.Clock.DateTime.ToString(Global.TimePattern);
                };
                try
                {
                    // The main form can be closed while the pool thread is still looping; an
                    // Invoke after disposal, or once its handle is gone, throws and ends the loop.
                    if (!BrireTo.Shared.Global.MainForm.IsDisposed)
                    {
                        BrireTo.Shared.Global.MainForm.Invoke(action);
                    }
                }
                catch (InvalidOperationException)
                {
                    break;
                }

                // One second between updates, so labels change roughly every second plus the
                // Invoke's time.
                Thread.Sleep(TimeSpan.FromSeconds(1));
            }
        }
    }
}
