/*
 * Document rooted at "data" whose sessions list holds each serialized session.
 */
using BrireTo.Xml;

namespace BrireTo.Multi.Xml
{
	internal class SessionsXmlDocument : XmlDocumentBase
	{
		public SessionsXmlDocument() : base("data")
		{}

		public SessionListXmlNode Sessions
		{
			get { return base.GetChildNode<SessionListXmlNode>(); }
		}

	}
}
