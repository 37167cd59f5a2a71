/*
 * Holds, in file order, the lines that come before the first project or global block of a solution
 * file, so they can be written back verbatim. Duplicates are allowed, and Remove drops only the
 * first equal line.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorleTor.Projects
{
    class SolutionHeader : ICollection<String>
    {
        private List<String> lines;

        public SolutionHeader()
        {
            this.lines = new List<string>();
        }

        public void Add(string item)
        {
            this.lines.Add(item);
        }

        public void Clear()
        {
            this.lines.Clear();
        }

        /// <summary>
        /// Uses default string equality, which is ordinal and case-sensitive.
        /// </summary>
        public bool Contains(string item) => this.lines.Contains(item);

        public void CopyTo(string[] array, int arrayIndex)
        {
            this.lines.CopyTo(array, arrayIndex);
        }

        public int Count => this.lines.Count;

        public bool IsReadOnly => false;

        public bool Remove(string item) => this.lines.Remove(item);

        public IEnumerator<string> GetEnumerator() => this.lines.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
