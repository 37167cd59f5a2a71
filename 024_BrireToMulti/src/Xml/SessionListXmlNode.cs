/*
 * The "sessions" list element, where AppendNew creates and returns a new session child.
 */
namespace BrireTo.Multi.Xml
{
	internal class SessionListXmlNode : BrireTo.Xml.ListXmlNode<SessionXmlNode>
	{
		public override string NodeName
		{
			get { return "sessions"; }
		}

		public SessionXmlNode AppendNew()
		{
			return base.AppendChildNode();
		}
	}
}
