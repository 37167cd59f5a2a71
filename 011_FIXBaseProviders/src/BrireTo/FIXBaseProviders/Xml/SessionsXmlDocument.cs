/*
 * XML document rooted at a "data" element that exposes its sessions list node.
 */
using BrireTo.Xml;

namespace BrireTo.FIXBaseProviders.Xml
{
    internal class SessionsXmlDocument : XmlDocumentBase
    {
        public SessionsXmlDocument() : base(@"data")
        {
        }

        public SessionListXmlNode Sessions => GetChildNode<SessionListXmlNode>();
    }
}
