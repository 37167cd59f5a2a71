/*
 * Models a QuantTrader package as folders and files, with typed access to project, solution and
 * reference entries by fixed or given names. The folder classes wrap PackageFolder lookups and
 * enumerations, while XmlFile turns a package file's bytes into an XML document and back.
 * PropertiesFile converts between that XML and Property objects using type converters and the
 * invariant culture, and StartupAssebmlyFile does the same for a single startup path. Each read
 * parses the stored bytes again and each write replaces them whole, so nothing is cached between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.ComponentModel;
using BrireTo.Xml;
using BrireTo.Shared.Python;
using BrireTo.Shared;

namespace BrireTo.Shared.QuantTrader
{
    public class ProjectFolder : PackageFolder
    {
        public string ProjectName
        {
            get
            {
                return Name;
            }
        }

        /// <summary>
        /// Each project entry is looked up by a fixed file name inside the project folder.
        /// </summary>
        public AssemblyFile StrategyAssembly
        {
            get
            {
                return GetEntry<AssemblyFile>("Strategy.dll");
            }
        }

        public InstrumentsFile Instruments
        {
            get
            {
                return GetEntry<InstrumentsFile>("instruments.xml");
            }
        }

        public PropertiesFile Properties
        {
            get
            {
                return GetEntry<PropertiesFile>("properties.xml");
            }
        }
    }

    public class ProjectsFolder : PackageFolder, IEnumerable<ProjectFolder>
    {      
        /// <summary>
        /// Lookup is by entry name, e.g. this["Alpha"] gives the project folder named Alpha.
        /// </summary>
        public ProjectFolder this[string name]
        {
            get
            {
                return GetEntry<ProjectFolder>(name);
            }
        }

        public IEnumerator<ProjectFolder> GetEnumerator()
        {            
            return GetFoldersAs<ProjectFolder>();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class PropertiesFile : XmlFile
    {
        public Property[] Properties
        {
            get
            {
                List<Property> properties = new List<Property>();
                foreach (PropertyXmlNode ppnodes in GetDocument<PropertiesXmlDocument>().Properties)
                {
                    // A node is skipped without any report when its type is missing, when it has
                    // no converter that reads strings, or when its value fails to convert; the
                    // empty catch covers that last case.
                    if (ppnodes.Type != null)
                    {
                        TypeConverter convert = TypeDescriptor.GetConverter(ppnodes.Type);
                        if (convert != null && convert.CanConvertFrom(typeof(string)))
                        {
                            try
                            {
                                // Invariant parsing pairs with the setter's invariant writing, so
                                // a double 1.5 stored as "1.5" reads back as 1.5 under any machine
                                // culture.
                                properties.Add(new Property(ppnodes.Name, ppnodes.Type, convert.ConvertFromInvariantString(ppnodes.Value)));
                            }
                            catch { }
                        }
                    }
                }
                return properties.ToArray();
            }
            set
            {
                // The document is rebuilt from the given array alone, so any stored property left
                // out of it is removed when the bytes are replaced.
                PropertiesXmlDocument document = new PropertiesXmlDocument();
                foreach (Property target in value)
                {
                    // Properties with a null value are dropped, as are types whose converter
                    // cannot go both to and from string, which keeps each written entry readable
                    // by the getter.
                    if (target.Value != null)
                    {
                        TypeConverter convert = TypeDescriptor.GetConverter(target.Type);
                        if (convert != null && convert.CanConvertTo(typeof(string)) && convert.CanConvertFrom(typeof(string)))
                        {
                            document.Properties.Add(target.Name, target.Type, convert.ConvertToInvariantString(target.Value));
                        }
                    }
                }
                SetDocument(document);
            }
        }
    }

    public class Property
    {
        public Property(string name, Type type, object value)
        {
            this.Name = name;
            this.Type = type;
            this.Value = value;
        }

        public string Name { get; private set; }

        public Type Type { get; private set; }

        /// <summary>
        /// Only Value can change after construction; a changed value is stored only once the array
        /// is assigned back to PropertiesFile.Properties.
        /// </summary>
        public object Value { get; set; }
    }

    public class ReferencesFolder : PackageFolder, IEnumerable<AssemblyFile>
    {
        public AssemblyFile this[string name]
        {
            get
            {
                return GetEntry<AssemblyFile>(name);
            }
        }

        public IEnumerator<AssemblyFile> GetEnumerator()
        {
            // Unlike the project and solution folders, references are enumerated as files.
            return GetFilesAs<AssemblyFile>();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Request
    {
        public Request(byte dataType)
        {
            this.DataType = dataType;
        }

        public byte DataType { get; private set; }
    }

    public class SolutionFolder : PackageFolder
    {
        public string SolutionName
        {
            get
            {
                return Name;
            }
        }

        public StartupAssebmlyFile StartupAssembly
        {
            get
            {
                // The startup file lives under this fixed name in each solution folder.
                return GetEntry<StartupAssebmlyFile>("startupAssemblyFile.xml");
            }
        }
    }

    public class SolutionsFolder : PackageFolder, IEnumerable<SolutionFolder>
    {
        public SolutionFolder this[string name]
        {
            get
            {
                return GetEntry<SolutionFolder>(name);
            }
        }

        public IEnumerator<SolutionFolder> GetEnumerator()
        {
            return GetFoldersAs<SolutionFolder>();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class StartupAssebmlyFile : XmlFile
    {
        public bool IsValid
        {
            get
            {
                // True exactly when the stored bytes parse as a StartupAssemblyXmlDocument;
                // whether a path is present is not checked.
                bool valid = true;
                try
                {
                    GetDocument<StartupAssemblyXmlDocument>();
                }
                catch
                {
                    valid = false;
                }
                return valid;
            }
        }

        /// <summary>
        /// Gets or sets path where startup solution is located.
        /// </summary>
        public string Path
        {
            get
            {
                return GetDocument<StartupAssemblyXmlDocument>().Path;
            }
            set
            {
                // A fresh document holds only the new path and replaces whatever the file
                // contained.
                StartupAssemblyXmlDocument document = new StartupAssemblyXmlDocument();
                document.Path = value;
                SetDocument(document);
            }
        }
    }

    public class XmlFile : PackageFile
    {
        /// <summary>
        /// Parses a new T from the current Data on every call, so edits to the returned document
        /// are kept only if passed back through SetDocument.
        /// </summary>
        internal T GetDocument<T>() where T : XmlDocumentBase, new()
        {
            T document = new T();
            MemoryStream stream = new MemoryStream(Data);
            document.Load(stream);
            return document;
        }

        internal void SetDocument(XmlDocumentBase document)
        {
            MemoryStream stream = new MemoryStream();
            document.Save(stream);
            // The whole serialized document replaces Data rather than merging with the previous
            // contents.
            Data = stream.ToArray();
        }
    }
}
