/*
 * XML node named "session" with a type attribute, read and written as a Type, and a child property
 * list node.
 */
using System;
using BrireTo.Xml;

namespace BrireTo.FIXBaseProviders.Xml
{
	/// <summary>
	/// Linking to a socket session
	/// </summary>
	internal class SessionXmlNode : XmlNodeBase
	{
		public override string NodeName { get { return "session"; } }

		private const string ATTR_TYPE = "type";

		public Type Type { get { return GetTypeAttribute(ATTR_TYPE); } set { SetAttribute(ATTR_TYPE, value); } }

		public PropertyListXmlNode Properties { get { return GetChildNode<PropertyListXmlNode>(); } }
	}
}
