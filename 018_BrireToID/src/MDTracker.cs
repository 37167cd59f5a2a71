/*
 * Base for book trackers: a caller starts a batch with BeginUpdate, feeds entries through
 * whichever Add overload its update type uses, then calls EndUpdate to get the resulting objects,
 * and every base member here either does nothing or returns null.
 */
using System.Collections.Generic;

namespace BrireTo.ID
{
    internal class MDTracker
    {
        public virtual void BeginUpdate()
        {
        }

        public virtual void Add(string mdEntryID, char? mdEntryType, char mdUpdateAction, double? mdEntryPx, int? mdEntrySize)
        {
        }

        public virtual void Add(char mdEntryType, double mdEntryPx, int mdEntrySize, string quoteCondition)
        {
        }

        public virtual Level2Snapshot GetSnapshot()
        {
            return null;
        }

        public virtual DataObject[] EndUpdate()
        {
            return null;
        }

        /// <summary>
        /// Copies each level in the list's own sorted order, so the first element is the top of
        /// that side.
        /// </summary>
        protected T[] GetEntries<T>(SortedList<double, int> list)
            where T : Tick, new()
        {
            var entries = new List<T>();
            for (int index = 0; index < list.Count; index++)
            {
                T entry = new T()
                {
                    Price = list.Keys[index],
                    Size = list.Values[index]
                };
                entries.Add(entry);
            }
            return entries.ToArray();
        }
    }
}
