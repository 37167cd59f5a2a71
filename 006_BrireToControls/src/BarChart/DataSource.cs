/*
 * Wraps an ObservableCollection whose item type is chosen at run time. When MaxLength is not -1,
 * it caps the collection by dropping the oldest items first.
 */
using DevExpress.XtraVerticalGrid;
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace BrireTo.Controls.BarChart
{
    public class DataSource
    {
        public IList Items { get; private set; } = null;

        public int Count { get => Items?.Count ?? 0; }

        private int maxLength = -1;
        public int MaxLength {
            get => maxLength;
            set {
                maxLength = value;
                // Lowering the cap trims at once: with 5 items and a new value of 3, two purges
                // remove the first two items.
                if (maxLength != -1)
                    while (Count > maxLength)
                        Purge();
            } }

        public DataSource() { }
        public DataSource(Type type, int maxLength = -1)
        {
            this.maxLength = maxLength;
            Type ObservableCollection = typeof(ObservableCollection<>).MakeGenericType(type);
            Items = (IList)Activator.CreateInstance(ObservableCollection);
        }

        public void Add(object obj)
        {
            Items.Add(obj);
            // A single add can exceed the cap by at most one item, so one purge is enough.
            if (maxLength != -1 && Count > maxLength)
                Purge();

        }
        private void Purge()
        {
            Items.RemoveAt(0);
        }
    }
}
