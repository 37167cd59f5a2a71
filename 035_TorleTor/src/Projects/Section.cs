using System;
using System.Collections.Generic;
using System.Linq;

namespace TorleTor.Projects
{
    /// <summary>
    /// A ProjectSection or GlobalSection block: its name, its value (preSolution, postSolution,
    /// preProject) and its "name = value" items.
    /// </summary>
    class Section
    {
        public Section(string name, string value)
        {
            Name = name;
            Value = value;
            Items = new SectionItemCollection();
        }

        public string Name { get; private set; }
        public string Value { get; private set; }
        public SectionItemCollection Items { get; private set; }
    }

    class SectionItem
    {
        public SectionItem(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public string Value { get; private set; }
    }

    /// <summary>
    /// The GlobalSection blocks of a solution in file order, found by name.
    /// </summary>
    class GlobalSectionCollection : List<Section>
    {
        /// <summary>
        /// Null when no section has this name.
        /// </summary>
        public Section this[string name] => this.FirstOrDefault(p => p.Name == name);

        public Section NestedProjects => this["NestedProjects"];
    }

    /// <summary>
    /// Reads solution file lines one by one, without their indentation; null after the last.
    /// </summary>
    class StringArrayReader
    {
        private readonly string[] lines;
        private int index;

        public StringArrayReader(string[] lines)
        {
            this.lines = lines;
        }

        public string Peek()
        {
            return index < lines.Length ? lines[index].Trim() : null;
        }

        public string ReadLine()
        {
            string line = Peek();
            if (line != null)
                index++;
            return line;
        }
    }

    /// <summary>
    /// Collects solution file lines, each indented by the given number of tabs.
    /// </summary>
    class StringArrayWriter
    {
        private readonly List<string> lines = new List<string>();

        public void WriteLine(int indent, string line)
        {
            lines.Add(new string('\t', indent) + line);
        }

        public string[] GetArray()
        {
            return lines.ToArray();
        }
    }
}
