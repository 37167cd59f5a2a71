/*
 * Remembers solutions opened before and keeps that list on disk. RecentSolution holds a name, a
 * time and a path, and compares entries by path. RecentSolutionList orders entries newest first.
 * RecentSolutionListUtil copies the entries into the RecentSolutionListInfo shape to write them as
 * XML, and builds new entries from that shape when reading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace TorleTor.Projects
{
    /// <summary>
    /// A solution opened before: its name, the time it was last opened, its file. Two entries of
    /// the same file (any case) are equal.
    /// </summary>
    class RecentSolution
    {
        /// <summary>
        /// The open time is the local clock at the moment the entry is made.
        /// </summary>
        public RecentSolution(Solution solution)
            : this(solution.Name, DateTime.Now, solution.File.FullName)
        {
        }

        public RecentSolution(string name, DateTime dateModified, string path)
        {
            Name = name;
            DateModified = dateModified;
            Path = path;
        }

        public string Name { get; private set; }
        public DateTime DateModified { get; private set; }
        public string Path { get; private set; }
        /// <summary>
        /// A new FileInfo is made on each read, so IsFileExist checks the disk every time.
        /// </summary>
        public FileInfo File => new FileInfo(Path);
        public bool IsFileExist => File.Exists;

        public override bool Equals(object obj)
        {
            return obj is RecentSolution other && string.Equals(other.Path, Path, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            // Hashes with the same case-insensitive rule as Equals, so "Work\A.sln" and
            // "work\a.sln" get the same hash; a null path hashes as the empty string.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Path ?? string.Empty);
        }
    }

    class RecentSolutionList : List<RecentSolution>
    {
        /// <summary>
        /// Newest first.
        /// </summary>
        public void SortByDates()
        {
            // Comparing y to x reverses the order, so the latest DateModified comes first.
            Sort((x, y) => y.DateModified.CompareTo(x.DateModified));
        }
    }

    /// <summary>
    /// Keeps a recent solution list as XML (RecentSolutionListInfo).
    /// </summary>
    static class RecentSolutionListUtil
    {
        public static void Save(RecentSolutionList list, string fileName)
        {
            var info = new RecentSolutionListInfo { Solutions = new RecentSolutionInfo[list.Count] };
            for (int i = 0; i < list.Count; i++)
                info.Solutions[i] = new RecentSolutionInfo { Name = list[i].Name, DateModified = list[i].DateModified, Path = list[i].Path };
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(fileName));
            // File.Create overwrites any earlier list.
            using (var stream = System.IO.File.Create(fileName))
                new XmlSerializer(typeof(RecentSolutionListInfo)).Serialize(stream, info);
        }

        public static void Load(string fileName, RecentSolutionList list)
        {
            RecentSolutionListInfo info;
            using (var stream = System.IO.File.OpenRead(fileName))
                info = (RecentSolutionListInfo)new XmlSerializer(typeof(RecentSolutionListInfo)).Deserialize(stream);
            // Entries are appended to whatever the list already holds, without clearing it or
            // dropping duplicates; a file with no Solutions gives no entries.
            foreach (var solution in info.Solutions ?? new RecentSolutionInfo[0])
                list.Add(new RecentSolution(solution.Name, solution.DateModified, solution.Path));
        }
    }
}
