/*
 * One "session" element, with the runtime type in its "type" attribute and property values in a
 * child property list. Helper writes and reads both.
 */
using BrireTo.Xml;
using System;

namespace BrireTo.Multi.Xml
{
	internal class SessionXmlNode : XmlNodeBase
	{
		private const string ATTR_TYPE = "type";


		public override string NodeName => "session";

		public Type Type
		{
			get { return base.GetTypeAttribute(ATTR_TYPE); }
			set { base.SetAttribute(ATTR_TYPE, value); }
		}

		public PropertyListXmlNode Properties => base.GetChildNode<PropertyListXmlNode>();

		public SessionXmlNode()
		{ 
		}
	}
}
