/*
 * Keeps section items twice: in a dictionary keyed by name for lookup, and in a list that keeps
 * insertion order for enumeration and copying. Every method that changes the collection updates
 * both, so they stay in step. Names are unique: adding an item whose name already exists throws
 * from the dictionary before the list is touched.
 */
using System;
using System.Collections.Generic;

namespace TorleTor.Projects
{
    class SectionItemCollection : ICollection<SectionItem>
    {
        private Dictionary<string, SectionItem> itemsByName;
        private List<SectionItem> itemsInOrder;

        public SectionItemCollection()
        {
            this.itemsByName = new Dictionary<string, SectionItem>();
            this.itemsInOrder = new List<SectionItem>();
        }

        /// <summary>
        /// Returns null instead of throwing when no item has this name.
        /// </summary>
        public SectionItem this[string name] =>
            itemsByName.TryGetValue(name, out var value) ? value : null;

        public void Add(SectionItem item)
        {
            this.itemsByName.Add(item.Name, item);
            this.itemsInOrder.Add(item);
        }

        public void Clear()
        {
            this.itemsByName.Clear();
            this.itemsInOrder.Clear();
        }

        /// <summary>
        /// Matches by name only, so a different instance with the same name counts as contained.
        /// </summary>
        public bool Contains(SectionItem item) =>
            this.itemsByName.ContainsKey(item.Name);

        public void CopyTo(SectionItem[] array, int arrayIndex)
        {
            this.itemsInOrder.CopyTo(array, arrayIndex);
        }

        public int Count => this.itemsInOrder.Count;

        public bool IsReadOnly => false;

        /// <summary>
        /// The name key is dropped whatever happens, but the return value reports only whether the
        /// list held an item equal to this one.
        /// </summary>
        public bool Remove(SectionItem item)
        {
            this.itemsByName.Remove(item.Name);
            return this.itemsInOrder.Remove(item);
        }

        public IEnumerator<SectionItem> GetEnumerator() => this.itemsInOrder.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
