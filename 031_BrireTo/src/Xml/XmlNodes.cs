/*
 * Provides typed wrappers over System.Xml. XmlDocumentBase owns a named root element, and
 * XmlNodeBase subclasses bind to child elements that are found by name (GetOrCreate, which creates
 * them when missing), listed (GetAll) or always added (Append). An element's name comes from the
 * type's NodeName override or from a name passed in, which Bind stores for value nodes. Value
 * nodes read and write element text in the invariant culture and fall back to a default when
 * parsing fails, while the attribute getters throw on bad text. List nodes re-read their children
 * on every access, so nothing is cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace BrireTo.Xml
{
    public interface IXmlCryptoService
    {
        void Encrypt(XmlDocument document, string elementName);
        void Decrypt(XmlDocument document);
    }

    /// <summary>
    /// An XML document with a named root element whose children are typed nodes.
    /// </summary>
    public class XmlDocumentBase : XmlDocument
    {
        private readonly string rootName;

        public XmlDocumentBase(string rootName)
        {
            this.rootName = rootName;
            // The declaration is appended first so that it precedes the root element in the
            // output.
            AppendChild(CreateXmlDeclaration("1.0", "utf-8", null));
            AppendChild(CreateElement(rootName));
        }

        protected XmlElement Root
        {
            get
            {
                // Re-creates the root if the document has lost its element, so callers always get
                // a root to work on.
                if (DocumentElement == null)
                    AppendChild(CreateElement(rootName));
                return DocumentElement;
            }
        }

        /// <summary>
        /// The root's first child of T's node name, created when missing.
        /// </summary>
        public T GetChildNode<T>() where T : XmlNodeBase, new()
        {
            return XmlNodeBase.GetOrCreate<T>(Root, null);
        }

        /// <summary>
        /// A given name overrides T's NodeName as the element name.
        /// </summary>
        public T GetChildNode<T>(string name) where T : XmlNodeBase, new()
        {
            return XmlNodeBase.GetOrCreate<T>(Root, name);
        }

        public IEnumerable<T> GetChildNodes<T>() where T : XmlNodeBase, new()
        {
            return XmlNodeBase.GetAll<T>(Root, null);
        }

        /// <summary>
        /// An attribute of the root element; null when it is missing.
        /// </summary>
        protected string GetStringAttribute(string name)
        {
            return Root.HasAttribute(name) ? Root.GetAttribute(name) : null;
        }

        protected void SetAttribute(string name, string value)
        {
            // A null value is written as an empty string, so the attribute then exists and
            // GetStringAttribute returns "" rather than null.
            Root.SetAttribute(name, value ?? string.Empty);
        }
    }

    /// <summary>
    /// A typed view on one XML element. NodeName gives the element name; value nodes take it
    /// from the name they are asked for.
    /// </summary>
    public class XmlNodeBase
    {
        /// <summary>
        /// Set by Bind. Types that do not override NodeName report this bound name, which is how
        /// value nodes get their element names.
        /// </summary>
        private string nodeName;

        public XmlNodeBase()
        {
        }

        public virtual string NodeName => nodeName;

        public XmlElement Element { get; private set; }

        internal static T Bind<T>(XmlElement element, string name) where T : XmlNodeBase, new()
        {
            var node = new T();
            // With no name given, the node takes the element's own name.
            node.nodeName = name ?? element.Name;
            node.Element = element;
            return node;
        }

        private static string NameOf<T>(string name) where T : XmlNodeBase, new()
        {
            // Builds a throwaway T only to read its NodeName. For a type that does not override
            // NodeName this is null, so such types must be given a name.
            return name ?? new T().NodeName;
        }

        internal static T GetOrCreate<T>(XmlElement parent, string name) where T : XmlNodeBase, new()
        {
            name = NameOf<T>(name);
            // Only the first child with the name is bound; later siblings with the same name are
            // ignored.
            var element = parent.ChildNodes.OfType<XmlElement>().FirstOrDefault(p => p.Name == name);
            if (element == null)
                element = (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(name));
            return Bind<T>(element, name);
        }

        internal static IEnumerable<T> GetAll<T>(XmlElement parent, string name) where T : XmlNodeBase, new()
        {
            name = NameOf<T>(name);
            // ToList takes a snapshot, so callers can remove the elements while looping over the
            // result, as Clear does.
            return parent.ChildNodes.OfType<XmlElement>().Where(p => p.Name == name).Select(p => Bind<T>(p, name)).ToList();
        }

        internal static T Append<T>(XmlElement parent, string name) where T : XmlNodeBase, new()
        {
            name = NameOf<T>(name);
            // Always creates a new element, even when one with the same name exists.
            return Bind<T>((XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(name)), name);
        }

        protected T GetChildNode<T>() where T : XmlNodeBase, new()
        {
            return GetOrCreate<T>(Element, null);
        }

        protected T GetChildNode<T>(string name) where T : XmlNodeBase, new()
        {
            return GetOrCreate<T>(Element, name);
        }

        protected IEnumerable<T> GetChildNodes<T>() where T : XmlNodeBase, new()
        {
            return GetAll<T>(Element, null);
        }

        protected T AppendChildNode<T>() where T : XmlNodeBase, new()
        {
            return Append<T>(Element, null);
        }

        /// <summary>
        /// These helpers pass the name explicitly because the value node types do not override
        /// NodeName.
        /// </summary>
        protected StringValueXmlNode GetStringValueNode(string name) => GetChildNode<StringValueXmlNode>(name);
        protected Int32ValueXmlNode GetInt32ValueNode(string name) => GetChildNode<Int32ValueXmlNode>(name);
        protected Int64ValueXmlNode GetInt64ValueNode(string name) => GetChildNode<Int64ValueXmlNode>(name);
        protected DoubleValueXmlNode GetDoubleValueNode(string name) => GetChildNode<DoubleValueXmlNode>(name);
        protected BooleanValueXmlNode GetBooleanValueNode(string name) => GetChildNode<BooleanValueXmlNode>(name);
        protected DateTimeValueXmlNode GetDateTimeValueNode(string name) => GetChildNode<DateTimeValueXmlNode>(name);
        protected EnumValueXmlNode<T> GetEnumValueXmlNode<T>(string name) where T : struct => GetChildNode<EnumValueXmlNode<T>>(name);

        /// <summary>
        /// The element's own text.
        /// </summary>
        protected string GetStringValue()
        {
            return Element.InnerText;
        }

        protected void SetStringValue(string value)
        {
            // Setting InnerText replaces all of the element's children. A null value is stored as
            // empty text.
            Element.InnerText = value ?? string.Empty;
        }

        protected bool HasAttribute(string name)
        {
            return Element.HasAttribute(name);
        }

        /// <summary>
        /// A Type is written as its assembly-qualified name, a DateTime in the round-trip "o"
        /// format, and anything else through the invariant culture, so 1.5 becomes "1.5" in every
        /// locale.
        /// </summary>
        protected void SetAttribute(string name, object value)
        {
            string text;
            if (value == null)
                text = string.Empty;
            else if (value is Type type)
                text = type.AssemblyQualifiedName;
            else if (value is DateTime dateTime)
                text = dateTime.ToString("o", CultureInfo.InvariantCulture);
            else
                text = Convert.ToString(value, CultureInfo.InvariantCulture);
            Element.SetAttribute(name, text);
        }

        protected string GetStringAttribute(string name)
        {
            return Element.HasAttribute(name) ? Element.GetAttribute(name) : null;
        }

        protected int GetInt32Attribute(string name)
        {
            // GetAttribute returns "" for a missing attribute, so this and the numeric getters
            // below throw FormatException when it is absent.
            return int.Parse(Element.GetAttribute(name), CultureInfo.InvariantCulture);
        }

        protected byte GetByteAttribute(string name)
        {
            return byte.Parse(Element.GetAttribute(name), CultureInfo.InvariantCulture);
        }

        protected double GetDoubleAttribute(string name)
        {
            return double.Parse(Element.GetAttribute(name), CultureInfo.InvariantCulture);
        }

        protected bool GetBooleanAttribute(string name)
        {
            // bool.Parse accepts "True" and "true" case-insensitively, which matches how
            // bool.ToString writes values.
            return bool.Parse(Element.GetAttribute(name));
        }

        protected DateTime GetDateTimeAttribute(string name)
        {
            // RoundtripKind keeps the DateTimeKind recorded in text written with the "o" format.
            return DateTime.Parse(Element.GetAttribute(name), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        /// <summary>
        /// A type stored by its assembly-qualified name; null when it cannot be found.
        /// </summary>
        protected Type GetTypeAttribute(string name)
        {
            var typeName = GetStringAttribute(name);
            if (string.IsNullOrEmpty(typeName))
                return null;
            var type = Type.GetType(typeName, false);
            if (type == null)
            {
                // an assembly loaded by path is not found by Type.GetType
                var shortName = typeName.Split(',')[0].Trim();
                type = AppDomain.CurrentDomain.GetAssemblies().Select(p => p.GetType(shortName, false)).FirstOrDefault(p => p != null);
            }
            return type;
        }
    }

    /// <summary>
    /// A node holding a list of nodes of one type.
    /// </summary>
    public class ListXmlNode<T> : XmlNodeBase, IEnumerable<T> where T : XmlNodeBase, new()
    {
        /// <summary>
        /// Count and the indexer enumerate the children on each call, so indexing through a list in
        /// a loop re-reads it every time.
        /// </summary>
        public int Count => GetChildNodes<T>().Count();

        public T this[int index] => GetChildNodes<T>().ElementAt(index);

        public T AppendChildNode()
        {
            return AppendChildNode<T>();
        }

        public void Remove(T node)
        {
            // XmlNode.RemoveChild throws ArgumentException if the node is not a child of this
            // element.
            Element.RemoveChild(node.Element);
        }

        public void Clear()
        {
            foreach (var node in GetChildNodes<T>().ToList())
                Element.RemoveChild(node.Element);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return GetChildNodes<T>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class StringValueXmlNode : XmlNodeBase
    {
        public string Value
        {
            get { return GetStringValue(); }
            set { SetStringValue(value); }
        }
    }

    public class Int32ValueXmlNode : XmlNodeBase
    {
        public int Value
        {
            // Empty or non-integer text reads as 0.
            get { return int.TryParse(GetStringValue(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : 0; }
            set { SetStringValue(value.ToString(CultureInfo.InvariantCulture)); }
        }
    }

    public class Int64ValueXmlNode : XmlNodeBase
    {
        public long Value
        {
            get { return long.TryParse(GetStringValue(), NumberStyles.Integer, CultureInfo.InvariantCulture, out long value) ? value : 0; }
            set { SetStringValue(value.ToString(CultureInfo.InvariantCulture)); }
        }
    }

    public class DoubleValueXmlNode : XmlNodeBase
    {
        public double Value
        {
            get { return double.TryParse(GetStringValue(), NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : 0; }
            // The "R" format writes enough digits for the text to parse back to the same double.
            set { SetStringValue(value.ToString("R", CultureInfo.InvariantCulture)); }
        }
    }

    public class BooleanValueXmlNode : XmlNodeBase
    {
        public bool Value
        {
            // Any text that does not parse as true, including empty text, reads as false.
            get { return bool.TryParse(GetStringValue(), out bool value) && value; }
            set { SetStringValue(value.ToString()); }
        }
    }

    public class DateTimeValueXmlNode : XmlNodeBase
    {
        public DateTime Value
        {
            // Missing or unparsable text reads as DateTime.MinValue.
            get { return DateTime.TryParse(GetStringValue(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out DateTime value) ? value : DateTime.MinValue; }
            set { SetStringValue(value.ToString("o", CultureInfo.InvariantCulture)); }
        }
    }

    public class EnumValueXmlNode<T> : XmlNodeBase where T : struct
    {
        public T Value
        {
            // Names are matched ignoring case. Unknown text reads as default(T).
            get { return Enum.TryParse(GetStringValue(), true, out T value) ? value : default(T); }
            set { SetStringValue(value.ToString()); }
        }
    }

    /// <summary>
    /// A named, typed value kept as text: &lt;property name="..." type="..." value="..."/&gt;.
    /// </summary>
    public class PropertyXmlNode : XmlNodeBase
    {
        public override string NodeName => "property";

        public string Name
        {
            get { return GetStringAttribute("name"); }
            set { SetAttribute("name", value); }
        }

        public Type Type
        {
            get { return GetTypeAttribute("type"); }
            // Goes through the object overload, which stores the type's assembly-qualified name. A
            // null type is stored as "", which reads back as null.
            set { SetAttribute("type", value); }
        }

        public string Value
        {
            get { return GetStringAttribute("value"); }
            set { SetAttribute("value", value); }
        }
    }

    public class PropertyListXmlNode : ListXmlNode<PropertyXmlNode>
    {
        public override string NodeName => "properties";

        /// <summary>
        /// Always appends, so an existing property with the same name is not replaced.
        /// </summary>
        public PropertyXmlNode Add(string name, Type type, string value)
        {
            var node = AppendChildNode();
            node.Name = name;
            node.Type = type;
            node.Value = value;
            return node;
        }
    }

    /// <summary>
    /// The settings of one provider (see ProviderManager.SaveSettings).
    /// </summary>
    public class ProviderSettingsXmlDocument : XmlDocumentBase
    {
        public ProviderSettingsXmlDocument() : base("provider")
        {
        }

        /// <summary>
        /// Reading this property creates the properties element if it is missing.
        /// </summary>
        public PropertyListXmlNode Properties => GetChildNode<PropertyListXmlNode>();
    }
}
