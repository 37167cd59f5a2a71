/*
 * Base for the trackers: callers run BeginUpdate to clear the buffer, Add for each entry, then
 * EndUpdate to turn the buffered entries into data objects.
 */
using System;
using System.Collections.Generic;

namespace BrireTo.CX
{
    internal class MDTracker
    {
        protected List<Entry> entries;

        protected MDTracker()
        {
            this.entries = new List<Entry>();
        }

        public void Add(String key, Char action, Char type, Double price, Int32 size, Char tickerType)
        {
            entries.Add(new Entry(key, action, type, price, size, tickerType));
        }

        public void BeginUpdate()
        {
            entries.Clear();
        }

        /// <summary>
        /// Entries stay buffered until the next BeginUpdate; the base returns no objects.
        /// </summary>
        public virtual DataObject[] EndUpdate()
        {
            return new DataObject[0];
        }

        public virtual Level2Snapshot GetSnapshot()
        {
            return new Level2Snapshot();
        }
    }
}
