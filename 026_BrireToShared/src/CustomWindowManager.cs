using System;
using System.Collections.Generic;
using System.IO;
using BrireTo.Xml;

namespace BrireTo.Shared
{
    /// <summary>
    /// A window from an add-on assembly: its caption and its type ("Namespace.Type, Assembly").
    /// </summary>
    public class CustomWindow
    {
        public CustomWindow(string name, string typeName)
        {
            Name = name;
            TypeName = typeName;
        }

        public string Name { get; private set; }
        public string TypeName { get; private set; }

        /// <summary>
        /// The window's type, null when its assembly cannot be loaded.
        /// </summary>
        public Type GetWindowType()
        {
            return Type.GetType(TypeName, false);
        }
    }

    /// <summary>
    /// The custom windows the user has added (Options), kept in the config folder's
    /// customwindows.xml; the main form lists them in a ribbon page.
    /// </summary>
    public class CustomWindowManager
    {
        private const string FileName = "customwindows.xml";

        private readonly List<CustomWindow> customWindows = new List<CustomWindow>();

        public event Action<CustomWindow> OnWindowAdded;
        public event Action OnCleared;

        public CustomWindow[] CustomWindows => customWindows.ToArray();

        public void Add(CustomWindow customWindow)
        {
            customWindows.Add(customWindow);
            OnWindowAdded?.Invoke(customWindow);
        }

        public void Clear()
        {
            customWindows.Clear();
            OnCleared?.Invoke();
        }

        /// <summary>
        /// Replaces the list with the saved one; a missing file leaves it empty.
        /// </summary>
        public void Load()
        {
            Clear();
            FileInfo file = GetFile();
            if (!file.Exists)
                return;

            var document = new CustomWindowsXmlDocument();
            document.Load(file.FullName);
            foreach (CustomWindowXmlNode node in document.Windows)
                Add(new CustomWindow(node.Name, node.TypeName));
        }

        public void Save()
        {
            var document = new CustomWindowsXmlDocument();
            foreach (CustomWindow customWindow in customWindows)
            {
                CustomWindowXmlNode node = document.Windows.AppendChildNode();
                node.Name = customWindow.Name;
                node.TypeName = customWindow.TypeName;
            }
            FileInfo file = GetFile();
            file.Directory.Create();
            document.Save(file.FullName);
        }

        private static FileInfo GetFile()
        {
            return new FileInfo(Path.Combine(Global.Setup.Folders.Config.FullName, FileName));
        }
    }

    internal class CustomWindowsXmlDocument : XmlDocumentBase
    {
        public CustomWindowsXmlDocument() : base("custom_windows")
        {
        }

        public CustomWindowListXmlNode Windows => GetChildNode<CustomWindowListXmlNode>();
    }

    internal class CustomWindowListXmlNode : ListXmlNode<CustomWindowXmlNode>
    {
        public override string NodeName => "windows";
    }

    internal class CustomWindowXmlNode : XmlNodeBase
    {
        public override string NodeName => "window";

        public string Name
        {
            get { return GetStringAttribute("name"); }
            set { SetAttribute("name", value); }
        }

        public string TypeName
        {
            get { return GetStringAttribute("type"); }
            set { SetAttribute("type", value); }
        }
    }
}
