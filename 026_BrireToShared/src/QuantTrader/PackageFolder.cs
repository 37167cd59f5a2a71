using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireTo.Shared.QuantTrader
{
    /// <summary>
    /// A folder of a package. An entry is asked for by name and by the kind wanted: it is made when
    /// missing, and an entry read as a plain file or folder (by a reader) is turned into the kind
    /// asked for, keeping its content.
    /// </summary>
    public class PackageFolder : PackageEntry
    {
        private List<PackageEntry> entries;

        public PackageFolder() : base()
        {
            this.entries = new List<PackageEntry>();
        }

        public PackageEntry[] GetEntries()
        {
            return this.entries.ToArray();
        }

        public T GetEntry<T>(string name) where T : PackageEntry, new()
        {
            int index = this.entries.FindIndex(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
            if (index >= 0 && this.entries[index] is T)
                return (T)this.entries[index];

            T entry = new T();
            if (index >= 0)
            {
                PackageEntry existing = this.entries[index];
                if ((existing is PackageFolder) != (entry is PackageFolder))
                    throw new InvalidOperationException(string.Format("Package entry '{0}' is a {1}, not a {2}", name, existing is PackageFolder ? "folder" : "file", entry is PackageFolder ? "folder" : "file"));
                entry.InitFrom(existing);
                this.entries[index] = entry;
            }
            else
            {
                entry.Name = name;
                this.entries.Add(entry);
            }
            return entry;
        }

        protected IEnumerator<T> GetFoldersAs<T>() where T : PackageFolder, new()
        {
            return this.entries.OfType<PackageFolder>().Select(p => p.Name).ToList().Select(p => GetEntry<T>(p)).GetEnumerator();
        }

        protected IEnumerator<T> GetFilesAs<T>() where T : PackageFile, new()
        {
            return this.entries.OfType<PackageFile>().Select(p => p.Name).ToList().Select(p => GetEntry<T>(p)).GetEnumerator();
        }

        internal override void InitFrom(PackageEntry entry)
        {
            base.InitFrom(entry);
            this.entries = ((PackageFolder)entry).entries;
        }
    }
}
