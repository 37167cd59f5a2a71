/*
 * Names the sessions element and appends session child nodes for the serializer.
 */
using BrireTo.Xml;

namespace BrireTo.FIXBaseProviders.Xml
{
    internal class SessionListXmlNode : ListXmlNode<SessionXmlNode>
    {
        public override string NodeName => @"sessions";

        public SessionXmlNode AppendNew() => AppendChildNode();
    }
}
