/*
 * Typed XML wrappers for the QuantTrader package files: a Python configuration, a market data
 * request list, a property list and a startup assembly path. Each document class fixes its root
 * element name through the XmlDocumentBase constructor and exposes its content either as root
 * attributes or as typed child nodes. RequestListXmlNode turns Request objects into request
 * elements and adds bar settings only for BarRequest.
 */
using System;
using BrireTo.Xml;
using BrireTo.Shared.QuantTrader;
using BrireTo.Shared.Python;
using System.IO;

namespace BrireTo.Shared.QuantTrader
{
    public class ConfigurationFileXmlDocument : XmlDocumentBase
    {
        public ConfigurationFileXmlDocument() : base("ConfigurationFileXmlDocument")
        {
        }

        public PythonType PythonType
        {
            get
            {
                string str = GetStringAttribute("PythonType");
                // Enum.Parse needs the stored text to be a PythonType member name, as the setter
                // writes it through ToString; any other text makes this getter throw.
                return (PythonType)Enum.Parse(typeof(PythonType), str);
            }
            set
            {
                SetAttribute("PythonType", value.ToString());
            }
        }

        public string MainFile
        {
            get
            {
                return GetStringAttribute("MainFile");
            }
            set
            {
                SetAttribute("MainFile", value.ToString());
            }
        }
    }

    public class MarketDataXmlDocument : XmlDocumentBase
    {
        public MarketDataXmlDocument()
            : base("market_data")
        {
        }

        public RequestListXmlNode Requests
        {
            get
            {
                return GetChildNode<RequestListXmlNode>();
            }
        }
    }

    public class PropertiesXmlDocument : XmlDocumentBase
    {
        public PropertiesXmlDocument()
            : base("document")
        {
        }

        public PropertyListXmlNode Properties
        {
            get
            {
                return GetChildNode<PropertyListXmlNode>();
            }
        }
    }

    public class RequestListXmlNode : ListXmlNode<RequestXmlNode>
    {
        public override string NodeName
        {
            get
            {
                return "requests";
            }
        }

        public void Add(Request request)
        {
            // A new request element is appended on every call, so adding the same request twice
            // stores it twice.
            RequestXmlNode node = AppendChildNode();
            node.DataType = request.DataType;

            // Other request kinds store only their data type; for a BarRequest the bar type and
            // bar size also go into child elements.
            if (request is BarRequest)
            {
                BarRequest barRequest = (BarRequest)request;
                node.BarType.Value = barRequest.BarType;
                node.BarSize.Value = barRequest.BarSize;
            }
        }
    }

    public class RequestXmlNode : XmlNodeBase
    {
        public override string NodeName
        {
            get
            {
                return "request";
            }
        }

        /// <summary>
        /// Kept as the type attribute while the bar fields are child elements, so a plain request
        /// element carries only this attribute.
        /// </summary>
        public byte DataType
        {
            get
            {
                return GetByteAttribute("type");
            }
            set
            {
                SetAttribute("type", value);
            }
        }

        public EnumValueXmlNode<BarType> BarType
        {
            get
            {
                return GetEnumValueXmlNode<BarType>("bar_type");
            }
        }

        public Int64ValueXmlNode BarSize
        {
            get
            {
                return GetInt64ValueNode("bar_size");
            }
        }
    }

    public class StartupAssemblyXmlDocument : XmlDocumentBase
    {
        /// <summary>
        /// The path is stored as an attribute whose name equals the root element name; the Path
        /// getter and setter both use this one constant.
        /// </summary>
        private const string tag = "startupAssembly";

        public StartupAssemblyXmlDocument()
            : base("startupAssembly")
        {
        }

        public string Path
        {
            get
            {
                return GetStringAttribute(tag);
            }
            set
            {
                SetAttribute(tag, value);
            }
        }
    }
}
