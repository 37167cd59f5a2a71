/*
 * Throttles actions: Emit runs an action only while fewer than maxRate earlier actions were
 * recorded within the last period, sleeping in one-millisecond steps until a slot frees. Callers
 * are serialized, so only one action runs at a time.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;

namespace BrireTo.KRN
{
    class SocketOutletValve
    {
        TimeSpan period;
        int maxRate;

        AutoResetEvent handle;
        Queue<TimeSpan> timespans;
        Stopwatch stopwatch;

        public SocketOutletValve(TimeSpan period, int maxRate)
        {
            this.period = period;
            this.maxRate = maxRate;
            // Starts signaled so the first caller enters at once; the auto-reset event admits one
            // caller at a time.
            handle = new AutoResetEvent(true);
            timespans = new Queue<TimeSpan>();
            stopwatch = Stopwatch.StartNew();
        }

        public void Emit(Action action)
        {
            handle.WaitOne();
            try
            {
                while (true)
                {
                    // Drops timestamps older than period. Example: with period 1 s and maxRate 2,
                    // actions at 0.1 s and 0.5 s make a third call wait until elapsed passes 1.1
                    // s.
                    while (timespans.Count > 0 && stopwatch.Elapsed - timespans.Peek() > period)
                        timespans.Dequeue();
                    if (timespans.Count < maxRate)
                    {
                        action();
                        // The timestamp is taken after the action finishes and is not recorded if
                        // the action throws; the finally block still releases the handle.
                        timespans.Enqueue(stopwatch.Elapsed);
                        return;
                    }
                    Thread.Sleep(1);
                }
            }
            finally
            {
                handle.Set();
            }
        }
    }
}
