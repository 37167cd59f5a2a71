/*
 * Appends in constant time by keeping the last node, counts its entries and walks from First
 * through Next. Entries can only be added or all cleared.
 */
using System.Collections;
using System.Collections.Generic;

namespace BrireTo
{
    /// <summary>
    /// A singly linked list walked from First through each node's Next (the strategies under a
    /// strategy are kept in one).
    /// </summary>
    public class LinkedList<T> : IEnumerable<T>
    {
        private LinkedListNode<T> last;

        public LinkedListNode<T> First { get; private set; }
        public int Count { get; private set; }

        public void Add(T data)
        {
            var node = new LinkedListNode<T>(data);
            if (last == null)
                First = node;
            else
                last.Next = node;
            last = node;
            Count++;
        }

        public void Clear()
        {
            // last must be reset with First, or the next Add would link onto a dropped node
            // instead of starting a new chain.
            First = last = null;
            Count = 0;
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (LinkedListNode<T> node = First; node != null; node = node.Next)
                yield return node.Data;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class LinkedListNode<T>
    {
        public LinkedListNode(T data)
        {
            Data = data;
        }

        public T Data { get; private set; }
        /// <summary>
        /// Only code in this assembly can relink a node.
        /// </summary>
        public LinkedListNode<T> Next { get; internal set; }
    }
}
